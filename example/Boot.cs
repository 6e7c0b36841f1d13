/*
 * Builds the first scene in code. After Prefabs.Build and Camera, one root object "UIParent" gets
 * UIController and the managers it references as children, and their pop-up templates, audio
 * sources, font assets and level JSON text are put into UIController's fields. A few helper
 * components and the splash screen are made at the scene root instead. Audio and PopUps each build
 * one manager subtree and return it for UIController to hold. Every pop-up template goes through
 * PopUp, and Closable, Confirmation and Loading add the shared close button, confirmation layout
 * and price-button parts.
 */
using System;
using System.IO;
using HedgehogTeam.EasyTouch;
using RenleDex;
using TMPro;
using UnityEngine;
using static Example.Make;

namespace Example
{
	/// <summary>
	/// What the first scene holds: the persistent root with UIController and its managers, the
	/// singletons found by type, the level data and the splash screen. Its build index is none of
	/// the game's scenes, so the splash runs once.
	/// </summary>
	public static class Boot
	{
		/// <summary>
		/// Host.Start passes this to EngineHost.LoadFirstScene, so the run begins in this scene.
		/// </summary>
		public const int SceneIndex = 8;

		public static void Build()
		{
			// Prefabs.Build comes before anything else is made. GameScene.Build reads Prefabs
			// fields such as tutorials, factory and resources, so those must be filled before that
			// scene is built.
			Prefabs.Build();
			Camera();

			var root = Obj("UIParent");
			var uiParent = root.AddComponent<UIParent>();
			var t = root.transform;
			// Waking order: UIController reads the level data the data center counts cheese in, and
			// the audio manager reads the data center's settings.
			var ui = Add<UIController>("UIController", t);
			// Every manager below is made under the root's transform t, so UIController and the
			// objects its fields point to share one subtree.
			ui.uiParent = uiParent;
			ui.dataCenter = Add<TTDataCenter>("DataCenter", t);
			ui.waitLayer = Add<WaitLayer>("WaitLayer", t);
			// The overlay hangs under the wait layer's own transform rather than t. At 20 by 20 it
			// is larger than the 9.6 by 6.4 splash and play area.
			ui.waitLayer.overlay = Touchable("WaitOverlay", ui.waitLayer.transform, 20, 20).At(0, 0, -9).Off().gameObject;
			ui.layerTransitioner = Add<WithinSceneTransition>("LayerTransitioner", t);
			// The black layer for transitions within a scene is likewise a child of the
			// transitioner, 20 by 20 like the wait overlay.
			ui.layerTransitioner.blackLayer = Spr("LayerBlack", ui.layerTransitioner.transform, 20, 20).At(0, 0, -8).Off();
			// PopUps makes the manager and all its templates under t and returns the manager.
			ui.popUpManager = PopUps(t);
			ui.purchaseManager = Add<PurchaseManager>("PurchaseManager", t);
			ui.audioManager = Audio(t);
			ui.achievementManager = Add<AchievementManager>("AchievementManager", t);
			ui.achievementManager.KTPrefab = Prefab("KTGameCenter");
			ui.adManager = Add<AdManager>("AdManager", t);
			ui.linkManager = Add<LinkManager>("LinkManager", t);
			ui.analyticsManager = Add<AnalyticsManager>("AnalyticsManager", t);
			ui.storeIntegrations = Add<StoreIntegrations>("StoreIntegrations", t);
			ui.storeIntegrations.amazonGameCirclePrefab = Prefab("AmazonGameCircle");
			ui.remoteConfigManager = Add<RemoteConfigManager>("RemoteConfigManager", t);
			// These four components are made under the root, but no field of UIController refers
			// to them.
			Add<CloudMessagingManager>("CloudMessagingManager", t);
			Add<ConsoleFunctions>("ConsoleFunctions", t);
			Add<EasyTouch>("EasyTouch", t);
			Add<I2.Loc.LanguageSource>("LanguageSource", t);
			// The three font assets carry only a name; no glyph data is loaded here.
			ui.mainFontAsset = new TMP_FontAsset { name = "Main" };
			ui.russianFontAsset = new TMP_FontAsset { name = "Russian" };
			ui.japaneseFontAsset = new TMP_FontAsset { name = "Japanese" };
			// Each holiday set has its own JSON file, read through Data. All five files must be
			// present or the build stops with an exception.
			ui.levelsJson = Data("Levels.json");
			ui.halloweenLevelsJson = Data("HalloweenLevels.json");
			ui.christmasLevelsJson = Data("ChristmasLevels.json");
			ui.valentineLevelsJson = Data("ValentineLevels.json");
			ui.summerLevelsJson = Data("SummerLevels.json");

			// These keep themselves across scenes.
			Add<TTPluginHelper>("TTPluginHelper");
			Add<TTCloudPluginHelper>("TTCloudPluginHelper");
			Add<AppLauncherCallback>("AppLauncherCallback");
			Add<TTLocalNotifications>("TTLocalNotifications");

			// The splash sprite is 9.6 by 6.4, the same size as the game scene's background and
			// play area.
			var splash = Add<SplashScreen>("SplashScreen");
			splash.splashScreen = Spr("Splash", splash.transform, 9.6f, 6.4f);
		}

