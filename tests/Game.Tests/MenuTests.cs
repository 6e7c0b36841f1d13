/*
 * Drives the menus of a fully booted game. Start.Boot and Host supply scene loads, taps on named
 * objects, swipes, the back key and waits. The tests check the active scene's build index,
 * components found alive by type, the current pop-up's object name and the saved data behind the
 * screens. Start.Boot returns the save folder, so a test can quit and boot again on the same
 * progress.
 */
using System.Linq;
using Example;
using RenleDex;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
	/// <summary>The jobs of the start, driven from the boot with host steps and touches.</summary>
	public class MenuTests
	{
		static int Scene { get { return SceneManager.GetActiveScene().buildIndex; } }
		static UIController UI { get { return UIController.shared; } }
		/// <summary>
		/// The pop-up's GameObject name, such as "BuySetUnlockPopUp(Clone)" for an instantiated
		/// prefab, or null when none is open.
		/// </summary>
		static string PopUp { get { var p = UI.popUpManager.currentPopUp; return p != null ? p.gameObject.name : null; } }

		/// <summary>
		/// Object is UnityEngine.Object here; FindObjectOfType returns null when no active one
		/// exists, which the tests use to see a layer gone.
		/// </summary>
		static T Live<T>() where T : Object { return Object.FindObjectOfType<T>(); }

		[Fact]
		public void StartShowsTheSplashThenTheMainMenuWithTheLevelDataLoaded()
		{
			// Without the jump to the main menu the splash runs first, and the scene has changed
			// by three seconds in.
			Start.Boot(toMainMenu: false);
			Host.Wait(0.5f);
			Assert.NotNull(Live<SplashScreen>());
			Host.Wait(2.5f);
			Assert.Equal(RenleDex.Scenes.MainMenuScene, Scene);
			Assert.Null(Live<SplashScreen>());
			Assert.True(Live<MainMenuLayer>().isActiveAndEnabled);
			Assert.Equal("Party", Host.Find("PartyLabel").GetComponent<TMPro.TextMeshPro>().text);
			var data = UI.setLevelData;
			// The first room set holds 15 levels and the other four hold 5 each.
			Assert.Equal(new[] { 15, 5, 5, 5, 5 }, data.ttSets.Select(s => s.numLevels));
			Assert.All(new[] { data.GetHalloweenSet(), data.GetChristmasSet(), data.GetValentineSet(), data.GetSummerSet() }, s => Assert.Equal(3, s.numLevels));
			Assert.Equal(1, UI.dataCenter.numHelmets);
			// A fresh save: one helmet and no cheese collected.
			Assert.Equal(0, UI.dataCenter.gameData.CheeseInfoForCasualPlusPuzzleMode().obtainedCheeses);
		}

		[Fact]
		public void SetSelectPagesThroughTheSetsAndOpensALevelSelectOrTheUnlockPopUp()
		{
			Start.Boot();
			Host.Tap("PlayButton");
			Host.Wait(3);
			var pager = Live<TTPagerControl>();
			// The pager opens on page 1, the kitchen; one swipe moves to page 2, the living room,
			// which is still locked.
			Assert.Equal(1f, pager.currentPage);
			Host.Swipe(true);
			Host.Wait(1);
			Assert.Equal(2f, pager.currentPage);
			Host.Tap("LivingRoomPage");
			Host.Wait(1);
			Assert.Equal("BuySetUnlockPopUp(Clone)", PopUp);
			Assert.Equal("Unlock all rooms", Host.Find("Caption", 2).GetComponent<TMPro.TextMeshPro>().text);
			Host.Back();
			Host.Wait(1);
			Assert.Null(PopUp);
			Host.Swipe(false);
			Host.Wait(1);
			Assert.Equal(1f, pager.currentPage);
			Host.Tap("KitchenPage");
			Host.Wait(2);
			Assert.Equal(RenleDex.Scenes.LevelSelectScene, Scene);
			Assert.Equal(0, UI.activeSet.setIndex);
			// Two backs: level select to set select, then on to the main menu.
			Host.Tap("BackButton");
			Host.Wait(2);
			Host.Tap("BackButton");
			Host.Wait(2);
			Assert.Equal(RenleDex.Scenes.MainMenuScene, Scene);

			// The back key, then a tap on a room before the scene changes: only the back is taken (a
			// fresh start, as the game takes no second back key within 0.75 s of real time).
			Start.Boot();
			Host.Tap("PlayButton");
			Host.Wait(3);
			Host.Back();
			Host.Tap("KitchenPage");
			Host.Wait(3);
			Assert.Equal(RenleDex.Scenes.MainMenuScene, Scene);
		}

		/// <summary>
		/// The n-th door found; the assertions below treat it as level n.
		/// </summary>
		static LevelDoor Door(int n)
		{
			return Host.Find("LevelDoor", n).GetComponent<LevelDoor>();
		}

		[Fact]
		public void LevelSelectShowsSavedProgressLocksTheModeSwitchUntilTheSetIsDoneAndStartsALevel()
		{
			// Progress is registered, then the game quits and boots again on the same folder, so
			// the doors show saved data.
			var folder = Start.Boot();
			var kitchen = UI.setLevelData.GetSetAtIndex(0);
			UI.dataCenter.gameData.RegisterLevelComplete(3, 900, kitchen.GetLevel(1), GameMode.Casual);
			UI.dataCenter.gameData.RegisterLevelComplete(1, 300, kitchen.GetLevel(2), GameMode.Casual);
			Host.Quit();
			Start.Boot(folder);
			Host.Tap("PlayButton");
			Host.Wait(3);
			Host.Tap("KitchenPage");
			Host.Wait(2);

			// The sprite index is the cheese count less one: 3 cheese picks index 2, and 1 cheese
			// picks index 0.
			Assert.Equal(Door(1).levelCheeseSprites[2], Door(1).cheeseRenderer.sprite);
			Assert.Equal(Door(2).levelCheeseSprites[0], Door(2).cheeseRenderer.sprite);
			// Level 3 has no cheese but is open, while level 4 stays locked.
			Assert.Null(Door(3).cheeseRenderer.sprite);
			Assert.False(Door(3).lockRenderer.gameObject.activeSelf);
			Assert.True(Door(4).lockRenderer.gameObject.activeSelf);

			Host.Tap("ModeSwitch");
			Host.Wait(1);
			Assert.Equal("PuzzleModeLockedPopUp(Clone)", PopUp);
			Assert.Equal(SL.LEVELS_PUZZLE_COMPLETE_CASUAL, Host.Find("Text").GetComponent<TMPro.TextMeshPro>().text);
			Host.Tap("CloseButton");
			Host.Wait(1);
			Assert.Equal(GameMode.Casual, UI.activeGameMode);
			// Once level 15 is registered, the switch goes to puzzle mode at once with no pop-up.
			UI.dataCenter.gameData.RegisterLevelComplete(2, 500, kitchen.GetLevel(15), GameMode.Casual);
			Host.Tap("ModeSwitch");
			Assert.Null(PopUp);
			Assert.Equal(GameMode.Puzzle, UI.activeGameMode);
			// In puzzle mode, level 2 is locked and level 1 shows no cheese despite the casual
			// progress.
			Assert.True(Door(2).lockRenderer.gameObject.activeSelf);
			Assert.Null(Door(1).cheeseRenderer.sprite);

			Host.Tap("InfoButton");
			Host.Wait(1);
			Assert.Equal("CasualPuzzleInfoPopUp(Clone)", PopUp);
			Host.Tap("CloseButton");
			Host.Wait(1);
			Host.Tap("LevelDoor", 1);
			Host.Wait(3);
			Assert.Equal(RenleDex.Scenes.GameScene, Scene);
			// Door 1 starts the level of index 0.
			Assert.Equal(0, UI.activeLevel.levelIndex);
			Assert.NotNull(GameController.Instance.levelContainer.player);
		}
		[Fact]
		public void OptionsToggleSoundAndMusicChangeLanguageResetProgressShowCreditsAndContact()
		{
			Start.Boot();
			var kitchen = UI.setLevelData.GetSetAtIndex(0);
			UI.dataCenter.gameData.RegisterLevelComplete(3, 900, kitchen.GetLevel(1), GameMode.Casual);
			var audio = UI.audioManager;
			Assert.True(audio.musicAudioSource.isPlaying);
			var play = Host.Find("PlayLabel").GetComponent<TMPro.TextMeshPro>();
			Assert.Equal("Play", play.text);
			Host.Tap("OptionsButton");
			Host.Wait(1);
			Assert.True(Live<OptionsLayer>().isActiveAndEnabled);

			Host.Tap("SoundButton");
			Host.Tap("MusicButton");
			// Both switches are saved through LocalSaveManager as well as held in the data center.
			Assert.False(UI.dataCenter.soundOn);
			Assert.False(LocalSaveManager.GetBool(GDConstants.kSoundKey, true));
			Assert.False(LocalSaveManager.GetBool(GDConstants.kMusicKey, true));
			Assert.False(audio.musicAudioSource.isPlaying);
			audio.PlayStoppableSoundEffect(UI.audioManager.buttonSound);
			// With sound off, a stoppable effect is not played.
			Assert.False(audio.stoppableSFXAudioSource.isPlaying);
			Host.Tap("SoundButton");
			audio.PlayStoppableSoundEffect(UI.audioManager.buttonSound);
			Assert.True(audio.stoppableSFXAudioSource.isPlaying);
			// Played again while the stop still fades it out: heard at full volume.
			audio.StopStoppableSoundEffect(UI.audioManager.buttonSound);
			Host.Wait(0.1f);
			audio.PlayStoppableSoundEffect(UI.audioManager.buttonSound);
			Host.Wait(0.3f);
			Assert.Equal(1f, audio.stoppableSFXAudioSource.volume);

			Host.Tap("LanguageButton");
			// One tap switches to Russian, and the language code, culture, font asset and shown
			// labels all change together.
			Assert.Equal("ru", I2.Loc.LocalizationManager.CurrentLanguageCode);
			Assert.Equal("ru", UI.GetCurrentCultureInfo().Name);
			Assert.Same(UI.russianFontAsset, UI.currentFontAsset);
			Assert.Same(UI.russianFontAsset, Host.Find("ContactLabel").GetComponent<TMPro.TextMeshPro>().font);
			Assert.Equal("Играть", play.text);
			Assert.Equal("Связаться с нами", Host.Find("ContactLabel").GetComponent<TMPro.TextMeshPro>().text);

			Host.Tap("ResetButton");
			Host.Wait(1);
			Assert.Equal("ConfirmationPopUp(Clone)", PopUp);
			// The reset waits for OK, so the progress is still there while the confirmation is
			// open.
			Assert.True(UI.dataCenter.gameData.IsLevelFinished(kitchen.GetLevel(1), GameMode.Casual));
			Host.Tap("OKButton");
			Host.Wait(1);
			Assert.Null(PopUp);
			Assert.False(UI.dataCenter.gameData.IsLevelFinished(kitchen.GetLevel(1), GameMode.Casual));

			Host.Tap("CreditsButton");
			Host.Wait(2);
			var credits = Live<CreditsLayer>();
			// The credits have scrolled up after two seconds.
			Assert.True(credits.contentTransform.anchoredPosition.y > 10);
			Host.Tap("BackButton");
			Host.Wait(1);
			Assert.True(Live<OptionsLayer>().isActiveAndEnabled);
			// Start.Output captures what the tap writes, which must mention sendEmail.
			Assert.Contains("sendEmail", Start.Output(() => Host.Tap("ContactButton")));
			Host.Tap("BackButton");
			Host.Wait(1);
			Assert.True(Live<MainMenuLayer>().isActiveAndEnabled);
			// Back from options to the main menu leaves no active OptionsLayer.
			Assert.Null(Live<OptionsLayer>());
		}

		[Fact]
		public void PartySceneOpensTheLevelSelectOfEachEventSet()
		{
			Start.Boot();
			Host.Tap("PartyButton");
			Host.Wait(2);
			var sets = new[] { UI.setLevelData.GetHalloweenSet(), UI.setLevelData.GetChristmasSet(), UI.setLevelData.GetValentineSet(), UI.setLevelData.GetSummerSet() };
			var names = new[] { "Halloween", "Christmas", "Valentine", "Summer" };
			for (int i = 0; i < 4; i++)
			{
				Assert.Equal(RenleDex.Scenes.PartyScene, Scene);
				// The third and fourth event buttons are on the next page, reached by one swipe
				// before the third.
				if (i == 2)
				{
					Host.Swipe(true);
					Host.Wait(1);
				}
				Host.Tap(names[i] + "Button");
				Host.Wait(2);
				Assert.Equal(RenleDex.Scenes.LevelSelectScene, Scene);
				Assert.Same(sets[i], UI.activeSet);
				// Each event set shows three doors and no fourth.
				Assert.NotNull(Host.Find("LevelDoor", 3));
				Assert.Null(Host.Find("LevelDoor", 4));
				Host.Tap("BackButton");
				Host.Wait(2);
			}
			Assert.Equal(RenleDex.Scenes.PartyScene, Scene);
		}

		[Fact]
		public void FinaleSceneSaysWhatIsLeftAndItsOkGoesBackToTheSets()
		{
			Start.Boot();
			UI.OpenFinaleScene();
			Host.Wait(2);
			Assert.Equal(RenleDex.Scenes.FinaleScene, Scene);
			var finale = Live<FinaleLayer>();
			Assert.Equal(SL.LEVELS_FINISHED_ALL, finale.lineOne.text);
			// The second line is the text with its 3 highlighted in yellow.
			Assert.Equal(Utils.HighlightInYellow(SL.LEVELS_TRY_THREE, "3"), finale.lineTwo.text);
			Host.Tap("OKButton");
			Host.Wait(2);
			Assert.Equal(RenleDex.Scenes.SetSelectScene, Scene);
		}

		[Fact]
		public void TheConsolesShowVideoPlaysTheVideoSceneThenLevelOne()
		{
			Start.Boot();
			UI.dataCenter.SetMusicOn(false);
			Host.Console("ShowVideo");
			// The command turns music back on even when it was off.
			Assert.True(UI.dataCenter.musicOn);
			int seenVideo = 0;
			// Up to 300 frames: the video scene must show for at least one of them before level 1
			// of the kitchen starts.
			for (int i = 0; i < 300 && Scene != RenleDex.Scenes.GameScene; i++)
			{
				Host.Frames(1);
				if (Scene == RenleDex.Scenes.FullScreenVideoScene)
					seenVideo++;
			}
			Assert.True(seenVideo > 0);
			Assert.Equal(RenleDex.Scenes.GameScene, Scene);
			Assert.Equal(0, UI.activeLevel.levelIndex);
			Assert.Equal(0, UI.activeLevel.parentSet.setIndex);
		}
	}
}
