/*
 * Extension methods that measure, transform and numerically invert Unity AnimationCurves.
 * Duration, Inverse and Rerange work on the curve's key array. Inverse swaps each key's time and
 * value, and Rerange remaps values and scales tangents to match. InverseEvaluate walks time 0..1
 * in fixed steps through InverseEvaluateIntervals, then interpolates linearly inside each step
 * that brackets the target value.
 */
using System.Collections.Generic;
using UnityEngine;
using DRARITEC.Generic;

namespace DRARITEC.Unity.Extensions
{
	public static class AnimationCurveExtensions 
	{
		public static float Duration(this AnimationCurve curve)
		{
			// A null or keyless curve gives 0.
			return curve != null && curve.length > 0 
				? curve.keys[curve.length - 1].time - curve.keys[0].time
				: 0;
		}

		public static AnimationCurve Inverse(this AnimationCurve curve)
		{
			var keys = curve.keys;
			var inverse_keys = new Keyframe[keys.Length];
			for (var i = 0; i < keys.Length; i++)
			    inverse_keys[i] = new Keyframe(keys[i].value, keys[i].time);

			var inverse = new AnimationCurve();
			inverse.keys = inverse_keys;
			for (var i = 0; i < keys.Length; i++)
				inverse.SmoothTangents(i, 1);
			
			return inverse; 
		}

		public static AnimationCurve Rerange(this AnimationCurve curve, float v0Min, float v0Max, float v1Min, float v1Max)
		{
			var keys = curve.keys;
			var r_keys = new Keyframe[keys.Length];
			// Tangents are value-per-time slopes, so they scale by the value-range ratio; mapping
			// 0..1 to 0..10 gives scale 10.
			var scale = (v1Max - v1Min) / (v0Max - v0Min);
			for (var i = 0; i < keys.Length; i++)
				r_keys[i] = new Keyframe
				{
					time = keys[i].time,
					value = keys[i].value.Rerange(v0Min, v0Max, v1Min, v1Max),
					inTangent = keys[i].inTangent * scale,
					outTangent = keys[i].outTangent * scale,
					tangentMode = keys[i].tangentMode
				};

			var rerange = new AnimationCurve();
			rerange.keys = r_keys;

			return rerange;
		}

		public static IEnumerable<float> InverseEvaluate(this AnimationCurve curve, float value, float e = 0.01f)
		{
			foreach (var ranges in InverseEvaluateIntervals(curve, value, new FloatRange(0, 1), e))
			{
				var curveLower = curve.Evaluate(ranges.Lower);
				var curveUpper = curve.Evaluate(ranges.Upper);
				// For example, 0.4 at time 0.2 and 0.6 at 0.21 with value 0.5 yields 0.205.
				yield return Mathf.Lerp(ranges.Lower, ranges.Upper, Mathf.InverseLerp(curveLower, curveUpper, value));
			}
		}

		private static IEnumerable<FloatRange> InverseEvaluateIntervals(AnimationCurve curve, float value, FloatRange range, float step)
		{
			var a = range.Lower;
			var curveA = curve.Evaluate(a);
			while (a < range.Upper)
			{
				// Clamping makes the last step end exactly at Upper, which ends the loop.
				var b = Mathf.Clamp(a + step, range.Lower, range.Upper);
				var curveB = curve.Evaluate(b);
				// A value exactly on a shared step boundary matches both neighbouring intervals,
				// so results can repeat.
				if ((curveA <= value && curveB >= value) || (curveB <= value && curveA >= value))
					yield return new FloatRange(a, b);
				a = b;
				curveA = curveB;
			}
		}
	} 
}
