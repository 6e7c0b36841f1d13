/*
 * Builds the game scene in code. Build makes the camera, GameController at the root, and the
 * managers and layers it references, putting each into a GameController field, then places a copy
 * of Prefabs.factory in the scene. UserInput, EntryLayer and EndLayer each build one layer subtree
 * and return its script. Animator and Anim are the shared way to give an object a sprite frame
 * animation, and LevelObjects uses them too, as it does Quad for a bare mesh object.
 * TutorialsPrefab builds the tutorial helper template.
 */
using System;
using RenleDex;
using UnityEngine;
using static Example.Make;

namespace Example
{
	/// <summary>
	/// The game scene: GameController and the layers it references, and the factory with a template
	/// for each kind of level object.
	/// </summary>
	public static class GameScene
	{
		/// <summary>
		/// Host finds objects by these names, or with "(Clone)" appended. Its plain tap hits the
		/// play area and "hold turbo" presses the turbo button, so renaming either breaks those
		/// commands.
		/// </summary>
		public const string PlayArea = "PlayArea", Turbo = "TurboButton";

		public static void Build()
		{
			Camera();
			var gc = Add<GameController>("GameController");
			var t = gc.transform;
			// The background is not parented to GameController; at 9.6 by 6.4 it matches the
			// play-area collider's size.
			gc.background = Spr("Background", null, 9.6f, 6.4f).At(0, 0, 5);
			// The level container is also made at the root, outside GameController, and the level
			// data reader is given a reference to it.
			gc.levelContainer = Add<LevelContainer>("LevelContainer");
			gc.levelDataReader = Add<LevelDataReader>("LevelDataReader", t);
			gc.levelDataReader.levelContainer = gc.levelContainer;
			gc.gsm = Add<GameStateManager>("GameStateManager", t);
			gc.collisionManager = Add<CollisionManager>("CollisionManager", t);
			gc.gameEventManager = Add<GameEventManager>("GameEventManager", t);
			// The tutorial helper is a new instance of Prefabs.tutorials, so Prefabs must already
			// be built when this runs.
			gc.tutorialHelper = UnityEngine.Object.Instantiate(Prefabs.tutorials).GetComponent<TutorialHelper>();
			gc.userInput = UserInput();
			gc.entryLayer = EntryLayer();
			gc.gameEndLayer = EndLayer();
			var crash = Add<HelmetCrashAnimation>("HelmetCrash");
			// The sprite renderer is added before Animator is called, because Animator reads the
			// object's SpriteRenderer only once, when it adds the TTAnimator.
			crash.sr = crash.gameObject.AddComponent<SpriteRenderer>();
			crash.animator = Animator(crash.gameObject);
			crash.animation = Anim(4);
			gc.helmetCrashAnimation = crash.Off();
			gc.puzzleModeTicTocSound = Clip("TicToc");
			// Prefabs.resources is read by position. Indices 0 to 8 give kitchen, living room,
			// fitness room, garage, game room, Halloween, Christmas, Valentine's and summer, so it
			// needs at least nine entries in that order.
			var r = Prefabs.resources;
			gc.kitchenResources = r[0];
			gc.livingRoomResources = r[1];
			gc.fitnessRoomResources = r[2];
			gc.garageResources = r[3];
			gc.gameRoomResources = r[4];
			gc.halloweenResources = r[5];
			gc.christmasResources = r[6];
			gc.valentinesResources = r[7];
			gc.summerResources = r[8];
			gc.cheeseCollectedPrefab = Prefabs.cheeseBite;
			// The factory copy is instantiated into the scene, but no field keeps it.
			UnityEngine.Object.Instantiate(Prefabs.factory);
		}

