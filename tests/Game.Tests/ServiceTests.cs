/*
 * Drives the booted game through its logs, saved files and taps to check analytics events,
 * cloud-message news, the rate-us prompt, progress kept across a quit, console commands, and link
 * and notification calls. Several tests boot, quit and boot again from the same folder, so
 * anything saved before Host.Quit is what the next start reads. Start.Output captures what a step
 * logs, and most assertions search that text.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Example;
using RenleDex;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

namespace Game.Tests
{
	/// <summary>Analytics, news, rate-us, progress between runs, the console, links and notifications from the start.</summary>
	public class ServiceTests
	{
		static UIController UI { get { return UIController.shared; } }
		/// <summary>
		/// Name of the pop-up now shown, or null when none is.
		/// </summary>
		static string PopUp { get { var p = UI.popUpManager.currentPopUp; return p != null ? p.gameObject.name : null; } }

		/// <summary>Level 1 of the kitchen played to its end card with its three cheeses.</summary>
		static void PlayLevelOne()
		{
			// Starts the mouse, jumps after 5.5 s, then waits 6 s, enough for the end card to show
			// in the tests that use it.
			Host.Tap();
			Host.Wait(5.5f);
			Host.Tap();
			Host.Wait(6);
		}

		[Fact]
		public void AnalyticsLogLevelStartsAndTheTutorialAndTheLocalFileIsWrittenOnPauseAndReadAtTheNextStart()
		{
			string folder = null;
			string boot = Start.Output(() => folder = Start.Boot());
			// Takes the user id from the boot log so the save file and the second boot can be
			// checked against it.
			string userId = Regex.Match(boot, "Crashlytics user identifier: (\\S+)").Groups[1].Value;
			Assert.NotEmpty(userId);
			string log = Start.Output(() => { Kitchen.Open(); Kitchen.Play(1); });
			Assert.Contains("Firebase Analytics event tutorial_begin", log);
			Assert.Contains("Firebase Analytics event NEW_LS_CASUAL {LEVEL=1001}", log);
			PlayLevelOne();
			log = Start.Output(() => { Host.Tap("ReplayButton"); Host.Wait(3); });
			Assert.Contains("Firebase Analytics event REPEAT_LS_CASUAL {LEVEL=1001, SCORE=", log);
			Assert.DoesNotContain("tutorial_begin", log);
			// Recorded as one purchase; the saved IAPS count of 1 and the later "IAP = 2" both
			// depend on it.
			StoreTests.Approved(() => UI.purchaseManager.BuyProductID(IAPS.kIAPHelmetSmall));

			// Pausing writes the local play data, and it is read back base64-decoded as XML.
			EngineHost.Pause(true);
			string xml = AnalyticsDataStore.Base64Decode(File.ReadAllText(Path.Combine(folder, "v2_playdata")));
			Assert.Contains("<NoAdsButton><numShown>1</numShown>", xml);
			Assert.Contains("<IAPS>1</IAPS>", xml);
			Assert.Contains("<userId>" + userId + "</userId>", xml);

			// Booting from the same folder must bring back the same user id and carry the purchase
			// count on from 1 to 2.
			boot = Start.Output(() => Start.Boot(folder));
			Assert.Contains("Crashlytics user identifier: " + userId, boot);
			log = Start.Output(() => StoreTests.Approved(() => UI.purchaseManager.BuyProductID(IAPS.kIAPHelmetSmall)));
			Assert.Contains("Firebase Analytics user property IAP = 2", log);
		}

		/// <summary>
		/// Firebase answers its dependency check on a thread-pool thread, as on a device, and the game
		/// polls for the answer each frame: frames until it has come (a free pool thread for it while
		/// the test holds one).
		/// </summary>
		static void WaitForFirebase()
		{
			// Raises the pool's minimum so a thread is free for the dependency check while this
			// test holds one.
			System.Threading.ThreadPool.SetMinThreads(8, 8);
			// Waits at most 3600 frames and yields each time so the pool thread can run.
			for (int i = 0; i < 3600 && !UIController.canUseFirebase; i++)
			{
				Host.Frames(1);
				System.Threading.Thread.Yield();
			}
			Assert.True(UIController.canUseFirebase);
		}

		const string News = "message news_item={\"newsId\":\"spring\",\"title\":\"Spring\",\"text\":\"New rooms\",\"newsActionType\":1,\"newsActionTarget\":\"https://example.com/spring\"}";

		[Fact]
		public void ACloudMessagesNewsShowsOnceAndItsOkOpensTheLink()
		{
			var folder = Start.Boot();
			WaitForFirebase();
			// A payload that is not JSON only logs a JsonException.
			Assert.Contains("Exception: JsonException", Start.Output(() => Host.Run("message news_item=notjson")));
			string log = Start.Output(() => { Host.Run(News); Host.Wait(1); });
			Assert.Equal("AdPopUp(Clone)", PopUp);
			var popUp = (AdPopUp)UI.popUpManager.currentPopUp;
			Assert.Equal("Spring", popUp.titleLabel.text);
			Assert.Equal("New rooms", popUp.textLabel.text);
			Assert.Contains("Firebase Analytics event NEWS_SHOWN {NEWS_ID=spring}", log);
			Assert.Contains("OpenURL: https://example.com/spring", Start.Output(() => { Host.Tap("OKButton"); Host.Wait(1); }));
			Assert.Null(PopUp);
			// The same newsId a second time shows nothing, and after the restart at 803 it still
			// shows nothing, so the shown id is kept in the saved data.
			Host.Run(News);
			Host.Wait(1);
			Assert.Null(PopUp);

			Host.Quit();
			Start.Boot(folder);
			WaitForFirebase();
			Host.Run(News);
			Host.Wait(1);
			Assert.Null(PopUp);
		}

		[Fact]
		public void NewsWaitsForAFreeScreenAndAPurchaseNewsStartsThePurchase()
		{
			Start.Boot();
			WaitForFirebase();
			Host.Tap("PlayButton");
			Host.Wait(3);
			Host.Swipe(true);
			Host.Wait(1);
			Host.Tap("LivingRoomPage");
			Host.Wait(1);
			string sale = "message news_item={\"newsId\":\"sale\",\"title\":\"Sale\",\"text\":\"No ads\",\"newsActionType\":2,\"newsActionTarget\":\"" + IAPS.kIAPNoAds + "\"}";
			// Arrives while the set-unlock pop-up is up; the news must wait until that is closed
			// and the back button leaves the page.
			Host.Run(sale);
			Host.Wait(1);
			Assert.Equal("BuySetUnlockPopUp(Clone)", PopUp);
			Host.Tap("CloseButton");
			Host.Wait(1);
			Host.Tap("BackButton");
			Host.Wait(3);
			Assert.Equal("AdPopUp(Clone)", PopUp);
			// Cancel closes the news without starting a checkout.
			Assert.DoesNotContain("begin_checkout", Start.Output(() => { Host.Tap("CancelButton"); Host.Wait(1); }));
			Assert.Null(PopUp);

			// A new newsId is needed for the news to show again; OK on it starts the purchase,
			// which fails here and leaves noAds off.
			Host.Run(sale.Replace("sale", "sale2"));
			Host.Wait(1);
			Assert.Equal("AdPopUp(Clone)", PopUp);
			string log = Start.Output(() => { Host.Tap("OKButton"); Host.Wait(1); });
			Assert.Contains("begin_checkout {item_id=" + IAPS.kIAPNoAds + "}", log);
			Assert.Contains("PURCHASE_FAIL {item_id=" + IAPS.kIAPNoAds, log);
			Assert.False(UI.dataCenter.noAds);
		}

		[Fact]
		public void TheRateUsPromptComesAfterEnoughThreeCheeseLevelEndsHoldsTheGameAndNeverComesAgainAfterNo()
		{
			var folder = Start.Boot();
			// Sets the countdown to one level end and restarts, so the next three-cheese win
			// prompts.
			LocalSaveManager.SetInt(GDConstants.kLevelCompletesBeforeNextPopUp, 1);
			Host.Quit();
			Start.Boot(folder);
			Kitchen.Open();
			Kitchen.Play(1);
			string log = Start.Output(PlayLevelOne);
			Assert.Contains("Alert shown: Rate RenleDex [Rate it now] [Remind me later] [No, thanks]", log);
			// The game is held at time scale 0 while the alert is open, and the countdown is reset
			// to 6.
			Assert.Equal(0f, Time.timeScale);
			Assert.Equal(6, LocalSaveManager.GetInt(GDConstants.kLevelCompletesBeforeNextPopUp));
			Host.Run("alert reject");
			Assert.Equal(1f, Time.timeScale);
			Host.Tap("NextButton");
			Host.Wait(3);
			// levelIndex counts from 0, so 1 is the second level reached by Next.
			Assert.Equal(1, UI.activeLevel.levelIndex);
			Assert.Equal(GameState.GameStateRunning, GameController.Instance.gsm.gameState);

			// Even with the countdown back at 1 and a day passed, no prompt comes after "No".
			LocalSaveManager.SetInt(GDConstants.kLevelCompletesBeforeNextPopUp, 1);
			RestartADayLater(folder);
			Kitchen.Open();
			Kitchen.Play(1);
			Assert.DoesNotContain("showAlert", Start.Output(PlayLevelOne));
		}

		static bool Prompted(int numCheese)
		{
			// Asks the review check directly for a level end with that many cheeses and reports
			// whether it logged showAlert.
			return Start.Output(() => UI.linkManager.LevelCompleteCanShowReviewPopUp(numCheese)).Contains("showAlert");
		}

		static void Answer(string response)
		{
			// Delivers the answer as the plugin's alert callback; RequireReceiver makes a missing
			// handler an error.
			TTPluginHelper.Instance.gameObject.SendMessage("OnAlertFinish", response, SendMessageOptions.RequireReceiver);
		}

		static void RestartADayLater(string folder)
		{
			// Dates the last prompt 25 hours back, in DateTime.ToBinary form, before the quit so
			// the next boot reads it.
			LocalSaveManager.SetString(GDConstants.kLastRatePopUpTimeKey, DateTime.UtcNow.AddHours(-25).ToBinary().ToString());
			Host.Quit();
			Start.Boot(folder);
		}

		[Fact]
		public void RateUsCountsLevelEndsAsksOnlyAfterThreeCheesesADayApartAndNeverAfterNo()
		{
			var folder = Start.Boot();
			// Fourteen three-cheese ends and one two-cheese end do not prompt, and the next
			// three-cheese end does.
			for (int i = 0; i < 14; i++)
				Assert.False(Prompted(3));
			Assert.False(Prompted(2));
			Assert.True(Prompted(3));
			Assert.Contains("OpenURL: market://", Start.Output(() => Answer("accept")));
			// After accepting, six more ends on the same day do not prompt again.
			for (int i = 0; i < 6; i++)
				Assert.False(Prompted(3));

			RestartADayLater(folder);
			Assert.True(Prompted(3));
			// After rejecting, even a day and six ends later, no prompt comes.
			Answer("reject");
			for (int i = 0; i < 6; i++)
				Prompted(3);
			RestartADayLater(folder);
			Assert.False(Prompted(3));
		}

		[Fact]
		public void ProgressSettingsHelmetsAndTheLegacyCheckAreAsLeftAfterAQuit()
		{
			string folder = null;
			string boot = Start.Output(() => folder = Start.Boot());
			// The first boot looks for legacy data and records that none was found; the second
			// boot does not look again.
			Assert.Contains("TTPluginClass.GetLegacyPlist", boot);
			Assert.Equal(TTUpdateFromLegacy.noFileFound, LocalSaveManager.GetString(TTUpdateFromLegacy.legacyUpdateStatusKey));
			Kitchen.Open();
			Kitchen.Play(1);
			PlayLevelOne();
			Host.Tap("LevelsButton");
			Host.Wait(3);
			Host.Tap("BackButton");
			Host.Wait(2);
			Host.Tap("BackButton");
			Host.Wait(2);
			Host.Tap("OptionsButton");
			Host.Wait(1);
			Host.Tap("MusicButton");
			StoreTests.Approved(() => UI.purchaseManager.BuyProductID(IAPS.kIAPHelmetMedium));
			Host.Quit();

			boot = Start.Output(() => Start.Boot(folder));
			Assert.DoesNotContain("GetLegacyPlist", boot);
			Assert.False(UI.dataCenter.musicOn);
			Assert.True(UI.dataCenter.soundOn);
			Assert.Equal(51, UI.dataCenter.numHelmets);
			Assert.Equal(3, UI.dataCenter.gameData.NumCheesesForLevel(UI.setLevelData.GetSetAtIndex(0).GetLevel(1), GameMode.Casual));
			Host.Tap("PlayButton");
			Host.Wait(3);
			Host.Tap("KitchenPage");
			Host.Wait(2);
			// Door 2 is unlocked because level 1 was won before the quit.
			Assert.False(Host.Find("LevelDoor", 2).GetComponent<LevelDoor>().lockRenderer.gameObject.activeSelf);
		}

		[Fact]
		public void EveryConsoleCommandRunsByName()
		{
			Start.Boot();
			// Cleared so the achievement check at 961 sees only this run's report.
			GooglePlayGames.PlayGamesPlatform.ReportedProgress.Clear();
			// Execute must accept the line, and one frame runs so anything done on the next update
			// is logged too.
			Func<string, string> run = line => Start.Output(() => { Assert.True(Opencoding.CommandHandlerSystem.CommandHandlers.Execute(line)); Host.Frames(1); });
			Assert.Contains("CloudDebugInfo", run("CloudDebugInfo"));
			// Set 0, level index 1, two cheeses: read back below as the puzzle-mode cheese count
			// of that level.
			run("CloudDebugInfo 0 1 2");
			Assert.Equal(2, UI.dataCenter.gameData.NumCheesesForLevel(UI.setLevelData.GetSetAtIndex(0).GetLevelAtIndex(1), GameMode.Puzzle));
			Assert.Contains(">>> Num level completes before next popup: 15", run("RateUsDebugInfo"));
			Assert.Contains("showAlert", run("RateUsPrompt"));
			Assert.Contains("interstitial YOUR_ADMOB_INTERSTITIAL_AD_UNIT_ID opening", run("ShowAd"));
			run("IgnoreMinTimeForAds");
			Assert.True(TTConfig.IGNORE_MIN_TIME_FOR_ADS);
			run("UnIgnoreMinTimeForAds");
			Assert.False(TTConfig.IGNORE_MIN_TIME_FOR_ADS);
			Assert.Contains("Firebase Analytics event testEvent", run("LogFirebaseEvent"));
			Assert.Contains("Will try to load ad", run("LoadNewInterstitialAd"));
			run("SubmitAchievement 100");
			Assert.Contains(new System.Collections.Generic.KeyValuePair<string, double>(TTAch.ACH_CHEESE_LOVER, 100), GooglePlayGames.PlayGamesPlatform.ReportedProgress);
			run("ShowPuzzleModeUnlockedPopUp");
			Assert.Equal("PuzzleModeUnlockedPopUp(Clone)", PopUp);
			Assert.Contains("Exception: NullReferenceException", run("CauseCrash"));
			Assert.Contains(">>> willTryVideo", run("ShowVideo"));
			Assert.Equal(RenleDex.Scenes.FullScreenVideoScene, UI.sceneToSwitchTo);
		}

		[Fact]
		public void LinksAndNotificationsMakeTheirCallsOnThisHost()
		{
			string boot = Start.Output(() => Start.Boot());
			Assert.Contains(">>>> Will cancel and schedule new notifications", boot);
			Assert.DoesNotContain("ttlocalnotifications", boot);
			// A second copy, as a scene holding one loads again, goes at once and schedules nothing.
			Assert.DoesNotContain("Will cancel", Start.Output(() => new GameObject("TTLocalNotifications").AddComponent<TTLocalNotifications>()));
			Assert.Single(UnityEngine.Object.FindObjectsOfType<TTLocalNotifications>());
			Host.Tap("PlayButton");
			Host.Wait(3);
			for (int i = 0; i < 5; i++)
			{
				Host.Swipe(true);
				Host.Wait(1);
			}
			// The five swipes before this bring the link buttons onto the screen.
			Assert.Contains("OpenURL: https://play.google.com/store/apps/dev?id=", Start.Output(() => Host.Tap("MoreGamesButton")));
			string log = Start.Output(() => Host.Tap("FacebookButton"));
			Assert.Contains("AppLauncher: not an Android device", log);
			Assert.Contains("OpenURL: https://www.facebook.com/", log);
			Assert.Contains("OpenURL: https://twitter.com/", Start.Output(() => Host.Tap("TwitterButton")));
			log = Start.Output(() => Host.Tap("ShareButton"));
			Assert.Contains("AndroidJava call: android.content.Intent.putExtra", log);
			Assert.Contains("currentActivity.startActivity(android.content.Intent.createChooser(android.content.Intent {", log);
			Assert.Contains("EXTRA_SUBJECT, RenleDex); putExtra(android.content.Intent.EXTRA_TEXT, https://play.google.com/", log);
			// Shown directly with a null argument; its OK opens the store link.
			UI.popUpManager.ShowTshirtPopUp(null);
			Host.Wait(1);
			Assert.Contains("OpenURL: https://www.amazon.com/", Start.Output(() => Host.Tap("OKButton")));
		}
	}
}
