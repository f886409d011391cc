/*
 * Drives a civilian NPC that flees from zombies. It stays idle until a zombieAI collider comes
 * within 5 units, then picks a random NavMesh point around RandomPointCenter and runs there with
 * its NavMeshAgent. It goes back to idle on arrival or when stuck. Hitbox, weapon and bomb damage
 * lower Health; at zero the state becomes die, and the kill is credited to the local player when
 * the hit came from them. MissionSpawnManager reads Health to decide whether every protected NPC
 * is dead.
 */
using UnityEngine;
using System.Linq;
using UnityEngine.AI;

namespace TacticalAI
{
    public class NPCAI : MonoBehaviour
    {
        public Transform RandomPointCenter;
        /// <summary>
        /// Starts at 0 unless set in the Inspector, and MissionSpawnManager's protect check treats
        /// 0 as dead.
        /// </summary>
        public float Health = 0f;
        public GameObject Attacter;
        public Animator animator;
        public _stateNPC State;

        Vector3 PosFlee;
        public NavMeshAgent Agent;

        public Collider[] headHitBoxes;
        public Collider[] torsoHitBoxes;
        public Collider[] limbsHitBoxes;
        /// <summary>
        /// Used both as the radius of the random flee point and as the maximum distance for
        /// snapping that point to the NavMesh.
        /// </summary>
        public float RadiusFlee;

        /// <summary>
        /// Makes every listed collider an enabled trigger tagged "Body" with a HitBoxZombie that
        /// points back to this transform and its body part.
        /// </summary>
        void Start()
        {
            SetupBoxes(headHitBoxes, HitBoxZombie.BodyPart.Head);
            SetupBoxes(torsoHitBoxes, HitBoxZombie.BodyPart.Torso);
            SetupBoxes(limbsHitBoxes, HitBoxZombie.BodyPart.Limbs);
        }

