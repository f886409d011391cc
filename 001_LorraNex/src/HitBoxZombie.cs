/*
 * Turns a hit point into a direction code stored in values[2], then hands the array to the first
 * damage receiver found on the parent, checking BossHide, zombieAI, ClimberAI and cyborgShoot
 * before falling back to NPCAI.
 */
using UnityEngine;
using TacticalAI;

public class HitBoxZombie : MonoBehaviour {

	public enum BodyPart{Head, Torso, Limbs};
	public BodyPart bodyPart;
	
	private Vector3 localHitPos;

	public Transform parent;


	private void Start()
	{
	
	}

	public void Damage(int[] values, Vector3 hitPos)
	{
		localHitPos = parent.InverseTransformPoint(hitPos);



		// Inside the ±0.14 x band the sign of z picks 1 or 2; e.g. local (0.3, 0, -1) falls
		// outside and gives 4, while exactly ±0.14 leaves values[2] unchanged.
		if(localHitPos.x > -0.14f && localHitPos.x < 0.14f)
		{
			
			if(localHitPos.z > 0)
			{
				values[2] = 1;
			}
			else
			{
				values[2] = 2;
			}
		}
		else
		{
			if(localHitPos.x < -0.14f)
			{
				values[2] = 3;
			}
			if(localHitPos.x > 0.14f)
			{
				values[2] = 4;
			}

		}

		if(parent.GetComponent<BossHide>() != null)
			parent.GetComponent<BossHide>().ApplyDamage(values);
		else if(parent.GetComponent<zombieAI>() != null)
				parent.GetComponent<zombieAI>().ApplyDamage(values);
		else if(parent.GetComponent<ClimberAI>() != null)
			parent.GetComponent<ClimberAI>().ApplyDamage(values);
		else if(parent.GetComponent<cyborgShoot>() != null)
				parent.GetComponent<cyborgShoot>().ApplyDamage(values);
		else
			parent.GetComponent<NPCAI>().ApplyDamage(values);
	}


	public void AssignVariables(Transform _parent, BodyPart bp)
	{
		parent = _parent;
		bodyPart = bp;

	}
}
