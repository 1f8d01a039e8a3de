// Stand-in for the Unity engine: AnimationCurve and Keyframe, evaluated by Hermite interpolation between keys.
using System;

namespace UnityEngine
{
	public enum WrapMode
	{
		Loop = 2,
		PingPong = 4,
		ClampForever = 8
	}

	[Serializable]
	public struct Keyframe
	{
		public float time;
		public float value;
		public float inTangent;
		public float outTangent;
		public int tangentMode;

		public Keyframe(float time, float value)
		{
			this.time = time;
			this.value = value;
			inTangent = 0f;
			outTangent = 0f;
			tangentMode = 0;
		}

		public Keyframe(float time, float value, float inTangent, float outTangent)
		{
			this.time = time;
			this.value = value;
			this.inTangent = inTangent;
			this.outTangent = outTangent;
			tangentMode = 0;
		}
	}

	[Serializable]
	public class AnimationCurve
	{
		[SerializeField] Keyframe[] m_Keys = new Keyframe[0];

		public WrapMode preWrapMode = WrapMode.ClampForever;
		public WrapMode postWrapMode = WrapMode.ClampForever;

		public AnimationCurve()
		{
		}

		public AnimationCurve(params Keyframe[] keys)
		{
			this.keys = keys;
		}

		// A copy of the keys, sorted by time, as the engine hands them out.
		public Keyframe[] keys
		{
			get { return (Keyframe[])(m_Keys ?? new Keyframe[0]).Clone(); }
			set
			{
				Keyframe[] copy = value == null ? new Keyframe[0] : (Keyframe[])value.Clone();
				Array.Sort(copy, (a, b) => a.time.CompareTo(b.time));
				m_Keys = copy;
			}
		}

		public int length { get { return m_Keys == null ? 0 : m_Keys.Length; } }

		// Gives the key one tangent, the mean of the slopes to its neighbours (one-sided at the ends);
		// the weight is not used here.
		public void SmoothTangents(int index, float weight)
		{
			if (m_Keys == null || index < 0 || index >= m_Keys.Length)
			{
				return;
			}
			Keyframe k = m_Keys[index];
			float sum = 0f;
			int n = 0;
			if (index > 0)
			{
				Keyframe p = m_Keys[index - 1];
				if (k.time > p.time)
				{
					sum += (k.value - p.value) / (k.time - p.time);
					n++;
				}
			}
			if (index < m_Keys.Length - 1)
			{
				Keyframe q = m_Keys[index + 1];
				if (q.time > k.time)
				{
					sum += (q.value - k.value) / (q.time - k.time);
					n++;
				}
			}
			float slope = n > 0 ? sum / n : 0f;
			k.inTangent = slope;
			k.outTangent = slope;
			m_Keys[index] = k;
		}

		public float Evaluate(float time)
		{
			Keyframe[] k = m_Keys;
			if (k == null || k.Length == 0)
			{
				return 0f;
			}
			if (k.Length == 1)
			{
				return k[0].value;
			}
			float start = k[0].time;
			float end = k[k.Length - 1].time;
			float span = end - start;
			if (time < start)
			{
				time = Wrap(preWrapMode, time, start, span);
			}
			else if (time > end)
			{
				time = Wrap(postWrapMode, time, start, span);
			}
			if (time <= start)
			{
				return k[0].value;
			}
			if (time >= end)
			{
				return k[k.Length - 1].value;
			}
			int i = 0;
			while (i < k.Length - 2 && time >= k[i + 1].time)
			{
				i++;
			}
			return Hermite(k[i], k[i + 1], time);
		}

		static float Wrap(WrapMode mode, float time, float start, float span)
		{
			if (span <= 0f)
			{
				return start;
			}
			if (mode == WrapMode.Loop)
			{
				return start + Mathf.Repeat(time - start, span);
			}
			if (mode == WrapMode.PingPong)
			{
				return start + Mathf.PingPong(time - start, span);
			}
			return time;
		}

		static float Hermite(Keyframe k0, Keyframe k1, float time)
		{
			float dt = k1.time - k0.time;
			if (dt <= 0f)
			{
				return k1.value;
			}
			float m0 = k0.outTangent;
			float m1 = k1.inTangent;
			if (float.IsInfinity(m0) || float.IsInfinity(m1))
			{
				return k0.value;
			}
			float s = (time - k0.time) / dt;
			float s2 = s * s;
			float s3 = s2 * s;
			float h00 = 2f * s3 - 3f * s2 + 1f;
			float h10 = s3 - 2f * s2 + s;
			float h01 = -2f * s3 + 3f * s2;
			float h11 = s3 - s2;
			return h00 * k0.value + h10 * dt * m0 + h01 * k1.value + h11 * dt * m1;
		}
	}
}
