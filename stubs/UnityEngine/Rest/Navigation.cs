// Stand-in for the Unity engine: navigation (the Unity 5 names in the UnityEngine namespace). No navmesh
// is baked here: queries find nothing and paths are invalid.

namespace UnityEngine
{
	public enum NavMeshPathStatus
	{
		PathComplete = 0,
		PathInvalid = 2
	}

	public struct NavMeshHit
	{
		public Vector3 position { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
	}

	public sealed class NavMeshPath
	{
		internal Vector3[] cornerList = new Vector3[0];

		public Vector3[] corners { get { return (Vector3[])cornerList.Clone(); } }
		public NavMeshPathStatus status { get; internal set; } = NavMeshPathStatus.PathInvalid;

		public void ClearCorners()
		{
			cornerList = new Vector3[0];
			status = NavMeshPathStatus.PathInvalid;
		}
	}

	public static class NavMesh
	{
		public const int AllAreas = -1;

		/// <summary>
		/// Returns false whatever maxDistance and areaMask are; Unity returns true for a point on a
		/// baked navmesh within maxDistance.
		/// </summary>
		public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
		{
			hit = new NavMeshHit { position = new Vector3(float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity), distance = float.PositiveInfinity };
			return false;
		}

		public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
		{
			path.ClearCorners();
			return false;
		}

		public static bool Raycast(Vector3 sourcePosition, Vector3 targetPosition, out NavMeshHit hit, int areaMask)
		{
			hit = new NavMeshHit();
			return false;
		}
	}
}
