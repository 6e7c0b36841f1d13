/*
 * Builds the level-object factory template in code. FactoryPrefab makes each kind of level object
 * through a small builder and stores it in the matching TTGameObjectFactory field. Hit gives many
 * kinds their script, a sprite on the root and a child contact box whose bottom edge lies on the
 * root's origin, and Cheese adds an odor child on top of Hit for Cheese scripts. ClipAnimator
 * builds an animator playing one clip with timed method events for the flip-flop, glass and switch
 * objects. Player assembles the mouse from an animation body, a regular body of sprite parts, a
 * head mood script, jump indicators and sounds.
 */
using System.Linq;
using RenleDex;
using UnityEngine;
using static Example.Make;

namespace Example
{
	/// <summary>
	/// The factory of the game scene (a template the scene holds a copy of) and its templates, one a
	/// kind of level object, each with the children, art, sounds and contact boxes its script uses.
	/// </summary>
	public static class LevelObjects
	{
		public static GameObject FactoryPrefab()
		{
			var f = Prefab<TTGameObjectFactory>("GameObjectFactory");
			f.playerPrefab = Player();
			// Several kinds differ only in the script type handed to the same builder, so
			// MovingCheese is the plain cheese template with a MovingCheese script.
			f.cheesePrefab = Cheese<Cheese>("Cheese").gameObject;
			f.movingCheesePrefab = Cheese<MovingCheese>("MovingCheese").gameObject;
			var directional = Cheese<DirectionalCheese>("DirectionalCheese");
			// The directional cheese gets an extra 0.4 by 0.3 cheese part as a child.
			directional.cheesePart = Spr("CheesePart", directional.transform, 0.4f, 0.3f).gameObject;
			directional.oneWayCheeseSound = Clip("OneWayCheese");
			f.directionalCheesePrefab = directional.gameObject;
			f.flipFlopCheesePrefab = FlipFlop();
			f.glassCheesePrefab = Glass();
			var stacked = Cheese<StackedCheese>("StackedCheese");
			// The animator is added to the root, where Hit has already put the SpriteRenderer that
			// the next GetComponent finds.
			stacked.animator = stacked.gameObject.AddComponent<Animator>();
			stacked.spriteRenderer = stacked.GetComponent<SpriteRenderer>();
			stacked.emptyFrame = Sprite(0.5f, 0.5f);
			stacked.stackedCheeseSound = Clip("StackedCheese");
			f.stackedCheesePrefab = stacked.gameObject;
			f.timedCheesePrefab = Timed();
			// The three trap kinds share a 0.5 by 0.3 template and differ only in script.
			f.trapPrefab = Hit<Trap>("Trap", 0.5f, 0.3f).gameObject;
			f.movingTrapPrefab = Hit<MovingTrap>("MovingTrap", 0.5f, 0.3f).gameObject;
			f.verticalTrapPrefab = Hit<VerticalTrap>("VerticalTrap", 0.5f, 0.3f).gameObject;
			var cat = Hit<MovingEnemy>("MovingEnemy", 0.7f, 0.5f);
			cat.catSound = Clip("Cat");
			f.movingEnemyPrefab = cat.gameObject;
			f.electricWirePrefab = Wire();
			f.exitDoorPrefab = Door();
			var moving = Hit<MovingExitDoor>("MovingExitDoor", 0.6f, 0.9f);
			// doorSr is the root renderer Hit created, and exitMobileSprite takes the sprite Hit
			// put on it; openSprite is a separate sprite of the same size.
			moving.doorSr = moving.GetComponent<SpriteRenderer>();
			moving.openSprite = Sprite(0.6f, 0.9f);
			moving.exitMobileSprite = moving.doorSr.sprite;
			f.movingExitDoorPrefab = moving.gameObject;
			var key = Hit<DoorKey>("DoorKey", 0.4f, 0.4f);
			key.imageObject = Spr("Image", key.transform, 0.4f, 0.4f).At(0, 0.22f).gameObject;
			f.doorKeyPrefab = key.gameObject;
			f.directionSwitchPrefab = Switch();
			f.portalPrefab = Portal();
			// The treadmill gets only a 2 by 0.2 belt sprite child, with no contact box and no
			// field.
			var belt = Prefab<Treadmill>("Treadmill");
			Spr("Belt", belt.transform, 2, 0.2f);
			f.treadmillPrefab = belt.gameObject;
			// Both platform kinds come from one builder and differ only in the object's name.
			f.platformPrefab = Platform("Platform");
			f.mobilePlatformPrefab = Platform("MobilePlatform");
			// Both sticker kinds get a sprite renderer and nothing else.
			f.stickerPrefab = Sticker<Sticker>("Sticker");
			f.attachableStickerPrefab = Sticker<AttachableSticker>("AttachableSticker");
			return f.gameObject;
		}

