// Stand-in for UnityEngine.AI's NavMeshAgent and NavMesh: an agent walks straight to its
// destination at its speed, turning at angularSpeed; a path is the straight line.
using UnityEngine.AI;
using UnityEngine.Internal;

namespace UnityEngine
{
	public enum ObstacleAvoidanceType { NoObstacleAvoidance, LowQualityObstacleAvoidance, MedQualityObstacleAvoidance, GoodQualityObstacleAvoidance, HighQualityObstacleAvoidance }

	public struct OffMeshLinkData
	{
		public Vector3 startPos;
		public Vector3 endPos;
		public OffMeshLink offMeshLink;
	}

	/// <summary>A link the agent crosses off the mesh (a jump or a rope); straight paths never use one.</summary>
	public class OffMeshLink : Behaviour { }

	public class NavMeshAgent : Behaviour, IEngineTick
	{
		public float speed = 3.5f;
		public float angularSpeed = 120f;
		public float acceleration = 8f;
		public float stoppingDistance;
		public float radius = 0.5f;
		public float baseOffset;
		public ObstacleAvoidanceType obstacleAvoidanceType = ObstacleAvoidanceType.HighQualityObstacleAvoidance;
		Vector3 m_destination;
		bool m_hasPath, m_stopped;

		public Vector3 destination { get { return m_destination; } set { SetDestination(value); } }
		/// <summary>
		/// This is always false in this stub, while in Unity it is true as long as a requested path
		/// is still being computed.
		/// </summary>
		public bool pathPending { get { return false; } }
		public Vector3 steeringTarget { get { return m_destination; } }
		public OffMeshLinkData nextOffMeshLinkData { get { return default(OffMeshLinkData); } }

		public Vector3 velocity
		{
			get { return m_hasPath && !m_stopped ? (m_destination - transform.position).normalized * speed : Vector3.zero; }
		}

		public float remainingDistance
		{
			get { return m_hasPath ? Vector3.Distance(Flat(transform.position), Flat(m_destination)) : 0f; }
		}

		static Vector3 Flat(Vector3 v) { return new Vector3(v.x, 0f, v.z); }

		public bool SetDestination(Vector3 target)
		{
			m_destination = target;
			m_hasPath = true;
			m_stopped = false;
			return true;
		}

		public bool CalculatePath(Vector3 targetPosition, NavMeshPath path) { return NavMesh.CalculatePath(transform.position, targetPosition, NavMesh.AllAreas, path); }

		public void Stop() { m_stopped = true; }

		public void Stop(bool stopUpdates) { m_stopped = true; }

		public void Resume() { m_stopped = false; }

		public void CompleteOffMeshLink() { }

		/// <summary>
		/// The agent moves at full speed from its first tick and ignores acceleration, radius,
		/// baseOffset and avoidance, unlike Unity's agent.
		/// </summary>
		void IEngineTick.EngineTick(float deltaTime)
		{
			if (!m_hasPath || m_stopped) return;
			Vector3 to = Flat(m_destination) - Flat(transform.position);
			float distance = to.magnitude;
			if (distance <= Mathf.Max(stoppingDistance, 1e-4f)) return;
			Quaternion look = Quaternion.LookRotation(to);
			transform.rotation = Quaternion.RotateTowards(transform.rotation, look, angularSpeed * deltaTime);
			float step = speed * deltaTime;
			if (distance - step <= stoppingDistance)
			{
				transform.position = new Vector3(m_destination.x, transform.position.y, m_destination.z);
				return;
			}
			transform.position += to / distance * step;
		}
	}

	public class NavMeshPath
	{
		public Vector3[] corners = new Vector3[0];
	}
}

namespace UnityEngine.AI
{
	public struct NavMeshHit
	{
		public Vector3 position;
	}

	public static class NavMesh
	{
		public const int AllAreas = -1;

		/// <summary>The straight path from source to target.</summary>
		public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
		{
			path.corners = new[] { sourcePosition, targetPosition };
			return true;
		}

		/// <summary>Every point is on the mesh: the nearest is the point itself.</summary>
		public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
		{
			// maxDistance and areaMask are ignored here, while Unity returns false when no mesh
			// lies within maxDistance.
			hit = new NavMeshHit { position = sourcePosition };
			return true;
		}
	}
}
