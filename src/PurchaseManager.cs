using UnityEngine;
using UnityEngine.Purchasing;
using RenleDex;

public class PurchaseManager : MonoBehaviour,IStoreListener
{
	/// <summary>
	/// These are static so a second PurchaseManager finds the store already initialized and skips
	/// initialization.
	/// </summary>
	static IStoreController m_StoreController;          // The Unity Purchasing system.
	static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

    ProductListBuilder products;
    string lastInitiatedPurchase;

	// Use this for initialization
	void Start ()
	{
		if (m_StoreController == null)
		{
			InitializePurchasing();
		}
	}

	public void InitializePurchasing()
	{
		Utils.TTLog(TTConfig.VERBOSE_IAPS, "Will initialize UnityPurchasing");
		if (IsInitialized())
			return;

		// products must exist before Initialize, because OnInitialized and ProcessPurchase read
		// it.
		products = new ProductListBuilder();
		ConfigurationBuilder builder = products.InitProducts();
		UnityPurchasing.Initialize(this, builder);
	}
	
	/// Called when Unity IAP is ready to make purchases.
	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		RenleDex.Utils.TTLog(RenleDex.TTConfig.VERBOSE_IAPS, "PurchaseManager - OnInitialized");

		// Overall Purchasing system, configured with products for this application.
		m_StoreController = controller;
		// Store specific subsystem, for accessing device-specific store features.
		m_StoreExtensionProvider = extensions;

