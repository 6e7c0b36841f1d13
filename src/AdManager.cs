using UnityEngine;
using RenleDex;
using System;

/// <summary>
/// Chooses ad providers at start and spaces interstitials per location using unscaled time since
/// the last ad.
/// </summary>
public class AdManager : MonoBehaviour
{
	public const string kMainMenuAdLocation = "Main Menu";
	public const string kGameOverAdLocation = "Game Over";
	public const string kLevelRestartAdLocation = "Level Restart";
	public const string kLevelQuitAdLocation = "Level Quit";

	AdHelper adHelper;
	RewardedAdHelper rewardedAdHelper;

	private bool _adsRemoved = false;
	/// <summary>
	/// Debug flag wins over the saved purchase so no-ads builds can still be tested with ads.
	/// </summary>
	private bool adsRemoved
	{
		get {
			if(TTConfig.IGNORE_NO_ADS) {
				return false;
			}
			return _adsRemoved;
		}
	}

	/// <summary>
	/// Starts at zero, so the first ad at a location needs its minimum seconds since app start.
	/// </summary>
	float lastAdShownAtSecond = 0;
	
	float secondsBeforeMainMenuAd = 30;
	float secondsBeforeGameOverAd = 45;
	float secondsBeforeLevelRestartAd = 90;
	float secondsBeforeLevelQuitAd = 30;

	void Start()
	{
		TTEventManager.OnNoAdsChanged += OnNoAdsChanged;

		_adsRemoved = UIController.shared.dataCenter.noAds;

		// Helper is chosen only here; buying no-ads later updates the flag but keeps the real
		// helper, which CanShowAds then blocks.
		if(adsRemoved)
		{
			//Add Empty Dummy class so we don't have issues when trying to use the ad stuff later
			adHelper = gameObject.AddComponent<AdHelper>();
		} else {
			if(TTConfig.storeType == StoreType.GooglePlay)
			{
				adHelper = gameObject.AddComponent<AdMobAdHelper>();
			} else {
				//Activate AdMob for amazon store build
				if(TTConfig.storeType == StoreType.Amazon) {
					adHelper = gameObject.AddComponent<AdMobAdHelper>();
				} else {
					adHelper = gameObject.AddComponent<AdHelper>();
				}
			}
			
			// Setup runs only for real helpers; the dummy added for removed ads needs none.
			adHelper.Setup(this, TTConfig.USE_TEST_ADS);
		}
		if(TTConfig.VIDEO_REWARDS_ENABLED) {
			rewardedAdHelper = gameObject.AddComponent<UnityRewardedVideoHelper>();
			rewardedAdHelper.Setup(this, TTConfig.USE_TEST_ADS);
		}
	}

	void OnDestroy()
	{
		TTEventManager.OnNoAdsChanged -= OnNoAdsChanged;
	}

	/// <summary>
	/// Saved value is "dayOfYear,count", e.g. "143,2" blocks further videos on day 143; UTC day of
	/// year, so the same day next year also matches.
	/// </summary>
	public bool CanShowRewardedVideo()
	{
		DateTime utcTime = DateTime.UtcNow;
		int dayOfTheYear = utcTime.DayOfYear;
		try
		{
			string previous = LocalSaveManager.GetString("v2_RewardedVideosShown");
			if(!String.IsNullOrEmpty(previous))
			{
				string[] prevs = previous.Split(',');
				int prevDayYear = int.Parse(prevs[0]);
				if(dayOfTheYear == prevDayYear)
				{
					//Same day, Let's prevent more than x times per days
					int showsThisDay = int.Parse(prevs[1]);
					if(showsThisDay >= 2)
					{
						return false;
					}
				}
			}
		} catch (Exception e)
		{
			Debug.LogException(e);
			//Sorry, this didn't work... delete it!
			LocalSaveManager.DeleteKey("v2_RewardedVideosShown");
			return false;
		}

		//Only Allow Rewarded Videos if they are enabled
		//And the Ad Helper exists!
		return TTConfig.VIDEO_REWARDS_ENABLED && rewardedAdHelper != null && rewardedAdHelper.CanShowRewardedVideo();
	}

