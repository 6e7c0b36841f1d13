// Stand-in for DOTween: the settings, control and shortcut extension methods.
using UnityEngine;

namespace DG.Tweening
{
	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween
		{
			t.ease = ease;
			t.customEase = null;
			return t;
		}

		public static T SetEase<T>(this T t, EaseFunction customEase) where T : Tween
		{
			t.customEase = customEase;
			return t;
		}

		public static T SetLoops<T>(this T t, int loops) where T : Tween
		{
			t.loops = loops == 0 ? 1 : loops;
			return t;
		}

		public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
		{
			return t.SetLoops(loops);
		}

		public static T SetDelay<T>(this T t, float delay) where T : Tween
		{
			t.delay = delay;
			return t;
		}

		/// <summary>True: the tween runs on unscaled time, so it goes on while Time.timeScale is 0.</summary>
		public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
		{
			t.isIndependentUpdate = isIndependentUpdate;
			return t;
		}

		public static T SetUpdate<T>(this T t, UpdateType updateType, bool isIndependentUpdate) where T : Tween
		{
			return t.SetUpdate(isIndependentUpdate);
		}

		/// <summary>Called once, when the last loop ends (not when the tween is killed without completing).</summary>
		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			t.onComplete = action;
			return t;
		}

		public static Sequence Append(this Sequence s, Tween t)
		{
			// Nothing is checked before the item is added, unlike DOTween, which refuses and logs
			// when the sequence has already started or the tween is already nested or no longer
			// active. Here such a tween is still placed in the slot.
			s.Add(s.duration, t, null, t.FullDuration);
			return s;
		}

		public static Sequence AppendCallback(this Sequence s, TweenCallback callback)
		{
			s.Add(s.duration, null, callback, 0f);
			return s;
		}

		public static Sequence AppendInterval(this Sequence s, float interval)
		{
			s.Add(s.duration, null, null, interval);
			return s;
		}
	}

	public static class TweenExtensions
	{
		public static T Play<T>(this T t) where T : Tween
		{
			if (!t.killed && !t.complete)
				t.isPlaying = true;
			return t;
		}

		/// <summary>Stops the tween for good; with complete, it first jumps to its end and runs OnComplete.</summary>
		public static void Kill(this Tween t, bool complete = false)
		{
			if (t.killed)
				return;
			if (complete && !t.complete)
			{
				if (!t.started)
				{
					t.started = true;
					t.Startup();
				}
				if (!t.killed && t.Render(t.duration))
					t.Complete();
			}
			t.killed = true;
			t.isPlaying = false;
		}

		public static bool IsPlaying(this Tween t)
		{
			return t.isPlaying && !t.killed && !t.complete;
		}
	}

	public static class ShortcutExtensions
	{
		public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
		{
			return Shortcut(target, () => target.color.a, a => { Color c = target.color; c.a = a; target.color = c; }, endValue, duration);
		}

		public static Tweener DOFade(this AudioSource target, float endValue, float duration)
		{
			return Shortcut(target, () => target.volume, v => target.volume = v, endValue, duration);
		}

		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
		{
			return Shortcut(target, () => target.localScale, v => target.localScale = v, endValue, duration);
		}

		public static Tweener DOScale(this Transform target, float endValue, float duration)
		{
			return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
		}

		public static Tweener DOScaleY(this Transform target, float endValue, float duration)
		{
			return Shortcut(target, () => target.localScale.y, y => { Vector3 s = target.localScale; s.y = y; target.localScale = s; }, endValue, duration);
		}

		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			return Shortcut(target, () => target.position, v => target.position = Snap(v, snapping), endValue, duration);
		}

		public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return Shortcut(target, () => target.position.x, x => { Vector3 p = target.position; p.x = Snap(x, snapping); target.position = p; }, endValue, duration);
		}

		public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			return Shortcut(target, () => target.localPosition, v => target.localPosition = Snap(v, snapping), endValue, duration);
		}

		public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return Shortcut(target, () => target.localPosition.x, x => { Vector3 p = target.localPosition; p.x = Snap(x, snapping); target.localPosition = p; }, endValue, duration);
		}

		public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return Shortcut(target, () => target.localPosition.y, y => { Vector3 p = target.localPosition; p.y = Snap(y, snapping); target.localPosition = p; }, endValue, duration);
		}

		/// <summary>Fast mode: each angle turns the shortest way to the end angle.</summary>
		public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
		{
			var tween = new RotateTweener(() => target.eulerAngles, v => target.eulerAngles = v, endValue, duration);
			tween.target = target;
			return DOTween.Register(tween);
		}

		public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
		{
			var tween = new RotateTweener(() => target.localEulerAngles, v => target.localEulerAngles = v, endValue, duration);
			tween.target = target;
			return DOTween.Register(tween);
		}

		static Tweener Shortcut(Object target, DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
		{
			Tweener tween = DOTween.To(getter, setter, endValue, duration);
			tween.target = target;
			return tween;
		}

		static Tweener Shortcut(Object target, DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
		{
			Tweener tween = DOTween.To(getter, setter, endValue, duration);
			tween.target = target;
			return tween;
		}

		static float Snap(float v, bool snapping)
		{
			return snapping ? (float)System.Math.Round(v) : v;
		}

		static Vector3 Snap(Vector3 v, bool snapping)
		{
			return snapping ? new Vector3(Snap(v.x, true), Snap(v.y, true), Snap(v.z, true)) : v;
		}
	}

	/// <summary>Euler angles tweened along the shortest turn of each axis from where they start.</summary>
	internal class RotateTweener : Tweener
	{
		readonly DOGetter<Vector3> getter;
		readonly DOSetter<Vector3> setter;
		readonly Vector3 endValue;
		Vector3 startValue;
		Vector3 change;

		internal RotateTweener(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
		{
			this.getter = getter;
			this.setter = setter;
			this.endValue = endValue;
			this.duration = duration;
		}

		internal override void Startup()
		{
			if (TargetLost())
				return;
			startValue = getter();
			change = new Vector3(Turn(startValue.x, endValue.x), Turn(startValue.y, endValue.y), Turn(startValue.z, endValue.z));
		}

		static float Turn(float from, float to)
		{
			float d = (to - from) % 360f;
			if (d > 180f)
				d -= 360f;
			else if (d < -180f)
				d += 360f;
			return d;
		}

		internal override bool Render(float pos)
		{
			if (killed || TargetLost())
				return false;
			float t = EasedFraction(pos);
			setter(new Vector3(startValue.x + change.x * t, startValue.y + change.y * t, startValue.z + change.z * t));
			return !killed;
		}
	}
}
