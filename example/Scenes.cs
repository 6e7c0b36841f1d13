/*
 * Registers a builder for each scene and builds that scene's objects in code: a camera, the
 * scene's main script on a root object, and child sprites, labels and buttons set on that script's
 * fields. Buttons come from Make.Btn, and their receiver is usually the layer script, so a release
 * sends the named method to that layer's object. Several builders take templates from Prefabs, so
 * Prefabs.Build must have run before these scenes are built. Backgrounds are 9.6 by 6.4 and
 * centred. Lower z puts an object nearer the camera, which sits at z -10.
 */
using System.Linq;
using RenderHeads.Media.AVProVideo;
using RenleDex;
using UnityEngine;
using static Example.Make;

namespace Example
{
	/// <summary>
	/// One builder per scene of RenleDex.Scenes, creating the objects the scene's scripts find and
	/// use, wired as the scene holds them. Art and sound are blank placeholders.
	/// </summary>
	public static class Build
	{
		/// <summary>
		/// Each scene index is paired with its builder. The boot scene uses Boot's own index and
		/// builder, and the game scene uses GameScene.Build.
		/// </summary>
		public static void Register()
		{
			EngineHost.RegisterScene(Boot.SceneIndex, Boot.Build);
			EngineHost.RegisterScene(RenleDex.Scenes.MainMenuScene, MainMenu);
			EngineHost.RegisterScene(RenleDex.Scenes.TransitionScene, Transition);
			EngineHost.RegisterScene(RenleDex.Scenes.SetSelectScene, SetSelect);
			EngineHost.RegisterScene(RenleDex.Scenes.LevelSelectScene, LevelSelect);
			EngineHost.RegisterScene(RenleDex.Scenes.GameScene, GameScene.Build);
			EngineHost.RegisterScene(RenleDex.Scenes.FinaleScene, Finale);
			EngineHost.RegisterScene(RenleDex.Scenes.FullScreenVideoScene, Video);
			EngineHost.RegisterScene(RenleDex.Scenes.PartyScene, Party);
		}

		/// <summary>
		/// Builds a camera without the MainCamera tag. It carries TransitionScene and a 20 by 20
		/// black layer, larger than the 9.6 by 6.4 backgrounds, one unit ahead of the camera.
		/// </summary>
		static void Transition()
		{
			// The camera object is kept over the scene load, so the script fading back lives on it.
			var cam = Camera("TransitionCamera", false);
			var ts = cam.gameObject.AddComponent<TransitionScene>();
			ts.transitionCamera = cam.gameObject;
			ts.blackLayer = Spr("BlackLayer", cam.transform, 20, 20).At(0, 0, 1);
		}

