using UnityEngine;
using UnityEngine.Purchasing;
using TMPro;
#if RENLEDEX_SHARED
#else
using RenleDex;
#endif


public class StoreLayer : TransitionableLayer
{
	private TransitionableLayer ownerLayer;
	public TextMeshPro numHelmetsLabel;
	public StoreItem smallHelmetsItem;
	public StoreItem mediumHelmetsItem;
	public StoreItem largeHelmetsItem;
	public StoreItem infiniteHelmetsItem;
	public StoreItem noAdsItem;
	private bool _transactionInProgress;
	private bool loadingFailed;
	private StoreItem[] storeItems = new StoreItem[4];
	private bool didInit;
	public GameObject itemsParent;
	public GameObject helmetsBg;

	public void TransitionFromOwner (TransitionableLayer owner)
	{
		this.ownerLayer = owner;
		UIController.shared.layerTransitioner.Transition (this.ownerLayer, this);
	}

	private void Init ()
	{
		if (!this.didInit)
		{
			PurchaseManager purchaseManager = UIController.shared.purchaseManager;
			if (TTConfig.IAP_NO_ADS)
			{
				storeItems [0] = noAdsItem;
				storeItems [1] = smallHelmetsItem;
				storeItems [2] = mediumHelmetsItem;
				storeItems [3] = infiniteHelmetsItem;
				smallHelmetsItem.transform.localPosition = mediumHelmetsItem.transform.localPosition;
				mediumHelmetsItem.transform.localPosition = largeHelmetsItem.transform.localPosition;
				noAdsItem.gameObject.SetActive (true);
				smallHelmetsItem.gameObject.SetActive (true);
				largeHelmetsItem.gameObject.SetActive (false);
				storeItems [0].LoadIAPItem (purchaseManager.GetIAPItem(IAPS.kIAPNoAds));
				storeItems [1].LoadIAPItem (purchaseManager.GetIAPItem(IAPS.kIAPHelmetSmall));
				storeItems [2].LoadIAPItem (purchaseManager.GetIAPItem(IAPS.kIAPHelmetMedium));
				storeItems [3].LoadIAPItem (purchaseManager.GetIAPItem(IAPS.kIAPHelmetInfinite));
			}
			else
			{
				storeItems [0] = smallHelmetsItem;
				storeItems [1] = mediumHelmetsItem;
				storeItems [2] = largeHelmetsItem;
				storeItems [3] = infiniteHelmetsItem;
				noAdsItem.gameObject.SetActive (false);
				smallHelmetsItem.gameObject.SetActive (true);
				largeHelmetsItem.gameObject.SetActive (true);
				storeItems [0].LoadIAPItem (purchaseManager.GetIAPItem(IAPS.kIAPHelmetSmall));
				storeItems [1].LoadIAPItem (purchaseManager.GetIAPItem(IAPS.kIAPHelmetMedium));
				storeItems [2].LoadIAPItem (purchaseManager.GetIAPItem(IAPS.kIAPHelmetLarge));
				storeItems [3].LoadIAPItem (purchaseManager.GetIAPItem(IAPS.kIAPHelmetInfinite));
			}
			TTEventManager.OnIAPPurchaseComplete += this.OnIAPPurchaseComplete;
			TTEventManager.OnIAPPurchaseFailed += this.OnIAPPurchaseFailed;
			TTEventManager.OnProductLoadingFinished += this.OnProductLoadingFinished;
			TTEventManager.OnProductLoadingFailed += this.OnProductLoadingFailed;
			if (Device.IsIPhoneX () && itemsParent != null && helmetsBg != null)
			{
				Vector3 itemsParentPosition = itemsParent.transform.localPosition;
				itemsParentPosition.y = itemsParentPosition.y + 0.0784f;
				itemsParent.transform.localPosition = itemsParentPosition;
				Vector3 helmetsBgPosition = helmetsBg.transform.localPosition;
				helmetsBgPosition.y = helmetsBgPosition.y + 0.0784f;
				helmetsBg.transform.localPosition = helmetsBgPosition;
			}
			TTEventManager.OnAndroidBackButtonPressedWithNoPopUp += this.OnAndroidBackButtonPressedWithNoPopUp;
			this.didInit = true;
		}
	}

	private void OnAndroidBackButtonPressedWithNoPopUp ()
	{
		if (!this.layerReady)
		{
			return;
		}
		if (HedgehogTeam.EasyTouch.EasyTouch.GetEnabled ())
		{
			this.BackButtonPressed ();
		}
	}

	private void Awake ()
	{
		this.Init ();
	}

