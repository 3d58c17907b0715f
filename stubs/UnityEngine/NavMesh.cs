// Stand-in for the engine's navigation (NavMesh, NavMeshAgent, NavMeshObstacle, NavMeshPath,
// NavMeshHit, NavMeshPathStatus, ObstacleAvoidanceType): the whole world is open flat navmesh.
// Every point samples onto itself, paths are straight lines, and an agent moves its transform straight
// toward its destination at its speed each frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class NavMesh
	{
		public const int AllAreas = -1;

		/// <summary>
		/// Always succeeds on the source point itself and ignores maxDistance and areaMask, whereas
		/// Unity returns false when no navmesh lies within maxDistance.
		/// </summary>
		public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
		{
			hit = new NavMeshHit { position = sourcePosition, hit = true, distance = 0f, mask = 1 };
			return true;
		}

		public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
		{
			path.Set(new[] { sourcePosition, targetPosition }, NavMeshPathStatus.PathComplete);
			return true;
		}

		/// <summary>
		/// Never reports a blocked line, unlike Unity, which returns true when the ray meets a
		/// navmesh edge.
		/// </summary>
		public static bool Raycast(Vector3 sourcePosition, Vector3 targetPosition, out NavMeshHit hit, int areaMask)
		{
			hit = new NavMeshHit { position = targetPosition, hit = false, distance = Vector3.Distance(sourcePosition, targetPosition), mask = 1 };
			return false;
		}

		/// <summary>
		/// Never finds an edge here, whereas Unity returns true with the nearest boundary point.
		/// </summary>
		public static bool FindClosestEdge(Vector3 sourcePosition, out NavMeshHit hit, int areaMask)
		{
			hit = new NavMeshHit { position = sourcePosition, hit = false, distance = float.PositiveInfinity };
			return false;
		}

		/// <summary>
		/// Knows only Walkable, whereas Unity also resolves its other built-in area names and
		/// user-defined ones.
		/// </summary>
		public static int GetAreaFromName(string areaName) => areaName == "Walkable" ? 0 : -1;
	}

	public struct NavMeshHit
	{
		public Vector3 position { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public int mask { get; set; }
		public bool hit { get; set; }
	}

	public enum NavMeshPathStatus { PathComplete = 0, PathPartial = 1, PathInvalid = 2 }

	public enum ObstacleAvoidanceType
	{
		NoObstacleAvoidance = 0, LowQualityObstacleAvoidance = 1, MedQualityObstacleAvoidance = 2,
		GoodQualityObstacleAvoidance = 3, HighQualityObstacleAvoidance = 4
	}

	public sealed class NavMeshPath
	{
		Vector3[] m_Corners = new Vector3[0];
		public Vector3[] corners => (Vector3[])m_Corners.Clone();
		public NavMeshPathStatus status { get; private set; } = NavMeshPathStatus.PathInvalid;
		public void ClearCorners() { m_Corners = new Vector3[0]; status = NavMeshPathStatus.PathInvalid; }
		public int GetCornersNonAlloc(Vector3[] results)
		{
			int n = System.Math.Min(results.Length, m_Corners.Length);
			System.Array.Copy(m_Corners, results, n);
			return n;
		}
		internal void Set(Vector3[] corners, NavMeshPathStatus st) { m_Corners = corners; status = st; }
	}

	public sealed class NavMeshAgent : Behaviour
	{
		static readonly List<NavMeshAgent> s_Agents = new List<NavMeshAgent>();

		Vector3 m_Destination;
		bool m_HasPath;

		public NavMeshAgent() { s_Agents.Add(this); }

		public float speed { get; set; } = 3.5f;
		public float angularSpeed { get; set; } = 120f;
		public float acceleration { get; set; } = 8f;
		public float stoppingDistance { get; set; }
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
		public float baseOffset { get; set; }
		public int avoidancePriority { get; set; } = 50;
		public ObstacleAvoidanceType obstacleAvoidanceType { get; set; } = ObstacleAvoidanceType.HighQualityObstacleAvoidance;
		public bool autoBraking { get; set; } = true;
		public bool autoRepath { get; set; } = true;
		public bool autoTraverseOffMeshLink { get; set; } = true;
		public bool updatePosition { get; set; } = true;
		public bool updateRotation { get; set; } = true;
		public bool updateUpAxis { get; set; } = true;
		public int areaMask { get; set; } = NavMesh.AllAreas;
		public int agentTypeID { get; set; }
		public bool isStopped { get; set; }
		public Vector3 velocity { get; set; }
		public Vector3 desiredVelocity => velocity;
		public Vector3 nextPosition { get => transform.position; set => transform.position = value; }
		public Vector3 steeringTarget => m_Destination;
		public bool isOnNavMesh => isActiveAndEnabled;
		public bool isOnOffMeshLink => false;
		public bool hasPath => m_HasPath;
		public bool pathPending => false;
		public NavMeshPathStatus pathStatus => m_HasPath ? NavMeshPathStatus.PathComplete : NavMeshPathStatus.PathInvalid;
		public float remainingDistance => m_HasPath ? Vector3.Distance(transform.position, m_Destination) : 0f;

		public Vector3 destination
		{
			get => m_HasPath ? m_Destination : transform.position;
			set => SetDestination(value);
		}

		public NavMeshPath path
		{
			get { var p = new NavMeshPath(); if (m_HasPath) p.Set(new[] { transform.position, m_Destination }, NavMeshPathStatus.PathComplete); return p; }
			set => SetPath(value);
		}

		public bool SetDestination(Vector3 target)
		{
			if (!isActiveAndEnabled) return false;
			m_Destination = target;
			m_HasPath = true;
			return true;
		}
		public bool SetPath(NavMeshPath p)
		{
			var c = p.corners;
			if (c.Length == 0) { ResetPath(); return false; }
			return SetDestination(c[c.Length - 1]);
		}
		public bool CalculatePath(Vector3 targetPosition, NavMeshPath p) => NavMesh.CalculatePath(transform.position, targetPosition, areaMask, p);
		public void ResetPath() { m_HasPath = false; velocity = Vector3.zero; }
		public void Stop() => isStopped = true;
		public void Stop(bool stopUpdates) => isStopped = true;
		public void Resume() => isStopped = false;
		public bool Warp(Vector3 newPosition) { transform.position = newPosition; ResetPath(); return true; }
		public void Move(Vector3 offset) => transform.position += offset;
		public bool Raycast(Vector3 targetPosition, out NavMeshHit hit) => NavMesh.Raycast(transform.position, targetPosition, out hit, areaMask);
		public bool SamplePathPosition(int areaMask, float maxDistance, out NavMeshHit hit) => NavMesh.SamplePosition(transform.position, out hit, maxDistance, areaMask);
		public void CompleteOffMeshLink() { }

		internal static void TickAll(float deltaTime)
		{
			s_Agents.RemoveAll(a => a.m_Destroyed);
			foreach (var a in s_Agents.ToArray()) a.Tick(deltaTime);
		}

		void Tick(float dt)
		{
			if (!isActiveAndEnabled || !m_HasPath || isStopped) { if (!m_HasPath || isStopped) velocity = Vector3.zero; return; }
			var pos = transform.position;
			var to = m_Destination - pos;
			float dist = to.magnitude;
			if (dist <= Mathf.Max(stoppingDistance, 1E-04f)) { velocity = Vector3.zero; return; }
			// Moves at full speed from the first frame and turns instantly, ignoring acceleration,
			// angularSpeed and autoBraking, which Unity's agent applies.
			float step = Mathf.Min(speed * dt, dist);
			var dir = to / dist;
			velocity = dir * speed;
			if (updatePosition) transform.position = pos + dir * step;
			var flat = new Vector3(dir.x, 0f, dir.z);
			if (updateRotation && flat.sqrMagnitude > 1E-06f) transform.rotation = Quaternion.LookRotation(flat);
		}
	}

	public sealed class NavMeshObstacle : Behaviour
	{
		public bool carving { get; set; }
		public bool carveOnlyStationary { get; set; } = true;
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
		public NavMeshObstacleShape shape { get; set; } = NavMeshObstacleShape.Capsule;
		public Vector3 velocity { get; set; }
	}

	public enum NavMeshObstacleShape { Capsule = 0, Box = 1 }
}
