// Stand-in for UnityEngine's physics: colliders are boxes (BoxCollider size and centre, other
// colliders a unit box), Raycast finds the nearest hit in a layer mask, Rigidbody.velocity (with
// gravity) moves its object, and OnCollisionEnter/OnTriggerEnter fire when boxes start to overlap.
using System;
using System.Collections.Generic;
using UnityEngine.Internal;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		/// <summary>The box in the object's local space.</summary>
		internal virtual Bounds LocalBox { get { return new Bounds(Vector3.zero, Vector3.one); } }

		public Bounds bounds { get { return transform.TransformBounds(LocalBox); } }

		/// <summary>Where a ray enters the box, in the box's own space; false when it misses.</summary>
		internal bool Intersect(Ray ray, float maxDistance, out RaycastHit hit)
		{
			hit = default(RaycastHit);
			Vector3 o = transform.InverseTransformPoint(ray.origin);
			Vector3 d = transform.InverseTransformPoint(ray.origin + ray.direction) - o;
			Bounds b = LocalBox;
			float tMin = 0f, tMax = float.PositiveInfinity;
			int axis = -1;
			for (int i = 0; i < 3; i++)
			{
				float min = b.min[i], max = b.max[i];
				if (Math.Abs(d[i]) < 1e-9f)
				{
					if (o[i] < min || o[i] > max) return false;
					continue;
				}
				float t1 = (min - o[i]) / d[i], t2 = (max - o[i]) / d[i];
				if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
				if (t1 > tMin) { tMin = t1; axis = i; }
				tMax = Math.Min(tMax, t2);
				if (tMin > tMax) return false;
			}
			Vector3 point = transform.TransformPoint(o + d * tMin);
			float distance = Vector3.Distance(ray.origin, point);
			if (distance > maxDistance) return false;
			Vector3 normal = Vector3.zero;
			if (axis >= 0) normal[axis] = d[axis] > 0 ? -1f : 1f;
			else normal = -d;
			hit = new RaycastHit { point = point, distance = distance, normal = transform.TransformDirection(normal).normalized, collider = this };
			return true;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		public Vector3 center = Vector3.zero;

		internal override Bounds LocalBox { get { return new Bounds(center, size); } }
	}

	public class MeshCollider : Collider { }

	public struct RaycastHit
	{
		public Vector3 point;
		public Vector3 normal;
		public float distance;
		public Collider collider;
	}

	public struct ContactPoint
	{
		public Vector3 point;
		public Vector3 normal;
	}

	public class Collision
	{
		public Collider collider;
		public ContactPoint[] contacts;

		public GameObject gameObject { get { return collider.gameObject; } }
	}

	public class Rigidbody : Component, IEngineTick
	{
		public Vector3 velocity;

		/// <summary>
		/// The force goes straight into velocity with no mass or time step, unlike Unity's default
		/// force mode.
		/// </summary>
		public void AddForce(Vector3 force) { velocity += force; }

		/// <summary>Bodies don't spin here.</summary>
		public void AddTorque(Vector3 torque) { }

		/// <summary>
		/// Gravity always applies here and overlapping bodies are never pushed apart, while Unity's
		/// solver resolves contacts and lets gravity be turned off.
		/// </summary>
		void IEngineTick.EngineTick(float deltaTime)
		{
			velocity += Physics.gravity * deltaTime;
			transform.position += velocity * deltaTime;
		}
	}

	public static class Physics
	{
		/// <summary>All but Ignore Raycast (2) and UI (5): here the UI shares the world's space, so world rays must pass it by.</summary>
		public const int DefaultRaycastLayers = ~(4 | 32);

		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

		static readonly HashSet<(Collider, Collider)> s_touching = new HashSet<(Collider, Collider)>();

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
		{
			return Raycast(new Ray(origin, direction), out hitInfo, float.PositiveInfinity, DefaultRaycastLayers);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, DefaultRaycastLayers);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			return Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = default(RaycastHit);
			bool found = false;
			foreach (Collider c in Colliders())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				if (c.Intersect(ray, maxDistance, out RaycastHit hit) && (!found || hit.distance < hitInfo.distance))
				{
					hitInfo = hit;
					found = true;
				}
			}
			return found;
		}

		/// <summary>Every collider the ray passes into within the distance, in no set order.</summary>
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Collider c in Colliders())
				if ((layerMask & (1 << c.gameObject.layer)) != 0 && c.Intersect(ray, maxDistance, out RaycastHit hit)) hits.Add(hit);
			return hits.ToArray();
		}

		static List<Collider> Colliders()
		{
			List<Collider> list = new List<Collider>();
			foreach (GameObject go in Engine.AllSceneObjects(false))
				foreach (Component c in go.m_components)
					if (c is Collider col && col.enabled && !col.m_destroyed) list.Add(col);
			return list;
		}

		/// <summary>Sends OnCollisionEnter/OnTriggerEnter for pairs with a rigidbody whose boxes began to overlap.</summary>
		internal static void DetectContacts()
		{
			// Only the Enter messages are sent in this stub, while Unity also sends Stay and Exit
			// messages.
			List<Collider> all = Colliders();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			foreach (Collider a in all.FindAll(c => c.GetComponent<Rigidbody>() != null))
			{
				Bounds ba = a.bounds;
				foreach (Collider b in all)
				{
					if (a.transform.root == b.transform.root || now.Contains((b, a)) || !ba.Intersects(b.bounds)) continue;
					now.Add((a, b));
					if (s_touching.Contains((a, b)) || s_touching.Contains((b, a))) continue;
					Contact(a, b);
					Contact(b, a);
				}
			}
			s_touching.Clear();
			s_touching.UnionWith(now);
		}

		static void Contact(Collider self, Collider other)
		{
			if (self.m_destroyed || other.m_destroyed) return;
			if (self.isTrigger || other.isTrigger)
			{
				self.gameObject.SendMessage("OnTriggerEnter", other, SendMessageOptions.DontRequireReceiver);
				return;
			}
			Vector3 point = other.bounds.ClosestPoint(self.transform.position);
			Collision collision = new Collision { collider = other, contacts = new[] { new ContactPoint { point = point, normal = (self.transform.position - point).normalized } } };
			self.gameObject.SendMessage("OnCollisionEnter", collision, SendMessageOptions.DontRequireReceiver);
		}
	}
}
