/*
 * Drives the price button of one store entry. LoadIAPItem stores the item, UpdateButtonStatus
 * shows its price or a dash, the loading methods toggle the loading state, and ButtonPressed hands
 * the item to the StoreLayer.
 */
using UnityEngine;
using TMPro;
using RenleDex;

public class StoreItem : MonoBehaviour {

	public TTButtonModifierLoading priceButton;

	// Working Data
	private IAPItem	_iapItem;

    public GameObject checkMark;

	public StoreLayer storeLayer;

	// Accessors
	public IAPItem iapItem
	{
		get { return _iapItem; }
	}

	// Initialization
	public void LoadIAPItem(IAPItem anIAPItem)
	{
		// Memorize data
		_iapItem = anIAPItem;
	}
	
	#region CustomMethods
	public void UpdateButtonStatus()
	{
		if(_iapItem != null && _iapItem.localizedPriceString != null)
		{
			string priceLabelStr = _iapItem.localizedPriceString;
			priceButton.buttonLabel.text = priceLabelStr;
			priceButton.buttonLabel.GetTextInfo(priceLabelStr);
			if (priceButton.buttonLabel.thereIsMissingGlyph) 
			{
				priceButton.buttonLabel.text = _iapItem.FallbackPriceString();
			}

			priceButton.SetButtonEnabled(true);
			priceButton.SetLoading(false);
		} else {
			// Without an item or price the label shows a dash, but the enabled state is left as it
			// was. LoadingFailed, by contrast, disables the button.
			priceButton.buttonLabel.text = "-";
			priceButton.SetLoading(false);
		}
	}
	#endregion

	public void LoadingStarted()
	{
		priceButton.SetLoading(true);
	}

	public void LoadingFailed()
	{
		priceButton.SetLoading(false);
		priceButton.buttonLabel.text = "-";
		priceButton.SetButtonEnabled(false);
	}

    public void ShowCheckmark()
    {
        priceButton.gameObject.SetActive(false);
        checkMark.SetActive(true);
    }

	public void	ButtonPressed()
	{
		// Passes whatever LoadIAPItem last stored, which is null if it was never called.
		storeLayer.BuyButtonPressed(_iapItem);
	}
}
