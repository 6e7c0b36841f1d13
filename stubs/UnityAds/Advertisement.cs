// Stand-in for Unity Ads: a video ad that is always ready and, shown, finishes at once.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed,
		Skipped,
		Finished
	}

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		public static bool isSupported
		{
			get { return true; }
		}

		public static bool IsReady()
		{
			return true;
		}

		/// <summary>Logs the ad and answers Finished at once.</summary>
		public static void Show(string placementId, ShowOptions showOptions)
		{
			Debug.Log("Unity Ads: showing " + placementId + " (finished)");
			if (showOptions != null && showOptions.resultCallback != null)
				showOptions.resultCallback(ShowResult.Finished);
		}
	}
}
