// Stand-in for the Unity engine: colliders, layers and physics queries. There is no physics
// world here: colliders keep their shape values and every query hits nothing.
using System;

namespace UnityEngine
{
	public enum QueryTriggerInteraction
	{
		UseGlobal = 0
	}

	// The engine's built-in layers; the project's own layer names are not known here and answer -1.
	[Serializable]
	public struct LayerMask
	{
		static readonly string[] builtIn = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };

		int m_Mask;

		public int value { get { return m_Mask; } set { m_Mask = value; } }

		public static int NameToLayer(string layerName)
		{
			for (int i = 0; i < builtIn.Length; i++)
			{
				if (builtIn[i] != null && builtIn[i] == layerName)
				{
					return i;
				}
			}
			return -1;
		}

		public static int GetMask(params string[] layerNames)
		{
			int mask = 0;
			foreach (string n in layerNames)
			{
				int layer = NameToLayer(n);
				if (layer != -1)
				{
					mask |= 1 << layer;
				}
			}
			return mask;
		}
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;

		/// <summary>
		/// Here and in the overrides below, bounds are worked out from the transform even when
		/// enabled is false; Unity gives an empty box for a disabled collider.
		/// </summary>
		public virtual Bounds bounds
		{
			get { return new Bounds(transform != null ? transform.position : Vector3.zero, Vector3.zero); }
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;

		public override Bounds bounds
		{
			get
			{
				if (transform == null)
				{
					return new Bounds(center, size);
				}
				return WorldBounds(transform, center, size);
			}
		}

		// The world box around the eight corners of the local box.
		internal static Bounds WorldBounds(Transform t, Vector3 center, Vector3 size)
		{
			Vector3 half = size * 0.5f;
			Bounds b = new Bounds(t.TransformPoint(center - half), Vector3.zero);
			for (int i = 1; i < 8; i++)
			{
				Vector3 corner = new Vector3((i & 1) != 0 ? half.x : -half.x, (i & 2) != 0 ? half.y : -half.y, (i & 4) != 0 ? half.z : -half.z);
				b.Encapsulate(t.TransformPoint(center + corner));
			}
			return b;
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;

		public override Bounds bounds
		{
			get
			{
				if (transform == null)
				{
					return new Bounds(center, Vector3.one * radius * 2f);
				}
				Vector3 s = transform.lossyScale;
				float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
				return new Bounds(transform.TransformPoint(center), Vector3.one * r * 2f);
			}
		}
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;

		// 0, 1, 2: the capsule's axis is x, y or z.
		public int direction { get; set; } = 1;

		public override Bounds bounds
		{
			get
			{
				Vector3 size = Vector3.one * radius * 2f;
				size[direction] = Mathf.Max(height, radius * 2f);
				if (transform == null)
				{
					return new Bounds(center, size);
				}
				return BoxCollider.WorldBounds(transform, center, size);
			}
		}
	}

	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public Collider collider { get; set; }
	}

	public class Physics
	{
		public const int DefaultRaycastLayers = -5;

		/// <summary>
		/// Always false with an empty hit, whatever the ray, distance or mask; Unity reports the
		/// nearest collider the ray meets within maxDistance.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			hitInfo = new RaycastHit();
			return false;
		}
	}
}
