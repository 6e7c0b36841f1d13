/*
 * Drives one AdMob interstitial. Setup creates it and requests a load, and ShowInterstitialAd
 * returns true only once it has loaded. Event handlers and Update share the tryLoadAdAfterTime
 * countdown: 2 seconds after a failed load or a close, 600 seconds after a successful load, and 0
 * while an ad is opening. A shown interstitial is never reloaded; LoadAd first replaces it with a
 * new instance.
 */
using System;
using GoogleMobileAds.Api;
using UnityEngine;

public class AdMobAdHelper : AdHelper
{
	InterstitialAd mainAd;
	
	float tryLoadAdAfterTime;
	bool mainAdShown = false;
	bool isShowingAd = false;
	bool isLoading = false;


	void Update()
	{
		// Zero means idle. Unscaled time keeps the countdown running when timeScale is 0. LoadAd
		// fires only on the frame the value drops below zero, for example from 0.01 to -0.006.
		if(tryLoadAdAfterTime > 0)
		{
			tryLoadAdAfterTime -= Time.unscaledDeltaTime;
			if(tryLoadAdAfterTime < 0) {
				LoadAd();
			}
		}
	}

	/// <summary>
	/// Static, so a second instance also triggers the warning; it only logs, and setup still runs.
	/// </summary>
	static bool didSetup = false;

	public override void Setup(AdManager mainAdManager, bool useTestAds )
	{
		if(didSetup) {
			Debug.Log("TRYING TO SETUP ADS TWICE!!!");
		}
		didSetup = true;

		Debug.Log("Setup ad");
		
		CreateMainAd();
		
		if(mainAd != null)
		{
			LoadAd();
		} else {
			Debug.LogError("mainAd is null after AdMobAdHelper Setup");
		}
	}
	
	void CreateMainAd()
	{
		mainAdShown = false;
		// Handlers are detached from the old instance before it is replaced, so its late events no
		// longer reach this helper.
		if(mainAd != null)
		{
			mainAd.OnAdLoaded -= MainAd_OnAdLoaded;
			mainAd.OnAdClosed -= MainAd_OnAdClosed;
			mainAd.OnAdFailedToLoad -= MainAd_OnAdFailedToLoad;
			mainAd.OnAdLeavingApplication -= MainAd_OnAdLeavingApplication;
			mainAd.OnAdOpening -= MainAd_OnAdOpening;
		}
		mainAd = new InterstitialAd("YOUR_ADMOB_INTERSTITIAL_AD_UNIT_ID");
		if(mainAd != null)
		{
			mainAd.OnAdLoaded += MainAd_OnAdLoaded;
			mainAd.OnAdClosed += MainAd_OnAdClosed;
			mainAd.OnAdFailedToLoad += MainAd_OnAdFailedToLoad;
			mainAd.OnAdLeavingApplication += MainAd_OnAdLeavingApplication;
			mainAd.OnAdOpening += MainAd_OnAdOpening;
		}
	}

	void MainAd_OnAdOpening (object sender, EventArgs e)
	{
		//Stop Any periodic Loads
		EndAdExpiredTimer();
	}

	void MainAd_OnAdLeavingApplication (object sender, EventArgs e)
	{
		
	}

	void MainAd_OnAdFailedToLoad (object sender, AdFailedToLoadEventArgs e)
	{
		isLoading = false;
		tryLoadAdAfterTime = 2f;
		if(e != null) {
			Debug.Log("AdFailedToLoad: " + e.Message);
		}
	}

	void MainAd_OnAdClosed (object sender, EventArgs e)
	{
		Debug.Log("MainAd_OnAdClosed");
		tryLoadAdAfterTime = 2;
		isShowingAd = false;
	}

	void MainAd_OnAdLoaded (object sender, EventArgs e)
	{
		Debug.Log("OnAdLoaded");
		isLoading = false;
		StartAdExpiredTimer();
	}

	void StartAdExpiredTimer()
	{
		tryLoadAdAfterTime = 600;
	}

	void EndAdExpiredTimer()
	{
		tryLoadAdAfterTime = 0;
	}




	void LoadAd()
	{
		// A pending request or an on-screen ad blocks a reload; LoadNewInterstitialAd clears
		// isLoading to force a new request.
		if(isLoading)
		{
			return;
		}
		if(isShowingAd)
		{
			return;
		}

		if(mainAdShown)
		{
			CreateMainAd();
		}
		Debug.Log("Will try to load ad");
		isLoading = true;
		AdRequest request = new AdRequest.Builder().AddTestDevice("TEST_DEVICE_ID_1").AddTestDevice("TEST_DEVICE_ID_2").AddTestDevice("TEST_DEVICE_ID_3").Build();
		mainAd.LoadAd(request);
	}
	
	public override bool ShowInterstitialAd(string location) {
		Debug.Log("AdMob show ad");
		if(mainAd == null || !mainAd.IsLoaded())
		{
			return false;
		}
		
		mainAd.Show();
		isShowingAd = true;
		mainAdShown = true;
		return true;
	}
	
	public override bool ShowRewardedVideo(string location) {
		return false;
	}

	public override void LoadNewInterstitialAd()
	{
		isLoading = false;
		LoadAd();
	}
}