		/// <summary>A frame animator on the object's sprite; it stops on the last frame unless looped.</summary>
		public static TTAnimator Animator(GameObject go, bool looped = false)
		{
			// A renderer added to the object after this call is not picked up, since
			// spriteRenderer is set only here.
			var a = go.AddComponent<TTAnimator>();
			a.spriteRenderer = go.GetComponent<SpriteRenderer>();
			a.loopType = looped ? TTLoopType.Looped : TTLoopType.Accumulating;
			return a;
		}

		public static TTAnimation Anim(int frames, float w = 1, float h = 1)
		{
			// Every frame lasts 1/24 s, so a 4-frame animation takes 4/24 ≈ 0.167 s, about 10 host
			// frames of 1/60 s. The width and height go to Sprites along with the frame count.
			return new TTAnimation { frames = Sprites(frames, w, h), frameTime = 1f / 24 };
		}

		/// <summary>The tutorial helper with its tutorial views.</summary>
		public static GameObject TutorialsPrefab()
		{
			// Each tutorial view is built as its own template and stored on the helper as a
			// GameObject.
			var h = Prefab<TutorialHelper>("TutorialHelper");
			var start = Prefab<TutorialTapToStart>("TutorialTapToStart");
			start.label1 = Label("Label1", start.transform);
			start.label2 = Label("Label2", start.transform);
			start.ringSprite = Spr("Ring", start.transform);
			start.handObject = Spr("Hand", start.transform, 0.8f, 0.8f).gameObject;
			start.handObjectAnimator = start.handObject.AddComponent<Animator>();
			h.tutorialTapToStartPrefab = start.gameObject;
			var jump = Prefab<TutorialTapToJump>("TutorialTapToJump");
			jump.label1 = Label("Label1", jump.transform);
			jump.label2 = Label("Label2", jump.transform);
			jump.arrowSprite = Spr("Arrow", jump.transform);
			h.tutorialTapToJumpPrefab = jump.gameObject;
			var details = Prefab<TutorialJumpDetails>("TutorialJumpDetails");
			// The jump-details and U-turn views get only a 3 by 2 picture and no fields.
			Spr("Picture", details.transform, 3, 2);
			h.tutorialJumpDetailsPrefab = details.gameObject;
			var uturn = Prefab<TutorialBase>("TutorialUTurn");
			Spr("Picture", uturn.transform, 3, 2);
			h.tutorialUTurn = uturn.gameObject;
			var turbo = Prefab<TutorialTurboMode>("TutorialTurboMode");
			turbo.label1 = Label("Label1", turbo.transform);
			turbo.label2 = Label("Label2", turbo.transform);
			turbo.tutorialArrow = Spr("Arrow", turbo.transform).gameObject;
			// The large turbo button template gets a 4.8 by 4.8 sprite, four times the 1.2 by 1.2
			// turbo button in UserInput.
			turbo.largeTurboButtonPrefab = Prefab<SpriteRenderer>("LargeTurboButton").gameObject;
			turbo.largeTurboButtonPrefab.GetComponent<SpriteRenderer>().sprite = Sprite(4.8f, 4.8f);
			h.tutorialTurboModePrefab = turbo.gameObject;
			return h.gameObject;
		}

