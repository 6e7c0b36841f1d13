using System.Collections;
using System.Linq;
using Example;
using Fabric.Internal.ThirdParty.MiniJSON;
using RenleDex;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The rules play rests on: where a jump lands, what a contact does to each kind, how the mouse ends.</summary>
	public class GameRuleTests
	{
		static GameController Game { get { return GameController.Instance; } }
		static Player Mouse { get { return Game.levelContainer.player; } }

		/// <summary>The start, then the game scene with the kitchen's first level.</summary>
		static void InGame()
		{
			Start.Boot();
			UIController.shared.activeSet = UIController.shared.setLevelData.GetSetAtIndex(0);
			UIController.shared.StartLevel(1);
			Host.Wait(2.5f);
		}

		/// <summary>A box of w x h level units at (x, y), its corners cut by 15, as the level files draw them.</summary>
		static string Box(string id, int x, int y, int w, int h)
		{
			return "{\"objectType\":\"Platform\",\"identifier\":\"" + id + "\",\"globalPosition\":[" + x + "," + y + "],\"points\":" +
				"[[0," + h + "],[15," + (h + 15) + "],[" + (w - 15) + "," + (h + 15) + "],[" + w + "," + h + "],[" + w + ",0],[" + (w - 15) + ",-15],[15,-15],[0,0]]}";
		}

		static PlatformPiece Piece(PlatformObject p, TTDirection facing)
		{
			return p.platform.pieces.Find(piece => !piece.isCircular && piece.facingDirection == facing);
		}

		[Fact]
		public void AJumpLandsOnTheNearestFacingPieceWithinReachAtTheLeapOrThePiecesEnd()
		{
			InGame();
			// The floor's top at y 1.7; above it the undersides of a high shelf (x 2.3 to 3.7, 1.2
			// up), a low one (x 3.3 to 4.7, 0.8 up) and one out of reach (x 6.3 to 7.7, 2 up); a wall
			// 0.8 to the floor's left.
			string json = "{\"numJumpsForPuzzleMode\":5,\"levelObjects\":[" + Box("floor", 0, 0, 400, 70) + "," +
				Box("low", 150, 140, 100, 30) + "," + Box("high", 100, 160, 100, 30) + "," + Box("far", 300, 200, 100, 30) + "," +
				Box("wall", -100, 0, 60, 70) + "]}";
			var reader = Game.levelDataReader;
			var container = reader.levelContainer = new GameObject("level").AddComponent<LevelContainer>();
			reader.levelObjects.Clear();
			reader.LoadLevel(new TTLevel().Init((IDictionary)Json.Deserialize(json)));
			var top = Piece((PlatformObject)reader.levelObjects["floor"], TTDirection.TTUp);

			JumpToPosition j = container.CheckVerticalJump(top, new Vector2(2.0f, 1.7f), true);
			Assert.Same(Piece((PlatformObject)reader.levelObjects["high"], TTDirection.TTDown), j.piece);
			Assert.Equal(new Vector2(2.6f, 2.9f).ToString(), new Vector2(j.jumpToX, j.jumpToY).ToString());
			// Both shelves over the landing point: the nearer one.
			Assert.Equal("low", container.CheckVerticalJump(top, new Vector2(2.9f, 1.7f), true).piece.platform.platformObject.identifier);
			// Going left the leap falls short of the low shelf: its nearer end between.
			j = container.CheckVerticalJump(top, new Vector2(3.8f, 1.7f), false);
			Assert.Equal("low", j.piece.platform.platformObject.identifier);
			Assert.Equal(3.3f, j.jumpToX, 4);
			Assert.Null(container.CheckVerticalJump(top, new Vector2(1.0f, 1.7f), true).piece);
			Assert.Null(container.CheckVerticalJump(top, new Vector2(6.5f, 1.7f), true).piece);

			// Sideways off the floor's left side to the wall's right side, going up: the wall's top end.
			var left = Piece((PlatformObject)reader.levelObjects["floor"], TTDirection.TTLeft);
			j = container.CheckHorizontalJump(left, new Vector2(0, 1.0f), true);
			Assert.Same(Piece((PlatformObject)reader.levelObjects["wall"], TTDirection.TTRight), j.piece);
			Assert.Equal(new Vector2(-0.8f, 1.4f).ToString(), new Vector2(j.jumpToX, j.jumpToY).ToString());
			Assert.Null(container.CheckVerticalJump(left, new Vector2(0, 1.0f), true).piece);
			var corner = ((PlatformObject)reader.levelObjects["floor"]).platform.pieces.Find(p => p.isCircular);
			Assert.Null(container.CheckVerticalJump(corner, new Vector2(0.1f, 1.6f), true).piece);
		}
	

		/// <summary>An object of that kind made by the level's factory on the floor, far from the mouse.</summary>
		static T Make<T>(string kind, string more = "") where T : TTGameObject
		{
			var dict = (IDictionary)Json.Deserialize("{\"objectType\":\"" + kind + "\",\"identifier\":\"" + kind + "\",\"attachedPlatform\":\"floor\",\"platformCoordinate\":640" + more + "}");
			var o = (T)TTGameObjectFactory.Instance.GetGameObjectFromDictionary(dict);
			o.FinalizeLoadingWithLevelObjectsDictionary(Game.levelDataReader.levelObjects);
			o.Prepare();
			return o;
		}

		[Fact]
		public void EachKindOfCheeseDecidesWhetherAContactEatsIt()
		{
			InGame();
			var cheese = Make<Cheese>("Cheese");
			Assert.True(cheese.CheeseEatenForCollision(Mouse));
			Assert.False(cheese.CheeseEatenForCollision(Mouse));

			// Eaten only by a mouse going its way on its platform, and not early in a jump.
			var directional = Make<DirectionalCheese>("DirectionalCheese", ",\"clockwiseDirection\":false");
			Assert.False(directional.CheeseEatenForCollision(Mouse));
			Mouse.clockwiseDirection = false;
			Mouse.attachmentState = TTAttachmentState.Jumping;
			Assert.False(directional.CheeseEatenForCollision(Mouse));
			Mouse.attachmentState = TTAttachmentState.Attached;
			Assert.True(directional.CheeseEatenForCollision(Mouse));

			// The other box starts a flip; the cheese box eats it only once the flip lets it.
			var flipFlop = Make<FlipFlopCheese>("FlipFlopCheese");
			Assert.False(flipFlop.CheeseEatenForCollisionWithSubTag(FlipFlopCheese.kFlipFlopCheeseBottomTag));
			Assert.False(flipFlop.CheeseEatenForCollisionWithSubTag(FlipFlopCheese.kFlipFlopCheeseTopTag));
			Host.Wait(0.15f);
			Assert.False(flipFlop.flipFlopped);
			Host.Wait(0.15f);
			Assert.True(flipFlop.flipFlopped);
			Assert.True(flipFlop.CheeseEatenForCollisionWithSubTag(FlipFlopCheese.kFlipFlopCheeseTopTag));

			var glass = Make<GlassCheese>("GlassCheese");
			Assert.False(glass.CheeseEatenForCollision(Mouse));

			// Three bites, at most one each half second.
			var stacked = Make<StackedCheese>("StackedCheese");
			Assert.True(stacked.CheeseEatenForCollision(Mouse));
			Assert.False(stacked.CheeseEatenForCollision(Mouse));
			Host.Wait(0.5f);
			Assert.True(stacked.CheeseEatenForCollision(Mouse));
			Host.Wait(0.5f);
			Assert.True(stacked.CheeseEatenForCollision(Mouse));
			Host.Wait(0.5f);
			Assert.False(stacked.CheeseEatenForCollision(Mouse));

			// Past its time it rots: eating it makes the mouse sick and does not count.
			var fresh = Make<TimedCheese>("TimedCheese", ",\"timeFromLevelStart\":1");
			Assert.True(fresh.CheeseEatenForCollision(Mouse));
			var rotten = Make<TimedCheese>("TimedCheese", ",\"timeFromLevelStart\":0.2");
			Host.Wait(0.3f);
			Assert.False(rotten.CheeseEatenForCollision(Mouse));
			Host.Wait(0.3f);
			Assert.Equal(Constants.TTSickGreen.ToString(), Mouse.regularBody.GetTint().ToString());
			Assert.All(new TTGameObject[] { cheese, directional, flipFlop, glass, fresh }, c => Assert.True(c.isCheese, c.type + " is no cheese"));
		}

		[Fact]
		public void SwitchesTurnTheMouseTheSingleUseOneOnceAndTheDoorNeedsTheKeyWhereOneIsRequired()
		{
			InGame();
			var switchBack = Make<DirectionSwitch>("DirectionSwitch");
			Assert.True(switchBack.WillChangePlayerDirection());
			Assert.True(switchBack.WillChangePlayerDirection());
			var once = Make<DirectionSwitch>("DirectionSwitch", ",\"singleUse\":true");
			Assert.True(once.WillChangePlayerDirection());
			Assert.False(once.WillChangePlayerDirection());
			Host.Wait(0.4f);
			Assert.False(once.singleUseImage.activeSelf);
			// Met going its own way, a single-use switch is spent too.
			var passed = Make<DirectionSwitch>("DirectionSwitch", ",\"singleUse\":true");
			passed.PlayerCollideInSameDirection();
			Assert.False(passed.WillChangePlayerDirection());

			var gsm = Game.gsm;
			Assert.True(gsm.IsDoorOpen());
			gsm.doorRequiresKey = true;
			Assert.False(gsm.IsDoorOpen());
			gsm.DidCollectKey();
			Assert.True(gsm.IsDoorOpen());
		}

		[Fact]
		public void ATrapACatOrAWireEndsTheMouseAfterItsAnimationAnythingElseDoesNot()
		{
			InGame();
			int ended = 0;
			System.Action end = () => ended++;
			Assert.False(Mouse.GotHitByFatalObject(Make<Cheese>("Cheese"), end));
			var trap = Make<Trap>("Trap");
			Assert.True(Mouse.GotHitByFatalObject(trap, end));
			Assert.False(trap.GetComponent<SpriteRenderer>().enabled);
			Host.Wait(0.9f);
			Assert.Equal(0, ended);
			Host.Wait(0.2f);
			Assert.Equal(1, ended);
			Assert.True(Mouse.GotHitByFatalObject(Make<MovingEnemy>("MovingEnemy"), end));
			Assert.Same(Mouse.animationBody.catFightAnim, Mouse.animationBody.ttAnimator.animation);
			Host.Wait(0.6f);
			Assert.Equal(2, ended);
			var wire = (ElectricWire)TTGameObjectFactory.Instance.GetGameObjectFromDictionary((IDictionary)Json.Deserialize(
				"{\"objectType\":\"ElectricWire\",\"identifier\":\"w\",\"initialScreenPosition\":\"{0, 0}\",\"onTime\":1,\"offTime\":1}"));
			Assert.True(Mouse.GotHitByFatalObject(wire, end));
			Assert.Same(Mouse.animationBody.electricShockFullAnim, Mouse.animationBody.ttAnimator.animation);
			Host.Wait(0.6f);
			Assert.Equal(3, ended);
		}
	

		[Fact]
		public void FailedJumpsInARowShowTheWrongJumpImageEveryFourthTimeOnTheKitchensSecondAndThirdLevelsEachTime()
		{
			InGame();
			var gsm = Game.gsm;
			var expected = new[] { JumpFailResponse.None, JumpFailResponse.None, JumpFailResponse.None, JumpFailResponse.Image, JumpFailResponse.None };
			Assert.Equal(expected, expected.Select(e => gsm.PlayerJumpFailed()));
			gsm.PlayerJumpFailed();
			gsm.PlayerDidJump();
			Assert.Equal(expected, expected.Select(e => gsm.PlayerJumpFailed()));

			var ui = UIController.shared;
			gsm.PlayerDidJump();
			foreach (int level in new[] { 1, 2 })
			{
				ui.activeLevel = ui.activeSet.GetLevelAtIndex(level);
				gsm.Init(Game.levelContainer);
				Assert.Equal(JumpFailResponse.Image, gsm.PlayerJumpFailed());
				Assert.Equal(JumpFailResponse.Image, gsm.PlayerJumpFailed());
			}
		}
	}
}
