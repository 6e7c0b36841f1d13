// Stand-in for DOTween: the ease curves (Penner's formulas) and custom ease functions.
using System;

namespace DG.Tweening
{
	/// <summary>
	/// Only eight of DOTween's ease types exist in this stub; DOTween's own enum also has Unset,
	/// the InOut curves, Quad, Cubic, Expo, Circ and others, so an Ease value's number does not
	/// match DOTween's.
	/// </summary>
	public enum Ease
	{
		Linear,
		InSine,
		OutSine,
		OutQuad,
		OutElastic,
		InBack,
		OutBack,
		OutBounce
	}

	internal static class EaseManager
	{
		const float HalfPi = (float)(Math.PI / 2);
		const float TwoPi = (float)(Math.PI * 2);

		/// <summary>The eased fraction (0 at the start, 1 at the end) of a tween at position time.</summary>
		internal static float Evaluate(Tween tween, float time)
		{
			float duration = tween.duration;
			if (tween.customEase != null)
				return tween.customEase(time, duration, tween.overshootOrAmplitude, tween.easePeriod);
			float t = time / duration;
			switch (tween.ease)
			{
				case Ease.InSine:
					return 1f - MathF.Cos(t * HalfPi);
				case Ease.OutSine:
					return MathF.Sin(t * HalfPi);
				case Ease.OutQuad:
					return -t * (t - 2f);
				case Ease.OutElastic:
					return OutElastic(time, duration, tween.overshootOrAmplitude, tween.easePeriod);
				case Ease.InBack:
				{
					float s = tween.overshootOrAmplitude;
					return t * t * ((s + 1f) * t - s);
				}
				case Ease.OutBack:
				{
					float s = tween.overshootOrAmplitude;
					t -= 1f;
					return t * t * ((s + 1f) * t + s) + 1f;
				}
				case Ease.OutBounce:
					return OutBounce(t);
				default:
					return t;
			}
		}

		/// <summary>Penner's elastic out; the period is in seconds (0 gives 0.3 of the duration).</summary>
		static float OutElastic(float time, float duration, float amplitude, float period)
		{
			if (time <= 0f)
				return 0f;
			float t = time / duration;
			if (t >= 1f)
				return 1f;
			if (period == 0f)
				period = duration * 0.3f;
			float s;
			if (amplitude < 1f)
			{
				amplitude = 1f;
				s = period / 4f;
			}
			else
			{
				s = period / TwoPi * MathF.Asin(1f / amplitude);
			}
			return amplitude * MathF.Pow(2f, -10f * t) * MathF.Sin((t * duration - s) * TwoPi / period) + 1f;
		}

		static float OutBounce(float t)
		{
			if (t < 1f / 2.75f)
				return 7.5625f * t * t;
			if (t < 2f / 2.75f)
			{
				t -= 1.5f / 2.75f;
				return 7.5625f * t * t + 0.75f;
			}
			if (t < 2.5f / 2.75f)
			{
				t -= 2.25f / 2.75f;
				return 7.5625f * t * t + 0.9375f;
			}
			t -= 2.625f / 2.75f;
			return 7.5625f * t * t + 0.984375f;
		}
	}
}