		static UserInput UserInput()
		{
			var u = Add<UserInput>("UserInput").At(0, 0, -2);
			var t = u.transform;
			// The play-area collider is 9.6 by 6.4, the same size as the background.
			u.gamePlayInputCollider = Touchable(PlayArea, t, 9.6f, 6.4f).At(0, 0, 1).gameObject;
			var turbo = Touchable(Turbo, t, 1.2f, 1.2f);
			// TTLayout is set to the right-down border with 0.2 padding on both axes and is given
			// the touchable's renderer through sr.
			var layout = turbo.gameObject.AddComponent<TTLayout>();
			layout.sr = turbo;
			layout.referenceBorder = TTDirection.TTRightDown;
			layout.paddingX = 0.2f;
			layout.paddingY = 0.2f;
			u.turboTracker = turbo.gameObject;
			u.turboShine = Spr("TurboShine", turbo.transform, 1.2f, 1.2f).Off();
			u.jumpButtonSR = Spr("JumpButton", t, 1.2f, 1.2f).At(-4, -2.4f);
			u.jumpButton = u.jumpButtonSR.gameObject;
			u.jumpShine = Spr("JumpShine", u.jumpButton.transform, 1.2f, 1.2f).Off();
			u.jumpsLeftBgRenderer = Spr("JumpsLeft", t, 0.6f, 0.6f);
			u.jumpsLeftBg = u.jumpsLeftBgRenderer.gameObject;
			u.jumpsLeftLabel = Label("JumpsLeftLabel", u.jumpsLeftBg.transform);
			u.orangeBg = Spr("JumpsOver", u.jumpsLeftBg.transform, 0.6f, 0.6f).Off().gameObject;
			// The countdown ring gets a MeshFilter and MeshRenderer on its own object next to
			// BuildCircleMesh, the same set the timed cheese's progress ring gets in LevelObjects.
			var ring = Add<CircularProgress>("JumpsCountdown", u.jumpsLeftBg.transform);
			ring.gameObject.AddComponent<MeshFilter>();
			ring.gameObject.AddComponent<MeshRenderer>();
			ring.circle = ring.gameObject.AddComponent<BuildCircleMesh>();
			u.jumpsEndedCountdownProgress = ring.Off();
			// The helmet button comes from Build.HelmetButton, with the user input's transform as
			// parent.
			u.helmetButton = Example.Build.HelmetButton(t);
			u.emptyCheeseSprite = Sprite(0.5f, 0.4f);
			u.filledCheeseSprite = Sprite(0.5f, 0.4f);
			u.whiteLayer = Spr("WhiteLayer", t, 20, 20).At(0, 0, -3).Off();
			// Pause and reload are 0.6 by 0.6 buttons whose callbacks are methods on UserInput;
			// only their sprite renderers are kept.
			u.pauseButtonRenderer = Btn("PauseButton", t, u, "PauseButtonPressed", 0.6f, 0.6f).GetComponent<SpriteRenderer>();
			u.reloadButtonRenderer = Btn("ReloadButton", t, u, "ReloadButtonPressed", 0.6f, 0.6f).GetComponent<SpriteRenderer>();
			u.storeLayerPrefab = Prefabs.storeLayer;
			return u;
		}

		static GameEntryLayer EntryLayer()
		{
			var e = Add<GameEntryLayer>("GameEntryLayer").At(0, 0, -4);
			// The entry camera is parented to the layer after it is made, so it moves with the
			// layer's transform.
			e.camera = Camera("EntryCamera", false);
			e.camera.transform.parent = e.transform;
			e.maskCircle = Spr("MaskCircle", e.transform, 1, 1).gameObject;
			e.darkQuad = Quad("DarkQuad", e.transform).Off();
			return e;
		}

		public static GameObject Quad(string name, Transform parent)
		{
			var go = Obj(name, parent);
			// The mesh gets four vertices, all at the origin, and two triangles, (0, 1, 2) and (0,
			// 3, 1), that use all four, so it covers no area until its vertices are written. The
			// material has a null shader and a blank 64 by 64 texture.
			var mesh = new Mesh();
			mesh.vertices = new Vector3[4];
			mesh.triangles = new[] { 0, 1, 2, 0, 3, 1 };
			go.AddComponent<MeshFilter>().mesh = mesh;
			go.AddComponent<MeshRenderer>().material = new Material((Shader)null) { mainTexture = new Texture2D(64, 64) };
			return go;
		}

