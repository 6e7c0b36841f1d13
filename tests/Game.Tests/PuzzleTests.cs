using Example;
using RenleDex;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
	/// <summary>Steps the gameplay tests share: the kitchen's level select and its levels.</summary>
	static class Kitchen
	{
		public static TTLevel Level(int number)
		{
			return UIController.shared.setLevelData.GetSetAtIndex(0).GetLevel(number);
		}

		/// <summary>Levels 1 to n recorded as finished, as the game records a won level.</summary>
		public static void Finished(int n)
		{
			for (int i = 1; i <= n; i++)
				UIController.shared.dataCenter.gameData.RegisterLevelComplete(3, 1000, Level(i), GameMode.Casual);
		}

		public static void Open()
		{
			Host.Tap("PlayButton");
			Host.Wait(3);
			Host.Tap("KitchenPage");
			Host.Wait(2);
		}

		public static GameController Play(int level)
		{
			Host.Tap("LevelDoor", level);
			Host.Wait(3);
			return GameController.Instance;
		}

		/// <summary>A tap that starts the mouse, and the jump under the shelf a second later.</summary>
		public static void StartAndJump()
		{
			Host.Tap();
			Host.Wait(1);
			Host.Tap();
		}
	}

	/// <summary>Puzzle mode: jumps counted down and shown, the countdown after the last one, its loss, golden doors.</summary>
	public class PuzzleTests
	{
		static UIController UI { get { return UIController.shared; } }

		/// <summary>
		/// Puzzle mode opened by the set's last casual level, the first puzzle levels completed through
		/// the game's console, then the kitchen's level select in puzzle mode.
		/// </summary>
		static void OpenPuzzleMode(int puzzleLevelsDone)
		{
			Start.Boot();
			Kitchen.Finished(15);
			for (int i = 0; i < puzzleLevelsDone; i++)
				Host.Console("CloudDebugInfo 0 " + i + " 3");
			Kitchen.Open();
			Host.Tap("ModeSwitch");
			Assert.Equal(GameMode.Puzzle, UI.activeGameMode);
		}

		[Fact]
		public void JumpsAreCountedDownAndShownAndTheCountdownAfterTheLastLosesTheLevelOnce()
		{
			OpenPuzzleMode(1);
			var game = Kitchen.Play(2);
			var hud = game.userInput;
			Assert.Equal("2", hud.jumpsLeftLabel.text);

			Kitchen.StartAndJump();
			Assert.Equal("1", hud.jumpsLeftLabel.text);
			Host.Wait(0.4f);
			Host.Tap();
			Assert.Equal(0, game.gsm.puzzleJumpsLeft);
			Assert.Equal("0", hud.jumpsLeftLabel.text);
			Assert.True(hud.orangeBg.activeSelf);

			Host.Wait(3.5f);
			float ratio = game.gsm.PuzzleJumpsLeftCountdownRatio();
			Assert.True(hud.jumpsEndedCountdownProgress.gameObject.activeSelf);
			Assert.InRange(ratio, 0.4f, 0.7f);
			Assert.Equal(ratio * 360, hud.jumpsEndedCountdownProgress.circle.endAngle, 3);

			int loads = 0, gamesWithoutTurbo = UI.dataCenter.numGamesWithoutTurbo;
			UnityAction<Scene, LoadSceneMode> counted = (s, m) => { if (s.buildIndex == RenleDex.Scenes.GameScene) loads++; };
			SceneManager.sceneLoaded += counted;
			try
			{
				Host.Wait(2.5f);
				Assert.True(game.gsm.puzzleJumpsGameOverCountdownFinished);
				Assert.False(game.gameOver);
				Host.Wait(3);
			}
			finally
			{
				SceneManager.sceneLoaded -= counted;
			}
			Assert.Equal(1, loads);
			Assert.Equal(gamesWithoutTurbo + 1, UI.dataCenter.numGamesWithoutTurbo);
			Assert.Equal(2, GameController.Instance.gsm.puzzleJumpsLeft);
			Assert.Equal(GameState.GameStateRunning, GameController.Instance.gsm.gameState);
		}

		[Fact]
		public void AWinWithAJumpLeftAndEveryCheeseIsGoldenNoJumpGoesPastZeroAndThePauseHoldsTheCountdown()
		{
			OpenPuzzleMode(0);
			var game = Kitchen.Play(1);
			Host.Tap("CloseButton"); // the casual/puzzle info, before the first puzzle level
			Host.Wait(1);
			Host.Tap();
			Host.Wait(5.3f);
			Host.Tap();
			Host.Wait(7);
			Assert.True(game.gameEndLayer.goldenDoorBadge.activeSelf);
			Assert.True(UI.dataCenter.gameData.IsPuzzleGoldenFinish(Kitchen.Level(1)));

			// Level 10 has one jump: used at once (a tap that would jump down again does nothing), the
			// countdown runs, a pause holds it, and the door is reached before it ends.
			for (int i = 1; i < 9; i++)
				Host.Console("CloudDebugInfo 0 " + i + " 3");
			Host.Tap("LevelsButton");
			Host.Wait(3);
			game = Kitchen.Play(10);
			Kitchen.StartAndJump();
			Assert.Equal(0, game.gsm.puzzleJumpsLeft);
			Host.Wait(0.4f);
			Host.Tap();
			Assert.Equal(1, game.gsm.numJumps);
			Host.Tap("PauseButton");
			float left = game.gsm.puzzleJumpsGameOverCountdown;
			Host.Wait(2);
			Assert.Equal(left, game.gsm.puzzleJumpsGameOverCountdown);
			Host.Tap("ResumeButton");
			Host.Wait(4);
			Assert.True(game.gameEndLayer.gameObject.activeSelf);
			Assert.True(UI.dataCenter.gameData.IsLevelFinished(Kitchen.Level(10), GameMode.Puzzle));
		}
	}

	public class PuzzleRuleTests : GameTestSetup
	{
		[Fact]
		public void AWinWithEveryCheeseButNoJumpLeftIsNoGoldenDoor()
		{
			Boot();
			TTLevel level = UIController.shared.setLevelData.GetSetAtIndex(0).GetLevelAtIndex(0);
			UIController.shared.activeLevel = level;
			UIController.shared.activeGameMode = GameMode.Puzzle;
			GameStateManager gsm = new GameObject("gsm").AddComponent<GameStateManager>();
			gsm.Init(new GameObject("level").AddComponent<LevelContainer>());
			gsm.LevelWillStart();
			for (int i = 0; i < 3; i++)
				gsm.DidCollectCheese();
			gsm._numJumps = level.numJumpsForPuzzleMode; // all used (the last one would start the game scene's countdown)
			Assert.False(gsm.ReportLevelWon().goldenDoor);
			Assert.False(UIController.shared.dataCenter.gameData.IsPuzzleGoldenFinish(level));
		}
	}
}