	/// <summary>
	/// Counts the attempt even when the video cannot play or the helper is missing, so failed tries
	/// also use up the daily limit of two.
	/// </summary>
	public void ShowRewardedVideo(Action<bool> videoShowResult)
	{
		if(rewardedAdHelper != null)
		{
			rewardedAdHelper.ShowRewardedVideo(videoShowResult);
		} else {
			// Called without a null check, unlike the base helper, so callers must pass a callback
			// here.
			videoShowResult(false);
		}
		//Regardless, We are trying to show... so record the broad today row
		DateTime utcTime = DateTime.UtcNow;
		int dayOfTheYear = utcTime.DayOfYear;
		try
		{
			string previous = LocalSaveManager.GetString("v2_RewardedVideosShown");
			int incrementValue = 1;
			if(!String.IsNullOrEmpty(previous))
			{
				string[] prevs = previous.Split(',');
				int prevDayYear = int.Parse(prevs[0]);
				if(dayOfTheYear == prevDayYear)
				{
					//We are on the same day, just increment by 1
					incrementValue = int.Parse(prevs[1]);
					//This is the new value
					incrementValue++;
				} else {
					//new day, let's just reset
					incrementValue = 1;
				}
			}
		
			// Example: saved "143,1" on day 143 becomes "143,2"; on day 144 it becomes "144,1".
			previous = dayOfTheYear.ToString() + "," + incrementValue.ToString();
		
			LocalSaveManager.SetString("v2_RewardedVideosShown", previous);
		} catch (Exception e)
		{
			Debug.LogException(e);
		}
	}

	void OnNoAdsChanged()
	{
		_adsRemoved = UIController.shared.dataCenter.noAds;
	}

	public void LoadNewInterstitialAd()
	{
		adHelper.LoadNewInterstitialAd();
	}

	public void ForceShowAd()
	{
		//This function will disregard time and whether we are allowed to make the ad request or not. Only for debugging!
		Debug.Log("ForceShowAd");
		adHelper.ShowInterstitialAd("Test");
	}

	/// <summary>
	/// Time must strictly exceed the minimum: at exactly 30 seconds the main menu ad is still
	/// blocked.
	/// </summary>
	bool CanShowAds(float minSecondsForLocation)
	{
		//Ads removed? Can't show
		if(adsRemoved) return false;

		//Show no matter the minimum time? Sure, why not, you can show it!
		if(TTConfig.IGNORE_MIN_TIME_FOR_ADS) return true;

		//Otherwise check whether enough time has passed before trying to show the ad
		return minSecondsForLocation < _GetTimeSinceLastAd();
	}

	float _GetTimeSinceLastAd()
	{
		return Time.unscaledTime - lastAdShownAtSecond;
	}

	void RecordAdShown()
	{
		lastAdShownAtSecond = Time.unscaledTime;
	}

	public void BackToMainMenu()
	{
		if(!CanShowAds(secondsBeforeMainMenuAd)) return;

		if(adHelper.ShowInterstitialAd(kMainMenuAdLocation)) {
			RecordAdShown();
		}
	}

	public void LevelRestart()
	{
		if(!CanShowAds(secondsBeforeLevelRestartAd)) return;

		if(adHelper.ShowInterstitialAd(kLevelRestartAdLocation)) {
			RecordAdShown();
		}
	}

	public void LevelQuit()
	{
		if(!CanShowAds(secondsBeforeLevelQuitAd)) return;

		if(adHelper.ShowInterstitialAd(kLevelQuitAdLocation)) {
			RecordAdShown();
		}
	}

	/// <summary>
	/// Restarts spacing from when the ad closed, so the ad's own display time does not count toward
	/// the next gap.
	/// </summary>
	public void AdDismissed()
	{
		RecordAdShown();
	}

	public void ButtonAfterLevelComplete()
	{
		if(!CanShowAds(secondsBeforeGameOverAd)) return;

		if(adHelper.ShowInterstitialAd(kGameOverAdLocation)) {
			RecordAdShown();
		}
	}
}