		/// <summary>
		/// Reads a file from the Data folder under the application's base directory into a
		/// TextAsset named after the file without its extension, so "Levels.json" becomes an asset
		/// named "Levels". File.ReadAllText throws if the file or folder is missing, and nothing
		/// here catches it.
		/// </summary>
		static TextAsset Data(string file)
		{
			return new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", file))) { name = Path.GetFileNameWithoutExtension(file) };
		}

		/// <summary>
		/// Effects, music and stoppable effects each get their own AudioSource child, and only the
		/// music source loops. The remaining lines attach named clips to their fields.
		/// </summary>
		static TTAudioManager Audio(Transform t)
		{
			var a = Add<TTAudioManager>("AudioManager", t);
			a.oneShotAudioSource = Add<AudioSource>("OneShot", a.transform);
			a.musicAudioSource = Add<AudioSource>("Music", a.transform);
			a.musicAudioSource.loop = true;
			a.stoppableSFXAudioSource = Add<AudioSource>("StoppableSFX", a.transform);
			a.menuBgMusic = Clip("MenuMusic");
			a.gameBgMusic = Clip("GameMusic");
			a.buttonSound = Clip("Button");
			a.gameEndCheese1 = Clip("GameEndCheese1");
			a.gameEndCheese2 = Clip("GameEndCheese2");
			a.gameEndCheese3 = Clip("GameEndCheese3");
			a.highScoreBadge = Clip("HighScoreBadge");
			a.setsLayerSwoosh = Clip("SetsSwoosh");
			a.setUnlockSound = Clip("SetUnlock");
			return a;
		}