		// make sure stuff is loaded
		if (m_StoreController != null && m_StoreController.products != null)
		{
			// Only matching IAPItems get store metadata. Items without a store product stay
			// invalid.
			products.ProductsLoaded(m_StoreController.products.all);
			TTEventManager.ProductLoadingFinished(); // doesn't mean we successfully loaded products, but loading is finished
		}
		else
		{
			TTEventManager.ProductLoadingFailed();
		}
	}

    public IAPItem GetIAPItem(string productId)
    {
        return products.GetIAPItem(productId);
    }

    public IAPItem GetIAPUnlockItemForSet(TTSet forSet)
    {
        return products.GetIAPItemForSet(forSet);
	}
	
	public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
		TTEventManager.ProductLoadingFailed();
    }

	private bool IsInitialized()
	{
		return m_StoreController != null && m_StoreExtensionProvider != null;
	}

	public bool IsStoreReady()
    {
        return IsInitialized();
    }

	public bool BuyProductID(string productId)
	{
		UIController.shared.analyticsManager.PurchaseButtonPressed(productId);

		// This is recorded even when the purchase cannot start, and only the latest id is kept.
		lastInitiatedPurchase = productId;

		// If Purchasing has been initialized ...
		if (IsInitialized()) 
		{
            // ... look up the Product reference with the general product identifier and the Purchasing system's products collection.
            Product product = m_StoreController.products.WithID(productId);
			
			// If the look up found a product for this device's store and that product is ready to be sold ... 
			if (product != null  && product.availableToPurchase) 
			{
				Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
				// ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed 
				// asynchronously.
				m_StoreController.InitiatePurchase(product);
				// True only means the purchase started. The outcome arrives later through
				// ProcessPurchase or OnPurchaseFailed.
				return true;
			}
			// Otherwise ...
			else
			{
				Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
				UIController.shared.analyticsManager.PurchaseCouldntStart(productId, "NotFoundOrNotAvailable");
			}
		}
		// Otherwise ...
		else 
		{
			// ... handles attempting to initiate purchase while not initialized.
			Debug.Log("BuyProductID FAIL. Not initialized.");
			UIController.shared.analyticsManager.PurchaseCouldntStart(productId, "NotInitialized");
		}

		return false;
	}

	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
	{
		Utils.TTLog(TTConfig.VERBOSE_IAPS, "Process Purchase For: " + args.purchasedProduct.definition.id);

		string productId = args.purchasedProduct.definition.id;
		IAPItem item = products.GetIAPItem(productId);

		bool wasInitiatedPurchase = false;
		// Any purchase not matching the last initiated id counts as a probable restore, such as
		// restored or redelivered transactions.
		if (lastInitiatedPurchase == productId)
		{
			wasInitiatedPurchase = true;
			lastInitiatedPurchase = null;
		}

		if (wasInitiatedPurchase)
		{
			UIController.shared.analyticsManager.PurchaseComplete(item);
		}
		else
		{
			UIController.shared.analyticsManager.ProbableRestoreComplete(item);
		}

		if (item == null)
		{
			Debug.LogError(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));			
		}
		else
		{
			Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
		}
		
		TTDataCenter dc = UIController.shared.dataCenter;

		switch (item.iapType)
		{
			case TTIAPType.FiniteHelmet:
				// Adds value to the current count, so buying the 20 pack with 5 helmets gives 25.
				dc.SetNumHelmets(dc.numHelmets + item.value);
				break;
			case TTIAPType.InfiniteHelmet:
				dc.SetInfiniteHelmets(true);
				break;
			case TTIAPType.UnlockOneSet:
				dc.gameData.ProcessUnlockPurchaseForSetId(item.setId);
				break;
			case TTIAPType.UnlockAllSets:
				dc.gameData.ProcessUnlockPurchaseForAllSets();
				break;
			case TTIAPType.NoAds:
				dc.SetNoAds(true);
				break;

			case TTIAPType.ChristmasPack:
				// The pack adds a fixed 20 helmets, removes ads and records the purchase.
				dc.SetNumHelmets(dc.numHelmets + 20);
				dc.SetNoAds(true);
				dc.SetDidBuyChristmasPack(true);
				break;
		}
			

		TTEventManager.IAPPurchaseComplete(item);

		// Return a flag indicating whether this product has completely been received, or if the application needs 
		// to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
		// saving purchased products to the cloud, and when that save is delayed. 
		return PurchaseProcessingResult.Complete;
	}

	public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
	{
		// A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
		// this reason with the user to guide their troubleshooting actions.
		Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", 
								  product.definition.storeSpecificId, failureReason));		

		TTEventManager.IAPPurchaseFailed(products.GetIAPItem(product.definition.id));
		// A user cancelling gets no error popup but is still reported to events and analytics.
		if (failureReason != PurchaseFailureReason.UserCancelled)
			UIController.shared.popUpManager.ShowErrorPopUp("Purchase Error", "Error: " + failureReason.ToString());

		UIController.shared.analyticsManager.PurchaseFailed(product.definition.id, failureReason);
	}

	public void RestorePurchases()
	{
		if (!IsInitialized())
		{
			Debug.Log("RestorePurchases FAIL. Not initialized.");
			TTEventManager.RestoreFailed();
			return;
		}

		// Restoring is only done on Apple devices.
		if (Application.platform == RuntimePlatform.OSXPlayer ||
		    Application.platform == RuntimePlatform.IPhonePlayer)
		{
			// Begin the asynchronous process of restoring purchases.
			Debug.Log("RestorePurchases started ...");

			// Fetch the Apple store-specific subsystem.
			var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
			
			if (apple != null)
			{
				// Balanced by DecrementWaiting inside the restore callback.
				UIController.shared.IncrementWaiting();

				apple.RestoreTransactions((result) => {
					Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
					// true means the restore request finished. Restored items arrive separately
					// through ProcessPurchase.
					if (result) 
						TTEventManager.RestoreFinished(); // Restore success doesn't mean any purchases were found to restore
					else
						TTEventManager.RestoreFailed();

					UIController.shared.DecrementWaiting();
				});

				// This second increment has no matching decrement here. The GetOriginalAppVersion
				// result path must balance it.
				UIController.shared.IncrementWaiting();
				TTPluginHelper.Instance.GetOriginalAppVersion();
			}
			else
			{
				TTEventManager.RestoreFailed();
			}
		}
		else
		{
			Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
			TTEventManager.RestoreFailed();
		}
	}
}
