/*
 * Tests boot the game and decide whether an interstitial opened by searching the output captured
 * around an action and one frame after it for the ad's opening line. Time is the game's unscaled
 * clock, advanced only by Host.Wait, so each minimum interval is checked by waiting to a point
 * measured from the last shown ad, which the tests keep in last. The places and their intervals
 * are 30 seconds for the main menu and a quit, 45 after a completed level and 90 for a restart.
 */
using System;
using Example;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>Interstitials at their places and minimum intervals (simulated time), no-ads, the daily rewarded videos.</summary>
	public class AdTests
	{
		static UIController UI { get { return UIController.shared; } }

		/// <summary>Frames up to that many seconds of the game's unscaled time.</summary>
		static void WaitUntil(float seconds)
		{
			// The target is an absolute time: at 12.5 seconds, WaitUntil(31) waits 18.5.
			Host.Wait(seconds - Time.unscaledTime);
		}

		/// <summary>Whether the action (and the frame after it) opened an interstitial.</summary>
		static bool AdShown(Action action)
		{
			return Start.Output(() => { action(); Host.Frames(1); }).Contains("interstitial YOUR_ADMOB_INTERSTITIAL_AD_UNIT_ID opening");
		}

		static void ToLevelOne()
		{
			Host.Tap("KitchenPage");
			Host.Wait(2);
			Host.Tap("LevelDoor", 1);
			Host.Wait(3);
		}

		[Fact]
		public void AnInterstitialComesOnTheMenuAfterALevelOnQuitFromPauseAndOnRestartPastItsInterval()
		{
			Start.Boot();
			Action optionsAndBack = () => { Host.Tap("OptionsButton"); Host.Wait(1); Host.Tap("BackButton"); Host.Wait(1); };
			// Right after boot the menu's 30 seconds, counted from the start, have not passed; at
			// 31 they have.
			Assert.False(AdShown(optionsAndBack));
			WaitUntil(31);
			Assert.True(AdShown(optionsAndBack));
			float last = Time.unscaledTime;

			Host.Tap("PlayButton");
			Host.Wait(3);
			ToLevelOne();
			Host.Tap();
			Host.Wait(5.5f);
			Host.Tap();
			Host.Wait(6);
			Assert.NotNull(Host.Find("LevelsButton"));
			// The button after a completed level needs 45 seconds since the last ad, so 46 is past
			// it.
			WaitUntil(last + 46);
			Assert.True(AdShown(() => Host.Tap("LevelsButton")));
			last = Time.unscaledTime;

			Host.Wait(3);
			ToLevelOne();
			WaitUntil(last + 31);
			Host.Tap("PauseButton");
			Host.Wait(1);
			Assert.True(AdShown(() => Host.Tap("LevelsButton")));
			last = Time.unscaledTime;

			Host.Wait(3);
			ToLevelOne();
			// A restart needs 90 seconds, so the first reload comes too early and shows nothing.
			Assert.False(AdShown(() => Host.Tap("ReloadButton")));
			Host.Wait(3);
			WaitUntil(last + 91);
			Assert.True(AdShown(() => Host.Tap("ReloadButton")));
		}

		[Fact]
		public void EachPlaceWaitsItsOwnMinimumSinceTheLastAdAndNoneComesOnceNoAdsIsOwned()
		{
			Start.Boot();
			var ads = UI.adManager;
			var places = new[] { new { show = (Action)ads.BackToMainMenu, seconds = 30 }, new { show = (Action)ads.LevelQuit, seconds = 30 },
				new { show = (Action)ads.ButtonAfterLevelComplete, seconds = 45 }, new { show = (Action)ads.LevelRestart, seconds = 90 } };
			float last = 0;
			foreach (var place in places)
			{
				// Half a second short of each place's minimum gives no ad and half a second past
				// it gives one, e.g. a restart at last + 89.5 and last + 90.5.
				WaitUntil(last + place.seconds - 0.5f);
				Assert.False(AdShown(place.show));
				WaitUntil(last + place.seconds + 0.5f);
				Assert.True(AdShown(place.show));
				// The ad opened in the frame captured before now, so last is set back by one
				// frame.
				last = Time.unscaledTime - Host.Frame;
			}

			// With no-ads owned no place opens an ad, even after IgnoreMinTimeForAds is given on
			// the console.
			UI.dataCenter.SetNoAds(true);
			WaitUntil(last + 100);
			Assert.All(places, p => Assert.False(AdShown(p.show)));
			Host.Console("IgnoreMinTimeForAds");
			Assert.All(places, p => Assert.False(AdShown(p.show)));
			UI.dataCenter.SetNoAds(false);
			// With no-ads dropped and the console command given, a restart shows ads 3 seconds
			// apart, far under its 90.
			Assert.True(AdShown(ads.LevelRestart));
			Host.Wait(3);
			Assert.True(AdShown(ads.LevelRestart));
		}

		[Fact]
		public void RewardedVideosPlayAtMostTwiceADay()
		{
			Start.Boot();
			var ads = UI.adManager;
			var results = new System.Collections.Generic.List<bool>();
			Assert.True(ads.CanShowRewardedVideo());
			ads.ShowRewardedVideo(results.Add);
			Assert.True(ads.CanShowRewardedVideo());
			ads.ShowRewardedVideo(results.Add);
			Assert.False(ads.CanShowRewardedVideo());
			Assert.Equal(new[] { true, true }, results);

			// The count is kept per day of the year (UTC) in the saved "day,count" value.
			int today = DateTime.UtcNow.DayOfYear;
			// Saved as the next day of the year (today % 365 + 1, so day 365 gives 1) with count
			// 2: a day other than today starts a new count, so a video plays and the value becomes
			// today with 1.
			LocalSaveManager.SetString("v2_RewardedVideosShown", (today % 365 + 1) + ",2");
			Assert.True(ads.CanShowRewardedVideo());
			ads.ShowRewardedVideo(results.Add);
			Assert.Equal(today + ",1", LocalSaveManager.GetString("v2_RewardedVideosShown"));
			LocalSaveManager.SetString("v2_RewardedVideosShown", "broken");
			// An unreadable value makes the first check false and the next one true.
			Assert.False(ads.CanShowRewardedVideo());
			Assert.True(ads.CanShowRewardedVideo());
		}
	}
}
