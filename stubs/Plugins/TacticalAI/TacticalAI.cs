// Stand-in for the Tactical Shooter AI asset (not the vendor's): team data, health, and the idle behaviour of an AI agent.
// The game's own TacticalAI.NPCAI lives in the game, not here.
using UnityEngine;

namespace TacticalAI
{
	public class TargetScript : MonoBehaviour
	{
		public int myTeamID;
		public int[] alliedTeamsIDs = new int[0];
		public int[] enemyTeamsIDs = new int[0];
		Transform target;

		// The point others aim at: its own transform unless set.
		public Transform targetObjectTransform
		{
			get { return target != null ? target : transform; }
			set { target = value; }
		}
	}

	public class HealthScript : MonoBehaviour
	{
		public float health = 100f;
		internal float destroyDelay = 3f;   // the body stays this long after death
		internal bool IsDead { get { return health <= 0f; } }

		public void Damage1(float amount)
		{
			if (IsDead) return;
			health -= amount;
			if (health <= 0f)
			{
				health = 0f;
				Destroy(gameObject, destroyDelay);
			}
		}
	}

	public class BaseScript : MonoBehaviour
	{
		public enum IdleBehaviour { Stand, Wander }

		public IdleBehaviour myIdleBehaviour = IdleBehaviour.Stand;
		public float wanderRadius = 10f;
		internal float walkSpeed = 2f;
		Vector3 home, destination;

		void Start()
		{
			home = destination = transform.position;
		}

		// Wandering walks to random points around where the agent started; a dead agent stays put.
		void Update()
		{
			var health = GetComponent<HealthScript>();
			if (myIdleBehaviour != IdleBehaviour.Wander || (health && health.IsDead)) return;
			Vector3 toGo = destination - transform.position;
			float step = walkSpeed * Time.deltaTime;
			if (toGo.magnitude <= step)
			{
				transform.position = destination;
				Vector3 r = Random.insideUnitSphere * wanderRadius;
				destination = home + new Vector3(r.x, 0f, r.z);
			}
			else transform.position += toGo.normalized * step;
		}
	}
}
