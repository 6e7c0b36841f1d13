/*
 * Shows an in-app purchase pop-up offering to unlock one set or all sets, with text saying how
 * many more cheese the set still needs. Init subscribes to the purchase and product-loading events
 * before it reads the two store items, so a later loading or purchase event reaches this pop-up.
 * The flags transactionInProgress, loadingPrices and loadingFailed hold the shared state, and
 * every event handler changes them and then calls UpdateButtonUI, which rebuilds the buttons, the
 * price labels and the global waiting counter. OnDestroy removes the event handlers and releases
 * any waiting count that is still held.
 */
using UnityEngine;
using DG.Tweening;
using TMPro;

using RenleDex;

///////////////////////////////////////////////////////////////////////////
public class BuySetUnlockPopUp : TTPopUp {
	
	public TextMeshPro descriptionLabel;
	private TTSet forSet;
	
	public TTButtonModifierLoading buttonOneSet;
	public TTButtonModifierLoading buttonAllSets;
	
	//////
	private bool transactionInProgress = false;
	private bool _waiting = false;
	private bool loadingPrices = false;
	private bool loadingFailed = false;
	private IAPItem iapItemOneSet;
	private IAPItem iapItemAllSets;

	///////////////////////////////////////////////////////////////////////////
	private void UpdateWaiting(bool shouldBeWaiting) {
		// The global waiting counter changes only when the state changes, so each increment is
		// matched by one decrement. Repeated calls with the same value do nothing.
		if (shouldBeWaiting != _waiting) {
			_waiting = shouldBeWaiting;
			if (shouldBeWaiting) {
				UIController.shared.IncrementWaiting();
			}
			else {
				UIController.shared.DecrementWaiting();
			}
		}
		
	}
	///////////////////////////////////////////////////////////////////////////
	public void Init(System.Action<int> onComplete, TTSet aForSet) {
			
		// The base pop-up gets the completion callback.
		base.Init(onComplete);
		
		Subscribe();
		
		forSet = aForSet;
		
		SetUnlockStatus status = UIController.shared.dataCenter.gameData.GetSetUnlockStatus(forSet);
		int cheeseNeed = status.cheeseNeeded;
		
		// A count of 1 uses the singular text with "1" highlighted. Any other count, for example
		// 3, goes into the plural format string, wrapped in the yellow color tag.
		if (cheeseNeed == 1) {
			descriptionLabel.text = RenleDex.Utils.HighlightInYellow(SL.SETS_YOU_NEED_SINGULAR, "1");
		} else {
			descriptionLabel.text = string.Format(SL.SETS_YOU_NEED_PLURAL, RenleDex.Utils.WrapInTTYellowColorTag(cheeseNeed.ToString()));
		}
		
		
		// update buttons
		// --> have to update button a second time after store initializes
		PurchaseManager purchaseManager = UIController.shared.purchaseManager;
		iapItemOneSet = purchaseManager.GetIAPUnlockItemForSet(forSet);
		iapItemAllSets = purchaseManager.GetIAPItem(IAPS.kIAPUnlockAllSets);
		
		// If the store is already ready, the buttons are set up at once as if loading had just
		// finished. Otherwise they stay in the loading state until OnProductLoadingFinished or
		// OnProductLoadingFailed fires.
		if (purchaseManager.IsStoreReady()) {
			IAPLoadingFinished();
		}
		else {
			LoadingStarted();
		}
	}
	
	///////////////////////////////////////////////////////////////////////////
	private void Subscribe() {
		TTEventManager.OnIAPPurchaseComplete		+= IAPPurchased;
		TTEventManager.OnIAPPurchaseFailed			+= IAPFailed;

		TTEventManager.OnProductLoadingFailed		+= IAPLoadingFailed;
		TTEventManager.OnProductLoadingFinished		+= IAPLoadingFinished;
	}
	
	///////////////////////////////////////////////////////////////////////////
	private void OnDestroy() {
		// Releases a waiting count that is still held if the pop-up is destroyed while a
		// transaction is pending.
		UnSubscribe();
		UpdateWaiting(false);
	}
	
	///////////////////////////////////////////////////////////////////////////
	private void UnSubscribe() {
		TTEventManager.OnIAPPurchaseComplete		-= IAPPurchased;
		TTEventManager.OnIAPPurchaseFailed			-= IAPFailed;
		
		TTEventManager.OnProductLoadingFailed		-= IAPLoadingFailed;
		TTEventManager.OnProductLoadingFinished		-= IAPLoadingFinished;
	}

