using System;
using System.Linq;
using Example;
using HedgehogTeam.EasyTouch;
using RenleDex;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

namespace Game.Tests
{
	/// <summary>The store and purchases from the start: the stand-in answers unpaid unless a test approves.</summary>
	public class StoreTests
	{
		static UIController UI { get { return UIController.shared; } }
		static TTDataCenter Data { get { return UI.dataCenter; } }
		static T Live<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }
		static string Label(string item) { return Host.Find(item + "Buy").GetComponent<TTButtonModifierLoading>().buttonLabel.text; }
		/// <summary>
		/// First throws if no store item has that name, so a renamed item fails the test rather
		/// than reading as unchecked.
		/// </summary>
		static bool Checked(string item) { return UnityEngine.Object.FindObjectsOfType<StoreItem>().First(i => i.name == item).checkMark.activeSelf; }

		/// <summary>
		/// Approval is switched off in finally, so a failed assertion inside cannot leave later
		/// taps in the same process approved.
		/// </summary>
		internal static void Approved(Action action)
		{
			StandInStore.ApprovePurchasesForTests(true);
			try { action(); }
			finally { StandInStore.ApprovePurchasesForTests(false); }
		}

		/// <summary>
		/// However a purchase ends, the wait overlay must be hidden again and EasyTouch input
		/// enabled again.
		/// </summary>
		static void AssertNotWaiting()
		{
			Assert.False(UI.waitLayer.overlay.activeSelf);
			Assert.True(EasyTouch.GetEnabled());
		}

		[Fact]
		public void StoreListsThePricesFromTheMenusAndAnUnpaidBuyEndsInTheFailurePath()
		{
			Start.Boot();
			Host.Tap("StoreButton");
			Host.Wait(1);
			Assert.True(Live<StoreLayer>().isActiveAndEnabled);
			Assert.All(new[] { "NoAds", "SmallHelmets", "MediumHelmets", "InfiniteHelmets" }, i => Assert.Equal("$0.99", Label(i)));
			// A fresh save starts with one helmet, shown with the single-helmet wording.
			Assert.Equal(string.Format(SL.STORE_YOU_HAVE_SINGLE, Utils.WrapInTTYellowColorTag("1")), Live<StoreLayer>().numHelmetsLabel.text);

			string log = Start.Output(() => Host.Tap("SmallHelmetsBuy"));
			Assert.Contains("begin_checkout {item_id=" + IAPS.kIAPHelmetSmall, log);
			Assert.Contains("PURCHASE_FAIL {item_id=" + IAPS.kIAPHelmetSmall + ", FAIL_REASON=PaymentDeclined", log);
			// The declined buy leaves the count at 1, and the restore fails too, so no flag gets
			// set.
			Assert.Equal(1, Data.numHelmets);
			AssertNotWaiting();
			log = Start.Output(() => UI.purchaseManager.RestorePurchases());
			Assert.Contains("RestorePurchases FAIL", log);
			Assert.Equal(1, Data.numHelmets);
			Assert.False(Data.noAds || Data.infiniteHelmets);

			Host.Tap("BackButton");
			Host.Wait(1);
			Assert.True(Live<MainMenuLayer>().isActiveAndEnabled);
			Host.Tap("PlayButton");
			Host.Wait(3);
			Host.Tap("KitchenPage");
			Host.Wait(2);
			// From the kitchen level select, the helmet button opens the store in place of the
			// levels layer.
			Host.Tap("HelmetButton");
			Host.Wait(1);
			Assert.True(Live<StoreLayer>().isActiveAndEnabled);
			Assert.Null(Live<LevelsLayer>());
		}
	
		[Fact]
		public void ApprovedPurchasesGrantHelmetPacksInfiniteHelmetsNoAdsAndTheChristmasPackSavedAndShown()
		{
			var folder = Start.Boot();
			Host.Tap("StoreButton");
			Host.Wait(1);
			var store = Live<StoreLayer>();
			string log = null;
			Approved(() =>
			{
				Host.Tap("SmallHelmetsBuy");
				// The count starts from 1. The small pack brings it to 21, and the medium pack
				// plus the large one bought by product ID bring it to 221.
				Assert.Equal(21, Data.numHelmets);
				Host.Tap("MediumHelmetsBuy");
				UI.purchaseManager.BuyProductID(IAPS.kIAPHelmetLarge);
				Assert.Equal(221, Data.numHelmets);
				Assert.Equal(string.Format(SL.STORE_YOU_HAVE_MULTIPLE, Utils.WrapInTTYellowColorTag("221")), store.numHelmetsLabel.text);
				Assert.False(Data.noAds);
				Host.Tap("NoAdsBuy");
				Assert.True(Data.noAds);
				Assert.True(Checked("NoAds"));
				Assert.False(Checked("SmallHelmets"));
				// Buying infinite helmets also marks the small pack as checked, and the count
				// label shows an infinity sign.
				log = Start.Output(() => Host.Tap("InfiniteHelmetsBuy"));
				Assert.True(Data.infiniteHelmets);
				Assert.True(Checked("SmallHelmets") && Checked("InfiniteHelmets"));
				Assert.Equal(string.Format(SL.STORE_YOU_HAVE_MULTIPLE, Utils.WrapInTTYellowColorTag("∞")), store.numHelmetsLabel.text);
				UI.purchaseManager.BuyProductID(IAPS.kIAPSpecialPack);
				// The Christmas pack still adds 20 to the stored count, from 221 to 241, even
				// while infinite helmets are on.
				Assert.Equal(241, Data.numHelmets);
				Assert.True(Data.didBuyChristmasPack);
			});
			Assert.Contains("ecommerce_purchase {item_id=" + IAPS.kIAPHelmetInfinite + ", currency=USD, value=0.99}", log);
			AssertNotWaiting();

			// Quitting and booting again on the same folder brings back the count, the flags and
			// the store check marks from the save.
			Host.Quit();
			Start.Boot(folder);
			Assert.Equal(241, Data.numHelmets);
			Assert.True(Data.infiniteHelmets && Data.noAds && Data.didBuyChristmasPack);
			Host.Tap("StoreButton");
			Host.Wait(1);
			Assert.True(Checked("NoAds") && Checked("MediumHelmets"));
		}