	private void OnDestroy ()
	{
		TTEventManager.OnIAPPurchaseComplete -= this.OnIAPPurchaseComplete;
		TTEventManager.OnIAPPurchaseFailed -= this.OnIAPPurchaseFailed;
		TTEventManager.OnProductLoadingFinished -= this.OnProductLoadingFinished;
		TTEventManager.OnProductLoadingFailed -= this.OnProductLoadingFailed;
		TTEventManager.OnAndroidBackButtonPressedWithNoPopUp -= this.OnAndroidBackButtonPressedWithNoPopUp;
	}

	private void SetTransactionInProgress (bool isTransactionInProgress)
	{
		if (this._transactionInProgress != isTransactionInProgress)
		{
			this._transactionInProgress = isTransactionInProgress;
			if (this._transactionInProgress)
			{
				UIController.shared.IncrementWaiting ();
			}
			else
			{
				UIController.shared.DecrementWaiting ();
			}
		}
	}

	public void BuyButtonPressed (IAPItem item)
	{
		if (item == null || item.productId == null)
			return;
		this.SetTransactionInProgress (true);
		UIController.shared.purchaseManager.BuyProductID (item.productId);
		this.UpdateButtonUI ();
	}

	private void UpdateNumHelmetsLabel ()
	{
		string countString;
		string labelText;
		if (UIController.shared.dataCenter.infiniteHelmets)
		{
			countString = "∞";
			labelText = string.Format (SL.STORE_YOU_HAVE_MULTIPLE, Utils.WrapInTTYellowColorTag (countString));
		}
		else
		{
			int numHelmets = UIController.shared.dataCenter.numHelmets;
			countString = numHelmets.ToString ();
			if (numHelmets == 1)
			{
				labelText = string.Format (SL.STORE_YOU_HAVE_SINGLE, Utils.WrapInTTYellowColorTag (countString));
			}
			else
			{
				labelText = string.Format (SL.STORE_YOU_HAVE_MULTIPLE, Utils.WrapInTTYellowColorTag (countString));
			}
		}
		numHelmetsLabel.text = labelText;
	}

	private void UpdatePriceLabelData ()
	{
		if (this.loadingFailed)
		{
			foreach (StoreItem storeItem in this.storeItems)
			{
				storeItem.LoadingFailed ();
			}
			return;
		}
		foreach (StoreItem storeItem in this.storeItems)
		{
			storeItem.UpdateButtonStatus ();
		}
	}

	private void UpdateButtonUI ()
	{
		bool infiniteHelmets = UIController.shared.dataCenter.infiniteHelmets;
		bool noAds = UIController.shared.dataCenter.noAds;
		foreach (StoreItem storeItem in this.storeItems)
		{
			IAPItem iapItem = storeItem.iapItem;
			if (iapItem != null)
			{
				if (infiniteHelmets)
				{
					if (iapItem.iapType == TTIAPType.FiniteHelmet || iapItem.iapType == TTIAPType.InfiniteHelmet)
					{
						storeItem.ShowCheckmark ();
					}
				}
				if (noAds && iapItem.iapType == TTIAPType.NoAds)
				{
					storeItem.ShowCheckmark ();
				}
			}
		}
	}

	public override void TransitionInWillBegin ()
	{
		this.Init ();
		PurchaseManager purchaseManager = UIController.shared.purchaseManager;
		this.UpdateNumHelmetsLabel ();
		this.UpdateButtonUI ();
		if (!purchaseManager.IsStoreReady ())
		{
			this.LoadingStarted ();
		}
		else
		{
			this.OnProductLoadingFinished ();
		}
	}

	public override void TransitionInComplete ()
	{
	}

	public void LoadingStarted ()
	{
		foreach (StoreItem storeItem in this.storeItems)
		{
			storeItem.LoadingStarted ();
		}
	}

	private void OnProductLoadingFinished ()
	{
		this.loadingFailed = false;
		this.UpdatePriceLabelData ();
	}

	private void OnProductLoadingFailed ()
	{
		this.loadingFailed = true;
		this.UpdatePriceLabelData ();
	}

	private void OnIAPPurchaseFailed (IAPItem item)
	{
		this.SetTransactionInProgress (false);
		this.UpdateButtonUI ();
		this.UpdateNumHelmetsLabel ();
	}

	private void OnIAPPurchaseComplete (IAPItem item)
	{
		this.SetTransactionInProgress (false);
		this.UpdateButtonUI ();
		this.UpdateNumHelmetsLabel ();
	}

	private void BackButtonPressed ()
	{
		if (!this.layerReady)
		{
			return;
		}
		UIController.shared.layerTransitioner.Transition (this, this.ownerLayer);
	}
}
