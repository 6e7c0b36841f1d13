/*
 * Shows a purchase panel for the special pack when it can be sold, fitting its localized titles to
 * size and adapting scale and position to the device. Setup decides visibility and subscribes to
 * purchase events. BuyButtonPressed starts a purchase and raises the shared waiting indicator, and
 * the complete or failed handlers lower it again.
 */
using UnityEngine;
using RenleDex;
using TMPro;

public class SpecialOfferIAP : MonoBehaviour {

	// UI Elements
    public TextMeshPro percentLabel;
    public TextMeshPro newYearTitle;
    public TextMeshPro saleTitle;

	public SpriteRenderer	contentImage;

	public TextMeshPro contentText;

	public Sprite helmetsImage;
	public Sprite helmetsPlusNoAdsImage;

	public GameObject checkMark;

	public TTButtonModifierLoading priceButton;

    public SpriteRenderer background;

    private bool	_transactionInProgress = false;

	// Setup
	public bool Setup (float rightLimitX)
	{
		IAPItem offer = UIController.shared.purchaseManager.GetIAPItem(IAPS.kIAPSpecialPack);
        // The panel is hidden when the product or its price is missing, or when the Christmas pack
        // was bought or ads were removed.
        bool isReady = ((offer != null) && (offer.localizedPriceString != null));

        if(UIController.shared.dataCenter.didBuyChristmasPack)
        {
            isReady = false;
        }

        if (UIController.shared.dataCenter.noAds)
        {
            isReady = false;
        }

        if(isReady)
		{
			gameObject.SetActive (true);

			string priceLabelStr = offer.localizedPriceString;
			priceButton.buttonLabel.text = priceLabelStr;
			// GetTextInfo lets the label report glyphs its font lacks, and in that case the
			// fallback price string is used.
			priceButton.buttonLabel.GetTextInfo (priceLabelStr);
			if (priceButton.buttonLabel.thereIsMissingGlyph) 
			{
				priceButton.buttonLabel.text = offer.FallbackPriceString ();
			}
			priceButton.SetLoading (false);
			priceButton.SetButtonEnabled (true);

            string lang = I2.Loc.LocalizationManager.CurrentLanguageCode;
            // For the codes "ja" and "jp", fixed literals are used instead of the SL strings.
            if (lang == "ja" || lang == "jp")
            {
                newYearTitle.text = "NEW YEAR";
                saleTitle.text = "SALE";
            }
            else {
                newYearTitle.text = SL.NEW_YEAR;
                saleTitle.text = SL.SALE;
            }

			// Change positions and scales if needed.
			newYearTitle.ForceMeshUpdate();
			// The mesh update makes renderedWidth and renderedHeight reflect the new text before
			// they are measured.
			saleTitle.ForceMeshUpdate();

            float newYearTitleWidth = newYearTitle.renderedWidth;
            float saleTitleWidth = saleTitle.renderedWidth;

            float newYearTitleHeight = newYearTitle.renderedHeight;
            float saleTitleHeight = saleTitle.renderedHeight;

            bool didChange = false;
            // Titles wider than 1.65 (new year) or 1.4 (sale) are scaled down uniformly to that
            // width. A new year title 2.2 wide gets scale 0.75, and its height is scaled to match.
            if (newYearTitleWidth > 1.65f) {
                float scaleMult = 1.65f / newYearTitleWidth;
                newYearTitle.rectTransform.localScale = new Vector3(scaleMult, scaleMult, 1);
				newYearTitleHeight = newYearTitleHeight * scaleMult;
                didChange = true;
            }

            if (saleTitleWidth > 1.4f) {
                float scaleMult = 1.4f / saleTitleWidth;
                saleTitle.rectTransform.localScale = new Vector3(scaleMult, scaleMult, 1);
				saleTitleHeight = saleTitleHeight * scaleMult;
                didChange = true;
            }

            if (didChange) {
                Vector3 localPos = saleTitle.rectTransform.localPosition;
				// The sale title is placed directly below the new year title using the scaled
				// heights. For example, new year y 1.0 with heights 0.3 and 0.25 gives 0.45.
				localPos.y = newYearTitle.rectTransform.localPosition.y - newYearTitleHeight - saleTitleHeight;
                saleTitle.rectTransform.localPosition = localPos;
            }
				
			Vector3 pos = this.gameObject.transform.localPosition;
			if (Device.HD_MODE)
			{
				gameObject.transform.localScale = new Vector3(Constants.iPadScaleMultiplier, Constants.iPadScaleMultiplier, 1);
				pos.x = -3.65f;
			}
			// Runs after the HD branch, so when both hold, the iPhone X scale and x replace the HD
			// ones.
			if(Device.IsIPhoneX()){
				gameObject.transform.localScale = new Vector3(1f/Constants.iPhoneXScaleMultiplier, 1f/Constants.iPhoneXScaleMultiplier, 1);
				pos.x = -3.61f;	
			}
			this.gameObject.transform.localPosition = pos;
						
            // Removing first keeps one subscription per handler when Setup runs more than once.
            UnSubscribe();
            Subscribe();
        } else {
            gameObject.SetActive(false);
        }

        return isReady;
	}
	
    void OnDestroy () {

        UnSubscribe ();
    }

    void Subscribe () {
		TTEventManager.OnIAPPurchaseComplete += OnIAPPurchaseComplete;
		TTEventManager.OnIAPPurchaseFailed += OnIAPPurchaseFailed;
    }

    void UnSubscribe () {
		TTEventManager.OnIAPPurchaseComplete -= OnIAPPurchaseComplete;
		TTEventManager.OnIAPPurchaseFailed -= OnIAPPurchaseFailed;
	}

	/// <summary>
	/// Only the special pack shows as bought; any completed purchase ends the wait.
	/// </summary>
	void OnIAPPurchaseComplete(IAPItem item)
	{
		if (item.productId == IAPS.kIAPSpecialPack) {
			checkMark.SetActive (true);
			priceButton.gameObject.SetActive (false);
		}

		SetTransactionInProgress(false);
	}

	void OnIAPPurchaseFailed(IAPItem item)
	{
		SetTransactionInProgress(false);

	}

	private void UpdateButtonUI()
	{
	}

    private void SetTransactionInProgress(bool isTransactionInProgress)
    {
		// Acting only on a change keeps each IncrementWaiting matched by one DecrementWaiting. A
		// completion or failure event that arrives when nothing is pending therefore does not
		// decrement.
		if (_transactionInProgress != isTransactionInProgress) 
		{
			_transactionInProgress = isTransactionInProgress;

			if (_transactionInProgress) {
				UIController.shared.IncrementWaiting ();
			} else {
				UIController.shared.DecrementWaiting ();
			}
		}
    }

	// UI Button Handlers

	public void BuyButtonPressed()
	{
		IAPItem item = UIController.shared.purchaseManager.GetIAPItem(IAPS.kIAPSpecialPack);
		if(item == null || item.productId == null){
            return;
        }

		// Set before BuyProductID so that a completion event raised during that call still finds a
		// pending transaction to close.
		SetTransactionInProgress(true);

		UIController.shared.purchaseManager.BuyProductID(item.productId);

		UpdateButtonUI();
	}
}
