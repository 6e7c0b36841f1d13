/*
 * On wake, the iPad local position and Z rotation apply only when Device.HD_MODE and
 * useOverrideForIPad are both set. Any other case takes the iPhone override if
 * useOverrideForIPhone is set, HD devices included.
 */
using UnityEngine;

using RenleDex;

public class TTCrossPlatformPositioner: MonoBehaviour {

	public bool useOverrideForIPhone;
	public Vector3 iPhoneLocalPos;
	public float iPhoneRotation;

	public bool useOverrideForIPad;
	public Vector3 iPadLocalPos;
	public float iPadRotation;

	public void Awake() {
		if (Device.HD_MODE && useOverrideForIPad) {
			transform.localPosition = iPadLocalPos;
			transform.localEulerAngles = new Vector3(0, 0, iPadRotation);
		} else {
			if (useOverrideForIPhone) {
				transform.localPosition = iPhoneLocalPos;
				transform.localEulerAngles = new Vector3(0, 0, iPhoneRotation);
			}
		}

		if (gameObject.name == "LevelContainer") {
			Debug.Log(">>>>>>> LevelContainer: " + transform.localPosition);
		}
	}

}