		static GameEndLayer EndLayer()
		{
			var g = Add<GameEndLayer>("GameEndLayer").At(0, 0, -6);
			var t = g.transform;
			g.leftDoor = Spr("LeftDoor", t, 4.8f, 6.4f);
			g.rightDoor = Spr("RightDoor", t, 4.8f, 6.4f);
			// Chained assignment puts one sprite instance into all four left-door fields and
			// another into the four right-door fields.
			g.leftDoorCasualSprite = g.leftDoorCasualSprite_iPad = g.leftDoorPuzzleSprite = g.leftDoorPuzzleSprite_iPad = Sprite(4.8f, 6.4f);
			g.rightDoorCasualSprite = g.rightDoorCasualSprite_iPad = g.rightDoorPuzzleSprite = g.rightDoorPuzzleSprite_iPad = Sprite(4.8f, 6.4f);
			g.confetti = Obj("Confetti", t, false);
			g.confetti.AddComponent<ParticleSystem>();
			// Score, labels, cheese slots, badges and buttons go under the content node, not the
			// layer root.
			g.contentNode = Obj("Content", t);
			var c = g.contentNode.transform;
			g.scoreBg = Spr("ScoreBg", c, 4, 0.8f);
			g.popupTextBg = Sprite(4, 0.8f);
			g.levelNumberLabel = Label("LevelNumber", c).At(0, 2);
			g.scoreTypeLabel = Label("ScoreType", c).At(-0.5f, 0);
			g.scoreLabel = Label("Score", c).At(1, 0);
			g.commentLabel = Label("Comment", c).At(0, -0.8f);
			// The lit and glow cheese images are kept as loose sprites, while the three unlit
			// cheese slots are objects of their own.
			g.cheeseOnSprite = Sprite(0.8f, 0.6f);
			g.cheeseGlowSprite = Sprite(1, 0.8f);
			g.cheeseOff1 = Spr("CheeseOff1", c, 0.8f, 0.6f).At(-1, 1).gameObject;
			g.cheeseOff2 = Spr("CheeseOff2", c, 0.8f, 0.6f).At(0, 1).gameObject;
			g.cheeseOff3 = Spr("CheeseOff3", c, 0.8f, 0.6f).At(1, 1).gameObject;
			g.cheeseEatenEffectPrefab = Prefabs.cheeseEatenEffect;
			g.highScoreBadge = Spr("HighScoreBadge", c).At(2, 0.5f).Off().gameObject;
			g.locHighScoreBadgeFirstLine = Label("Line1", g.highScoreBadge.transform);
			g.locHighScoreBadgeSecondLine = Label("Line2", g.highScoreBadge.transform);
			g.goldenDoorBadge = Spr("GoldenDoorBadge", c).At(-2, 0.5f).Off().gameObject;
			g.locGoldenGateBadgeFirstLine = Label("Line1", g.goldenDoorBadge.transform);
			g.locGoldenGateBadgeSecondLine = Label("Line2", g.goldenDoorBadge.transform);
			Btn("LevelsButton", c, g, "LevelsButtonPressed", 0.8f, 0.8f).At(-1, -1.8f);
			// The replay button calls ReloadButtonPressed, the same method name the pause pop-up's
			// reload button uses.
			Btn("ReplayButton", c, g, "ReloadButtonPressed", 0.8f, 0.8f).At(0, -1.8f);
			Btn("NextButton", c, g, "NextLevelButtonPressed", 0.8f, 0.8f).At(1, -1.8f);
			var special = Add<GameEndSpecialButtons>("SpecialButtons", c);
			// The special buttons are given no callback target, only method names, and each gets
			// its own script on the button's object.
			special.noAdsButton = Btn("NoAdsButton", special.transform, null, "NoAdsButtonPressed", 0.8f, 0.8f).gameObject.AddComponent<NoAdsButton>().Off();
			special.tshirtButton = Btn("TshirtButton", special.transform, null, "TshirtButtonPressed", 0.8f, 0.8f).gameObject.AddComponent<TshirtButton>().Off();
			g.specialButtons = special;
			g.specialAdBadge = Btn("SpecialAdBadge", c, null, "PressedButton", 0.8f, 0.8f).gameObject.AddComponent<SpecialAdBadge>().Off();
			return g.Off();
		}
	}
}