		/// <summary>A template with its script, a sprite standing on the outline and a contact box of the sprite's size.</summary>
		static T Hit<T>(string name, float w, float h) where T : Component
		{
			// For a trap of 0.5 by 0.3, the box is 0.5 by 0.3, centred 0.15 above the root, and
			// spans y from 0 to 0.3, so its bottom edge is on the root's origin.
			var c = Prefab<T>(name);
			c.gameObject.AddComponent<SpriteRenderer>().sprite = Sprite(w, h);
			var box = Obj("Hit", c.transform).AddComponent<BoxCollider2D>();
			box.size = new Vector2(w, h);
			box.transform.localPosition = new Vector3(0, h / 2);
			return c;
		}

		static T Cheese<T>(string name) where T : TTAttachableObject
		{
			var c = Hit<T>(name, 0.4f, 0.3f);
			// The odor child and its Animator are added only when the script is a Cheese. For any
			// other T the as-cast gives null, and the object keeps just Hit's parts.
			var cheese = c as Cheese;
			if (cheese != null)
			{
				cheese.odorSprite = Spr("Odor", c.transform, 0.4f, 0.3f).At(0, 0.4f);
				cheese.odorAnimator = cheese.odorSprite.gameObject.AddComponent<Animator>();
			}
			return c;
		}

		/// <summary>
		/// The cheese and its two contact boxes turn with the sprite about a point 0.4 inside the
		/// outline, the middle of a plank 0.8 thick: the cheese box on this face, the other box just
		/// off the far face, so a mouse walking under the plank flips the cheese over to its side.
		/// </summary>
		static GameObject FlipFlop()
		{
			// FlipFlop does not use Hit: its sprite and both boxes sit under one child, so they
			// turn together when that child turns.
			var c = Prefab<FlipFlopCheese>("FlipFlopCheese");
			c.flipFlopCheeseSprite = Spr("CheeseSprite", c.transform, 0.4f, 0.3f).At(0, -0.4f).gameObject;
			// The trigger "FlipFlop" starts a 0.25 s clip that calls BecameEdible at 0.12 s and
			// FlipComplete at 0.25 s, its last moment.
			c.flipFlopAnimator = ClipAnimator(c.gameObject, "FlipFlop", 0.25f, (0.12f, "BecameEdible"), (0.25f, "FlipComplete"));
			// firstFrame is the sprite the child got when made; cleanFrame is a separate sprite of
			// the same size.
			c.firstFrame = c.flipFlopCheeseSprite.GetComponent<SpriteRenderer>().sprite;
			c.cleanFrame = Sprite(0.4f, 0.3f);
			c.flipFlopCheeseFlipSound = Clip("FlipFlop");
			var top = Obj("TopHit", c.flipFlopCheeseSprite.transform).AddComponent<BoxCollider2D>();
			top.size = new Vector2(0.4f, 0.23f);
			// Each box is 0.23 tall. Centred 0.585 above the sprite's origin, the top box spans
			// 0.47 to 0.70, and the bottom box mirrors it at -0.70 to -0.47, so turning the sprite
			// half a circle swaps their places. Only the top box is stored, as cheeseCollider.
			top.transform.localPosition = new Vector3(0, 0.585f);
			c.cheeseCollider = top.gameObject;
			var bottom = Obj("BottomHit", c.flipFlopCheeseSprite.transform).AddComponent<BoxCollider2D>();
			bottom.size = new Vector2(0.4f, 0.23f);
			bottom.transform.localPosition = new Vector3(0, -0.585f);
			return c.gameObject;
		}