		static void MainMenu()
		{
			Camera();
			var m = Add<MainMenuLayer>("MainMenuLayer");
			var t = m.transform;
			// The background sits at z 1 behind the other children, and the fridge at -0.01 just
			// in front.
			m.bg = Spr("Background", t, 9.6f, 6.4f).At(0, 0, 1);
			m.fridge = Spr("Fridge", t, 2, 4.4f).At(3.2f, -0.5f, -0.01f);
			m.lampAnchor = Obj("LampAnchor", t);
			m.lamp = Spr("Lamp", m.lampAnchor.transform, 1.2f, 2.4f);
			m.logoSprite = Spr("Logo", t, 4, 1.6f).At(0, 2);
			m.mouse = HomeMouse(t);
			m.mouseShadow = Spr("MouseShadow", t, 1.5f, 0.3f).At(-3.4f, -1.7f).gameObject;
			m.middleColumn = Obj("MiddleColumn", t);
			var c = m.middleColumn.transform;
			// The middle column stacks Play, Store and Options at y 0, -1 and -1.9, and all three
			// report to MainMenuLayer.
			m.playButton = Btn("PlayButton", c, m, "PlayButtonPressed", 2, 0.9f).At(0, 0).gameObject;
			Loc("PlayLabel", m.playButton.transform, SL.COMMON_PLAY_term);
			m.storeButton = Btn("StoreButton", c, m, "StoreButtonPressed", 2, 0.7f).At(0, -1).gameObject;
			Loc("StoreLabel", m.storeButton.transform, SL.COMMON_STORE_term);
			m.optionsButton = Btn("OptionsButton", c, m, "OptionsButtonPressed", 2, 0.7f).At(0, -1.9f).gameObject;
			Loc("OptionsLabel", m.optionsButton.transform, SL.COMMON_OPTIONS_term);
			// Both the single Game Center layout and the two-button layout (leaderboard and
			// achievements) are built, and the layer holds both roots.
			m.singleGCButtonLayout = Obj("SingleGCLayout", t);
			m.gameCenterButton = Btn("GameCenterButton", m.singleGCButtonLayout.transform, m, "GameCenterButtonPressed", 0.8f, 0.8f).At(4.2f, -2.6f).gameObject;
			m.twoGCButtonsLayout = Obj("TwoGCLayout", t);
			Btn("LeaderboardButton", m.twoGCButtonsLayout.transform, m, "LeaderboardButtonPressed", 0.8f, 0.8f).At(3.3f, -2.6f);
			Btn("AchievementsButton", m.twoGCButtonsLayout.transform, m, "AchievementsButtonPressed", 0.8f, 0.8f).At(4.2f, -2.6f);
			var party = Btn("PartyButton", t, m, "PartyButtonPressed", 1.4f, 0.8f).At(-4, 2.6f);
			// The party label's term is the literal PARTY, not an SL constant.
			m.partyButtonLocalize = Loc("PartyLabel", party.transform, "PARTY");
			m.specialCheeseLabel = Label("SpecialCheese", party.transform).At(0, -0.5f);
			m.storeLayerPrefab = Prefabs.storeLayer;
			// Options returns the options layer already inactive.
			m.optionsLayer = Options();
		}

		/// <summary>
		/// Each renderer gets its own blank sprite, and the body, arms and head defaults are those
		/// same sprites. frontDefault is a separate sprite, not the front renderer's.
		/// </summary>
		static HomeMouse HomeMouse(Transform t)
		{
			var h = Add<HomeMouse>("HomeMouse", t);
			h.mouseGrowl = Clip("Growl");
			h.bodySprite = Spr("Body", h.transform, 1.4f, 1.6f);
			h.armsSprite = Spr("Arms", h.transform, 1.4f, 1);
			h.headSprite = Spr("Head", h.transform, 1.4f, 1.2f);
			h.frontSprite = Spr("Front", h.transform, 1.4f, 1.2f);
			h.bodyDefault = h.bodySprite.sprite;
			h.armsDefault = h.armsSprite.sprite;
			h.headDefault = h.headSprite.sprite;
			h.frontDefault = Sprite(1.4f, 1.2f);
			// Growl, wave and point each have arms, head and front arrays of equal length: 57, 40
			// and 32 sprites.
			h.growlArmsSprites = Sprites(57);
			h.growlHeadSprites = Sprites(57);
			h.growlFrontSprites = Sprites(57);
			h.waveArmsSprites = Sprites(40);
			h.waveHeadSprites = Sprites(40);
			h.waveFrontSprites = Sprites(40);
			h.pointArmsSprites = Sprites(32);
			h.pointHeadSprites = Sprites(32);
			h.pointFrontSprites = Sprites(32);
			return h;
		}

