using System.Reflection;
using TMPro;
using UnityEngine;

namespace Example
{
	/// <summary>
	/// Small helpers the scene builders use to make objects the way a scene file would hold them.
	/// </summary>
	public static class Make
	{
		public static GameObject Obj(string name, Transform parent = null, bool active = true)
		{
			var go = new GameObject(name);
			if (parent != null)
			{
				go.transform.parent = parent;
				go.transform.localPosition = Vector3.zero;
			}
			if (!active)
				go.SetActive(false);
			return go;
		}

		public static T Add<T>(string name, Transform parent = null) where T : Component
		{
			return Obj(name, parent).AddComponent<T>();
		}

		public static T At<T>(this T c, float x, float y, float z = 0) where T : Component
		{
			c.transform.localPosition = new Vector3(x, y, z);
			return c;
		}

		public static T Off<T>(this T c) where T : Component
		{
			c.gameObject.SetActive(false);
			return c;
		}

		public static GameObject Off(this GameObject go)
		{
			go.SetActive(false);
			return go;
		}

		public static Sprite Sprite(float w = 1, float h = 1)
		{
			return EngineHost.CreateSprite(w, h);
		}

		public static Sprite[] Sprites(int n, float w = 1, float h = 1)
		{
			var all = new Sprite[n];
			for (int i = 0; i < n; i++)
				all[i] = Sprite(w, h);
			return all;
		}

		public static AudioClip Clip(string name)
		{
			return EngineHost.CreateAudioClip(name, 1);
		}

		public static SpriteRenderer Spr(string name, Transform parent, float w = 1, float h = 1)
		{
			var r = Add<SpriteRenderer>(name, parent);
			r.sprite = Sprite(w, h);
			return r;
		}

		/// <summary>A sprite with a box collider of its size, so a touch can pick it.</summary>
		public static SpriteRenderer Touchable(string name, Transform parent, float w = 1, float h = 1)
		{
			var r = Spr(name, parent, w, h);
			r.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(w, h);
			return r;
		}

		public static TextMeshPro Label(string name, Transform parent, string text = "")
		{
			var t = Add<TextMeshPro>(name, parent);
			t.text = text;
			return t;
		}

		/// <summary>A label the game localizes: BLocalize with its term (a private serialized field).</summary>
		public static BLocalize Loc(string name, Transform parent, string term)
		{
			var label = Label(name, parent);
			var loc = label.gameObject.AddComponent<BLocalize>();
			loc.mTargetLabel = label;
			Set(loc, "mTerm", term);
			return loc;
		}

		/// <summary>
		/// A button as the scenes set them up: a sprite with a box collider and the EasyTouch button,
		/// which sends the method's name to the receiver when released on it.
		/// </summary>
		public static Button Btn(string name, Transform parent, Component receiver, string method, float w = 1, float h = 0.6f)
		{
			return AsButton(Obj(name, parent), receiver, method, w, h);
		}

		public static Button AsButton(GameObject go, Component receiver, string method, float w = 1, float h = 0.6f)
		{
			var r = go.GetComponent<SpriteRenderer>();
			if (r == null)
				r = go.AddComponent<SpriteRenderer>();
			if (r.sprite == null)
				r.sprite = Sprite(w, h);
			go.AddComponent<BoxCollider2D>().size = new Vector2(w, h);
			var b = go.AddComponent<Button>();
			b.buttonName = go.name;
			b.useBroadcast = true;
			b.receiverGameObject = receiver != null ? receiver.gameObject : go;
			b.messageMode = Button.Broadcast.SendMessage;
			b.useSpecificalMethod = true;
			b.downMethodName = "";
			b.upMethodName = method;
			return b;
		}

		public static GameObject Prefab(string name)
		{
			return EngineHost.CreatePrefab(name);
		}

		public static T Prefab<T>(string name) where T : Component
		{
			return Prefab(name).AddComponent<T>();
		}

		public static void Set(object target, string field, object value)
		{
			target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
		}

		public static Camera Camera(string name = "Main Camera", bool main = true)
		{
			var cam = Add<Camera>(name).At(0, 0, -10);
			cam.orthographic = true;
			cam.orthographicSize = 3.2f;
			if (main)
				cam.gameObject.tag = "MainCamera";
			return cam;
		}
	}
}