		/// <summary>
		/// Each template is built with PopUp, given a close button by Closable where needed, then
		/// stored on the manager as a GameObject field. Labels and buttons go under the panel
		/// (mainBackground), and each button's callback is a named method on the pop-up's own
		/// script, such as "OKButtonPressed".
		/// </summary>
		static PopUpManager PopUps(Transform t)
		{
			var m = Add<PopUpManager>("PopUpManager", t);
			var locked = Closable(PopUp<TTPopUp>("PuzzleModeLockedPopUp"));
			// Fixed texts are given as SL terms through Loc and kept in no field; texts set at run
			// time go through labels held in fields.
			Loc("Text", locked.mainBackground.transform, SL.LEVELS_PUZZLE_COMPLETE_CASUAL_term);
			m.puzzleModeLockedPopUpPrefab = locked.gameObject;
			var info = Closable(PopUp<TTPopUp>("CasualPuzzleInfoPopUp"));
			Loc("Casual", info.mainBackground.transform, SL.LEVELS_CASUAL_term);
			Loc("Puzzle", info.mainBackground.transform, SL.LEVELS_PUZZLE_term);
			Loc("LimitedJumps", info.mainBackground.transform, SL.LEVELS_PUZZLE_LIMITED_JUMPS_term);
			m.casualPuzzleInfoPopUpPrefab = info.gameObject;
			// The wrong-jump pop-up has nothing beyond the shared template and its close button.
			m.wrongJumpPopUpPrefab = Closable(PopUp<TTPopUp>("WrongJumpPopUp")).gameObject;

			var unlocked = PopUp<PuzzleModeUnlockedPopUp>("PuzzleModeUnlockedPopUp");
			var bg = unlocked.mainBackground.transform;
			unlocked.titleLabel = Label("Title", bg);
			unlocked.textLabel = Label("Text", bg);
			unlocked.okButtonLabel = Label("OKLabel", Btn("OKButton", bg, unlocked, "OKButtonPressed").transform);
			m.puzzleModeUnlockedPopUpPrefab = unlocked.gameObject;

			// The confirmation and info pop-ups share one layout; only the confirmation one gets a
			// cancel button.
			m.confirmationPopUpPrefab = Confirmation("ConfirmationPopUp", true).gameObject;
			m.infoPopUpPrefab = Confirmation("InfoPopUp", false).gameObject;

			var pause = PopUp<PausePopUp>("PausePopUp");
			bg = pause.mainBackground.transform;
			pause.musicButton = Btn("MusicButton", bg, pause, "MusicButtonPressed").GetComponent<SpriteRenderer>();
			pause.soundButton = Btn("SoundButton", bg, pause, "SoundButtonPressed").GetComponent<SpriteRenderer>();
			// Four separate sprites for the on and off states of the music and sound buttons,
			// whose renderers are held in musicButton and soundButton.
			pause.musicOnSprite = Sprite();
			pause.musicOffSprite = Sprite();
			pause.soundOnSprite = Sprite();
			pause.soundOffSprite = Sprite();
			pause.levelBg = Spr("LevelBg", bg, 3, 0.6f);
			pause.levelLabel = Label("Level", bg);
			pause.bestScoreLabel = Label("BestScore", bg);
			pause.locPaused = Label("Paused", bg);
			pause.locLevel = Label("LevelTitle", bg);
			pause.locBestScore = Label("BestScoreTitle", bg);
			Btn("LevelsButton", bg, pause, "LevelsButtonPressed");
			Btn("ReloadButton", bg, pause, "ReloadButtonPressed");
			Btn("ResumeButton", bg, pause, "ResumeButtonPressed");
			m.pausePopUpPrefab = pause.gameObject;

			var buy = Closable(PopUp<BuySetUnlockPopUp>("BuySetUnlockPopUp"));
			bg = buy.mainBackground.transform;
			Loc("Title", bg, SL.SETS_CANT_WAIT_term);
			buy.descriptionLabel = Label("Description", bg);
			// Both buy buttons are 2 by 0.6 and wrapped by Loading. Their captions are added after
			// Loading, so each button holds both a Price label and a Caption.
			buy.buttonOneSet = Loading(Btn("BuyOneSetButton", bg, buy, "BuyOneSetButtonPressed", 2, 0.6f));
			Loc("Caption", buy.buttonOneSet.transform, SL.SETS_UNLOCK_ONE_SET_term);
			buy.buttonAllSets = Loading(Btn("BuyAllSetsButton", bg, buy, "BuyAllSetsButtonPressed", 2, 0.6f));
			Loc("Caption", buy.buttonAllSets.transform, SL.SETS_UNLOCK_ALL_SETS_term);
			m.buySetUnlockPopUpPrefab = buy.gameObject;

			var reward = PopUp<HelmetRewardPopUp>("HelmetRewardPopUp");
			bg = reward.mainBackground.transform;
			reward.helmetSprite = Spr("Helmet", bg);
			reward.helmetGlowSprite = Spr("HelmetGlow", bg);
			reward.yourReward = Label("YourReward", bg);
			reward.freeHelmetLineOne = Label("LineOne", bg);
			reward.freeHelmetLineTwo = Label("LineTwo", bg);
			reward.okLabel = Label("OKLabel", Btn("OKButton", bg, reward, "OKButtonPressed").transform);
			// The white layer hangs under the pop-up's root, not its panel, and at 20 by 20 it
			// covers more than the 6 by 4 panel.
			reward.whiteSpriteRenderer = Spr("White", reward.transform, 20, 20).At(0, 0, -1);
			m.helmetRewardPopUpPrefab = reward.gameObject;

			var tshirt = Closable(PopUp<TshirtPopUp>("TshirtPopUp"));
			Btn("OKButton", tshirt.mainBackground.transform, tshirt, "OKButtonPressed");
			m.tshirtPopUpPrefab = tshirt.gameObject;

			var ad = PopUp<AdPopUp>("AdPopUp");
			bg = ad.mainBackground.transform;
			ad.titleLabel = Label("Title", bg);
			ad.textLabel = Label("Text", bg);
			ad.okButton = Btn("OKButton", bg, ad, "OKButtonPressed").gameObject;
			ad.okButtonLabel = Label("OKLabel", ad.okButton.transform);
			// Both OK buttons call the same OKButtonPressed, but okButton and fullOkButton are
			// kept as separate objects.
			ad.fullOkButton = Btn("FullOKButton", bg, ad, "OKButtonPressed").gameObject;
			Btn("CancelButton", bg, ad, "CancelButtonPressed");
			ad.backgroundRenderer = ad.mainBackground.GetComponent<SpriteRenderer>();
			// This sprite is 6 by 4, the panel's size.
			ad.iSlashDojoSprite = Sprite(6, 4);
			m.adPopUpPrefab = ad.gameObject;
			return m;
		}