		/// <summary>
		/// Builds the options layer and its credits and game progress sublayers. Each sublayer is a
		/// root object with its own back button that reports to it, and the sublayers and the
		/// options layer are all left inactive.
		/// </summary>
		static OptionsLayer Options()
		{
			var o = Add<OptionsLayer>("OptionsLayer");
			var t = o.transform;
			Spr("OptionsBackground", t, 9.6f, 6.4f).At(0, 0, 0.5f);
			// The layer stores the button's SpriteRenderer rather than the Button, next to an on
			// and an off sprite for music and for sound.
			o.musicButton = Btn("MusicButton", t, o, "MusicButtonPressed", 1, 1).At(-2, 1).GetComponent<SpriteRenderer>();
			o.musicLabel = Loc("MusicLabel", o.musicButton.transform, SL.OPTIONS_MUSIC_ON_term);
			o.soundButton = Btn("SoundButton", t, o, "SoundButtonPressed", 1, 1).At(0, 1).GetComponent<SpriteRenderer>();
			o.soundLabel = Loc("SoundLabel", o.soundButton.transform, SL.OPTIONS_SOUND_ON_term);
			o.musicOnSprite = Sprite();
			o.musicOffSprite = Sprite();
			o.soundOnSprite = Sprite();
			o.soundOffSprite = Sprite();
			o.languageButtonRenderer = Btn("LanguageButton", t, o, "LanguageButtonPressed", 1, 1).At(2, 1).GetComponent<SpriteRenderer>();
			Loc("LanguageLabel", o.languageButtonRenderer.transform, SL.OPTIONS_LANGUAGE_term);
			// One language button sprite for each entry of TTLoc.languageCodes.
			o.languageButtonSprites = Sprites(TTLoc.languageCodes.Length);
			o.resetButton = Btn("ResetButton", t, o, "ResetButtonPressed", 2, 0.6f).At(-2, -0.5f).gameObject;
			Loc("ResetLabel", o.resetButton.transform, SL.OPTIONS_RESET_GAME_term);
			o.progressButton = Btn("ProgressButton", t, o, "ProgressButtonPressed", 2, 0.6f).At(-2, -0.5f).gameObject;
			Loc("ProgressLabel", o.progressButton.transform, SL.OPTIONS_GAME_PROGRESS_term);
			Btn("CreditsButton", t, o, "CreditsButtonPressed", 2, 0.6f).At(0, -0.5f);
			// The contact button's label is bound inline here; the credits button gets no label.
			Loc("ContactLabel", Btn("ContactButton", t, o, "ContactUsButtonPressed", 2, 0.6f).At(2, -0.5f).transform, SL.OPTIONS_CONTACT_US_term);
			Btn("BackButton", t, o, "BackButtonPressed", 0.8f, 0.8f).At(-4.2f, 2.7f);

			var credits = Add<CreditsLayer>("CreditsLayer");
			Spr("CreditsBackground", credits.transform, 9.6f, 6.4f).At(0, 0, 0.5f);
			// The ScrollRect's content is the RectTransform on the CreditsContent child, the same
			// object stored as contentTransform.
			credits.scrollRect = credits.gameObject.AddComponent<UnityEngine.UI.ScrollRect>();
			credits.contentTransform = Obj("CreditsContent", credits.transform).AddComponent<RectTransform>();
			credits.scrollRect.content = credits.contentTransform;
			Btn("BackButton", credits.transform, credits, "BackButtonPressed", 0.8f, 0.8f).At(-4.2f, 2.7f);
			// Off returns the component, so the options layer keeps the now inactive CreditsLayer.
			o.creditsLayer = credits.Off();

			var p = Add<GameProgressLayer>("GameProgressLayer");
			var pt = p.transform;
			Spr("ProgressBackground", pt, 9.6f, 6.4f).At(0, 0, 0.5f);
			p.resetButtonO = Btn("ResetButton", pt, p, "ResetButtonPressed", 2, 0.6f).At(-2.5f, 0).gameObject;
			p.restoreButtonO = Btn("RestoreButton", pt, p, "RestoreButtonPressed", 2, 0.6f).At(0, 0).gameObject;
			p.cloudButtonO = Btn("CloudButton", pt, p, "CloudButtonPressed", 2, 0.6f).At(2.5f, 0).gameObject;
			// The cloud button is stored twice: as its object, and as its SpriteRenderer next to
			// the cloud on and off sprites. Its label starts on the iCloud off term.
			p.cloudButton = p.cloudButtonO.GetComponent<SpriteRenderer>();
			p.cloudOnSprite = Sprite(2, 0.6f);
			p.cloudOffSprite = Sprite(2, 0.6f);
			p.cloudLabel = Loc("CloudLabel", p.cloudButtonO.transform, SL.OPTIONS_ICLOUD_OFF_term);
			p.versionLabel = Label("Version", pt).At(0, -2.8f);
			Btn("BackButton", pt, p, "BackButtonPressed", 0.8f, 0.8f).At(-4.2f, 2.7f);
			o.gameProgressLayer = p.Off();
			return o.Off();
		}

