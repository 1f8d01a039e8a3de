// Stand-in for the Unity engine: navigation (the Unity 5 names in the UnityEngine namespace). No navmesh
// is baked here: queries find nothing, paths are invalid, agents keep the values set on them.
using System;

namespace UnityEngine
{
	public enum NavMeshPathStatus
	{
		PathComplete = 0,
		PathPartial = 1,
		PathInvalid = 2
	}

	public enum ObstacleAvoidanceType
	{
		NoObstacleAvoidance = 0,
		LowQualityObstacleAvoidance = 1,
		MedQualityObstacleAvoidance = 2,
		GoodQualityObstacleAvoidance = 3,
		HighQualityObstacleAvoidance = 4
	}

	public struct NavMeshHit
	{
		public Vector3 position { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public int mask { get; set; }
		public bool hit { get; set; }
	}

	public sealed class NavMeshPath
	{
		internal Vector3[] cornerList = new Vector3[0];

		public Vector3[] corners { get { return (Vector3[])cornerList.Clone(); } }
		public NavMeshPathStatus status { get; internal set; } = NavMeshPathStatus.PathInvalid;

		public int GetCornersNonAlloc(Vector3[] results)
		{
			int n = Math.Min(results.Length, cornerList.Length);
			Array.Copy(cornerList, results, n);
			return n;
		}

		public void ClearCorners()
		{
			cornerList = new Vector3[0];
			status = NavMeshPathStatus.PathInvalid;
		}
	}

	public static class NavMesh
	{
		public const int AllAreas = -1;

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

		public static bool FindClosestEdge(Vector3 sourcePosition, out NavMeshHit hit, int areaMask)
		{
			hit = new NavMeshHit();
			return false;
		}

		public static int GetAreaFromName(string areaName)
		{
			return areaName == "Walkable" ? 0 : areaName == "Not Walkable" ? 1 : areaName == "Jump" ? 2 : -1;
		}
	}

	public sealed class NavMeshAgent : Behaviour
	{
		Vector3 destinationValue;

		public float speed { get; set; } = 3.5f;
		public float angularSpeed { get; set; } = 120f;
		public float acceleration { get; set; } = 8f;
		public float stoppingDistance { get; set; }
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
		public float baseOffset { get; set; }
		public bool autoBraking { get; set; } = true;
		public bool updatePosition { get; set; } = true;
		public bool updateRotation { get; set; } = true;
		public bool isStopped { get; set; }
		public int areaMask { get; set; } = NavMesh.AllAreas;
		public int avoidancePriority { get; set; } = 50;
		public ObstacleAvoidanceType obstacleAvoidanceType { get; set; } = ObstacleAvoidanceType.HighQualityObstacleAvoidance;
		public Vector3 velocity { get; set; }
		public Vector3 desiredVelocity { get { return Vector3.zero; } }
		public Vector3 nextPosition { get; set; }
		public bool hasPath { get; private set; }
		public bool pathPending { get { return false; } }
		public bool isOnNavMesh { get { return false; } }
		public NavMeshPathStatus pathStatus { get { return NavMeshPathStatus.PathInvalid; } }
		public NavMeshPath path { get; set; } = new NavMeshPath();

		// Without a navmesh the agent stays where it is: nothing is left to walk.
		public float remainingDistance { get { return 0f; } }

		public Vector3 destination
		{
			get { return destinationValue; }
			set { SetDestination(value); }
		}

		public bool SetDestination(Vector3 target)
		{
			destinationValue = target;
			hasPath = false;
			return false;
		}

		public void ResetPath()
		{
			hasPath = false;
		}

		public void Stop()
		{
			isStopped = true;
		}

		public void Resume()
		{
			isStopped = false;
		}

		public bool Warp(Vector3 newPosition)
		{
			if (transform != null)
			{
				transform.position = newPosition;
			}
			nextPosition = newPosition;
			return true;
		}
	}
}
