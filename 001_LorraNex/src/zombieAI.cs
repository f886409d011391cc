using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// Zombie enemy. With AIType MoveToTarget it chases the nearest "Player" with its NavMeshAgent;
/// with Wander it roams around and chases a player who comes within sightRange. In attackRange it
/// hits the player every attackRate seconds. Hit boxes (a SetupBone on the same object) call
/// ApplyDamage; at Health 0 it dies and is removed after 3 s. (int)State is the Animator's "Anim".
/// </summary>
public class zombieAI : MonoBehaviour
{
	public enum eState { idle, run, HitBody, attack1, attack2, Die, Spawn }

	public float Health = 100;
	public enumAIType AIType;
	public eState State = eState.idle;
	public Animator animator;
	public int attackDamage = 10;
	public float attackRange = 2f;
	public float attackRate = 1.5f;
	public float sightRange = 15f;
	public float wanderRadius = 10f;
	public float spawnTime = 2f;

	NavMeshAgent Agent;
	Vector3 wanderPos;
	bool wanderSet;
	float nextAttack;
	float spawnEnd;

	void Start()
	{
		Agent = GetComponent<NavMeshAgent>();
		spawnEnd = Time.time + spawnTime;
	}

	void Update()
	{
		if (State == eState.Die)
		{
			return;
		}
		if (State == eState.Spawn && Time.time < spawnEnd)
		{
			UpdateAnim();
			return;
		}

		Transform target = NearestPlayer(transform.position);
		float dist = target ? Vector3.Distance(transform.position, target.position) : float.MaxValue;
		if (target && (AIType == enumAIType.MoveToTarget || dist <= sightRange))
		{
			if (dist <= attackRange)
			{
				MoveTo(transform.position, false);
				transform.LookAt(new Vector3(target.position.x, transform.position.y, target.position.z));
				State = eState.attack1;
				if (Time.time >= nextAttack)
				{
					nextAttack = Time.time + attackRate;
					HitTarget(target, attackDamage);
				}
			}
			else
			{
				MoveTo(target.position, true);
				State = eState.run;
			}
		}
		else if (AIType == enumAIType.Wander)
		{
			if (!wanderSet || Vector3.Distance(transform.position, wanderPos) < 1f)
			{
				wanderPos = BossHide.RandomNavSphere(transform.position, wanderRadius, -1);
				wanderSet = true;
			}
			MoveTo(wanderPos, true);
			State = eState.run;
		}
		else
		{
			MoveTo(transform.position, false);
			State = eState.idle;
		}
		UpdateAnim();
	}

	void MoveTo(Vector3 pos, bool go)
	{
		if (!Agent)
		{
			return;
		}
		if (go)
		{
			Agent.Resume();
			Agent.SetDestination(pos);
		}
		else
		{
			Agent.Stop();
		}
	}

	void UpdateAnim()
	{
		if (animator)
		{
			animator.speed = 1;
			animator.SetInteger("Anim", (int)State);
		}
	}

	public void ApplyDamage(int[] value)
	{
		Health -= WeaponDamage(value);
		if (Health <= 0)
		{
			if (State != eState.Die)
			{
				CountKill(value);
				State = eState.Die;
				MoveTo(transform.position, false);
				if (GetComponent<CharacterController>())
				{
					GetComponent<CharacterController>().enabled = false;
				}
				gameObject.tag = "Untagged";
				if (animator)
				{
					animator.SetTrigger("death");
				}
				Destroy(gameObject, 3);
			}
		}
	}

	/// <summary>
	/// A grenade's hit (101) and its lasting blast (30), dealt as a melee hit of that size so the
	/// kill counts for idPlayer, as the other enemies take them.
	/// </summary>
	public void BombDmg(int idPlayer)
	{
		ApplyDamage(new int[] { -101, 1, 0, idPlayer });
	}

	public void BombDmgLong(int idPlayer)
	{
		ApplyDamage(new int[] { -30, 1, 0, idPlayer });
	}

	/// <summary>
	/// The "Player"-tagged object nearest to pos, or null.
	/// </summary>
	internal static Transform NearestPlayer(Vector3 pos)
	{
		Transform nearest = null;
		foreach (GameObject go in GameObject.FindGameObjectsWithTag("Player"))
		{
			PlayerNetwork player = go.GetComponent<PlayerNetwork>();
			if (player && player.playerKilled)
			{
				continue;
			}
			if (!nearest || Vector3.Distance(pos, go.transform.position) < Vector3.Distance(pos, nearest.position))
			{
				nearest = go.transform;
			}
		}
		return nearest;
	}

	/// <summary>
	/// Deals melee damage to a player, or to a TacticalAI agent, as ClimberAI does.
	/// </summary>
	internal static void HitTarget(Transform target, int damage)
	{
		if (target.GetComponent<PlayerNetwork>())
		{
			target.GetComponent<PlayerNetwork>().DealDmgZombie(damage, -1);
		}
		if (target.GetComponent<TacticalAI.HealthScript>())
		{
			target.GetComponent<TacticalAI.HealthScript>().Damage1(damage);
		}
	}

	/// <summary>
	/// A hit's damage, as the other enemies reckon it: value[0] is the index in the local
	/// player's totalWeapons (or, when value[3] is -1, the weapon's ID), value[1] the body part
	/// (0 head, 1 torso, else limbs); a shotgun's damage is split over 6 pellets. A negative
	/// value[0] is a melee hit of that size.
	/// </summary>
	internal static int WeaponDamage(int[] value)
	{
		PlayerWeapons weapons = GamePlayControler.Instance.ourPlayer.GetComponent<PlayerNetwork>().playerWeapons;
		if (value[3] == -1)
		{
			for (int i = 0; i < weapons.totalWeapons.Count; i++)
			{
				if (weapons.totalWeapons[i].ID == value[0])
				{
					value[0] = i;
					break;
				}
			}
		}
		int weaponIndex = value[0];
		if (weaponIndex > -1)
		{
			if (weaponIndex >= weapons.totalWeapons.Count)
			{
				return 0;
			}
			PlayerWeapons.WeaponSet weapon = weapons.totalWeapons[weaponIndex];
			int pellets = weapon.fireType == PlayerWeapons.FireType.Shotgun ? 6 : 1;
			if (value[1] == 0)
			{
				return weapon.headDamage / pellets;
			}
			if (value[1] == 1)
			{
				return weapon.torsoDamage / pellets;
			}
			return weapon.limbsDamage / pellets;
		}
		return Mathf.Abs(weaponIndex);
	}

	/// <summary>
	/// Counts the kill (and a head shot) for the local player when the hit was his.
	/// </summary>
	internal static void CountKill(int[] value)
	{
		if (value[3] == PhotonNetwork.player.ID)
		{
			GamePlayControler.Instance.CountKill += 1;
			if (value[1] == 0)
			{
				GamePlayControler.Instance.HeadShot += 1;
				UIGamePlay.Instance.ShowHeadShot();
			}
		}
	}
}