		/// <summary>
		/// A disabled animator whose controller plays one clip, on enabling or on the trigger, with
		/// its events (a method of the object's scripts at a time).
		/// </summary>
		static Animator ClipAnimator(GameObject go, string trigger, float length, params (float time, string method)[] events)
		{
			// Each (time, method) pair becomes one AnimationEvent calling that method name at that
			// time. The clip's length is set on its own, so an event whose time equals the length
			// falls on the clip's end.
			var clip = new AnimationClip { length = length };
			clip.events = events.Select(e => new AnimationEvent { time = e.time, functionName = e.method }).ToArray();
			var controller = new RuntimeAnimatorController();
			// A null trigger makes the clip the controller's entry clip; any other trigger files
			// it under that key in triggerClips, and each controller made here holds just this one
			// clip.
			if (trigger == null)
				controller.entryClip = clip;
			else
				controller.triggerClips[trigger] = clip;
			var a = go.AddComponent<Animator>();
			a.runtimeAnimatorController = controller;
			a.enabled = false;
			return a;
		}

		static GameObject Glass()
		{
			var c = Cheese<GlassCheese>("GlassCheese");
			// The break clip is an entry clip with no trigger. It lasts 0.4 s and calls
			// ShatterGlassAnimationFinished at its end.
			c.glassBreakAnimator = ClipAnimator(c.gameObject, null, 0.4f, (0.4f, "ShatterGlassAnimationFinished"));
			c.odorSpriteRenderer = Spr("Odor", c.transform, 0.4f, 0.3f).At(0, 0.4f);
			c.odorAnimator = c.odorSpriteRenderer.gameObject.AddComponent<Animator>();
			c.glowParticleEffect = Obj("Glow", c.transform, false);
			c.glowParticleEffect.AddComponent<ParticleSystem>();
			c.swiftSprite = Spr("Swift", c.transform, 0.4f, 0.6f).Off().gameObject;
			c.glassCheeseFall = Clip("GlassFall");
			c.glassCheeseBreak = Clip("GlassBreak");
			return c.gameObject;
		}

		static GameObject Timed()
		{
			var c = Cheese<TimedCheese>("TimedCheese");
			c.timerRing = Spr("TimerRing", c.transform, 0.6f, 0.6f).At(0, 0.15f);
			// The progress ring is built like the jumps countdown in GameScene, with MeshFilter,
			// MeshRenderer and BuildCircleMesh on one object.
			var progress = Add<CircularProgress>("Progress", c.transform);
			progress.gameObject.AddComponent<MeshFilter>();
			progress.gameObject.AddComponent<MeshRenderer>();
			progress.circle = progress.gameObject.AddComponent<BuildCircleMesh>();
			c.cheeseTime = progress;
			// The TTAnimator goes on the root, which already has Hit's SpriteRenderer, so that
			// renderer becomes its target. The rot animation has 6 frames, 0.25 s at 1/24 s each.
			c.ttAnimator = GameScene.Animator(c.gameObject);
			c.rotAnimation = GameScene.Anim(6, 0.4f, 0.3f);
			c.timedCheeseRotSound = Clip("TimedCheeseRot");
			return c.gameObject;
		}

		static GameObject Wire()
		{
			var w = Prefab<ElectricWire>("ElectricWire");
			// Each end node is a 0.2 by 0.2 sprite with an Animator; offNodeSprite is a separate
			// sprite of the same size.
			w.leftDelimiter = Spr("LeftNode", w.transform, 0.2f, 0.2f).gameObject;
			w.leftDelimiter.AddComponent<Animator>();
			w.rightDelimiter = Spr("RightNode", w.transform, 0.2f, 0.2f).gameObject;
			w.rightDelimiter.AddComponent<Animator>();
			// The electric part is a 0.15 by 1 touchable child, not a Hit box.
			w.electric = Touchable("Electric", w.transform, 0.15f, 1).gameObject;
			w.offNodeSprite = Sprite(0.2f, 0.2f);
			w.electricitySound = Clip("Electricity");
			return w.gameObject;
		}

