/*
 * Base ad provider that shows nothing and reports false for every show request; AdMobAdHelper
 * overrides these methods for a real network.
 */
using GoogleMobileAds.Api;
using UnityEngine;

public class AdHelper : MonoBehaviour
{

    

	public virtual void Setup(AdManager mainAdManager, bool useTestAds )
	{
	}

	public virtual bool ShowInterstitialAd(string location)
	{
		return false;
	}

	public virtual bool ShowRewardedVideo(string location)
	{
		return false;
	}

	public virtual void LoadNewInterstitialAd()
	{
	}
}
