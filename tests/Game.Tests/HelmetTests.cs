/*
 * Drives helmet use through whole booted games. Start.Boot, Kitchen and Host set the progress,
 * open the first set, play a level and feed in taps and waits. Between steps the assertions read
 * the shared data center and the level's GameController. HelmetRuleTests uses the smaller
 * GameTestSetup boot instead and calls the data center directly.
 */
using Example;
using RenleDex;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>Helmets: put on, one hit absorbed, the store when none is left, the reward at level 15.</summary>
	public class HelmetTests
	{
		/// <summary>
		/// A property, so each use reads UIController.shared anew.
		/// </summary>
		static TTDataCenter Data { get { return UIController.shared.dataCenter; } }

		[Fact]
		public void TheButtonPutsOnAHelmetThatBreaksOnACatAndOpensTheStoreWhenNoneIsLeft()
		{
			Start.Boot();
			Kitchen.Finished(6);
			Kitchen.Open();
			var game = Kitchen.Play(7);
			var player = game.levelContainer.player;
			Assert.Equal(1, Data.numHelmets);
			Host.Tap("HelmetButton");
			Assert.True(player.hasHelmet);
			Assert.Equal(0, Data.numHelmets);
			// The level's state manager keeps its own count of helmets used, apart from the stock
			// held in the data center.
			Assert.Equal(1, game.gsm.numHelmetsUsed);
			Assert.False(Data.noAds);

			// The cat comes round the shelf's underside as the mouse lands there.
			Host.Wait(2);
			Kitchen.StartAndJump();
			Host.Wait(1);
			Assert.Null(Object.FindObjectOfType<MovingEnemy>());
			Assert.False(player.hasHelmet);
			Assert.False(game.gameOver);
			Host.Wait(5);
			Assert.True(game.gameEndLayer.gameObject.activeSelf);

			Host.Tap("NextButton");
			Host.Wait(3);
			// Next loads a new level, so the controller must be fetched again; the old reference
			// belongs to the finished one.
			game = GameController.Instance;
			Host.Tap();
			Host.Wait(0.5f);
			// With the stock at zero the button opens the store instead, and the game stays paused
			// until Back.
			Host.Tap("HelmetButton");
			Host.Wait(2);
			Assert.NotNull(Object.FindObjectOfType<StoreLayer>());
			Assert.Equal(GameState.GameStatePaused, game.gsm.gameState);
			Host.Tap("BackButton");
			Host.Wait(2);
			Assert.Null(Object.FindObjectOfType<StoreLayer>());
			Assert.Equal(GameState.GameStateRunning, game.gsm.gameState);
			Assert.False(game.levelContainer.player.hasHelmet);
		}

		[Fact]
		public void AHelmetPutOnStaysOnWhenTheLevelReloads()
		{
			Start.Boot();
			Kitchen.Finished(6);
			Kitchen.Open();
			Kitchen.Play(7);
			Host.Tap("HelmetButton");
			Host.Tap("ReloadButton");
			Host.Wait(3);
			Assert.True(GameController.Instance.levelContainer.player.hasHelmet);
			// The reload neither gives the helmet back nor takes a second one.
			Assert.Equal(0, Data.numHelmets);
		}

		[Fact]
		public void LevelFifteenGivesThreeHelmetsOnce()
		{
			Start.Boot();
			Kitchen.Finished(14);
			Kitchen.Open();
			var game = Kitchen.Play(15);
			Kitchen.StartAndJump();
			Host.Wait(6);
			Assert.IsType<HelmetRewardPopUp>(UIController.shared.popUpManager.currentPopUp);
			// The one helmet left from the start plus the three of the reward.
			Assert.Equal(4, Data.numHelmets);
			Host.Tap("OKButton");
			Host.Wait(3);
			Assert.True(game.gameEndLayer.gameObject.activeSelf);
			Host.Tap("OKButton"); // the puzzle-mode-unlocked pop-up
			Host.Wait(1);

			Host.Tap("ReplayButton");
			Host.Wait(3);
			game = GameController.Instance;
			Kitchen.StartAndJump();
			Host.Wait(6);
			Assert.True(game.gameEndLayer.gameObject.activeSelf);
			Assert.Null(UIController.shared.popUpManager.currentPopUp);
			// A replay of level 15 brings no pop-up and no more helmets.
			Assert.Equal(4, Data.numHelmets);
		}
	}

	public class HelmetRuleTests : GameTestSetup
	{
		[Fact]
		public void WithInfiniteHelmetsUsingOneLeavesTheCountAsItIs()
		{
			TTDataCenter data = Boot().dataCenter;
			data.SetNumHelmets(2);
			data.SetInfiniteHelmets(true);
			data.DidUseHelmet();
			Assert.Equal(2, data.numHelmets);
		}
	}
}