	///////////////////////////////////////////////////////////////////////////
	public override void AndroidBackButtonPressed () {
		Dismiss();
	}
	
	
	private void UpdatePriceLabelData() {
		
		buttonOneSet.buttonLabel.text = "-";
		buttonAllSets.buttonLabel.text = "-";
		// If either item is unusable or loading failed, both buttons show "-", even when the other
		// item has a price.
		if (loadingFailed || iapItemOneSet == null || string.IsNullOrEmpty(iapItemOneSet.localizedPriceString) ||
			iapItemAllSets == null || string.IsNullOrEmpty(iapItemAllSets.localizedPriceString))
		{
			buttonOneSet.buttonLabel.text = "-";
			buttonAllSets.buttonLabel.text = "-";
			return;
		}
		if (iapItemOneSet != null && iapItemOneSet.valid) {
			string s = iapItemOneSet.localizedPriceString;
			buttonOneSet.buttonLabel.text = s;
			// Builds the text info for the price, so thereIsMissingGlyph shows whether the font
			// can draw every character. If it cannot, the item's fallback price string is used.
			buttonOneSet.buttonLabel.GetTextInfo(s);
			if (buttonOneSet.buttonLabel.thereIsMissingGlyph) {
				buttonOneSet.buttonLabel.text = iapItemOneSet.FallbackPriceString();
			}
		}
		else {
			buttonOneSet.buttonLabel.text = "-";
		}
		
		if (iapItemAllSets != null && iapItemAllSets.valid) {
			string s = iapItemAllSets.localizedPriceString;
			buttonAllSets.buttonLabel.text = s;
			buttonAllSets.buttonLabel.GetTextInfo(s);
			if (buttonAllSets.buttonLabel.thereIsMissingGlyph) {
				buttonAllSets.buttonLabel.text = iapItemAllSets.FallbackPriceString();
			}
		}
		else {
			buttonAllSets.buttonLabel.text = "-";
		}
	}
	
	///////////////////////////////////////////////////////////////////////////
	private void UpdateButtonUI() {
		
		buttonOneSet.SetLoading(loadingPrices);
		buttonAllSets.SetLoading(loadingPrices);
		// When loading has ended in failure, the labels are reset to "-" and both buttons stay
		// disabled.
		if (!loadingPrices && loadingFailed) {
			
			UpdatePriceLabelData();
			
			buttonOneSet.SetButtonEnabled(false);
			buttonAllSets.SetButtonEnabled(false);
			return;
		}
		// While prices load or a purchase is pending, both buttons are disabled so no second
		// purchase can start.
		if (loadingPrices || transactionInProgress) {
			
			buttonOneSet.SetButtonEnabled(false);
			buttonAllSets.SetButtonEnabled(false);
		}
		else {
			
			buttonOneSet.SetButtonEnabled(!loadingFailed);
			buttonAllSets.SetButtonEnabled(!loadingFailed);
			
			UpdatePriceLabelData();
			
			// handle scenario where IAP Store isn't currently initialized
			if (iapItemOneSet == null || !iapItemOneSet.valid) {
				buttonOneSet.SetLoading(false);
				buttonOneSet.SetButtonEnabled(false);
			}
			
			// handle scenario where IAP store isn't currently initialized
			if (iapItemAllSets == null || !iapItemAllSets.valid) {
				buttonAllSets.SetLoading(false);
				buttonAllSets.SetButtonEnabled(false);
			}
			
			
		}
		// Holds the waiting counter for as long as a transaction is pending.
		UpdateWaiting(transactionInProgress);
	}
	
	///////////////////////////////////////////////////////////////////////////
	private void LoadingStarted() {
		// Starting a load clears any earlier failure.
		loadingFailed = false;
		loadingPrices = true;
		UpdateButtonUI();
	}

	///////////////////////////////////////////////////////////////////////////
	private void IAPLoadingFinished() {
		Debug.Log("===== IAPLoadingFinished");
		loadingPrices = false;
		UpdateButtonUI();
	}

	///////////////////////////////////////////////////////////////////////////
	private void IAPLoadingFailed() {
		Debug.Log("===== IAPLoadingFailed");
		loadingPrices = false;
		loadingFailed = true;
		UpdateButtonUI();
	}
	
	///////////////////////////////////////////////////////////////////////////
	private void BuyOneSetButtonPressed() {
		// Ignores taps while a purchase is pending. If the store is not ready, the tap does
		// nothing.
		if (transactionInProgress) {
			return;
		}
		PurchaseManager pm = UIController.shared.purchaseManager;
		if (pm.IsStoreReady()) {
			if (iapItemOneSet != null) {
				// The flag is set before the purchase request, so the following UpdateButtonUI
				// disables both buttons and takes a waiting count.
				transactionInProgress = true;
				pm.BuyProductID(iapItemOneSet.productId);
			}
			else {
				Debug.LogError("BuySetUnlockPopUp - BuyIAPItemOneSet iapItem is null");
			}
			UpdateButtonUI();
		}
	}
	
	///////////////////////////////////////////////////////////////////////////
	private void BuyAllSetsButtonPressed() {
		// Same guard and flow as BuyOneSetButtonPressed, but for the unlock-all-sets item.
		if (transactionInProgress) {
			return;
		}
		PurchaseManager pm = UIController.shared.purchaseManager;
		if (pm.IsStoreReady()) {
			if (iapItemAllSets != null) {
				transactionInProgress = true;
				pm.BuyProductID(iapItemAllSets.productId);
			}
			else {
				Debug.LogError("BuySetUnlockPopUp - BuyIAPItemAllSets iapItem is null");
			}
			UpdateButtonUI();
		}
	}
	
	///////////////////////////////////////////////////////////////////////////
	private void IAPPurchased(IAPItem item) {
		// Only a purchase of one of this pop-up's items clears the pending flag, but the pop-up is
		// dismissed after any completed purchase event.
		if (item == iapItemOneSet || item == iapItemAllSets) {
			transactionInProgress = false;
		}
		UpdateButtonUI();
		Dismiss();
	}
	
	///////////////////////////////////////////////////////////////////////////
	private void IAPFailed(IAPItem item) {
		// After a failure for one of this pop-up's items, the buttons are enabled again and the
		// waiting count is released.
		if (item == iapItemOneSet || item == iapItemAllSets) {
			transactionInProgress = false;
		}
		UpdateButtonUI();
	}
}