		static TTPagerControl Pager(Transform t)
		{
			// The pager is a child of its control and has empty and filled circle sprites, 0.15
			// square.
			var pc = Add<TTPagerControl>("PagerControl", t);
			pc.pager = Add<TTPager>("Pager", pc.transform);
			pc.pager.emptyCircleSprite = Sprite(0.15f, 0.15f);
			pc.pager.circleFillerSprite = Sprite(0.15f, 0.15f);
			return pc;
		}

		static void SetSelect()
		{
			Camera();
			var s = Add<SetsLayer>("SetsLayer");
			var t = s.transform;
			Spr("Background", t, 9.6f, 6.4f).At(0, 0, 1);
			// Range(1, 6) yields Cloud1 to Cloud6 at x = -4.8 + 1.7·i, from -3.1 to 5.4, at z 0.9
			// just in front of the background.
			s.clouds = Enumerable.Range(1, 6).Select(i => Spr("Cloud" + i, t, 1.6f, 0.6f).At(-4.8f + 1.7f * i, 2.4f, 0.9f).gameObject).ToArray();
			s.cheeseCountLabel = Label("CheeseCount", t).At(3.8f, 2.8f, -1);
			s.titleLabel = Label("Title", t);
			s.pagerControl = Pager(t);
			// Empty pages get only a floor; room pages also get the room, lock and lamp from Page.
			s.emptyPage = Page<SetPage>("EmptyPage", t, false);
			s.kitchenPage = Page<SetPage>("KitchenPage", t, true);
			var living = Page<LivingRoomPage>("LivingRoomPage", t, true);
			// The cat and TV hang from the rotation centre, so they turn with the page.
			living.catSprite = Spr("Cat", living.rotationCenter.transform, 0.6f, 0.5f).gameObject;
			living.tvSprite = Spr("TV", living.rotationCenter.transform, 1, 0.8f).gameObject;
			s.livingRoomPage = living;
			s.fitnessPage = Page<SetPage>("FitnessRoomPage", t, true);
			s.garagePage = Page<SetPage>("GaragePage", t, true);
			s.gameRoomPage = Page<SetPage>("GameRoomPage", t, true);
			var soon = Page<ComingSoonPage>("ComingSoonPage", t, false);
			soon.animator = soon.gameObject.AddComponent<Animator>();
			soon.playsEnterExitTimeLines = true;
			Btn("MoreGamesButton", soon.rotationCenter.transform, soon, "MoreGamesButtonPressed").At(0, 0.8f);
			Btn("FacebookButton", soon.rotationCenter.transform, soon, "FacebookButtonPressed", 0.6f, 0.6f).At(-0.5f, 0);
			Btn("TwitterButton", soon.rotationCenter.transform, soon, "TwitterButtonPressed", 0.6f, 0.6f).At(0.5f, 0);
			// With a null receiver the share button sends ShareButtonPressed to its own object,
			// where the ShareButton component is added.
			Btn("ShareButton", soon.rotationCenter.transform, null, "ShareButtonPressed", 0.6f, 0.6f).At(0, -0.8f).gameObject.AddComponent<ShareButton>();
			s.comingSoonPage = soon;
			s.emptyRightPage = Page<SetPage>("EmptyRightPage", t, false);
			// The entry floor and connectors sit at z -0.2 and the door at -0.3, in front of the
			// pages.
			s.fromMainMenuFadeInFloor = Spr("EntryFloor", t, 9.6f, 2).At(0, -2.2f, -0.2f);
			s.fromMainMenuFadeInConnectorOne = Spr("EntryConnectorOne", t, 2, 0.4f).At(0, -1.6f, -0.2f);
			s.fromMainMenuDoor = Spr("EntryDoor", t, 1.2f, 1.8f).At(0, -0.4f, -0.3f).gameObject;
			s.entryConnectorRenderer = Spr("EntryConnector", t, 2, 0.4f).At(0, -1.6f, -0.2f);
			s.backButton = Btn("BackButton", t, s, "BackButtonPressed", 0.8f, 0.8f).At(-4.2f, 2.7f, -1);
		}