		static GameObject Door()
		{
			// The exit door does not use Hit: its sprite is a 0.7 by 1 child, and closedSprite
			// keeps that child's starting sprite.
			var d = Prefab<ExitDoor>("ExitDoor");
			d.doorSpriteRenderer = Spr("Door", d.transform, 0.7f, 1);
			d.closedSprite = d.doorSpriteRenderer.sprite;
			// The open sprite is 1.1 tall, against the closed sprite's 1.
			d.openSprite = Sprite(0.7f, 1.1f);
			d.arrowSprite = Sprite(0.4f, 0.3f);
			d.doorOpenAnimator = d.doorSpriteRenderer.gameObject.AddComponent<Animator>();
			d.doorOpenAnimator.enabled = false;
			d.openSoundClip = Clip("DoorOpen");
			// The contact box is 0.3 by 0.8, narrower than the 0.7 door sprite, and is centred 0.4
			// up so its bottom edge is at the root's origin.
			var box = Obj("Hit", d.transform).AddComponent<BoxCollider2D>();
			box.size = new Vector2(0.3f, 0.8f);
			box.transform.localPosition = new Vector3(0, 0.4f);
			return d.gameObject;
		}

		static GameObject Switch()
		{
			// The switch's Hit box is 0.4 by 0.5, while the single-use sprite and the bubble
			// inside it are 0.5 by 0.5.
			var s = Hit<DirectionSwitch>("DirectionSwitch", 0.4f, 0.5f);
			s.singleUseSpriteRenderer = Spr("SingleUse", s.transform, 0.5f, 0.5f).At(0, 0.25f);
			s.singleUseImage = Spr("Bubble", s.singleUseSpriteRenderer.transform, 0.5f, 0.5f).gameObject;
			// The bubble pop is an entry clip of 0.3 s that calls BubblePopAnimationEnded at its
			// end.
			s.bubblePopAnimator = ClipAnimator(s.gameObject, null, 0.3f, (0.3f, "BubblePopAnimationEnded"));
			s.bubblePop = Clip("BubblePop");
			// The arrow is a Quad mesh; only its MeshRenderer is kept.
			s.meshRenderer = GameScene.Quad("Arrow", s.transform).GetComponent<MeshRenderer>();
			return s.gameObject;
		}

		static GameObject Portal()
		{
			var p = Prefab<Portal>("Portal");
			p.bounceObject = Spr("Portal", p.transform, 0.6f, 0.6f).At(0, 0.3f).gameObject;
			// The animator goes on the portal sprite, not the root, and loops. Each colour
			// animation has six frames, so one loop takes 0.25 s.
			p.ttAnimator = GameScene.Animator(p.bounceObject, true);
			p.redAnimation = GameScene.Anim(6, 0.6f, 0.6f);
			p.greenAnimation = GameScene.Anim(6, 0.6f, 0.6f);
			p.yellowAnimation = GameScene.Anim(6, 0.6f, 0.6f);
			p.portalEnterSound = Clip("PortalEnter");
			return p.gameObject;
		}

		static GameObject Platform(string name)
		{
			// The platform's parts sit under RenderedParts: a mesh body, a 10 by 7 body texture
			// sprite, a bevel parent and an orthographic camera. A separate Quad, RenderedImage,
			// sits under the root.
			var p = Prefab<PlatformObject>(name);
			var r = p.gameObject.AddComponent<PlatformRenderer>();
			r.renderedParts = Obj("RenderedParts", p.transform);
			r.bevelEmbossParent = Obj("BevelEmboss", r.renderedParts.transform);
			r.platformMainBody = Obj("MainBody", r.renderedParts.transform);
			r.platformMainBody.AddComponent<MeshFilter>();
			r.platformBodyTexture = r.platformMainBody.AddComponent<MeshRenderer>();
			r.textureObject = Spr("BodyTexture", r.renderedParts.transform, 10, 7).gameObject;
			r.tempCamera = Add<Camera>("RenderCamera", r.renderedParts.transform);
			r.tempCamera.orthographic = true;
			r.renderedImage = GameScene.Quad("RenderedImage", p.transform);
			return p.gameObject;
		}

