/*
 * Shows rewarded videos through Unity Ads, only when the platform is supported and an ad is ready.
 * It reports true to the base class only for a finished view, and false when the video is skipped
 * or fails.
 */
using UnityEngine;
using UnityEngine.Advertisements;


public class UnityRewardedVideoHelper : RewardedAdHelper
{
	public override void Setup(AdManager mainAdManager, bool useTestAds )
	{
	}

	public override bool CanShowRewardedVideo()
	{
		return Advertisement.isSupported && Advertisement.IsReady();
	}

	protected override void ActualShowRewardedVideo()
	{
		
		ShowOptions options = new ShowOptions();
		
		options.resultCallback = delegate (ShowResult res) {
					
					if (res == ShowResult.Finished) {
						WatchEnded(true);
					}
					else if (res == ShowResult.Skipped) {
						WatchEnded(false);
					}
					else if (res == ShowResult.Failed) {
						WatchEnded(false);
					}
		};
		
		Advertisement.Show(placementId, options);
	}
}