		static SetPage Page(string name) { return UnityEngine.Object.FindObjectsOfType<SetPage>().First(p => p.name == name); }

		[Fact]
		public void TheUnlockPopUpBuysOneSetThenAllSetsAndTheSetsStayOpenAfterARestart()
		{
			var folder = Start.Boot();
			Host.Tap("PlayButton");
			Host.Wait(3);
			Host.Swipe(true);
			Host.Wait(1);
			Host.Tap("LivingRoomPage");
			Host.Wait(1);
			// The first tap only opens the unlock pop-up. The page stays locked until a tap is
			// approved.
			Host.Tap("BuyOneSetButton");
			Host.Wait(1);
			Assert.Equal("BuySetUnlockPopUp(Clone)", UI.popUpManager.currentPopUp.name);
			Assert.True(Page("LivingRoomPage").locked);
			AssertNotWaiting();

			Approved(() => Host.Tap("BuyOneSetButton"));
			Host.Wait(1);
			Assert.Null(UI.popUpManager.currentPopUp);
			Assert.False(Page("LivingRoomPage").locked);
			// The set at index 1, just bought, is unlocked while index 2 stays locked, so one
			// purchase opens one set.
			var sets = UI.setLevelData.ttSets.ToList();
			Assert.True(Data.gameData.GetSetUnlockStatus(sets[1]).isUnlocked);
			Assert.False(Data.gameData.GetSetUnlockStatus(sets[2]).isUnlocked);

			Host.Swipe(true);
			Host.Wait(1);
			Host.Tap("FitnessRoomPage");
			Host.Wait(1);
			Approved(() => Host.Tap("BuyAllSetsButton"));
			Host.Wait(1);
			Assert.False(Page("FitnessRoomPage").locked);
			Assert.All(sets, s => Assert.True(Data.gameData.GetSetUnlockStatus(s).isUnlocked));
			AssertNotWaiting();

			Host.Quit();
			Start.Boot(folder);
			Host.Tap("PlayButton");
			Host.Wait(3);
			Assert.False(Page("LivingRoomPage").locked);
			// Three swipes from the first page reach the garage, set index 3. Now that it is
			// unlocked, tapping it opens the level select scene.
			for (int i = 0; i < 3; i++)
			{
				Host.Swipe(true);
				Host.Wait(1);
			}
			Host.Tap("GaragePage");
			Host.Wait(2);
			Assert.Equal(3, UI.activeSet.setIndex);
			Assert.Equal(RenleDex.Scenes.LevelSelectScene, UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
		}

		[Fact]
		public void WithoutHelmetsTheGamesHelmetButtonOpensTheStoreAndAHelmetBoughtThereIsPutOn()
		{
			Start.Boot();
			var kitchen = UI.setLevelData.GetSetAtIndex(0);
			// Kitchen levels 1 and 2 are recorded as complete so that door 3 can be entered. With
			// zero helmets, the helmet button then leads to the store.
			Data.gameData.RegisterLevelComplete(3, 900, kitchen.GetLevel(1), GameMode.Casual);
			Data.gameData.RegisterLevelComplete(3, 900, kitchen.GetLevel(2), GameMode.Casual);
			Data.SetNumHelmets(0);
			Host.Tap("PlayButton");
			Host.Wait(3);
			Host.Tap("KitchenPage");
			Host.Wait(2);
			Host.Tap("LevelDoor", 3);
			Host.Wait(4);
			var game = GameController.Instance;
			Host.Tap("HelmetButton");
			Host.Wait(1);
			Assert.True(Live<StoreLayer>().isActiveAndEnabled);
			// The game stays paused while the store is open, and it resumes on Back without a
			// helmet.
			Assert.True(game.gsm.paused);
			Host.Tap("BackButton");
			Host.Wait(1);
			Assert.False(game.gsm.paused);
			Assert.False(game.levelContainer.player.hasHelmet);

			Host.Tap("HelmetButton");
			Host.Wait(1);
			Approved(() => Host.Tap("SmallHelmetsBuy"));
			string log = Start.Output(() => { Host.Tap("BackButton"); Host.Wait(1); });
			// A helmet bought from the in-game store is put on when the player returns. The
			// helmet-used event is logged with the purchase flag set.
			Assert.True(game.levelContainer.player.hasHelmet);
			Assert.Contains("HELMET_USED {LEVEL=1003", log);
			Assert.Contains("PURCHASE_DRIVER=True}", log);
		}
	}
}
