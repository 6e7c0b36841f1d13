// Stand-in for DOTween: tweens advanced by the frame loop on scaled or unscaled time.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback();
	public delegate T DOGetter<out T>();
	public delegate void DOSetter<in T>(T pNewValue);
	public delegate float EaseFunction(float time, float duration, float overshootOrAmplitude, float period);

	public enum LoopType
	{
		Restart
	}

	public enum UpdateType
	{
		Normal
	}

	public enum RotateMode
	{
		Fast
	}

	public class DOTween
	{
		/// <summary>Read when a tween is created: true makes it run on unscaled time.</summary>
		public static bool defaultTimeScaleIndependent;

		static readonly List<Tween> running = new List<Tween>();
		static DOTweenUpdater updater;

		public static Sequence Sequence()
		{
			return Register(new Sequence());
		}

		public static Core.TweenerCore<float, float, Plugins.Options.FloatOptions> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
		{
			return Register(new Core.TweenerCore<float, float, Plugins.Options.FloatOptions>(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t));
		}

		public static Core.TweenerCore<int, int, Plugins.Options.NoOptions> To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
		{
			return Register(new Core.TweenerCore<int, int, Plugins.Options.NoOptions>(getter, setter, endValue, duration, (a, b, t) => (int)System.Math.Round(a + (b - a) * (double)t)));
		}

		public static Core.TweenerCore<Vector3, Vector3, Plugins.Options.VectorOptions> To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
		{
			return Register(new Core.TweenerCore<Vector3, Vector3, Plugins.Options.VectorOptions>(getter, setter, endValue, duration, LerpVector));
		}

		public static Core.TweenerCore<Color, Color, Plugins.Options.ColorOptions> To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
		{
			return Register(new Core.TweenerCore<Color, Color, Plugins.Options.ColorOptions>(getter, setter, endValue, duration,
				(a, b, t) => new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t)));
		}

		/// <summary>A tween of a value with a fixed start, reported through the setter only.</summary>
		public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration)
		{
			var tween = new Core.TweenerCore<float, float, Plugins.Options.FloatOptions>(() => startValue, setter, endValue, duration, (a, b, t) => a + (b - a) * t);
			return Register(tween);
		}

		internal static Vector3 LerpVector(Vector3 a, Vector3 b, float t)
		{
			return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
		}

		internal static T Register<T>(T tween) where T : Tween
		{
			if (updater == null)
			{
				var go = new GameObject("[DOTween]");
				Object.DontDestroyOnLoad(go);
				updater = go.AddComponent<DOTweenUpdater>();
			}
			tween.isIndependentUpdate = defaultTimeScaleIndependent;
			running.Add(tween);
			return tween;
		}

		internal static void KillAll()
		{
			foreach (Tween tween in running)
				tween.killed = true;
			running.Clear();
		}

		/// <summary>Advances every live tween that is not part of a sequence; called once a frame.</summary>
		internal static void Step(float deltaTime, float unscaledDeltaTime)
		{
			foreach (Tween tween in running.ToArray())
			{
				if (tween.isSequenced || tween.killed || tween.complete)
				{
					running.Remove(tween);
					continue;
				}
				if (!tween.isPlaying)
					continue;
				try
				{
					tween.elapsed += tween.isIndependentUpdate ? unscaledDeltaTime : deltaTime;
					tween.Goto((float)tween.elapsed);
				}
				catch (System.Exception e)
				{
					// As DOTween's safe mode: an error inside a tween's setter or callback kills that tween.
					Debug.LogException(e);
					tween.killed = true;
				}
				if (tween.killed || tween.complete)
					running.Remove(tween);
			}
		}
	}

	/// <summary>The hidden behaviour that drives the tweens from the frame loop; the tweens end with it.</summary>
	internal class DOTweenUpdater : MonoBehaviour
	{
		void Update()
		{
			DOTween.Step(Time.deltaTime, Time.unscaledDeltaTime);
		}

		void OnDestroy()
		{
			DOTween.KillAll();
		}
	}
}
