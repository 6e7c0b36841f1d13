// Stand-in for Google Mobile Ads: an interstitial that loads and, shown, opens and closes (logged).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	/// <summary>
	/// LoadAd raises OnAdLoaded from the frame loop (the next Update), then IsLoaded is true. Show raises
	/// OnAdOpening at once and OnAdClosed from the next Update (as the real ad answers after Show has
	/// returned); a shown ad is used up. Each step is logged.
	/// </summary>
	public class InterstitialAd
	{
		readonly string adUnitId;
		bool loaded;

		public InterstitialAd(string adUnitId)
		{
			this.adUnitId = adUnitId;
		}

		public event EventHandler<EventArgs> OnAdLoaded;
#pragma warning disable 67 // no ad here fails to load or leaves the application
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdLeavingApplication;
#pragma warning restore 67
		public event EventHandler<EventArgs> OnAdOpening;
		public event EventHandler<EventArgs> OnAdClosed;

		public bool IsLoaded()
		{
			return loaded;
		}

		public void LoadAd(AdRequest request)
		{
			AdEventPump.NextFrame(() =>
			{
				loaded = true;
				Debug.Log("AdMob: interstitial " + adUnitId + " loaded");
				if (OnAdLoaded != null)
					OnAdLoaded(this, EventArgs.Empty);
			});
		}

		public void Show()
		{
			if (!loaded)
			{
				Debug.Log("AdMob: interstitial " + adUnitId + " not loaded, not shown");
				return;
			}
			loaded = false;
			Debug.Log("AdMob: interstitial " + adUnitId + " opening");
			if (OnAdOpening != null)
				OnAdOpening(this, EventArgs.Empty);
			AdEventPump.NextFrame(() =>
			{
				Debug.Log("AdMob: interstitial " + adUnitId + " closed");
				if (OnAdClosed != null)
					OnAdClosed(this, EventArgs.Empty);
			});
		}
	}

	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message { get; set; }
	}

	public class AdRequest
	{
		public class Builder
		{
			public Builder AddTestDevice(string deviceId)
			{
				return this;
			}

			public AdRequest Build()
			{
				return new AdRequest();
			}
		}
	}

	/// <summary>Runs the ads' answers on the next frame, from a hidden object that outlives scenes.</summary>
	internal class AdEventPump : MonoBehaviour
	{
		static AdEventPump pump;
		static readonly List<Action> pending = new List<Action>();

		internal static void NextFrame(Action action)
		{
			if (pump == null)
			{
				var go = new GameObject("[AdMob]");
				DontDestroyOnLoad(go);
				pump = go.AddComponent<AdEventPump>();
			}
			pending.Add(action);
		}

		void Update()
		{
			Action[] due = pending.ToArray();
			pending.Clear();
			foreach (Action action in due)
				action();
		}

		void OnDestroy()
		{
			pending.Clear();
		}
	}
}