        void SetupBoxes(Collider[] tmpBoxes, HitBoxZombie.BodyPart bp)
        {
            for (int i = 0; i < tmpBoxes.Length; i++)
            {
                tmpBoxes[i].enabled = true;
                tmpBoxes[i].isTrigger = true;
                tmpBoxes[i].gameObject.AddComponent<HitBoxZombie>().AssignVariables(transform, bp);
                tmpBoxes[i].tag = "Body";
            }
        }
        /// <summary>
        /// Picks a random point inside a sphere of radius dist around origin and returns the
        /// nearest NavMesh position within dist of it.
        /// </summary>
        public  Vector3 RandomNavSphere(Vector3 origin, float dist, int layermask)
        {
            Vector3 randDirection = Random.insideUnitSphere * dist;
            randDirection += origin;

            NavMeshHit navHit;

            NavMesh.SamplePosition(randDirection, out navHit, dist, layermask);
            NavMeshPath navPath = new NavMeshPath();

            Debug.Log("new target");
            bool pathFound = Agent.CalculatePath(navHit.position, navPath);
            Debug.Log("duong dan " + pathFound);
            return navHit.position;

        }
        /// <summary>
        /// Plain subtraction: it sets die at zero but credits no kill.
        /// </summary>
        public void Damage(int dmg)
        {
            Health -= dmg;

            if (Health <= 0)
            {
                State = _stateNPC.die;
            }
        }
        /// <summary>
        /// value[0] is a weapon index or ID, value[1] the body part (0 head, 1 torso, other limbs)
        /// and value[3] the shooter's Photon ID. When value[3] is -1, value[0] holds a weapon ID
        /// and is turned into its index in the local player's totalWeapons; with no match it stays
        /// unchanged. The kill, and a headshot on part 0, is counted once, while not already dead,
        /// and only for the local player.
        /// </summary>
        public void ApplyDamage(int[] value)
        {
            if (value[3] == -1)
            {
                for (int i = 0; i < GamePlayControler.Instance.ourPlayer.playerWeapons.totalWeapons.Count; i++)
                {
                    if (GamePlayControler.Instance.ourPlayer.playerWeapons.totalWeapons[i].ID == value[0])
                    {
                        value[0] = i;
                        break;
                    }
                }
            }

            int dmg = GetDMG(value[0], value[1]);

            Health -= dmg;

            if (Health <= 0)
            {
                if (State != _stateNPC.die)
                {
                    if (GetComponent<CharacterController>())
                    {
                        GetComponent<CharacterController>().enabled = false;
                    }
                    if (value[3] == PhotonNetwork.player.ID)
                    {
                        GamePlayControler.Instance.CountKill += 1;
                        if (value[1]==0)
                        {
                            GamePlayControler.Instance.HeadShot += 1;
                        }
                    }
                    
                }

                State = _stateNPC.die;
            }
        }
        /// <summary>
        /// Non-negative indexes read the weapon table, and shotgun damage is divided by 6 with
        /// integer division: headDamage 90 becomes 15 per hit. Negative indexes are melee, where
        /// the magnitude is the damage, so -25 deals 25.
        /// </summary>
        int GetDMG(int weaponIndex, int bodyPart)
        {
            if (weaponIndex > -1)
            {
                PlayerWeapons weapons = GamePlayControler.Instance.ourPlayer.GetComponent<PlayerNetwork>().playerWeapons;
                int splitDamage = weapons.totalWeapons[weaponIndex].fireType == PlayerWeapons.FireType.Shotgun ? 6 : 1;

                if (bodyPart == 0 || bodyPart == 1)
                {
                    if (bodyPart == 0) // Head
                    {
                        return weapons.totalWeapons[weaponIndex].headDamage / splitDamage;
                    }
                    else    // Torso
                    {
                        return weapons.totalWeapons[weaponIndex].torsoDamage / splitDamage;
                    }
                }
                else    // Limbs
                {
                    return weapons.totalWeapons[weaponIndex].limbsDamage / splitDamage;
                }
            }
            else    // Melee Attack
            {
                return Mathf.Abs(weaponIndex);
            }
        }
        /// <summary>
        /// Always deals 101. The kill is credited and the CharacterController disabled only when
        /// idPlayer is the local player and the NPC was not already dead.
        /// </summary>
        public void BombDmg(int idPlayer)
        {
            Debug.Log("BombDmg");
            Health -= 101;


            if (Health <= 0)
            {
                if (PhotonNetwork.player.ID == idPlayer)
                {
                    if (State != _stateNPC.die)
                    {
                        GamePlayControler.Instance.CountKill += 1;
                        if (GetComponent<CharacterController>())
                        {
                            GetComponent<CharacterController>().enabled = false;
                        }

                    }
                }
                State = _stateNPC.die;
            }
        }
        /// <summary>
        /// Same as BombDmg but deals 30 per call.
        /// </summary>
        public void BombDmgLong(int idPlayer)
        {
            Debug.Log("BombDmg");
            Health -= 30;


            if (Health <= 0)
            {
                if (PhotonNetwork.player.ID == idPlayer)
                {
                    if (State != _stateNPC.die)
                    {
                        GamePlayControler.Instance.CountKill += 1;
                        if (GetComponent<CharacterController>())
                        {
                            GetComponent<CharacterController>().enabled = false;
                        }

                    }
                }
                State = _stateNPC.die;
            }
        }
        /// <summary>
        /// Time the current run started; it gives the agent one second before the stuck check
        /// applies.
        /// </summary>
        float timeRun;
        void Update()
        {
            if (State == _stateNPC.idle)
            {
                // Any collider within 5 units that has a zombieAI component triggers a flee.
                var nearby = Physics.OverlapSphere(transform.position, 5);
                var zombies = nearby.Where(p => p.GetComponent<zombieAI>()).ToList();
                if (zombies.Count > 0)
                {
                    // A layer mask of -1 lets the NavMesh sample accept every area.
                    PosFlee = RandomNavSphere(RandomPointCenter.transform.position, RadiusFlee, -1);
                    timeRun = Time.time;
                    State = _stateNPC.run;
                    
                }

            }
            if (State == _stateNPC.run)
            {
                
             

                // Forward speed is the agent's desired velocity projected on its facing. Within
                // 0.5 units of PosFlee counts as arrived; near-zero speed after one second counts
                // as stuck, and both return to idle.
                var forwardSpeed = Vector3.Project(Agent.desiredVelocity, transform.forward).magnitude;
                if (Vector3.Distance(transform.position, PosFlee) > 0.5f)
                {
                    State = _stateNPC.run;
                }else
                {
                    State = _stateNPC.idle;
                }

                if (Time.time - timeRun > 1f && forwardSpeed < 0.001f)
                {
                    State = _stateNPC.idle;
                    Agent.Stop();
                    Debug.Log("idle");
                }
            }
           
            // Applies the state every frame; run issues SetDestination again each frame.
            switch (State)
            {
                case _stateNPC.idle:

                    animator.speed = 1;
                    // "Anim" takes the enum's numeric value: idle 0, run 1.
                    animator.SetInteger("Anim", (int)State);
                    break;
                case _stateNPC.run:

                    Agent.Resume();
                    Agent.SetDestination(PosFlee);
                    animator.speed = 1;
                    animator.SetInteger("Anim", (int)State);
                    break;
                case _stateNPC.die:
                    Agent.Stop();
                    gameObject.tag = "Untagged";
                    animator.speed = 1;
                    // The death trigger is set only until layer 0's current state carries the
                    // "Die" tag, so it does not fire again.
                    if (!animator.GetCurrentAnimatorStateInfo(0).IsTag("Die"))
                    {
                        animator.SetTrigger("death");
                    }
                    break;
                default:

                    break;
            }
        }
        /// <summary>
        /// Numeric values are idle 0, run 1, hit 2 and die 3, as sent to the animator's "Anim"
        /// integer.
        /// </summary>
        public enum _stateNPC
        {
            idle,
            run,
            hit,
            die

        }
    }
}
