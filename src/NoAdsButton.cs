/*
 * Starts the no-ads purchase and tells the owning controller the button was clicked. From Awake to
 * OnDestroy it listens for purchase events, and on a completed purchase it reports the button's
 * function done once the data center's noAds flag is set.
 */
using UnityEngine;
using RenleDex;

using Stores;


public class NoAdsButton : SpecialButton
{
	public void NoAdsButtonPressed()
	{
		UIController.shared.purchaseManager.BuyProductID(IAPS.kIAPNoAds);
		controller.ButtonClicked(this);
	}

	void Awake() {
		TTEventManager.OnIAPPurchaseComplete += OnIAPPurchaseComplete;
		TTEventManager.OnIAPPurchaseFailed += OnIAPPurchaseFailed;
	}
	
	void OnDestroy() {
		TTEventManager.OnIAPPurchaseComplete -= OnIAPPurchaseComplete;
		TTEventManager.OnIAPPurchaseFailed -= OnIAPPurchaseFailed;
	}
	
	void OnIAPPurchaseComplete(IAPItem item) {
		// Checks the saved flag rather than the purchased item, so any completed purchase triggers
		// this once no-ads is owned.
		if (UIController.shared.dataCenter.noAds && controller != null) {
			controller.ButtonFunctionCompleted(this);
		}
	}
	
	void OnIAPPurchaseFailed(IAPItem item) {
	}
}