		/// <summary>
		/// A set page: a floor, the room to touch (and its grey locked twin), the lamp, all turning
		/// about the rotation centre.
		/// </summary>
		static T Page<T>(string name, Transform t, bool room) where T : SetPage
		{
			// T is SetPage or a subclass, so this one builder fills the SetPage fields of
			// LivingRoomPage and ComingSoonPage too.
			var p = Add<T>(name, t);
			p.rotationCenter = Obj("RotationCenter", p.transform);
			var c = p.rotationCenter.transform;
			p.floorSprite = Spr("Floor", c, 6, 1).At(0, -1.6f);
			// A page with no large texture animations gets an empty array, not null.
			p.largeTextureAnimations = new GameObject[0];
			if (room)
			{
				// The room and its locked twin share size and position. The twin is 0.01 nearer
				// the camera and starts inactive.
				p.touchSprite = Touchable("Room", c, 5, 3.4f).At(0, 0.3f, -0.01f);
				p.blackAndWhiteSprite = Touchable("LockedRoom", c, 5, 3.4f).At(0, 0.3f, -0.02f).Off();
				// The lit sprite is the one the room renderer shows; the dark sprite is a separate
				// one.
				p.mainSpriteOn = p.touchSprite.sprite;
				p.mainSpriteOff = Sprite(5, 3.4f);
				p.lamp = Obj("Lamp", c);
				p.lamp.transform.localPosition = new Vector3(0, 2.2f, -0.03f);
				p.lampRenderer = Spr("LampLight", p.lamp.transform, 1, 1.4f);
				// The lock template comes from Prefabs, so Prefabs.Build must have run first.
				p.lockPrefab = Prefabs.setLock;
			}
			return p;
		}

		static void LevelSelect()
		{
			Camera();
			var l = Add<LevelsLayer>("LevelsLayer");
			var t = l.transform;
			l.bgSpriteRenderer = Spr("Background", t, 9.6f, 6.4f).At(0, 0, 1);
			l.cheeseCountLabel = Label("CheeseCount", t).At(3.8f, 2.8f, -1);
			l.pagerControl = Pager(t);
			// pager and pagerControl.pager refer to the same TTPager.
			l.pager = l.pagerControl.pager;
			l.levelDoorPrefab = Prefabs.levelDoor;
			l.storeLayerPrefab = Prefabs.storeLayer;
			l.helmetButton = HelmetButton(t);
			// These indexes follow the names order in Prefabs.Build, from 0 Kitchen through 8
			// Summer.
			var r = Prefabs.resources;
			l.kitchenResources = r[0];
			l.livingRoomResources = r[1];
			l.fitnessRoomResources = r[2];
			l.garageResources = r[3];
			l.gameRoomResources = r[4];
			l.halloweenResources = r[5];
			l.christmasResources = r[6];
			l.valentinesResources = r[7];
			l.summerResources = r[8];

			var s = Add<CasualPuzzleSlider>("CasualPuzzleSlider", t);
			// The mode switch and the info button report to LevelsLayer, not to the slider.
			s.sliderButton = Btn("ModeSwitch", s.transform, l, "CasualPuzzleModeSwitchButtonPressed", 1.6f, 0.6f);
			s.knobAnchor = Obj("KnobAnchor", s.transform);
			s.knobHandle = Spr("Knob", s.knobAnchor.transform, 0.5f, 0.5f).At(-0.4f, 0, -0.01f);
			// The knob's shadow sits 0.05 below the knob, and the knob is 0.01 nearer the camera.
			s.knobHandleShadow = Spr("KnobShadow", s.knobAnchor.transform, 0.5f, 0.5f).At(-0.4f, -0.05f);
			// Loc returns the BLocalize, and its mTargetLabel gives back the TextMeshPro it
			// localizes.
			s.casualLabel = Loc("CasualLabel", s.transform, SL.LEVELS_CASUAL_term).mTargetLabel;
			s.puzzleLabel = Loc("PuzzleLabel", s.transform, SL.LEVELS_PUZZLE_term).mTargetLabel;
			s.lockObject = Spr("ModeLock", s.transform, 0.4f, 0.5f).At(0.6f, 0, -0.02f).gameObject;
			s.infoButton = Btn("InfoButton", s.transform, l, "InfoButtonPressed", 0.5f, 0.5f).At(1.3f, 0);
			l.casualPuzzleSlider = s;
			// This back button sits bottom left at y -2.7, where the other scenes put theirs top
			// left at 2.7.
			Btn("BackButton", t, l, "BackButtonPressed", 0.8f, 0.8f).At(-4.2f, -2.7f, -1);
		}