		/// <summary>A pop-up template: dark layer, a touch blocker, and the panel that scales in.</summary>
		public static T PopUp<T>(string name) where T : TTPopUp
		{
			var p = Prefab<T>(name);
			// Each pop-up template sits at z = -5 relative to its parent.
			p.transform.localPosition = new Vector3(0, 0, -5);
			p.blackLayer = Spr("BlackLayer", p.transform, 20, 20).At(0, 0, 0.2f);
			var blocker = Touchable("Blocker", p.transform, 20, 20).At(0, 0, 0.1f);
			// The tag marks the 20 by 20 blocker for any code that looks for
			// SpecialTags.TouchBlocker.
			blocker.gameObject.tag = SpecialTags.TouchBlocker;
			p.blocker = blocker.gameObject;
			p.mainBackground = Spr("Panel", p.transform, 6, 4).gameObject;
			// Every template made here, and so every pop-up built in PopUps, is set to dismiss on
			// the back button, which Host.Back sends as Escape.
			p.dismissOnBackButton = true;
			return p;
		}

		static T Closable<T>(T p) where T : TTPopUp
		{
			// The 0.6 by 0.6 close button is a child of the panel and calls CloseButtonPressed on
			// the pop-up. The same pop-up is returned, so the call can wrap PopUp directly.
			p.closeButton = Btn("CloseButton", p.mainBackground.transform, p, "CloseButtonPressed", 0.6f, 0.6f).At(2.8f, 1.8f, -0.1f).gameObject;
			return p;
		}

		static ConfirmationPopUp Confirmation(string name, bool withCancel)
		{
			var c = PopUp<ConfirmationPopUp>(name);
			var bg = c.mainBackground.transform;
			c.titleLabel = Label("Title", bg);
			c.textLabel = Label("Text", bg);
			c.okButtonLabel = Label("OKLabel", Btn("OKButton", bg, c, "OKButtonPressed").transform);
			// Without a cancel button, cancelButtonLabel is never assigned and keeps its default.
			if (withCancel)
				c.cancelButtonLabel = Label("CancelLabel", Btn("CancelButton", bg, c, "CancelButtonPressed").transform);
			return c;
		}

		/// <summary>A price button with its label and loading ring.</summary>
		public static TTButtonModifierLoading Loading(Button b)
		{
			// The loading component goes on the button's own object and takes two new children of
			// the button, a "Price" label and a "LoadingRing" sprite.
			var l = b.gameObject.AddComponent<TTButtonModifierLoading>();
			l.button = b;
			l.buttonLabel = Label("Price", b.transform);
			l.loadingRing = Spr("LoadingRing", b.transform).Off().gameObject;
			return l;
		}
	}
}
