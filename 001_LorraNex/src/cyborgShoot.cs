using UnityEngine;

/// <summary>
/// Shooting enemy: turns to the nearest living "Player" within range and shoots him every
/// fireRate seconds. Hit boxes (a SetupBone on the same object) call ApplyDamage, reckoned as for
/// zombieAI; at Health 0 it dies and is removed after 3 s.
/// </summary>
public class cyborgShoot : MonoBehaviour
{
	public float Health = 100;
	public int shotDamage = 5;
	public float range = 20f;
	public float fireRate = 1f;
	public Animator animator;

	float nextShot;

	void Update()
	{
		if (Health <= 0)
		{
			return;
		}
		Transform target = zombieAI.NearestPlayer(transform.position);
		if (target && Vector3.Distance(transform.position, target.position) <= range)
		{
			transform.LookAt(new Vector3(target.position.x, transform.position.y, target.position.z));
			if (Time.time >= nextShot)
			{
				nextShot = Time.time + fireRate;
				zombieAI.HitTarget(target, shotDamage);
			}
		}
	}

	public void ApplyDamage(int[] value)
	{
		if (Health <= 0)
		{
			return;
		}
		Health -= zombieAI.WeaponDamage(value);
		if (Health <= 0)
		{
			zombieAI.CountKill(value);
			gameObject.tag = "Untagged";
			if (animator)
			{
				animator.SetTrigger("death");
			}
			Destroy(gameObject, 3);
		}
	}

	/// <summary>
	/// A grenade's hit and its lasting blast, taken as zombieAI takes them.
	/// </summary>
	public void BombDmg(int idPlayer)
	{
		ApplyDamage(new int[] { -101, 1, 0, idPlayer });
	}

	public void BombDmgLong(int idPlayer)
	{
		ApplyDamage(new int[] { -30, 1, 0, idPlayer });
	}
}
