/*
 * Keeps news items that arrive as JSON, from push messages or the remote-config feed, and shows at
 * most one unseen item per CanShowNews call. Seen state is a PlayerPrefs int per news id.
 * DidShowNews sets it and drops the item from the in-memory queue, which is lost on restart while
 * the seen flags persist. The shared instance is created on first access.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class NewsManager
{
	private static NewsManager _shared = null;

	public static bool canUseFirebase;

	public static NewsManager shared
	{
		get {
			if (_shared == null)
			{
				_shared = new NewsManager();
				_shared.Init();
			}
			return _shared;
		}
	}

	[Serializable]
	public class NewsItem
	{
		public string newsId;
		public string title;
		public string text;
		public bool useDojoPopUpImage;
		public NewsActionType newsActionType;
		public string newsActionTarget;
		public string okButtonText = "OK";

		public static NewsItem FromJson(string json)
		{
			return JsonUtility.FromJson<NewsItem>(json);
		}
	}

	public enum NewsActionType {
		Nothing,
		Link,
		IAP
	}

	List<NewsItem> receivedNewsItems = new List<NewsItem>();

	private void Init()
	{
	}

	/// <summary>
	/// For example, id "42" is stored under the key "NewsSeen_42".
	/// </summary>
	string GetNewsSeenKey(string newsId)
	{
		return "NewsSeen_" + newsId;
	}

	void SetNewsSeen(string newsId)
	{
		string key = GetNewsSeenKey(newsId);
		PlayerPrefs.SetInt(key, 1);
	}

	bool GetNewsSeen(string newsId)
	{
		string key = GetNewsSeenKey(newsId);
		int seen = PlayerPrefs.GetInt(key, 0);
		return seen > 0;
	}

	/// <summary>
	/// Returns the first queued item, in arrival order, that is unseen and, for IAP actions, whose
	/// purchase manager reports the store ready. Returns null when Firebase can't be used or no
	/// item qualifies. Nothing is removed here.
	/// </summary>
	NewsItem ShouldShowNews()
	{
		if (!UIController.canUseFirebase)
			return null;

		foreach (NewsItem item in receivedNewsItems)
		{
			bool canShow = !GetNewsSeen(item.newsId);
			if (item.newsActionType == NewsActionType.IAP)
			{
				// make sure IAP is loaded
				bool iaploaded = false;
				UIController controller = UIController.shared;
				if (controller != null) {
					PurchaseManager purchaseManager = controller.purchaseManager;
					if (purchaseManager != null) {
						if (UIController.shared.purchaseManager.IsStoreReady())
						{
							iaploaded = true;
						}
					}
				}

				if (!iaploaded) {
					canShow = false;
				}
			}

			if (canShow)
			{
				return item;
			}
		}

		return null;
	}

	public void DidShowNews(string newsId)
	{
		SetNewsSeen(newsId);

		int index = -1;
		for (int i = 0; i < receivedNewsItems.Count; i++)
		{
			if (receivedNewsItems[i].newsId == newsId)
			{
				index = i;
				break;
			}
		}

		if (index >= 0)
		{
			receivedNewsItems.RemoveAt(index);
		}
	}

	// returns true if need to show news
	public bool NewsStringReceived(string json)
	{
		NewsItem item = NewsItem.FromJson(json);
		// Items with no id, or already seen, are dropped and return false; a new item is queued
		// and NewsReceived is raised. An id that arrives twice before being shown is queued twice.
		if (item != null && !string.IsNullOrEmpty(item.newsId) && !GetNewsSeen(item.newsId))
		{
			receivedNewsItems.Add(item);
			TTEventManager.NewsReceived();
			return true;
		}

		return false;
	}

	public void CanShowNews()
	{
		// first show local received news
		NewsItem item = ShouldShowNews();
		if (item != null)
		{
			UIController.shared.popUpManager.ShowNewsPopUpIfPossible(item);
		}
		else // check RC feed
		{
			UIController controller = UIController.shared;
			if (controller != null) {
				var rcm = controller.remoteConfigManager;
				if (rcm != null)
				{
					string json = rcm.GetNewsItem();
					if (!string.IsNullOrEmpty(json))
					{
						item = NewsItem.FromJson(json);
                        
						if (item != null && !string.IsNullOrEmpty(item.newsId) && !GetNewsSeen(item.newsId))
						{
							UIController.shared.popUpManager.ShowNewsPopUpIfPossible(item);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Returns the link only when remote config says to show the badge and the link is non-empty.
	/// Otherwise it returns null, including when the controller or remote config is missing.
	/// </summary>
	public string GetSpecialAdBadgeLinkOrNull()
	{
		UIController controller = UIController.shared;
		if (controller != null) {
			var rcm = controller.remoteConfigManager;
			if (rcm != null)
			{
				if (rcm.GetShouldShowDojoBadge())
				{
					string link = rcm.GetShowDojoBadgeLink();
					if (!string.IsNullOrEmpty(link))
					{
						return link;
					}
				}
			}
		}

		return null;
	}
}
