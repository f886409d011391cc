// Stand-in for the Unity engine's physics (not Unity): colliders are world-space boxes, queries are plain geometry, rigidbodies integrate velocity.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
	}

	public class Collider : Component
	{
		bool on = true;
		public bool enabled { get => on; set => on = value; }
		public bool isTrigger;
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent) { Rigidbody rb = t.GetComponent<Rigidbody>(); if (rb != null) return rb; }
				return null;
			}
		}
		internal virtual Bounds LocalBox => new Bounds(Vector3.zero, Vector3.one);
		// World-space box around the transformed local shape.
		internal Bounds bounds
		{
			get
			{
				Bounds lb = LocalBox;
				Vector3 e = lb.extents;
				Bounds b = new Bounds(transform.TransformPoint(lb.center), Vector3.zero);
				for (int i = 0; i < 8; i++)
					b.Encapsulate(transform.TransformPoint(lb.center + new Vector3((i & 1) != 0 ? e.x : -e.x, (i & 2) != 0 ? e.y : -e.y, (i & 4) != 0 ? e.z : -e.z)));
				return b;
			}
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		internal override Bounds LocalBox => new Bounds(center, size);
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f, height = 2f;
		public int direction = 1;
		internal override Bounds LocalBox
		{
			get { Vector3 s = Vector3.one * (2 * radius); s[direction] = Mathf.Max(height, 2 * radius); return new Bounds(center, s); }
		}
	}

	public class CharacterController : Collider
	{
		public Vector3 center;
		public float radius = 0.5f, height = 2f;
		internal override Bounds LocalBox => new Bounds(center, new Vector3(2 * radius, Mathf.Max(height, 2 * radius), 2 * radius));
	}

	public class Rigidbody : Component
	{
		public float mass = 1f;
		public Vector3 velocity;
		internal bool useGravity = true;

		/// <summary>
		/// AddForce is internal in this stub, so game code cannot call it the way it calls Unity's
		/// public AddForce.
		/// </summary>
		internal void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			float dt = Time.fixedDeltaTime;
			switch (mode)
			{
				case ForceMode.Force: velocity += force * (dt / mass); break;
				case ForceMode.Acceleration: velocity += force * dt; break;
				case ForceMode.Impulse: velocity += force / mass; break;
				default: velocity += force; break;
			}
		}

		// Pushes away from the explosion, weaker linearly with distance, nothing outside the radius.
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0f, ForceMode mode = ForceMode.Force)
		{
			Vector3 body = transform.position;
			float dist = Vector3.Distance(body, explosionPosition);
			float falloff = explosionRadius > 0 ? 1f - dist / explosionRadius : 1f;
			if (falloff <= 0) return;
			Vector3 dir = (body - (explosionPosition - Vector3.up * upwardsModifier)).normalized;
			if (dir == Vector3.zero) dir = Vector3.up;
			AddForce(dir * (explosionForce * falloff), mode);
		}


		void FixedUpdate()
		{
			float dt = Time.fixedDeltaTime;
			if (useGravity) velocity += Physics.gravity * dt;
			Vector3 step = velocity * dt;
			if (step == Vector3.zero) return;
			Vector3 start = transform.position;
			// Only downward steps are tested against colliders, and the body stops on the first
			// box below it. Sideways and upward motion passes through everything, unlike Unity's
			// solver, which resolves collisions in every direction and also applies rotation.
			if (step.y < 0)
			{
				Collider own = GetComponent<Collider>();
				float foot = own != null ? start.y - own.bounds.min.y : 0;
				if (Physics.Cast(new Ray(start, Vector3.down), foot - step.y, Physics.DefaultRaycastLayers, c => c.attachedRigidbody == this || c.isTrigger, out RaycastHit hit))
				{
					step.y = -Mathf.Max(0, hit.distance - foot);
					velocity.y = 0;
				}
			}
			transform.position = start + step;
		}
	}

	public static class Physics
	{
		internal const int DefaultRaycastLayers = ~(1 << 2);
		internal const int AllLayers = -1;
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);

		static IEnumerable<Collider> All(int mask)
		{
			foreach (GameObject go in Host.AllGameObjects(false))
				if (go.activeInHierarchy && (mask & (1 << go.layer)) != 0)
					foreach (Collider c in go.GetComponents<Collider>())
						if (c.enabled) yield return c;
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
		{
			List<Collider> found = new List<Collider>();
			foreach (Collider c in All(layerMask))
				if (c.bounds.SqrDistance(position) <= radius * radius) found.Add(c);
			return found.ToArray();
		}

		// Nearest collider box the ray enters within maxDistance; boxes containing the origin are not hit (as in Unity).
		internal static bool Cast(Ray ray, float maxDistance, int layerMask, Func<Collider, bool> skip, out RaycastHit hit)
		{
			hit = default;
			bool found = false;
			foreach (Collider c in All(layerMask))
			{
				if (skip != null && skip(c)) continue;
				Bounds b = c.bounds;
				if (b.Contains(ray.origin) || !b.IntersectRay(ray, out float d) || d > maxDistance || (found && d >= hit.distance)) continue;
				Vector3 p = ray.GetPoint(d);
				hit = new RaycastHit { point = p, distance = d, collider = c, normal = FaceNormal(b, p) };
				found = true;
			}
			return found;
		}

		/// <summary>
		/// Normals are always a face axis of the world-space box, so for capsules or rotated shapes
		/// they differ from the surface normals Unity reports.
		/// </summary>
		static Vector3 FaceNormal(Bounds b, Vector3 p)
		{
			Vector3 q = p - b.center, e = b.extents, n = Vector3.zero;
			int axis = 0;
			float best = -1;
			for (int i = 0; i < 3; i++)
			{
				float r = e[i] > 0 ? Mathf.Abs(q[i]) / e[i] : 1;
				if (r > best) { best = r; axis = i; }
			}
			n[axis] = q[axis] >= 0 ? 1 : -1;
			return n;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
			=> Cast(new Ray(origin, direction), maxDistance, layerMask, null, out hitInfo);
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
			=> Cast(ray, maxDistance, layerMask, null, out hitInfo);
		public static bool Linecast(Vector3 start, Vector3 end, int layerMask = DefaultRaycastLayers)
			=> Cast(new Ray(start, end - start), Vector3.Distance(start, end), layerMask, null, out _);
	}
}
