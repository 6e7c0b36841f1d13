using System.Linq;
using Example;
using RenleDex;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
	/// <summary>Playing levels of src/Data in the game scene the start builds, with taps and waits.</summary>
	public class PlayTests
	{
		static UIController UI { get { return UIController.shared; } }
		static GameController Game { get { return GameController.Instance; } }
		static GameStateManager Gsm { get { return Game.gsm; } }
		static Player Mouse { get { return Game.levelContainer.player; } }
		static string PopUp { get { var p = UI.popUpManager.currentPopUp; return p != null ? p.gameObject.name : null; } }
		static int Scene { get { return SceneManager.GetActiveScene().buildIndex; } }

		static T Obj<T>(string identifier) where T : Object
		{
			TTObject o;
			return Game.levelDataReader.levelObjects.TryGetValue(identifier, out o) ? o as T : null;
		}

		/// <summary>Into a level (1-based) of a set, kitchen unless given, as its door starts it.</summary>
		static void Enter(int level, TTSet set = null)
		{
			UI.activeSet = set ?? UI.setLevelData.GetSetAtIndex(0);
			UI.StartLevel(level);
			Host.Wait(2.5f);
		}

		/// <summary>Frames until the condition holds (at most that long); false if it never does.</summary>
		static bool Until(System.Func<bool> condition, float seconds)
		{
			for (int i = 0; i < seconds * 60; i++)
			{
				if (condition())
					return true;
				Host.Frames(1);
			}
			return condition();
		}

		[Fact]
		public void TheMouseStartsOnTheFirstTapRunsRoundCornersAndJumpsToTheShelfTurningRound()
		{
			Start.Boot();
			Enter(2);
			double start = Mouse.platformCoordinate;
			Host.Wait(0.5f);
			Assert.Equal(start, Mouse.platformCoordinate);

			Host.Tap();
			Host.Wait(0.5f);
			Assert.InRange(Mouse.platformCoordinate - start, 1.3, 1.5);
			Assert.True(Mouse.clockwiseDirection);
			Host.Tap();
			Host.Wait(0.2f);
			Assert.Equal("shelf", Mouse.attachedPlatform.identifier);
			Assert.Equal(TTDirection.TTDown, Mouse.attachedPiece.facingDirection);
			Assert.False(Mouse.clockwiseDirection);
			Assert.Equal(1, Gsm.numJumps);

			// Round the shelf's lower right corner, slower than on the straight.
			Assert.True(Until(() => Mouse.attachedPiece.isCircular, 2));
			Host.Frames(3);
			Assert.Equal(Constants.kCommonSpeed * Constants.kConvexCornerSpeedMultiplier, Mouse.platformSpeed, 3);
			Assert.InRange((Mouse.animationBody.transform.localEulerAngles.z + 360) % 360, 180, 270);
		}

		[Fact]
		public void FromASideTheJumpGoesSidewaysToTheFacingSide()
		{
			Start.Boot();
			Enter(1, UI.setLevelData.GetSetAtIndex(1));
			Host.Tap();
			Host.Wait(1);
			Host.Tap();
			Assert.True(Until(() => Mouse.attachedPiece.facingDirection == TTDirection.TTRight, 1));
			Host.Tap();
			Host.Wait(0.1f);
			Assert.Equal("pillar", Mouse.attachedPlatform.identifier);
			Assert.Equal(TTDirection.TTLeft, Mouse.attachedPiece.facingDirection);
			Assert.True(Mouse.clockwiseDirection);
			Assert.True(Until(() => Game.gameOver, 2));
		}

		[Fact]
		public void AFailedTapRetriesForItsTimeThenCountsAsAFailedJump()
		{
			Start.Boot();
			Enter(2);
			Host.Tap();
			// Just short of where the shelf can be reached: the tap is retried until it can.
			Host.Wait(0.15f);
			Host.Tap();
			Assert.Equal("floor", Mouse.attachedPlatform.identifier);
			Host.Wait(0.2f);
			Assert.Equal("shelf", Mouse.attachedPlatform.identifier);
			Assert.Equal(0, Gsm.numFailedJumpsSinceLastJump);

			// Nothing above the shelf's top: after the try time, a failed jump, which on this level
			// shows the wrong-jump pop-up at once.
			Assert.True(Until(() => Mouse.attachedPiece.facingDirection == TTDirection.TTUp, 2));
			Host.Tap();
			Host.Wait(0.1f);
			Assert.Null(PopUp);
			Host.Wait(0.2f);
			Assert.Equal("WrongJumpPopUp(Clone)", PopUp);
			Assert.Equal(GameState.GameStatePaused, Gsm.gameState);
			Host.Tap("CloseButton");
			Host.Wait(0.5f);
			Assert.Equal(GameState.GameStateRunning, Gsm.gameState);
			Assert.Equal(1, Gsm.numJumps);
		}

		[Fact]
		public void TurboSpeedsTheMouseUpWhileHeld()
		{
			Start.Boot();
			Enter(12);
			Host.Tap();
			Host.Wait(0.1f);
			double a = Mouse.platformCoordinate;
			Host.Wait(0.5f);
			double b = Mouse.platformCoordinate;
			Host.Hold(GameScene.Turbo);
			Host.Wait(0.5f);
			double c = Mouse.platformCoordinate;
			Host.Release();
			Host.Wait(0.1f);
			double d = Mouse.platformCoordinate;
			Host.Wait(0.5f);
			Assert.InRange((c - b) / (b - a), 1.4, 1.6);
			Assert.InRange((Mouse.platformCoordinate - d) / (b - a), 0.9, 1.1);
		}
	

		[Fact]
		public void MovingDirectionalAndTimedCheeseAndStickers()
		{
			Start.Boot();
			Enter(4);
			var moving = Obj<MovingCheese>("cheese1");
			double from = moving.platformCoordinate;
			var pan = Obj<AttachableSticker>("pan");
			Assert.True(((Vector2)Obj<PlatformObject>("shelf").globalPos + new Vector2(1.7f, 1.3f) - (Vector2)pan.transform.localPosition).magnitude < 1e-4f);
			Assert.Equal("pan", pan.spriteRenderer.sprite.name);
			Host.Tap();
			Host.Wait(0.2f);
			Assert.True(moving.platformCoordinate < from - 0.5);
			Assert.True(Until(() => Gsm.numCheese == 1, 1));
			Assert.True(moving == null);

			// Pointing left: passed going right on the floor, eaten going left on the shelf.
			Enter(5);
			Host.Tap();
			Host.Wait(1);
			Assert.Equal(0, Gsm.numCheese);
			Assert.NotNull(Obj<DirectionalCheese>("cheese1"));
			Host.Tap();
			Assert.True(Until(() => Game.gameOver, 4));
			Assert.Equal(2, Gsm.numCheese);
			Assert.True(Obj<DirectionalCheese>("cheese3") == null);

			// Fresh on the floor, rotten by the shelf's top: the mouse turns sick and it does not count.
			Enter(8);
			Host.Tap();
			Host.Wait(1);
			Assert.Equal(1, Gsm.numCheese);
			Host.Tap();
			Assert.True(Until(() => Obj<TimedCheese>("cheese3") == null, 3));
			Host.Wait(0.3f);
			Assert.Equal(Constants.TTSickGreen.ToString(), Mouse.regularBody.GetTint().ToString());
			Assert.Equal(2, Gsm.numCheese);
		}
	

		[Fact]
		public void StackedFlipFlopAndGlassCheese()
		{
			// A bite off the stack each lap of the shelf, three in all, then it is gone.
			Start.Boot();
			Enter(6);
			var stack = Obj<StackedCheese>("stack");
			Host.Tap();
			Host.Wait(1);
			Host.Tap();
			Assert.True(Until(() => Gsm.numCheese == 1, 2));
			Assert.False(Until(() => Gsm.numCheese == 2, 2.5f));
			Assert.True(Until(() => Gsm.numCheese == 3, 6));
			Host.Wait(0.3f);
			Assert.True(stack == null);

			// The flip-flop cheese on the shelf's top flips down to the mouse passing under it.
			Enter(7);
			var flipFlop = Obj<FlipFlopCheese>("cheese2");
			Host.Tap();
			Host.Wait(1);
			Host.Tap();
			Assert.True(Until(() => Gsm.numCheese == 2, 0.6f));
			Assert.True(flipFlop.flipFlopped && flipFlop.eaten);
			Assert.Equal(TTDirection.TTDown, Mouse.attachedPiece.facingDirection);

			// Pushed off the end of the shelf, the glass cheese falls, breaks and can be eaten.
			Enter(14);
			var glass = Obj<GlassCheese>("cheese2");
			Host.Tap();
			Host.Wait(1);
			Host.Tap();
			Assert.False(glass.IsEdible());
			Assert.True(Until(() => glass.glassBroken, 3));
			Assert.Equal("floor", glass.attachedPlatform.identifier);
			// Down from under the shelf, round the floor to it.
			Assert.True(Until(() => Mouse.attachedPiece.facingDirection == TTDirection.TTDown && Mouse.worldPosition.x < 0.3f, 3));
			Host.Tap();
			Assert.True(Until(() => Game.gameOver, 8));
			Assert.True(glass == null);
			Assert.Equal(3, Gsm.numCheese);
		}
	

		/// <summary>Taps to start, waits for the end of the mouse and then for the level to be back at its start.</summary>
		static void DiesAndTheLevelReloads(System.Func<bool> deathShown)
		{
			var game = Game;
			Assert.True(Until(() => game.gameOver, 5));
			Assert.Equal(GameState.GameStateGameOver, Gsm.gameState);
			Assert.True(deathShown());
			Assert.True(Until(() => Game != game && Gsm.gameState == GameState.GameStateRunning, 3));
			Assert.False(Mouse.didStartMoving);
			Assert.Equal(0, Gsm.numCheese);
		}

		[Fact]
		public void ATrapACatOrALiveWireEndsTheMouseAndTheLevelReloads()
		{
			Start.Boot();
			Enter(3);
			Host.Tap();
			DiesAndTheLevelReloads(() => Mouse.regularBody.headCrashAnimator.enabled);

			Enter(7);
			Host.Tap();
			DiesAndTheLevelReloads(() => Mouse.animationBody.ttAnimator.animation == Mouse.animationBody.catFightAnim);

			// The wire is passed while it is off, and deadly while it is on.
			Enter(8);
			var electric = Obj<ElectricWire>("wire").electric;
			Assert.True(Until(() => !electric.activeSelf, 3) && Until(() => electric.activeSelf, 3));
			Host.Tap();
			Assert.True(Until(() => Mouse.worldPosition.x > 3.2f, 3));
			Assert.False(Game.gameOver);
			Enter(8);
			electric = Obj<ElectricWire>("wire").electric;
			Assert.True(Until(() => electric.activeSelf, 3) && Until(() => !electric.activeSelf, 3));
			Host.Tap();
			DiesAndTheLevelReloads(() => Mouse.animationBody.ttAnimator.animation == Mouse.animationBody.electricShockFullAnim);
		}
	

		[Fact]
		public void PortalSwitchesTreadmillAndMovingShelfTakeTheMouseAlong()
		{
			Start.Boot();
			Enter(10);
			Host.Tap();
			Assert.True(Until(() => Mouse.attachedPlatform.identifier == "shelf", 2.5f));
			Assert.Equal(Obj<Portal>("portalB").platformCoordinate, Mouse.platformCoordinate, 1);
			Assert.Equal(0, Gsm.numJumps);
			Assert.Equal(1, Gsm.numPortalUses);

			// Turned left by the single-use switch, right by the other, then past the used one.
			Enter(13);
			Host.Tap();
			Assert.True(Until(() => !Mouse.clockwiseDirection, 2.5f));
			Assert.True(Until(() => Mouse.clockwiseDirection, 2.5f));
			Assert.True(Until(() => Mouse.worldPosition.x > 3.3f, 3));
			Assert.True(Mouse.clockwiseDirection);

			// Half as fast again on the belt going its way.
			Enter(11);
			Host.Tap();
			Assert.True(Until(() => Mouse.treadmill != null, 2));
			Host.Frames(1);
			Assert.Equal(Constants.kCommonSpeed * 1.5f, Mouse.platformSpeed, 3);
			Assert.True(Until(() => Mouse.treadmill == null, 2));
			Host.Frames(1);
			Assert.Equal(Constants.kCommonSpeed, Mouse.platformSpeed, 3);

			// The shelf goes to and fro with its door.
			Enter(12);
			var shelf = Obj<PlatformObject>("shelf");
			var door = Obj<ExitDoor>("door");
			float x = shelf.globalPos.x, doorX = door.transform.position.x;
			Host.Frames(6);
			Assert.Equal(shelf.globalPos.x - x, door.transform.position.x - doorX, 3);
			Assert.Equal(Constants.kMobilePlatformSpeed * 0.1f, Mathf.Abs(shelf.globalPos.x - x), 3);
		}
	

		[Fact]
		public void TheMovingTrapGoesToAndFroAndTheVerticalTrapWaitsOutItsStartDelay()
		{
			Start.Boot();
			Enter(5);
			var trap = Obj<MovingTrap>("movingtrap");
			var config = trap.GetAttachableConfig();
			double low = double.MaxValue, high = double.MinValue;
			for (int i = 0; i < 180; i++)
			{
				Host.Frames(1);
				low = System.Math.Min(low, trap.platformCoordinate);
				high = System.Math.Max(high, trap.platformCoordinate);
			}
			Assert.Equal(config.startValue * 0.02, low, 1);
			Assert.Equal(config.endValue * 0.02, high, 1);

			// Held up at its first height for the delay, then down and up between its ends.
			Enter(6);
			var vertical = Obj<VerticalTrap>("vtrap");
			Assert.True(Until(() => Gsm.gameTime > 3.9f, 3));
			Assert.Equal(0.9f, vertical.perpCoordinate, 4);
			Assert.True(Until(() => Gsm.gameTime > 4.5f, 1));
			Assert.InRange(vertical.perpCoordinate, 0.05f, 0.35f);
		}

		[Fact]
		public void TheValentineDoorOpensOnlyWithItsKey()
		{
			Start.Boot();
			var valentine = UI.setLevelData.GetValentineSet();
			// An early jump misses the key: the mouse passes the closed door.
			Enter(1, valentine);
			Assert.True(Gsm.doorRequiresKey);
			Host.Tap();
			Host.Wait(0.5f);
			Host.Tap();
			var door = Obj<ExitDoor>("door");
			Assert.True(Until(() => Mouse.DistanceToAttachableObject(door) < 0.05f, 4));
			Host.Wait(0.5f);
			Assert.False(Game.gameOver);

			Enter(1, valentine);
			Host.Tap();
			Host.Wait(1);
			Host.Tap();
			Assert.Equal(1, Gsm._numKeys);
			Assert.True(Obj<DoorKey>("key") == null);
			Assert.True(Mouse.regularBody.rose.activeSelf);
			Assert.True(Until(() => Game.gameOver, 4));
			Assert.True(Until(() => Game.gameEndLayer.isActiveAndEnabled, 3));
		}
	

		/// <summary>The end card's lines over 8 s, each as its score roll last showed it.</summary>
		static System.Collections.Generic.List<string> CardLines(GameEndLayer card)
		{
			var lines = new System.Collections.Generic.List<string>();
			for (int i = 0; i < 60 * 8; i++)
			{
				Host.Frames(1);
				string type = card.scoreTypeLabel.text, line = type + card.scoreLabel.text;
				if (lines.Count > 0 && lines[lines.Count - 1].StartsWith(type))
					lines[lines.Count - 1] = line;
				else
					lines.Add(line);
			}
			return lines;
		}

		[Fact]
		public void AtTheDoorTheMouseExitsAndTheEndCardShowsTheScoreKeepsTheBestAndOpensTheNextLevel()
		{
			Start.Boot();
			var kitchen = UI.setLevelData.GetSetAtIndex(0);
			var data = UI.dataCenter.gameData;
			Enter(2);
			Host.Tap();
			Host.Wait(1);
			Host.Tap();
			Assert.True(Until(() => Game.gameOver, 4));
			Assert.Same(Mouse.animationBody.mouseExitAnim, Mouse.animationBody.ttAnimator.animation);
			var card = Game.gameEndLayer;
			Assert.True(Until(() => card.isActiveAndEnabled, 2));
			var lines = CardLines(card);
			int best = data.ScoreForLevel(kitchen.GetLevel(2), GameMode.Casual);
			Assert.Equal(new[] { SL.GAME_END_CHEESE + " (3) : 7500", SL.GAME_END_JUMP + " (1) : 10000" }, lines.Take(2));
			Assert.StartsWith(SL.GAME_END_TIME + " (", lines[2]);
			Assert.Equal(SL.GAME_END_SCORE + " : " + best, lines[3]);
			Assert.True(best > 10000);
			Assert.Equal(SL.GAME_LEVEL + " " + kitchen.shortDisplayName + " - 2", card.levelNumberLabel.text);
			Assert.Equal(SL.GAME_END_THREE_CHEESE, card.commentLabel.text);
			Assert.True(card.highScoreBadge.activeSelf);
			Assert.Equal(3, data.NumCheesesForLevel(kitchen.GetLevel(2), GameMode.Casual));
			Assert.False(data.IsLevelLocked(kitchen.GetLevel(3), GameMode.Casual));

			// Again, slower: no high score, the best is kept.
			Host.Tap("ReplayButton");
			Host.Wait(2.5f);
			Host.Tap();
			Host.Wait(7.4f);
			Host.Tap();
			Assert.True(Until(() => Game.gameEndLayer.isActiveAndEnabled, 6));
			lines = CardLines(Game.gameEndLayer);
			Assert.False(Game.gameEndLayer.highScoreBadge.activeSelf);
			Assert.Equal(best, data.ScoreForLevel(kitchen.GetLevel(2), GameMode.Casual));

			Host.Tap("NextButton");
			Host.Wait(2.5f);
			Assert.Equal(2, UI.activeLevel.levelIndex);
			Host.Tap();
			Host.Wait(1);
			Host.Tap();
			Assert.True(Until(() => Game.gameEndLayer.isActiveAndEnabled, 6));
			Host.Wait(2);
			Host.Tap("LevelsButton");
			Host.Wait(2.5f);
			Assert.Equal(RenleDex.Scenes.LevelSelectScene, Scene);
			Assert.False(Host.Find("LevelDoor", 4).GetComponent<LevelDoor>().lockRenderer.gameObject.activeSelf);
		}

		[Fact]
		public void AnIdleStartCountsAgainstTheTimeOnlyPastItsFirstTwoSeconds()
		{
			Start.Boot();
			Enter(2);
			Host.Wait(8);
			Host.Tap();
			Host.Wait(1);
			Host.Tap();
			Assert.True(Until(() => Game.gameOver, 4));
			float time = Gsm.gameTime - 2;
			Assert.True(Until(() => Game.gameEndLayer.isActiveAndEnabled, 2));
			var lines = CardLines(Game.gameEndLayer);
			int timeScore = 250 + (int)((60 - time) / 50 * 1750);
			Assert.Equal(SL.GAME_END_TIME + " (" + time.ToString("0.0") + ") : " + (10000 + timeScore), lines[2]);
		}
	

		[Fact]
		public void TheKitchensLastLevelUnlocksPuzzleModeTheLastSetsEndsInTheFinaleAndTheCardOffersNoAds()
		{
			Start.Boot();
			Enter(15);
			Host.Tap();
			Host.Wait(1);
			Host.Tap();
			Assert.True(Until(() => PopUp == "HelmetRewardPopUp(Clone)", 4));
			Host.Tap("OKButton");
			Assert.True(Until(() => PopUp == "PuzzleModeUnlockedPopUp(Clone)", 3));
			var card = Game.gameEndLayer;
			Assert.Equal("0", card.scoreLabel.text);
			Host.Tap("OKButton");
			Assert.True(Until(() => card.scoreLabel.text != "0", 1));
			Assert.False(UI.dataCenter.gameData.IsPuzzleModeLocked(UI.setLevelData.GetSetAtIndex(0)));

			var noAds = card.specialButtons.noAdsButton;
			Assert.True(noAds.gameObject.activeSelf);
			string log = Start.Output(() => Host.Tap("NoAdsButton"));
			Assert.Contains("PurchaseFailureReason: PaymentDeclined", log);
			Assert.Contains("SPECIAL_BUTTON_CLICK", log);
			Assert.True(noAds.gameObject.activeSelf);
			Host.Wait(6);
			Host.Tap("NextButton");
			Host.Wait(3);
			Assert.Equal(RenleDex.Scenes.SetSelectScene, Scene);

			var last = UI.setLevelData.GetSetAtIndex(UI.setLevelData.numSets - 1);
			Enter(last.numLevels, last);
			Host.Tap();
			Host.Wait(1);
			Host.Tap();
			Assert.True(Until(() => PopUp == "PuzzleModeUnlockedPopUp(Clone)", 6));
			Host.Tap("OKButton");
			Host.Wait(5);
			Host.Tap("NextButton");
			Host.Wait(3);
			Assert.Equal(RenleDex.Scenes.FinaleScene, Scene);
		}
	}
}
