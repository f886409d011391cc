// Stand-in for the Unity engine's navigation (not Unity): the nav mesh is walkable everywhere, agents walk straight to their destination.
using System;

namespace UnityEngine.AI
{
	public enum NavMeshPathStatus { PathComplete = 0, PathPartial = 1, PathInvalid = 2 }

	public struct NavMeshHit
	{
		public Vector3 position, normal;
		internal int mask;
		public bool hit;
	}

	public class NavMeshPath
	{
		public Vector3[] corners = new Vector3[0];
		public NavMeshPathStatus status = NavMeshPathStatus.PathInvalid;
	}

	public static class NavMesh
	{
		internal const int AllAreas = -1;
		// Every point lies on the (single, walkable) area 0.
		public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
		{
			// maxDistance is ignored, unlike Unity, which returns the nearest point on a baked nav
			// mesh within that distance, or false.
			bool ok = (areaMask & 1) != 0;
			hit = new NavMeshHit { position = ok ? sourcePosition : Vector3.zero, normal = Vector3.up, hit = ok, mask = ok ? 1 : 0 };
			return ok;
		}
		public static bool CalculatePath(Vector3 source, Vector3 target, int areaMask, NavMeshPath path)
		{
			bool ok = (areaMask & 1) != 0;
			path.corners = ok ? new[] { source, target } : new Vector3[0];
			path.status = ok ? NavMeshPathStatus.PathComplete : NavMeshPathStatus.PathInvalid;
			return ok;
		}
	}

	public class NavMeshAgent : Behaviour
	{
		Vector3 dest;
		public float speed = 3.5f, angularSpeed = 120f, stoppingDistance;
		internal bool updateRotation = true, updatePosition = true, isStopped;
		internal int areaMask = NavMesh.AllAreas;
		internal bool hasPath { get; private set; }
		public Vector3 velocity { get; set; }
		public Vector3 desiredVelocity
		{
			get
			{
				if (!hasPath || isStopped || !enabled) return Vector3.zero;
				Vector3 to = dest - transform.position;
				return to.magnitude <= Mathf.Max(stoppingDistance, 1e-3f) ? Vector3.zero : to.normalized * speed;
			}
		}

		/// <summary>
		/// Always returns true and has a path at once, unlike Unity, which computes the path over
		/// later frames.
		/// </summary>
		public bool SetDestination(Vector3 target) { dest = target; hasPath = true; return true; }
		public bool CalculatePath(Vector3 targetPosition, NavMeshPath path) => NavMesh.CalculatePath(transform.position, targetPosition, areaMask, path);
		[Obsolete("Set isStopped to true instead.")] public void Stop() { isStopped = true; velocity = Vector3.zero; }
		[Obsolete("Set isStopped to false instead.")] public void Resume() { isStopped = false; }

		void Update()
		{
			Vector3 v = desiredVelocity;
			velocity = v;
			if (v == Vector3.zero) return;
			Vector3 pos = transform.position;
			if (updatePosition) transform.position = Vector3.MoveTowards(pos, dest, Mathf.Min(speed * Time.deltaTime, Vector3.Distance(pos, dest) - stoppingDistance));
			Vector3 flat = new Vector3(v.x, 0, v.z);
			if (updateRotation && flat.sqrMagnitude > 1e-6f)
				transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(flat), angularSpeed * Time.deltaTime);
		}
	}
}
