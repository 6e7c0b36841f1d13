/*
 * Builds the template objects that the scene builders copy into their scenes, once, and keeps them
 * in static fields. Build must run before any scene builder reads these fields, or they are still
 * null; Scenes.cs reads setLock, levelDoor, storeLayer and resources. Each template is a script
 * component with blank sprites, labels and buttons set on its fields. The nine resource sets are
 * kept in a fixed order, and LevelSelect reads them back by index.
 */
using UnityEngine;
using static Example.Make;

namespace Example
{
	/// <summary>
	/// The templates the scenes use, made once at boot: the store layer, a level door, a set lock,
	/// the art of each set (GameResources), the level objects' factory, the tutorials and effects.
	/// </summary>
	public static class Prefabs
	{
		public static GameObject storeLayer, levelDoor, setLock, factory, tutorials, cheeseBite, cheeseEatenEffect;
		/// <summary>Kitchen, living room, fitness room, garage, game room, Halloween, Christmas, Valentine, summer.</summary>
		public static GameObject[] resources;

		public static void Build()
		{
			storeLayer = StoreLayerPrefab();
			levelDoor = LevelDoorPrefab();
			var l = Prefab<SetLock>("SetLock");
			l.requiredCheeseLabel = Label("RequiredCheese", l.transform);
			setLock = l.gameObject;
			// The order of these names fixes each set's index in resources. LevelSelect maps
			// indexes 0 to 8 back to named fields, so reordering here rebinds them.
			string[] names = { "Kitchen", "LivingRoom", "FitnessRoom", "Garage", "GameRoom", "Halloween", "Christmas", "Valentine", "Summer" };
			resources = new GameObject[names.Length];
			for (int i = 0; i < names.Length; i++)
				resources[i] = Resources(names[i], i >= 5);
			// In the names array index 6 is Christmas and index 7 is Valentine, so only those two
			// sets get the snow and rose prefabs.
			resources[6].GetComponent<GameResources>().snowEffectPrefab = Prefab("Snow");
			resources[7].GetComponent<GameResources>().rosePrefab = Prefab("Rose");
			factory = LevelObjects.FactoryPrefab();
			tutorials = GameScene.TutorialsPrefab();
			cheeseBite = Prefab("CheeseBite");
			cheeseEatenEffect = Prefab<ParticleSystem>("CheeseEatenEffect").gameObject;
		}

		static GameObject StoreLayerPrefab()
		{
			var s = Prefab<StoreLayer>("StoreLayer");
			var t = s.transform;
			Spr("StoreBackground", t, 9.6f, 6.4f).At(0, 0, 0.5f);
			s.helmetsBg = Spr("HelmetsBg", t, 3, 0.6f).At(0, 2.4f).gameObject;
			s.numHelmetsLabel = Label("NumHelmets", s.helmetsBg.transform);
			s.itemsParent = Obj("Items", t);
			string[] names = { "NoAds", "SmallHelmets", "MediumHelmets", "LargeHelmets", "InfiniteHelmets" };
			var items = new StoreItem[names.Length];
			for (int i = 0; i < names.Length; i++)
			{
				// Items spread across the layer at x = -3.6 + 1.8·i, so NoAds sits at -3.6 and
				// InfiniteHelmets at 3.6, 1.8 apart.
				var item = Add<StoreItem>(names[i], s.itemsParent.transform).At(-3.6f + 1.8f * i, 0);
				item.storeLayer = s;
				// The buy button reports ButtonPressed to its own StoreItem, and is passed through
				// Boot.Loading before it is stored.
				item.priceButton = Boot.Loading(Btn(names[i] + "Buy", item.transform, item, "ButtonPressed", 1.4f, 0.5f).At(0, -1));
				item.checkMark = Spr("CheckMark", item.transform).At(0, -1).Off().gameObject;
				items[i] = item;
			}
			// Items are bound to the layer's fields by their position in names, so the two must
			// stay in the same order.
			s.noAdsItem = items[0];
			s.smallHelmetsItem = items[1];
			s.mediumHelmetsItem = items[2];
			s.largeHelmetsItem = items[3];
			s.infiniteHelmetsItem = items[4];
			Btn("BackButton", t, s, "BackButtonPressed", 0.8f, 0.8f).At(-4.2f, 2.7f, -0.1f);
			return s.gameObject;
		}

		static GameObject LevelDoorPrefab()
		{
			// With a null receiver AsButton sends OnLevelSelected to the door object itself, where
			// the LevelDoor added next lives. The button's sprite renderer also serves as the door
			// renderer.
			var b = AsButton(Prefab("LevelDoor"), null, "OnLevelSelected", 1.1f, 1.5f);
			var door = b.gameObject.AddComponent<LevelDoor>();
			door.doorRenderer = b.GetComponent<SpriteRenderer>();
			door.levelLabel = Label("Number", b.transform);
			// Cheese and lock sit at z -0.01, nearer the camera than the door sprite.
			door.cheeseRenderer = Spr("Cheese", b.transform).At(0, -0.9f, -0.01f);
			door.lockRenderer = Spr("Lock", b.transform).At(0, 0, -0.01f);
			door.casualDoor = Sprite(1.1f, 1.5f);
			door.puzzleDoor = Sprite(1.1f, 1.5f);
			door.puzzleDoorGold = Sprite(1.1f, 1.5f);
			door.casualLock = Sprite(0.5f, 0.6f);
			door.puzzleLock = Sprite(0.5f, 0.6f);
			// Three cheese sprites, each 1 by 0.4.
			door.levelCheeseSprites = Sprites(3, 1, 0.4f);
			return b.gameObject;
		}

		static GameObject Resources(string name, bool eventSet)
		{
			var r = Prefab<GameResources>(name + "Resources");
			r.backgroundImage = Sprite(9.6f, 6.4f);
			r.convexCorner = Sprite(0.3f, 0.3f);
			r.convexLight = Sprite(0.3f, 0.3f);
			r.convexDark = Sprite(0.3f, 0.3f);
			r.convexDarkToLight = Sprite(0.3f, 0.3f);
			r.convexLightToDark = Sprite(0.3f, 0.3f);
			r.concaveCorner = Sprite(0.1f, 0.1f);
			r.concaveLight = Sprite(0.1f, 0.1f);
			r.concaveDark = Sprite(0.1f, 0.1f);
			r.concaveDarkToLight = Sprite(0.1f, 0.1f);
			r.concaveLightToDark = Sprite(0.1f, 0.1f);
			r.lineLight = new Material((Shader)null) { name = "LineLight", mainTexture = new Texture2D(64, 25) };
			r.lineShadow = new Material((Shader)null) { name = "LineShadow", mainTexture = new Texture2D(64, 25) };
			r.platformBodyMaskMaterial = new Material((Shader)null) { name = "PlatformBody", mainTexture = new Texture2D(256, 256) };
			// Only the event sets carry the Halloween door sprites; the first five sets leave
			// those fields unset.
			if (eventSet)
			{
				r.halloweenDoorOpen = Sprite(0.8f, 1.2f);
				r.halloweenDoorClosed = Sprite(0.8f, 1.2f);
			}
			// Each set gets four 0.8 square sticker sprites, named after these entries.
			string[] stickers = { "clock", "frame", "pan", "deco" };
			r.stickerSprites = new Sprite[stickers.Length];
			for (int i = 0; i < stickers.Length; i++)
			{
				r.stickerSprites[i] = Sprite(0.8f, 0.8f);
				r.stickerSprites[i].name = stickers[i];
			}
			return r.gameObject;
		}
	}
}
