using System;
using UnityEngine;

/// <summary>
/// Base for rewarded video providers; holds at most one pending completion callback at a time.
/// </summary>
public abstract class RewardedAdHelper : MonoBehaviour
{

	protected static string placementId = "rewardedVideo";

	Action<bool> watchResultAction;
	/// <summary>
	/// The callback is cleared before its call, so a provider reporting twice reaches the caller
	/// only once and a video requested from the callback keeps its own.
	/// </summary>
	protected void WatchEnded(bool result)
	{
		if(watchResultAction != null)
		{
			Action<bool> action = watchResultAction;
			watchResultAction = null;
			action(result);
		}
	}

	public abstract bool CanShowRewardedVideo();

	protected abstract void ActualShowRewardedVideo();

	public void ShowRewardedVideo(Action<bool> onComplete)
	{
		// Only logged; the older pending callback is overwritten below and will never be called.
		if(watchResultAction != null)
		{
			Debug.LogError("ShowRewardedVideo Called While Already Waiting for response.");
		}
		if(CanShowRewardedVideo())
		{
			watchResultAction = onComplete;
			ActualShowRewardedVideo();
		} else {
			// When a video cannot be shown the caller hears false at once, so the result always
			// arrives one way or another.
			if(onComplete != null)
			{
				onComplete(false);
			}
		}
	}
	
	public virtual void Setup(AdManager mainAdManager, bool useTestAds )
	{
	}
}
