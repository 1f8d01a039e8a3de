// Stand-in for DOTween (DG.Tweening): ease, loop, rotation and path kinds, and the ease curves.
using System;

namespace DG.Tweening
{
	public enum Ease
	{
		Unset,
		Linear,
		InSine,
		OutSine,
		InOutSine,
		InQuad,
		OutQuad,
		InOutQuad,
		InCubic,
		OutCubic,
		InOutCubic,
		InBounce,
		OutBounce,
		InOutBounce
	}

	public enum LoopType
	{
		Restart,
		Yoyo
	}

	public enum RotateMode
	{
		/// <summary>
		/// Each angle takes the short way round, never more than 180 degrees.
		/// </summary>
		Fast,

		/// <summary>
		/// Each angle turns by the whole difference, several turns when it is over 360.
		/// </summary>
		FastBeyond360
	}

	public enum PathType
	{
		Linear,
		CatmullRom
	}

	internal static class EaseFunctions
	{
		/// <summary>
		/// Maps the time fraction (0 to 1) to the value fraction.
		/// </summary>
		public static float Evaluate(Ease ease, float t)
		{
			if (t <= 0f)
			{
				return 0f;
			}
			if (t >= 1f)
			{
				return 1f;
			}
			switch (ease)
			{
				case Ease.Linear:
					return t;
				case Ease.InSine:
					return 1f - (float)Math.Cos(t * Math.PI / 2);
				case Ease.OutSine:
					return (float)Math.Sin(t * Math.PI / 2);
				case Ease.InOutSine:
					return (1f - (float)Math.Cos(t * Math.PI)) / 2f;
				case Ease.InQuad:
					return t * t;
				case Ease.InOutQuad:
					return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
				case Ease.InCubic:
					return t * t * t;
				case Ease.OutCubic:
					return 1f - (1f - t) * (1f - t) * (1f - t);
				case Ease.InOutCubic:
					return t < 0.5f ? 4f * t * t * t : 1f - 4f * (1f - t) * (1f - t) * (1f - t);
				case Ease.InBounce:
					return 1f - Bounce(1f - t);
				case Ease.OutBounce:
					return Bounce(t);
				case Ease.InOutBounce:
					return t < 0.5f ? (1f - Bounce(1f - 2f * t)) / 2f : (1f + Bounce(2f * t - 1f)) / 2f;
				default:
					// OutQuad, also for Unset: the default ease.
					return 1f - (1f - t) * (1f - t);
			}
		}

		/// <summary>
		/// A ball dropped at 0 that lands at 1 and bounces three times, each lower.
		/// </summary>
		private static float Bounce(float t)
		{
			const float gravity = 7.5625f;
			const float unit = 1f / 2.75f;
			if (t < unit)
			{
				return gravity * t * t;
			}
			if (t < 2f * unit)
			{
				t -= 1.5f * unit;
				return gravity * t * t + 0.75f;
			}
			if (t < 2.5f * unit)
			{
				t -= 2.25f * unit;
				return gravity * t * t + 0.9375f;
			}
			t -= 2.625f * unit;
			return gravity * t * t + 0.984375f;
		}
	}
}
