using UnityEngine;
using TMPro;

/// <summary>
/// Handles the ad or notification pop up appearance and behaviour, runs only when the pop up is invoked.
/// </summary>
public class AdPopUp: TTPopUp
{
	public TextMeshPro titleLabel;
	public TextMeshPro textLabel;
	public GameObject okButton;
	public GameObject fullOkButton;
	public TextMeshPro okButtonLabel;
	public SpriteRenderer backgroundRenderer;
	public Sprite iSlashDojoSprite;

	NewsManager.NewsItem newsItem;


	/// <summary>
	/// Initializes with news item, sets up the labels and background.
	/// </summary>
	public void Init(NewsManager.NewsItem aNewsItem)
	{
		this.newsItem = aNewsItem;

		// This overload passes no result callback. Responses act through the news item's action
		// type instead.
		base.Init(null);

		// The item counts as shown from initialisation, before the enter animation finishes.
		NewsManager.shared.DidShowNews(newsItem.newsId);

		// The image variant shows only the full-size OK button. Title, text and the small OK
		// button are hidden.
		if(newsItem.useDojoPopUpImage)
		{
			backgroundRenderer.sprite = iSlashDojoSprite;
			fullOkButton.SetActive(true);
			titleLabel.gameObject.SetActive(false);
			textLabel.gameObject.SetActive(false);
			okButton.SetActive(false);
		}
		else
		{
			fullOkButton.SetActive(false);
			titleLabel.text = newsItem.title;
			textLabel.text = newsItem.text;
			okButtonLabel.text = newsItem.okButtonText;
			titleLabel.gameObject.SetActive(true);
			textLabel.gameObject.SetActive(true);
			okButton.SetActive(true);
		}

		UIController.shared.analyticsManager.NewsShown(newsItem.newsId);
	}

	/// <summary>
	/// Android back button has been pressed, defaults to cancel button pressed.
	/// </summary>
	public override void AndroidBackButtonPressed()
	{
		// Back always cancels here, whatever dismissOnBackButton is set to.
		CancelButtonPressed();
	}

	/// <summary>
	/// Cancel button has been pressed, pop up should be dismissed.
	/// </summary>
	public void CancelButtonPressed()
	{
		Dismiss();
		CallResponseAction(false);
	}

	/// <summary>
	/// OK button has been pressed, pop up should be dismissed.
	/// </summary>
	public void OKButtonPressed()
	{
		Dismiss();
		CallResponseAction(true);
	}

	void CallResponseAction(bool response)
	{
		// A cancel does nothing more. On OK the target is read as a URL or a product id, depending
		// on the action type.
		if(response)
		{
			switch(newsItem.newsActionType)
			{
				case NewsManager.NewsActionType.Nothing:
					break;
				case NewsManager.NewsActionType.Link:
					Application.OpenURL(newsItem.newsActionTarget);
					break;
				case NewsManager.NewsActionType.IAP:
					UIController.shared.purchaseManager.BuyProductID(newsItem.newsActionTarget);
					break;
			}
		}
	}
}