		public static HelmetButton HelmetButton(Transform t)
		{
			// A null receiver sends ButtonPressed to this object, where the HelmetButton component
			// is added. Its background renderer is the button's own.
			var b = Btn("HelmetButton", t, null, "ButtonPressed", 0.8f, 0.8f);
			var h = b.gameObject.AddComponent<HelmetButton>();
			h.helmetButtonBg = b.GetComponent<SpriteRenderer>();
			h.numHelmetsLabel = Label("NumHelmets", b.transform);
			h.helmetClean = Sprite(0.8f, 0.8f);
			h.helmetWithNumber = Sprite(0.8f, 0.8f);
			return h;
		}

		static void Finale()
		{
			Camera();
			var f = Add<FinaleLayer>("FinaleLayer");
			var t = f.transform;
			f.background = Spr("Background", t, 9.6f, 6.4f).At(0, 0, 1);
			// Five alternative backgrounds, a regular one and one per event set, kept beside the
			// background renderer.
			f.regularBackground = Sprite(9.6f, 6.4f);
			f.halloweenBackground = Sprite(9.6f, 6.4f);
			f.christmasBackground = Sprite(9.6f, 6.4f);
			f.valentineBackground = Sprite(9.6f, 6.4f);
			f.summerBackground = Sprite(9.6f, 6.4f);
			f.locCongratulations = Label("Congratulations", t).At(0, 2);
			f.lineOne = Label("LineOne", t).At(0, 1);
			f.lineTwo = Label("LineTwo", t).At(0, 0.5f);
			f.locNewLevelsComingSoon = Label("NewLevelsComingSoon", t).At(0, -0.3f);
			f.okButton = Btn("OKButton", t, f, "OKButtonPressed", 1.6f, 0.7f).At(0, -1.5f).gameObject;
			f.locOK = Label("OKLabel", f.okButton.transform);
		}

		static void Video()
		{
			Camera();
			var v = Add<TTFullScreenVideo>("FullScreenVideo");
			v.mp = v.gameObject.AddComponent<MediaPlayer>();
			v.display = Add<DisplayIMGUI>("Display", v.transform);
			// The display starts disabled.
			v.display.enabled = false;
		}

		static void Party()
		{
			Camera();
			var p = Add<PartyScene>("PartyScene");
			var t = p.transform;
			p.background = Spr("Background", t, 9.6f, 6.4f).At(0, 0, 1);
			p.pagerControl = Pager(t);
			// The pager is moved down to y -2.9, near the bottom edge.
			p.pagerControl.pager.transform.localPosition = new Vector3(0, -2.9f);
			p.pageOne = Add<PartyPage>("PageOne", t);
			p.pageTwo = Add<PartyPage>("PageTwo", t);
			// Two event buttons per page, at x -2 and 2.
			EventButton(p, p.pageOne, "Halloween", TTSetID.TTSetIDHalloween, -2);
			EventButton(p, p.pageOne, "Christmas", TTSetID.TTSetIDChristmas, 2);
			EventButton(p, p.pageTwo, "Valentine", TTSetID.TTSetIDValentine, -2);
			EventButton(p, p.pageTwo, "Summer", TTSetID.TTSetIdSummer, 2);
			Btn("BackButton", t, p, "BackButtonPressed", 0.8f, 0.8f).At(-4.2f, 2.7f, -1);
		}

		static void EventButton(PartyScene p, PartyPage page, string name, TTSetID id, float x)
		{
			// The method name is built from the set name. For example, Halloween gives
			// HalloweenButtonPressed, which is sent to the PartyScene object.
			var b = Btn(name + "Button", page.transform, p, name + "ButtonPressed", 3, 3).At(x, 0);
			var badge = Add<SpecialPackBadge>(name + "Badge", b.transform);
			badge.setID = id;
			// The badge's title and cheese labels sit 1.2 above and below its centre, inside the 3
			// by 3 button.
			badge.titleLabel = Label("Title", badge.transform).At(0, 1.2f);
			badge.cheeseLabel = Label("Cheese", badge.transform).At(0, -1.2f);
		}
	}
}
