/*
 * Static event hub: components subscribe to named static events, and other code raises them
 * through matching static methods, so senders and listeners never reference each other.
 * Parameterless events are raised through SendNotification. Events that carry an IAP item, an
 * achievement id or a leaderboard score are raised directly, each after its own null check.
 * Because the events are static, subscribers stay referenced until they unsubscribe.
 */
using UnityEngine;
using Soomla;

public class TTEventManager: MonoBehaviour {
	
	/// <summary>
	/// Shared signature of every parameterless event, which is the only delegate type
	/// SendNotification accepts.
	/// </summary>
	public delegate void TTNotification();
    public delegate void TTAchievementNotification(string achievementId);
    public delegate void TTScoreNotification(string leaderboardId, int score);
	public delegate void IAPNotification( IAPItem item);
	
	#region IAP events

	public static event IAPNotification OnIAPPurchaseComplete;
	public static event IAPNotification OnIAPPurchaseFailed;

	#endregion

	#region Settings events

	public static event TTNotification OnGameModeChanged;
    public static event TTNotification OnMusicOnChanged; 
	public static event TTNotification OnSoundOnChanged;  
	public static event TTNotification OnCloudEnabledChanged;
	public static event TTNotification OnHelmetsChanged;
	public static event TTNotification OnNoAdsChanged;
	public static event TTNotification OnDataToPullFromCloud;
	
	#endregion
  
	#region Store loading events
	public static event TTNotification OnProductLoadingFinished; 
	public static event TTNotification OnProductLoadingFailed;
	public static event TTNotification OnRestoreFinished; 
	public static event TTNotification OnRestoreFailed;
	/// <summary>
	/// Grouped in the store region, but raised by LanguageChanged alongside the settings calls.
	/// </summary>
	public static event TTNotification OnLanguageChanged;
	#endregion

	#region Scene transition events

	public static event TTNotification OnSceneTransitionEnded;

	#endregion
  
	#region App state events

	public static event TTNotification OnAppMightQuit;
	/// <summary>
	/// Raised by AppMightQuit right after OnAppMightQuit, so its handlers run after all of the
	/// normal-priority handlers.
	/// </summary>
	public static event TTNotification OnAppMightQuitLowPriority;
	public static event TTNotification OnAppWillResume;
	/// <summary>
	/// Separate from OnDataToPullFromCloud; ThereIsDataToPull raises only this one.
	/// </summary>
	public static event TTNotification OnThereIsDataToPull;

	#endregion

	#region Game Center Events

	public static event TTNotification OnGCPlayerDidChange;

	#endregion

	#region Game Progress Events
	public static event TTNotification OnGameProgressReset;
	#endregion

	#region Achievements events
    public static event TTAchievementNotification OnAchievementSubmitSuccess;
	#endregion

	#region Leaderboard events
    public static event TTScoreNotification OnScoreSubmitSuccess;
	#endregion

	#region Remote Config Events

	public static event TTNotification OnNewsReceived;

	#endregion

	#region Android Back Button Events

	/// <summary>
	/// Raised by AndroidBackButtonPressedWithNoPopUp; CreditsLayer listens to it to navigate back.
	/// </summary>
	public static event TTNotification OnAndroidBackButtonPressedWithNoPopUp;

	#endregion

	/// <summary>
	/// Invokes the delegate only when it has subscribers, because invoking a null event throws
	/// NullReferenceException. Handlers run in subscription order, and an exception in one handler
	/// stops the handlers after it.
	/// </summary>
	public static void SendNotification( TTNotification notification )
	{
		if( notification != null )
			notification();
	}
	
	#region Settings events calls

	public static void GameModeChanged()
	{
		SendNotification(OnGameModeChanged);
	}
    
	public static void MusicOnChanged()
	{
   	SendNotification(OnMusicOnChanged);
	}
	
	public static void SoundOnChanged()
	{
    	SendNotification(OnSoundOnChanged);
	}
	
	public static void CloudEnabledChanged()
	{
    SendNotification(OnCloudEnabledChanged);
	}
	
	/// <summary>
	/// Raises OnDataToPullFromCloud only, not OnThereIsDataToPull.
	/// </summary>
	public static void DataToPullFromCloud()
	{
			SendNotification(OnDataToPullFromCloud);
	}
	
	public static void NumHelmetsChanged()
	{
    SendNotification(OnHelmetsChanged);
	}
	
	public static void NoAdsChanged()
	{
		SendNotification(OnNoAdsChanged);
	}
	
	public static void LanguageChanged()
	{
		SendNotification(OnLanguageChanged);	
	}

	public static void GameProgressReset()
	{
		SendNotification(OnGameProgressReset);
	}
	#endregion

	#region Remove Config events calls
	public static void NewsReceived()
	{
		SendNotification(OnNewsReceived);
	}
	#endregion

	#region Android Back Button Events

	public static void AndroidBackButtonPressedWithNoPopUp()
	{
		SendNotification(OnAndroidBackButtonPressedWithNoPopUp);	
	}
    #endregion
    
	#region App state events calls

	public static void ThereIsDataToPull()
	{
		SendNotification(OnThereIsDataToPull);
	}

	public static void AppWillResume()
	{
		SendNotification(OnAppWillResume);
	}

	public static void AppMightQuit()
	{
	  // The order matters: every OnAppMightQuit handler finishes before any low-priority handler
	  // starts.
	  SendNotification(OnAppMightQuit);
	  SendNotification(OnAppMightQuitLowPriority);
	}

	#endregion

	#region Game Center event calls

	public static void GCPlayerChanged()
	{
		SendNotification(OnGCPlayerDidChange);
	}
	#endregion

	#region IAP events calls

	public static void ProductLoadingFinished()
	{
		SendNotification (OnProductLoadingFinished);
	}

	public static void ProductLoadingFailed()
	{
		SendNotification (OnProductLoadingFailed);
	}

	public static void RestoreFinished()
	{
		SendNotification(OnRestoreFinished);
	}

	public static void RestoreFailed()
	{
		SendNotification(OnRestoreFailed);
	}

	public static void IAPPurchaseComplete(IAPItem item)
	{
		// Checked inline because SendNotification cannot take the IAPNotification delegate type.
		if (OnIAPPurchaseComplete != null)
		{
			OnIAPPurchaseComplete(item);
		}
	}

	public static void IAPPurchaseFailed(IAPItem item)
	{
		if (OnIAPPurchaseFailed != null)
		{
			OnIAPPurchaseFailed(item);
		}
	}

	#endregion

	#region Scene transition events calls

	public static void SceneTransitionEnded()
	{
		SendNotification(OnSceneTransitionEnded);
	}

	#endregion

	#region Achievements events calls

	public static void AchievementSubmittedWithSuccess( string achievementId )
	{
		if (OnAchievementSubmitSuccess != null)
		{
            OnAchievementSubmitSuccess(achievementId);
		}
	}
    
	#endregion

	#region Leaderboard events calls

	public static void ScoreSubmittedWithSuccess( string leaderboardId, int score )
	{
		// Passes the leaderboard id and score to handlers unchanged.
		if (OnScoreSubmitSuccess != null)
		{
            OnScoreSubmitSuccess(leaderboardId, score);
		}
	}

	#endregion
}
