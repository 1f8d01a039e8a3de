// Stand-in for DOTween (DG.Tweening): the DO... shortcuts on transforms, materials and cameras.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public static class ShortcutExtensions
	{
		/// <summary>
		/// Shake sizes come from this generator of its own, so seeding UnityEngine.Random does not
		/// repeat them, unlike DOTween, whose shakes draw from UnityEngine.Random.
		/// </summary>
		private static readonly System.Random ShakeRandom = new System.Random();

		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			return DOTween.Create(target, duration, () =>
			{
				Vector3 from = target.position;
				return t => target.position = Snap(Lerp(from, endValue, t), snapping);
			});
		}

		public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return DOTween.Create(target, duration, () =>
			{
				float from = target.localPosition.y;
				return t =>
				{
					Vector3 position = target.localPosition;
					float y = from + (endValue - from) * t;
					target.localPosition = new Vector3(position.x, snapping ? (float)Math.Round(y) : y, position.z);
				};
			});
		}

		public static Tweener DOScale(this Transform target, float endValue, float duration)
		{
			return DOTween.Create(target, duration, () =>
			{
				Vector3 from = target.localScale;
				var to = new Vector3(endValue, endValue, endValue);
				return t => target.localScale = Lerp(from, to, t);
			});
		}

		public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
		{
			return DOTween.Create(target, duration, () =>
			{
				Vector3 from = target.eulerAngles;
				Vector3 delta = mode == RotateMode.FastBeyond360
					? new Vector3(endValue.x - from.x, endValue.y - from.y, endValue.z - from.z)
					: new Vector3(ShortAngle(from.x, endValue.x), ShortAngle(from.y, endValue.y), ShortAngle(from.z, endValue.z));
				return t => target.eulerAngles = new Vector3(from.x + delta.x * t, from.y + delta.y * t, from.z + delta.z * t);
			});
		}

		/// <summary>
		/// Moves through the points, starting from where the transform is when the tween starts;
		/// time is shared out by the length of each stretch.
		/// </summary>
		public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear)
		{
			return DOTween.Create(target, duration, () =>
			{
				var points = new List<Vector3> { target.position };
				if (path != null)
				{
					points.AddRange(path);
				}
				// Stretch lengths are straight-line distances even for CatmullRom, so time is
				// shared out by the chords rather than by the curve, which DOTween measures along
				// the curve itself.
				float[] ends = StretchEnds(points);
				return t => target.position = PathPoint(points, ends, pathType, t);
			});
		}

		/// <summary>
		/// Shakes the scale around its start value, each shake weaker, and ends at the start value.
		/// vibrato is shakes per second; randomness (0 to 180) makes each shake's size vary.
		/// </summary>
		public static Tweener DOShakeScale(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90f)
		{
			Tweener tweener = DOTween.Create(target, duration, () =>
			{
				Vector3 from = target.localScale;
				int shakes = Math.Max(2, (int)Math.Round(vibrato * duration));
				float spread = Math.Min(Math.Max(randomness, 0f), 180f) / 180f;
				// Offsets from the start scale: none at both ends, the shakes between.
				var offsets = new Vector3[shakes + 2];
				offsets[0] = new Vector3(0f, 0f, 0f);
				offsets[shakes + 1] = new Vector3(0f, 0f, 0f);
				for (int i = 0; i < shakes; i++)
				{
					// Each shake lies along the strength vector with its sign flipping every time,
					// and randomness only trims its size by up to randomness/180; in DOTween
					// randomness instead turns each shake's direction by a random angle.
					float size = (1f - (float)i / shakes) * (1f - spread * (float)ShakeRandom.NextDouble());
					float sign = i % 2 == 0 ? 1f : -1f;
					offsets[i + 1] = new Vector3(strength.x * size * sign, strength.y * size * sign, strength.z * size * sign);
				}
				return t =>
				{
					float place = t * (shakes + 1);
					int index = Math.Min((int)place, shakes);
					Vector3 offset = Lerp(offsets[index], offsets[index + 1], place - index);
					target.localScale = new Vector3(from.x + offset.x, from.y + offset.y, from.z + offset.z);
				};
			});
			return tweener.SetEase(Ease.Linear);
		}

		public static Tweener DOFloat(this Material target, float endValue, string property, float duration)
		{
			return DOTween.Create(target, duration, () =>
			{
				float from = target.GetFloat(property);
				return t => target.SetFloat(property, from + (endValue - from) * t);
			});
		}

		public static Tweener DOColor(this Material target, Color endValue, string property, float duration)
		{
			return DOTween.Create(target, duration, () =>
			{
				Color from = target.GetColor(property);
				return t => target.SetColor(property, Lerp(from, endValue, t));
			});
		}

		public static Tweener DOColor(this Camera target, Color endValue, float duration)
		{
			return DOTween.Create(target, duration, () =>
			{
				Color from = target.backgroundColor;
				return t => target.backgroundColor = Lerp(from, endValue, t);
			});
		}

		/// <summary>
		/// Kills the tweens made on this component; returns how many.
		/// </summary>
		public static int DOKill(this Component target, bool complete = false)
		{
			return DOTween.Kill(target, complete);
		}

		private static Vector3 Lerp(Vector3 from, Vector3 to, float t)
		{
			return new Vector3(from.x + (to.x - from.x) * t, from.y + (to.y - from.y) * t, from.z + (to.z - from.z) * t);
		}

		private static Color Lerp(Color from, Color to, float t)
		{
			return new Color(from.r + (to.r - from.r) * t, from.g + (to.g - from.g) * t, from.b + (to.b - from.b) * t, from.a + (to.a - from.a) * t);
		}

		private static Vector3 Snap(Vector3 value, bool snapping)
		{
			return snapping ? new Vector3((float)Math.Round(value.x), (float)Math.Round(value.y), (float)Math.Round(value.z)) : value;
		}

		/// <summary>
		/// The turn from one angle to another by the short way, between -180 and 180.
		/// </summary>
		private static float ShortAngle(float from, float to)
		{
			float delta = (to - from) % 360f;
			if (delta > 180f)
			{
				delta -= 360f;
			}
			else if (delta < -180f)
			{
				delta += 360f;
			}
			return delta;
		}

		/// <summary>
		/// For each stretch between two points, the fraction of the whole path where it ends.
		/// </summary>
		private static float[] StretchEnds(List<Vector3> points)
		{
			int count = Math.Max(points.Count - 1, 0);
			var ends = new float[count];
			float total = 0f;
			for (int i = 0; i < count; i++)
			{
				total += Distance(points[i], points[i + 1]);
				ends[i] = total;
			}
			for (int i = 0; i < count; i++)
			{
				ends[i] = total > 0f ? ends[i] / total : (float)(i + 1) / count;
			}
			return ends;
		}

		private static Vector3 PathPoint(List<Vector3> points, float[] ends, PathType pathType, float t)
		{
			if (ends.Length == 0)
			{
				return points[0];
			}
			int index = 0;
			while (index < ends.Length - 1 && t > ends[index])
			{
				index++;
			}
			float start = index == 0 ? 0f : ends[index - 1];
			float span = ends[index] - start;
			float local = span > 0f ? (t - start) / span : 1f;
			local = Math.Min(Math.Max(local, 0f), 1f);
			Vector3 p1 = points[index];
			Vector3 p2 = points[index + 1];
			if (pathType == PathType.Linear)
			{
				return Lerp(p1, p2, local);
			}
			// Catmull-Rom: the curve passes through every point; the ends repeat their point.
			Vector3 p0 = points[Math.Max(index - 1, 0)];
			Vector3 p3 = points[Math.Min(index + 2, points.Count - 1)];
			return new Vector3(
				CatmullRom(p0.x, p1.x, p2.x, p3.x, local),
				CatmullRom(p0.y, p1.y, p2.y, p3.y, local),
				CatmullRom(p0.z, p1.z, p2.z, p3.z, local));
		}

		private static float CatmullRom(float p0, float p1, float p2, float p3, float t)
		{
			float t2 = t * t;
			float t3 = t2 * t;
			return 0.5f * (2f * p1 + (p2 - p0) * t + (2f * p0 - 5f * p1 + 4f * p2 - p3) * t2 + (3f * p1 - p0 - 3f * p2 + p3) * t3);
		}

		private static float Distance(Vector3 a, Vector3 b)
		{
			float x = b.x - a.x;
			float y = b.y - a.y;
			float z = b.z - a.z;
			return (float)Math.Sqrt(x * x + y * y + z * z);
		}
	}
}
