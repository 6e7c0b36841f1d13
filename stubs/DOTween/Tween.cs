// Stand-in for DOTween: the tween, tweener and sequence objects and their timing.
using System.Collections.Generic;

namespace DG.Tweening
{
	public abstract class Tween
	{
		/// <summary>Period handed to the ease (elastic eases, custom ease functions).</summary>
		public float easePeriod;

		internal float duration;
		internal float delay;
		internal int loops = 1;
		internal Ease ease = Ease.OutQuad;
		internal EaseFunction customEase;
		internal float overshootOrAmplitude = 1.70158f;
		internal TweenCallback onComplete;
		internal bool isIndependentUpdate;
		internal bool isPlaying = true;
		internal bool isSequenced;
		internal bool killed;
		internal bool complete;
		internal double elapsed;
		internal bool started;
		int completedLoops;

		/// <summary>Delay plus every loop; infinite loops count as one inside a sequence.</summary>
		internal float FullDuration
		{
			get { return delay + duration * (loops < 0 ? 1 : loops); }
		}

		/// <summary>
		/// Moves the tween to time t counted from its creation (delay included): crossed loop ends are
		/// finished, the value is applied, and OnComplete runs once when the last loop ends.
		/// </summary>
		internal void Goto(float t)
		{
			if (killed || complete)
				return;
			float d = t - delay;
			if (d < 0f)
				return;
			if (!started)
			{
				started = true;
				Startup();
			}
			bool ended = false;
			int loop;
			float pos;
			if (duration <= 0f)
			{
				loop = 0;
				pos = 0f;
				ended = loops >= 0;
			}
			else if (loops >= 0 && d >= duration * loops)
			{
				loop = loops - 1;
				pos = duration;
				ended = true;
			}
			else
			{
				loop = (int)(d / duration);
				pos = d - loop * duration;
			}
			while (completedLoops < loop)
			{
				if (!Render(duration))
					return;
				completedLoops++;
				RestartLoop();
			}
			if (!Render(pos))
				return;
			if (ended)
				Complete();
		}

		internal void Complete()
		{
			complete = true;
			isPlaying = false;
			if (onComplete != null)
				onComplete();
		}

		/// <summary>Clears the run so a looping sequence can play this nested tween again.</summary>
		internal void ResetForSequenceLoop()
		{
			complete = false;
			completedLoops = 0;
			RestartLoop();
		}

		internal float EasedFraction(float pos)
		{
			if (duration <= 0f)
				return 1f;
			return EaseManager.Evaluate(this, pos);
		}

		internal virtual void Startup()
		{
		}

		internal virtual void RestartLoop()
		{
		}

		/// <summary>Applies the state at position pos of the current loop; false if the tween was killed.</summary>
		internal abstract bool Render(float pos);
	}

	public abstract class Tweener : Tween
	{
		/// <summary>The object a shortcut animates: once destroyed, the tween is killed silently.</summary>
		internal UnityEngine.Object target;

		internal bool TargetLost()
		{
			if ((object)target != null && target == null)
			{
				killed = true;
				return true;
			}
			return false;
		}
	}

	public sealed class Sequence : Tween
	{
		class Item
		{
			public float time;
			public Tween tween;
			public TweenCallback callback;
		}

		readonly List<Item> items = new List<Item>();
		float lastPos = -1f;

		internal Sequence()
		{
			ease = Ease.Linear;
		}

		internal void Add(float time, Tween tween, TweenCallback callback, float length)
		{
			if (tween != null)
				tween.isSequenced = true;
			items.Add(new Item { time = time, tween = tween, callback = callback });
			if (time + length > duration)
				duration = time + length;
		}

		internal override bool Render(float pos)
		{
			if (ease != Ease.Linear || customEase != null)
				pos = System.Math.Min(duration, System.Math.Max(0f, EasedFraction(pos) * duration));
			foreach (Item item in items)
			{
				if (killed)
					return false;
				if (item.callback != null)
				{
					if (item.time > lastPos && item.time <= pos)
						item.callback();
				}
				else if (item.tween != null && !item.tween.killed && !item.tween.complete && pos >= item.time)
				{
					float local = pos - item.time;
					// Past the end of its slot a finite tween is sent to its very end, whatever the rounding.
					if (local >= item.tween.FullDuration && item.tween.loops >= 0)
						local = float.MaxValue;
					item.tween.Goto(local);
				}
			}
			lastPos = pos;
			return !killed;
		}

		internal override void RestartLoop()
		{
			lastPos = -1f;
			foreach (Item item in items)
			{
				if (item.tween != null)
					item.tween.ResetForSequenceLoop();
			}
		}
	}
}

namespace DG.Tweening.Core
{
	public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
	{
		readonly DOGetter<T1> getter;
		readonly DOSetter<T1> setter;
		readonly T2 endValue;
		readonly System.Func<T1, T2, float, T1> interpolate;
		T1 startValue;

		internal TweenerCore(DOGetter<T1> getter, DOSetter<T1> setter, T2 endValue, float duration, System.Func<T1, T2, float, T1> interpolate)
		{
			this.getter = getter;
			this.setter = setter;
			this.endValue = endValue;
			this.duration = duration;
			this.interpolate = interpolate;
		}

		internal override void Startup()
		{
			if (!TargetLost())
				startValue = getter();
		}

		internal override bool Render(float pos)
		{
			if (killed || TargetLost())
				return false;
			setter(interpolate(startValue, endValue, EasedFraction(pos)));
			return !killed;
		}
	}
}

namespace DG.Tweening.Plugins.Options
{
	public struct FloatOptions
	{
	}

	public struct NoOptions
	{
	}

	public struct ColorOptions
	{
	}

	public struct VectorOptions
	{
	}
}
