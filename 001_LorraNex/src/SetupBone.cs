/*
 * At Start, makes every assigned collider an enabled trigger tagged "Body" and adds a HitBoxZombie
 * that records this transform and the collider's body part: head, torso or limbs.
 */
using UnityEngine;

public class SetupBone : MonoBehaviour
{
	public Collider[] headHitBoxes;
	public Collider[] torsoHitBoxes;
	public Collider[] limbsHitBoxes;
	
	bool HitLashBang = false;
	float TimeHitFLashBangBegin = 0;
	
	public float Health;
	public zombieAI.eState State;
	
	void Start ()
	{
		SetupBoxes(headHitBoxes, HitBoxZombie.BodyPart.Head);
		SetupBoxes(torsoHitBoxes, HitBoxZombie.BodyPart.Torso);
		SetupBoxes(limbsHitBoxes, HitBoxZombie.BodyPart.Limbs);
	}
	
	void SetupBoxes (Collider[] tmpBoxes, HitBoxZombie.BodyPart bp)
	{
		for (int i = 0; i < tmpBoxes.Length; i++) {
			tmpBoxes[i].enabled = true;
			tmpBoxes[i].isTrigger = true;
			tmpBoxes[i].gameObject.AddComponent<HitBoxZombie>().AssignVariables(transform, bp);
			tmpBoxes[i].tag = "Body";
		}
	}
}