		static GameObject Sticker<T>(string name) where T : Sticker
		{
			var s = Prefab<T>(name);
			s.spriteRenderer = s.gameObject.AddComponent<SpriteRenderer>();
			return s.gameObject;
		}

		static GameObject Player()
		{
			// The player template is made of the animation body with its colliders, the regular
			// body of sprite parts, and the jump indicator under the root, plus a separate jump
			// path template.
			var p = Prefab<Player>("Player");
			var t = p.transform;
			var a = Add<PlayerAnimationBody>("AnimationBody", t);
			a.mainObject = p;
			a.spriteParent = Obj("SpriteParent", a.transform);
			// The animation body's sprite sits under SpriteParent, and the TTAnimator is added
			// after it so it picks up that sprite's renderer.
			a.sprite = Spr("Sprite", a.spriteParent.transform, 1.3f, 0.92f);
			a.ttAnimator = GameScene.Animator(a.sprite.gameObject);
			a.jumpAnim = GameScene.Anim(4, 1.3f, 0.92f);
			a.jumpWithHelmetAnim = GameScene.Anim(4, 1.3f, 0.92f);
			// At 1/24 s a frame, the 4-frame jumps take about 0.17 s, the 8-frame crash and short
			// shock 0.33 s, and the 12-frame animations 0.5 s.
			a.catFightAnim = GameScene.Anim(12, 1.2f, 1.2f);
			a.crashAnim = GameScene.Anim(8, 1, 1);
			a.electricShockShortAnim = GameScene.Anim(8, 1, 1);
			a.electricShockFullAnim = GameScene.Anim(12, 1, 1);
			a.mouseStartAnim1 = GameScene.Anim(12, 0.9f, 0.85f);
			a.mouseStartAnim2 = GameScene.Anim(12, 0.9f, 0.85f);
			a.mouseExitAnim = GameScene.Anim(12, 0.9f, 0.85f);
			var regular = Obj("RegularHit", a.transform).AddComponent<BoxCollider2D>();
			regular.size = new Vector2(0.6f, 0.4f);
			// The regular box is 0.6 by 0.4 and centred 0.2 up, so its bottom edge is at the
			// body's origin. The jumping box below is larger, 0.9 by 0.6, centred on the origin,
			// and starts disabled.
			regular.transform.localPosition = new Vector3(0, 0.2f);
			a.regularCollider = regular;
			var jumping = Obj("JumpingHit", a.transform).AddComponent<BoxCollider2D>();
			jumping.size = new Vector2(0.9f, 0.6f);
			jumping.enabled = false;
			a.jumpingCollider = jumping;
			p.animationBody = a;

			var b = Add<PlayerRegularBody>("RegularBody", t);
			// Part returns the inner sprite, so body, front, head, blink and hair are renderers
			// one level below their named objects.
			var body = Part(b, "Body", 0.8f, 0.3f);
			var front = Part(b, "FrontBody", 0.45f, 0.3f);
			var head = Part(b, "Head", 0.5f, 0.45f);
			var blink = Part(b, "Blink", 0.5f, 0.45f);
			var hair = Part(b, "Hair", 0.2f, 0.15f);
			Set(b, "bodySprite", body);
			Set(b, "frontBodySprite", front);
			Set(b, "headSprite", head);
			Set(b, "blinkSprite", blink);
			Set(b, "hairSprite", hair);
			// The helmet, white helmet and crash sprites are children of the head's sprite, so
			// they follow the head.
			Set(b, "helmetSprite", Spr("Helmet", head.transform, 0.55f, 0.4f).Off());
			Set(b, "helmetWhiteSprite", Spr("HelmetWhite", head.transform, 0.55f, 0.4f).Off());
			Set(b, "crashSprite", Spr("Crash", head.transform, 0.4f, 0.4f).Off().gameObject);
			Set(b, "bodyAnimator", body.gameObject.AddComponent<Animator>());
			Set(b, "frontBodyAnimator", front.gameObject.AddComponent<Animator>());
			// The head's object carries both this disabled Animator for crashes and, further down,
			// a TTAnimator for its moods.
			b.headCrashAnimator = head.gameObject.AddComponent<Animator>();
			b.headCrashAnimator.enabled = false;
			b.hairAnimator = hair.gameObject.AddComponent<Animator>();
			// The blink TTAnimator reads the blink sprite's renderer; its animation has three
			// frames, 0.125 s in all.
			b.blinkAnimator = GameScene.Animator(blink.gameObject);
			b.blinkAnimation = GameScene.Anim(3, 0.5f, 0.45f);
			b.mouseStartBodySprite = Sprite(0.84f, 0.37f);
			b.turboCloud = Obj("TurboCloud", b.transform).AddComponent<ParticleSystem>();
			// The helmet flash hangs under the head sprite, with two small ray sprites.
			var flash = Add<HelmetAnimation>("HelmetFlash", head.transform);
			flash.ray1 = Spr("Ray1", flash.transform, 0.1f, 0.1f).gameObject;
			flash.ray2 = Spr("Ray2", flash.transform, 0.1f, 0.1f).gameObject;
			b.helmetAnimation = flash.Off();
			b.rose = Spr("Rose", front.transform, 0.3f, 0.3f).Off().gameObject;
			p.regularBody = b;

			var mood = head.gameObject.AddComponent<MouseHeadSprite>();
			mood.spriteRenderer = head;
			// defaultFrame keeps the head's starting sprite, taken here at build time.
			mood.defaultFrame = head.sprite;
			mood.animator = GameScene.Animator(head.gameObject);
			mood.mouseHeadMouthOpen = GameScene.Anim(4, 0.5f, 0.45f);
			mood.mouseHeadEat = GameScene.Anim(6, 0.5f, 0.45f);
			mood.mouseHeadHappy = GameScene.Anim(4, 0.5f, 0.45f);
			mood.mouseHeadScared = GameScene.Anim(4, 0.5f, 0.45f);
			mood.mouseHeadSick = GameScene.Anim(6, 0.5f, 0.45f);
			mood.player = p;
			p.headSprite = mood;

			var indicator = Add<JumpIndicator>("JumpIndicator", t);
			indicator.spriteRenderer = indicator.gameObject.AddComponent<SpriteRenderer>();
			indicator.spriteRenderer.sprite = Sprite(0.5f, 0.2f);
			p.jumpIndicator = indicator.Off();
			var path = Prefab<JumpPathIndicator>("JumpPathIndicator");
			// The sprite renderer is added before Animator so the looped TTAnimator finds it.
			path.spriteRenderer = path.gameObject.AddComponent<SpriteRenderer>();
			path.animator = GameScene.Animator(path.gameObject, true);
			path.jumpPathAnimation = GameScene.Anim(8, 1, 1);
			p.jumpPathIndicatorPrefab = path.gameObject;

			p.walkSound = Clip("Walk");
			p.runSound = Clip("Run");
			p.jumpClip1 = Clip("Jump1");
			p.jumpClip2 = Clip("Jump2");
			p.jumpClip3 = Clip("Jump3");
			p.helmetBreakSound = Clip("HelmetBreak");
			p.collectBadCheeseSound = Clip("BadCheese");
			p.collectCheeseSound = Clip("Cheese");
			p.exitWinSound = Clip("ExitWin");
			p.trapCrashSound = Clip("TrapCrash");
			p.electrocuteSound = Clip("Electrocute");
			p.catFightSound = Clip("CatFight");
			return p.gameObject;
		}

		/// <summary>A body part: the sprite inside the object that is moved and shown.</summary>
		static SpriteRenderer Part(PlayerRegularBody b, string name, float w, float h)
		{
			// For the name "Head", this makes an object Head under the regular body with a sprite
			// child HeadSprite, and returns that child's renderer.
			return Spr(name + "Sprite", Obj(name, b.transform).transform, w, h);
		}
	}
}
