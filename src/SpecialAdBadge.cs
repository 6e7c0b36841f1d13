using UnityEngine;

/// <summary>
/// Special ad badge appearing on the main screen button.
/// </summary>
public class SpecialAdBadge : MonoBehaviour
{
	public string targetLink = string.Empty;

	/// <summary>
	/// Activates the badge, scales it according to the device and places it at the device's fixed position.
	/// </summary>
	public void Setup(float rightLimitX, string aBadgeLink)
	{
		this.targetLink = aBadgeLink;

		this.gameObject.SetActive(true);

		// Only x is replaced. y and z keep their scene values.
		Vector3 localPosition = this.gameObject.transform.localPosition;

		if (Device.HD_MODE)
		{
			this.gameObject.transform.localScale = new Vector3(RenleDex.Constants.iPadScaleMultiplier, RenleDex.Constants.iPadScaleMultiplier, 1);
			localPosition.x = -3.65f;
		}
		// This runs after the HD check, so on a device matching both, the iPhone X scale and
		// position win. 1/1.22 gives a scale of about 0.82.
		if (Device.IsIPhoneX())
		{
			this.gameObject.transform.localScale = new Vector3(1 / RenleDex.Constants.iPhoneXScaleMultiplier, 1 / RenleDex.Constants.iPhoneXScaleMultiplier, 1);
			localPosition.x = -3.61f;
		}

		this.gameObject.transform.localPosition = localPosition;
	}

	/// <summary>
	/// Called by UnityEngine when the badge has been pressed, opens the target link.
	/// </summary>
	public void PressedButton()
	{
		// An empty or null link makes the press do nothing.
		if (!string.IsNullOrEmpty(targetLink))
		{
			Application.OpenURL(targetLink);
		}
	}
}
