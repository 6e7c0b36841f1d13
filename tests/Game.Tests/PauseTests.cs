/*
 * Plays levels of the first set through Start, Kitchen and Host. A held game is told from a
 * running one by gsm.gameState, Time.timeScale and whether player.platformCoordinate changes
 * across a wait. Later steps of each test reuse the state the earlier ones left. References to the
 * GameController are therefore fetched again after every reload or level change.
 */
using Example;
using RenleDex;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
	/// <summary>The pause pop-up, and the tutorials of set 1 (the jump prompt holds the game too).</summary>
	public class PauseTests
	{
		static UIController UI { get { return UIController.shared; } }
		static TTPopUp PopUp { get { return UI.popUpManager.currentPopUp; } }

		[Fact]
		public void PausePopUpHoldsTheGameTogglesSoundAndMusicResumesReloadsAndGoesBackToTheLevels()
		{
			Start.Boot();
			Kitchen.Open();
			var game = Kitchen.Play(1);
			var player = game.levelContainer.player;
			Host.Tap();
			Host.Wait(1);
			Host.Tap("PauseButton");
			var pause = Assert.IsType<PausePopUp>(PopUp);
			Assert.Equal(GameState.GameStatePaused, game.gsm.gameState);
			// Set number and level number.
			Assert.Equal("1 - 1", pause.levelLabel.text);
			double at = player.platformCoordinate;
			Host.Wait(1);
			// A second of waiting leaves the mouse where it was.
			Assert.Equal(at, player.platformCoordinate);

			Host.Tap("SoundButton");
			Host.Tap("MusicButton");
			Assert.False(UI.dataCenter.soundOn);
			Assert.False(UI.dataCenter.musicOn);
			Assert.Same(pause.soundOffSprite, pause.soundButton.sprite);
			Assert.Same(pause.musicOffSprite, pause.musicButton.sprite);
			Host.Tap("ResumeButton");
			Host.Wait(0.5f);
			Assert.True(PopUp == null);
			Assert.Equal(GameState.GameStateRunning, game.gsm.gameState);
			Assert.NotEqual(at, player.platformCoordinate);
			// Music stays off after resuming, as it was switched in the pop-up.
			Assert.False(UI.audioManager.musicAudioSource.isPlaying);

			Host.Back();
			// The back key opens the same pause pop-up.
			Assert.IsType<PausePopUp>(PopUp);
			Host.Tap("MusicButton");
			Assert.True(UI.dataCenter.musicOn);
			Host.Tap("ReloadButton", 2); // the pop-up's (the first is the game's own)
			Host.Wait(2);
			Assert.True(PopUp == null);
			Assert.NotSame(game, GameController.Instance);
			Assert.Equal(GameState.GameStateRunning, GameController.Instance.gsm.gameState);
			// A reload from the pause pop-up leaves time running at normal speed.
			Assert.Equal(1f, Time.timeScale);

			Host.Tap("PauseButton");
			Host.Tap("LevelsButton");
			Host.Wait(3);
			Assert.Equal(RenleDex.Scenes.LevelSelectScene, SceneManager.GetActiveScene().buildIndex);
			// Going back to the levels restores the time scale too.
			Assert.Equal(1f, Time.timeScale);
		}

		[Fact]
		public void FirstLevelsShowTapToStartThenHoldTheGameForTheJumpPromptThenTheJumpDetails()
		{
			Start.Boot();
			Kitchen.Open();
			var game = Kitchen.Play(1);
			var helper = game.tutorialHelper;
			var player = game.levelContainer.player;
			var tapToStart = Assert.IsType<TutorialTapToStart>(helper.activeTutorial);
			Assert.True(tapToStart.didBegin && tapToStart.handObjectAnimator.enabled);
			// The jump button stays hidden until the jump prompt.
			Assert.False(game.userInput.jumpButton.activeSelf);
			Host.Tap();
			Assert.True(tapToStart.didFinish);

			Host.Wait(5.5f);
			var tapToJump = Assert.IsType<TutorialTapToJump>(helper.activeTutorial);
			Assert.True(tapToJump.label1.gameObject.activeSelf);
			// The prompt holds the game with a time scale of 0.
			Assert.Equal(0f, Time.timeScale);
			double at = player.platformCoordinate;
			Host.Wait(1);
			Assert.Equal(at, player.platformCoordinate);
			Assert.True(game.userInput.jumpButton.activeSelf);
			Host.Tap();
			// The tap that ends the prompt counts as the first jump.
			Assert.Equal(1, game.gsm.numJumps);
			Assert.True(tapToJump.didFinish);
			Assert.Equal(1f, Time.timeScale);

			Host.Wait(6);
			Host.Tap("NextButton");
			Host.Wait(3);
			helper = GameController.Instance.tutorialHelper;
			var details = Assert.IsType<TutorialJumpDetails>(helper.activeTutorial);
			// The jump details on the next level wait for a tap before beginning.
			Assert.False(details.didBegin);
			Host.Tap();
			Assert.True(details.didBegin);
			Host.Wait(8);
			// Unity's == null is true for a destroyed component, so the tutorial is gone after
			// eight seconds.
			Assert.True(details == null);
		}

		[Fact]
		public void TurboTutorialHoldsTheInputUntilItPointsAtTurboTheHintFollowsFiveGamesWithoutTurboThenTheUTurnTip()
		{
			Start.Boot();
			Kitchen.Finished(12);
			Kitchen.Open();
			Host.Tap("LevelDoor", 11);
			Host.Wait(1.5f);
			var game = GameController.Instance;
			var turbo = Assert.IsType<TutorialTurboMode>(game.tutorialHelper.activeTutorial);
			// The turbo tracker is hidden while the tutorial holds the input.
			Assert.False(game.userInput.turboTracker.activeSelf);
			Host.Tap();
			// A tap does not start the level while the turbo tutorial holds it.
			Assert.Equal(GameState.GameStateNotStarted, game.gsm.gameState);
			Host.Wait(1.5f);
			Assert.True(game.userInput.turboTracker.activeSelf && turbo.tutorialArrow.activeSelf);
			Host.Hold(GameScene.Turbo);
			// Holding turbo both starts the game and ends the tutorial.
			Assert.Equal(GameState.GameStateRunning, game.gsm.gameState);
			Assert.True(turbo.didFinish);
			Host.Release();
			Host.Tap("PauseButton");
			Host.Tap("LevelsButton");
			Host.Wait(3);

			// Level 12: no hint at first; five games left without turbo (reloads) bring it.
			game = Kitchen.Play(12);
			for (int i = 0; i < 5; i++)
			{
				Assert.Null(game.tutorialHelper.activeTutorial);
				Host.Tap("ReloadButton");
				Host.Wait(2);
				game = GameController.Instance;
			}
			var hint = Assert.IsType<TutorialTurboMode>(game.tutorialHelper.activeTutorial);
			// The hint shows the arrow and the tracker, as the tutorial did.
			Assert.True(hint.tutorialArrow.activeSelf && game.userInput.turboTracker.activeSelf);
			Host.Tap();
			Host.Hold(GameScene.Turbo);
			Assert.True(hint.didFinish);
			Host.Release();

			// Level 13: the U-turn tip from the first move.
			Host.Tap("PauseButton");
			Host.Tap("LevelsButton");
			Host.Wait(3);
			var uTurn = Kitchen.Play(13).tutorialHelper.activeTutorial;
			Assert.Equal("TutorialUTurn(Clone)", uTurn.name);
			Assert.False(uTurn.didBegin);
			Host.Tap();
			// The U-turn tip begins on the first tap.
			Assert.True(uTurn.didBegin);
		}
	}
}
