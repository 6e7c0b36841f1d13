using System;
using UnityEngine;
using RenleDex;

/// <summary>
/// The special buttons of the level end card: no-ads while it is not owned, and the t-shirt where
/// it is enabled and its link is valid. They take the top left and top right places in that order;
/// the left one stays free while the special offer badge is shown there.
/// </summary>
public class GameEndSpecialButtons : MonoBehaviour, ISpecialButtonController {
	public NoAdsButton noAdsButton;
	public TshirtButton tshirtButton;

	private TTLevel endedLevel;
	private int numCheese;
	private int totalCheeseCount;

	public void EnterButtons(TTLevel anEndedLevel, int aNumCheese, int aTotalCheeseCount, bool willShowSpecialOffer) {
		endedLevel = anEndedLevel;
		numCheese = aNumCheese;
		totalCheeseCount = aTotalCheeseCount;

		UIController ui = UIController.shared;
		// Places: 0 top left, 1 top right, 2 none left.
		int place = willShowSpecialOffer ? 1 : 0;
		if (noAdsButton != null) {
			noAdsButton.gameObject.SetActive(false);
			if (TTConfig.IAP_NO_ADS && !ui.dataCenter.noAds) {
				place = EnterButton(noAdsButton, place);
			}
		}
		if (tshirtButton != null) {
			tshirtButton.gameObject.SetActive(false);
			if (TTConfig.TSHIRTS_ENABLED && ui.linkManager.HasValidTshirtLink()) {
				place = EnterButton(tshirtButton, place);
			}
		}
	}

	/// <summary>
	/// Shows the button at the given place, its authored x mirrored to that side, and returns the
	/// next free place.
	/// </summary>
	int EnterButton(SpecialButton button, int place) {
		if (place > 1) {
			return place;
		}
		bool leftSide = place == 0;
		button.Init(this, leftSide);
		Vector3 pos = button.transform.localPosition;
		pos.x = leftSide ? -Mathf.Abs(pos.x) : Mathf.Abs(pos.x);
		button.transform.localPosition = pos;
		button.gameObject.SetActive(true);

		UIController.shared.analyticsManager.GameEndSpecialButtonShown(TypeOf(button), endedLevel, totalCheeseCount, numCheese, UIController.shared.dataCenter.numHelmets, leftSide);
		return place + 1;
	}

	public void ButtonClicked(SpecialButton button) {
		UIController.shared.analyticsManager.GameEndSpecialButtonClicked(TypeOf(button), endedLevel, totalCheeseCount, numCheese, UIController.shared.dataCenter.numHelmets, button.leftSide);
	}

	/// <summary>
	/// The button has done its job (no-ads bought, t-shirt link opened): reported once and hidden.
	/// </summary>
	public void ButtonFunctionCompleted(SpecialButton button) {
		if (!button.gameObject.activeSelf) {
			return;
		}
		UIController.shared.analyticsManager.GameEndSpecialButtonFinalActionPerformed(TypeOf(button), endedLevel, totalCheeseCount, numCheese, UIController.shared.dataCenter.numHelmets, button.leftSide);
		button.gameObject.SetActive(false);
	}

	static SpecialButtonType TypeOf(SpecialButton button) {
		SpecialButtonType type;
		return Enum.TryParse(button.GetType().Name, out type) ? type : SpecialButtonType.Invalid;
	}
}
