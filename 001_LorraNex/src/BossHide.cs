/*
 * Runs a networked boss that wanders the navmesh, picks players to attack, switches between
 * visible and hidden phases and takes damage. Start sets up the hit-box colliders and schedules
 * SearchAI and RandomWander with InvokeRepeating. Those two methods, the phase timer and the
 * movement logic in Update all act only on the master client. UpdateAnim runs every frame on every
 * client: it turns State into animator parameters or legacy clips and forces the hidden parts
 * visible while the boss attacks or dies. Gun damage goes out as an RPC to all clients, and each
 * client lowers its own copy of Health.
 */
using System;
using System.Linq;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.AI;
using DG.Tweening;

public class BossHide : Photon.MonoBehaviour
{
    public List<Transform> PosSwitchTo;

    /// <summary>
    /// These ranges are passed to Random.Range(int,int), so the upper bound is exclusive; a range
    /// of 5 to 10 gives a phase of 5 to 9 seconds.
    /// </summary>
    public int MinTimeVisible, MaxTimeVisible, MinTimeInvisible, MaxTimeInvisible;
    /// <summary>
    /// Start sets each of these up as a trigger hit box that reports its body part to this boss.
    /// </summary>
    public Collider[] headHitBoxes, torsoHitBoxes, limbsHitBoxes;
    /// <summary>
    /// Every damage path lowers Health; Start copies its first value into MaxHealth.
    /// </summary>
    public float Health;
    public float MaxHealth;
    /// <summary>
    /// On the master, State drives the AI; on every client, UpdateAnim plays it. Its int value is
    /// also the animator "Anim" parameter.
    /// </summary>
    public zombieAI.eState State = zombieAI.eState.idle;
    /// <summary>
    /// When animator is assigned, UpdateAnim uses it; otherwise it plays clips on Anim by the
    /// clip-name fields below.
    /// </summary>
    public Animator animator;
    public Animation Anim;
    /// <summary>
    /// Optional: it is revealed together with the HiddenTimeControl entries, and its StartUpdate
    /// follows photonView ownership.
    /// </summary>
    public Timed HidenTime;
    public string IdleAnim, WalkAnim, AttackAnim, DieAnim, JumpAnim;
    private HiddenTimeControl HiddenListControl;
    public Transform target;
    /// <summary>
    /// Length of the current show/hide phase in seconds. TimeShowHide and TimeStart both start at
    /// zero, so the first master Update with Time.time above zero starts a phase.
    /// </summary>
    private int TimeShowHide;
    private float TimeStart;
    public bool isVisible;
    /// <summary>
    /// Repeat interval in seconds for SearchAI.
    /// </summary>
    public float TimeCheckAttack;
    /// <summary>
    /// Attack chance, compared against a roll from 0 to 100 inclusive.
    /// </summary>
    public float AttackRate;
    /// <summary>
    /// Repeat interval in seconds for RandomWander.
    /// </summary>
    public float TimeNewPath;
    /// <summary>
    /// Multiplied by Time.deltaTime to set how far each frame's Slerp turns toward the target.
    /// </summary>
    public float RotationSpeed;
    private Quaternion _lookRotation;
    private Vector3 _direction;

    /// <summary>
    /// ActiveSkill spawns this prefab at PosSkill's position.
    /// </summary>
    public GameObject SkillPrefab;
    public bool SkillInFloor;
    public Transform PosSkill;

    void Start()
    {
        HiddenListControl = GetComponent<HiddenTimeControl>();
        SetupBoxes(headHitBoxes, HitBoxZombie.BodyPart.Head);
        SetupBoxes(torsoHitBoxes, HitBoxZombie.BodyPart.Torso);
        SetupBoxes(limbsHitBoxes, HitBoxZombie.BodyPart.Limbs);
        MaxHealth = Health;
        // Agent must be assigned here, before the scheduled SearchAI (first run after 10 s) and
        // RandomWander (first run after 3 s) call it.
        Agent = GetComponent<NavMeshAgent>();
        // InvokeRepeating finds the method by its string name, so renaming SearchAI or
        // RandomWander breaks the schedule without an error.
        InvokeRepeating("SearchAI", 10, TimeCheckAttack);
        InvokeRepeating("RandomWander", 3, TimeNewPath);
    }
    /// <summary>
    /// Adds a HitBoxZombie that points back at this transform to every collider and tags it "Body".
    /// Running it twice would add a second component to each collider.
    /// </summary>
    void SetupBoxes(Collider[] tmpBoxes, HitBoxZombie.BodyPart bp)
    {
        for (int i = 0; i < tmpBoxes.Length; i++)
        {
            tmpBoxes[i].enabled = true;
            tmpBoxes[i].isTrigger = true;
            tmpBoxes[i].gameObject.AddComponent<HitBoxZombie>().AssignVariables(this.transform, bp); ;
            tmpBoxes[i].tag = "Body";
        }
    }

    /// <summary>
    /// Picks the length of the phase about to begin and then flips isVisible. Example: isVisible is
    /// false and the visible range is 5 to 10, so t is 5 to 9, isVisible becomes true, and every
    /// Hidden gets Show(true, t).
    /// </summary>
    void CheckShowHide()
    {
        int t = 0;
        if (!isVisible)
        {
            t = UnityEngine.Random.Range(MinTimeVisible, MaxTimeVisible);
        }
        else
        {
            t = UnityEngine.Random.Range(MinTimeInvisible, MaxTimeInvisible);
        }
        TimeShowHide = t;
        TimeStart = Time.time;
        isVisible = !isVisible;
        Debug.Log("isVisible " + isVisible);
        Debug.Log("TimeShowHide " + TimeShowHide);
        if (HiddenListControl)
        {
            foreach (var item in HiddenListControl.Hiddens)
            {
                item.Show(isVisible, TimeShowHide);
            }
        }
    }

    /// <summary>
    /// Master only. Picks a random "Player"-tagged object as the target on every call. It then
    /// enters attack2 when AttackRate is greater than the roll, so AttackRate 30 succeeds on 30 of
    /// the 101 possible rolls.
    /// </summary>
    void SearchAI()
    {
        if(!PhotonNetwork.isMasterClient)
        {
            return;
        }
        GameObject[] listPlayer = GameObject.FindGameObjectsWithTag("Player");
        if (listPlayer.Length > 0)
        {
            int rd = UnityEngine.Random.Range(0, listPlayer.Length);
            target = listPlayer[rd].transform;
            Debug.Log(listPlayer.Length + " target " + target.name);
            float r = UnityEngine.Random.Range(0, 101);
            if (AttackRate > r)
            {
                // Entering attack2 stops the agent. SkillFinish is the only shown code that moves
                // the boss out of attack2.
                if (State != zombieAI.eState.attack2)
                {
                    State = zombieAI.eState.attack2;
                    Agent.Stop();
                }
            }
        }
    }

    /// <summary>
    /// The id is only logged. Instantiate is local, so the spawned skill exists only on the client
    /// that calls this.
    /// </summary>
    void ActiveSkill(int id)
    {
        Debug.Log("active skill " + id);
        Instantiate(SkillPrefab, PosSkill.position, Quaternion.identity);
    }

    public NavMeshAgent Agent;
    private Vector3 newPos;
    /// <summary>
    /// Master only, and only from idle. Range(1,5) gives 1 to 4, so the wander radius is 10, 20, 30
    /// or 40. Resume is needed because SearchAI, Update and the death path stop the agent.
    /// </summary>
    void RandomWander()
    {
        if (!PhotonNetwork.isMasterClient)
        {
            return;
        }
        if (State == zombieAI.eState.idle)
        {
            int distance = UnityEngine.Random.Range(1, 5);
            distance *= 10;
            newPos = RandomNavSphere(transform.position, distance, -1);
            Agent.Resume();
            Agent.SetDestination(newPos);
            // Update sets State back to idle once the agent stops making forward progress, and the
            // next RandomWander call then picks another point.
            State = zombieAI.eState.run;
        }
    }

    /// <summary>
    /// Takes a random point inside a sphere of radius dist around origin and snaps it to the
    /// nearest navmesh point within dist. A layermask of -1 allows every area.
    /// </summary>
    public static Vector3 RandomNavSphere(Vector3 origin, float dist, int layermask)
    {
        Vector3 randDirection = UnityEngine.Random.insideUnitSphere * dist;
        randDirection += origin;
        NavMeshHit navHit;
        bool found = NavMesh.SamplePosition(randDirection, out navHit, dist, layermask);
        Debug.Log("exit path " + found);
        return navHit.position;
    }

    /// <summary>
    /// Animation runs first for every client, because the master-only return below would skip it
    /// otherwise.
    /// </summary>
    void Update()
    {
        UpdateAnim();
        // Only the owner of this photonView lets the Hidden timers advance. Other clients switch
        // them off every frame.
        if (photonView.isMine)
        {
            if (HidenTime)
            {
                HidenTime.StartUpdate = true;
            }
            if (HiddenListControl)
            {
                foreach (var item in HiddenListControl.Hiddens)
                {
                    item.StartUpdate = true;
                }
            }
        }
        else
        {
            if (HidenTime)
            {
                HidenTime.StartUpdate = false;
            }
            if (HiddenListControl)
            {
                foreach (var item in HiddenListControl.Hiddens)
                {
                    item.StartUpdate = false;
                }
            }
        }
        if (!PhotonNetwork.isMasterClient)
        {
            return;
        }
        if (State == zombieAI.eState.run)
        {
            // This is the part of the desired velocity along the facing direction. It drops near
            // zero on arrival or when there is no path, and the boss then becomes idle.
            float forwardSpeed = Vector3.Project(Agent.desiredVelocity, transform.forward).magnitude;
            if (forwardSpeed < 0.001f)
            {
                State = zombieAI.eState.idle;
                Agent.Stop();
            }
        }
        // When the current phase has run longer than TimeShowHide, the next phase starts.
        if (Time.time - TimeStart > TimeShowHide)
        {
            CheckShowHide();
        }
        // While in attack2 the boss turns toward its target each frame; with no target it keeps
        // its facing.
        if (State == zombieAI.eState.attack2)
        {
            if (target)
            {
                _direction = (target.position - transform.position).normalized;

                //create the rotation we need to be in to look at the target
                _lookRotation = Quaternion.LookRotation(_direction);

                //rotate us over time according to speed until we are in the required rotation
                transform.rotation = Quaternion.Slerp(transform.rotation, _lookRotation, Time.deltaTime * RotationSpeed);
            }
        }
    }

    /// <summary>
    /// Sets State back to idle so that RandomWander can start a new path and SearchAI can pick
    /// attack2 again.
    /// </summary>
    public void SkillFinish()
    {
        State = zombieAI.eState.idle;
        Debug.Log("End skill");
    }
    /// <summary>
    /// Maps State to visuals. The animator path sets the "Anim" int each frame. The legacy path
    /// rewinds and plays the state's clip only when that clip is not already playing.
    /// </summary>
    void UpdateAnim()
    {
        switch (State)
        {
            case zombieAI.eState.idle:
                if (animator)
                {
                    animator.speed = 1;
                    animator.SetInteger("Anim", (int)State);
                }
                else
                {
                    if (!Anim.IsPlaying(IdleAnim))
                    {
                        Anim.Rewind();
                        Anim[IdleAnim].speed = 1;
                        Anim.Play(IdleAnim);
                    }
                }
                break;
            case zombieAI.eState.run:
                if (animator)
                {
                    // Walk animation speed follows the agent's speed: an Agent.speed of 5 gives an
                    // animator.speed of 1.5.
                    animator.speed = Agent.speed * 0.3f;
                    animator.SetInteger("Anim", (int)State);
                }
                else
                {
                    if (!Anim.IsPlaying(WalkAnim))
                    {
                        Anim.Rewind();
                        Anim[WalkAnim].speed = 1;
                        Anim.Play(WalkAnim);
                    }
                }
                break;
            // HitBody drives only the animator; it has no legacy-clip branch.
            case zombieAI.eState.HitBody:
                animator.speed = 1;
                animator.SetInteger("Anim", (int)State);
                break;
            case zombieAI.eState.attack1:
                if (animator)
                {
                    animator.speed = 1;
                    animator.SetInteger("Anim", (int)State);
                    // Until the animator reaches a state tagged "Attack", the hidden parts are
                    // shown for 3 seconds again on every frame.
                    if (!animator.GetCurrentAnimatorStateInfo(0).IsTag("Attack"))
                    {
                        if (HidenTime)
                        {
                            HidenTime.Show(true, 3);
                        }
                        if (HiddenListControl)
                        {
                            foreach (var item in HiddenListControl.Hiddens)
                            {
                                item.Show(true, 3);
                            }
                        }
                    }
                }
                else
                {
                    if (Helper.CurAnimation(Anim) != AttackAnim)
                    {
                        Debug.Log("Show ");
                        if (HidenTime)
                        {
                            HidenTime.Show(true, 3);
                        }
                        if (HiddenListControl)
                        {
                            foreach (var item in HiddenListControl.Hiddens)
                            {
                                item.Show(true, 3);
                            }
                        }
                    }
                    if (!Anim.IsPlaying(AttackAnim))
                    {
                        Anim.Rewind();
                        Anim[AttackAnim].speed = 1;
                        Anim.Play(AttackAnim);
                    }
                }
                break;
            case zombieAI.eState.attack2:
                if (animator)
                {
                    // attack2 plays at double speed. It reveals for 5 seconds on the animator path
                    // and for 10 seconds on the legacy path.
                    animator.speed = 2;
                    animator.SetInteger("Anim", (int)State);
                    if (!animator.GetCurrentAnimatorStateInfo(0).IsTag("Attack"))
                    {
                        if (HidenTime)
                        {
                            HidenTime.Show(true, 5);
                        }
                        if (HiddenListControl)
                        {
                            foreach (var item in HiddenListControl.Hiddens)
                            {
                                item.Show(true, 5);
                            }
                        }
                    }
                }
                else
                {
                    if (Helper.CurAnimation(Anim) != AttackAnim)
                    {
                        Debug.Log("Show ");
                        if (HidenTime)
                        {
                            HidenTime.Show(true, 10);
                        }
                        if (HiddenListControl)
                        {
                            foreach (var item in HiddenListControl.Hiddens)
                            {
                                item.Show(true, 10);
                            }
                        }
                    }
                    if (!Anim.IsPlaying(AttackAnim))
                    {
                        Anim.Rewind();
                        Anim[AttackAnim].speed = 1;
                        Anim.Play(AttackAnim);
                    }
                }

                break;
            case zombieAI.eState.Die:

                // Clearing the target and the tag means tag-based player and body lookups stop
                // seeing the dying boss.
                target = null;
                gameObject.tag = "Untagged";
                if (animator)
                {
                    animator.speed = 1;
                    if (!animator.GetCurrentAnimatorStateInfo(0).IsTag("Die"))
                    {
                        animator.SetTrigger("death");
                        if (HidenTime)
                        {
                            HidenTime.Show(true, 3);
                        }
                        if (HiddenListControl)
                        {
                            foreach (var item in HiddenListControl.Hiddens)
                            {
                                item.Show(true, 3);
                            }
                        }
                        // Only the master stops the agent and schedules the network destroy 3
                        // seconds later.
                        if (PhotonNetwork.isMasterClient)
                        {
                            Agent.Stop();
                            StartCoroutine(DestroyCharacter(3));
                        }


                    }
                }
                else
                {
                    if (Helper.CurAnimation(Anim) != DieAnim)
                    {
                        Debug.Log("DieAnim ");
                        if (HidenTime)
                        {
                            HidenTime.Show(true, 3);
                        }
                        if (HiddenListControl)
                        {
                            foreach (var item in HiddenListControl.Hiddens)
                            {
                                item.Show(true, 3);
                            }
                        }
                        if (PhotonNetwork.isMasterClient)
                        {
                            StartCoroutine(DestroyCharacter(3));
                        }
                    }
                    if (!Anim.IsPlaying(DieAnim))
                    {
                        Anim.Rewind();
                        Anim[DieAnim].speed = 1;
                        Anim.Play(DieAnim);
                    }
                }
                break;

        }
    }

    /// <summary>
    /// PhotonNetwork.Destroy removes the object on all clients. The shown calls start this only on
    /// the master.
    /// </summary>
    IEnumerator DestroyCharacter(float _time)
    {
        yield return new WaitForSeconds(_time);
        PhotonNetwork.Destroy(gameObject);
    }
    /// <summary>
    /// A direct call, not an RPC, so Health changes only on the client that runs it. Kill credit
    /// goes only to the client whose player ID equals idPlayer, and only once: the State != Die
    /// check blocks a repeat. State becomes Die on any client where Health reaches zero.
    /// </summary>
    public void BombDmg(int idPlayer, int idamage = 101)
    {
        if (HidenTime)
        {
            HidenTime.Show(true, 3);
        }
        if (HiddenListControl)
        {
            foreach (var item in HiddenListControl.Hiddens)
            {
                item.Show(true, 3);
            }
        }
        Debug.Log("BombDmg");
        Health -= idamage;
        if (Health <= 0)
        {
            if (PhotonNetwork.player.ID == idPlayer && State != zombieAI.eState.Die)
            {
                GamePlayControler.Instance.CountKill += 1;
                if(GetComponent<CharacterController>())
                {
                    GetComponent<CharacterController>().enabled = false;
                }
                DataManager.Instance.NetworkObj.SendUpdateKill(0, 1, 0, 0);
                DataManager.Instance.User.Base.BossKill += 1;
            }
            State = zombieAI.eState.Die;
        }
    }
    /// <summary>
    /// Same flow as BombDmg with a fixed 30 damage, except that Health drops before the reveal.
    /// </summary>
    public void BombDmgLong(int idPlayer)
    {
        Debug.Log("BombDmg");
        Health -= 30;
        if (HidenTime)
        {
            HidenTime.Show(true, 3);
        }
        if (HiddenListControl)
        {
            foreach (var item in HiddenListControl.Hiddens)
            {
                item.Show(true, 3);
            }
        }
        if (Health <= 0)
        {
            if (PhotonNetwork.player.ID == idPlayer && State != zombieAI.eState.Die)
            {
                GamePlayControler.Instance.CountKill += 1;
                if (GetComponent<CharacterController>())
                {
                    GetComponent<CharacterController>().enabled = false;
                }
                DataManager.Instance.NetworkObj.SendUpdateKill(0, 1, 0, 0);
                DataManager.Instance.User.Base.BossKill += 1;
            }
            State = zombieAI.eState.Die;
        }
    }
    public void ApplyDamage(int[] value) // value bao gom :weaponID=value[0],bodyPart=value[1],trapWeapCloNumber=value[2],playerID=value[3]
    {
        SendDamage(value);
    }
    /// <summary>
    /// Only the client whose player ID matches value[3] broadcasts. The RPC goes to all clients,
    /// the sender included, so each copy of the boss takes the damage once.
    /// </summary>
    public void SendDamage(int[] value)
    {
        if (value[3] == PhotonNetwork.player.ID)
        {
            Debug.Log("toi ban");
            photonView.RPC("DamageRemoteClimber", PhotonTargets.All, value, PhotonNetwork.player.ID);
        }
    }

    /// <summary>
    /// Runs on every client. It rejects null or short arrays before indexing up to value[3].
    /// </summary>
    [PunRPC]
    public void DamageRemoteClimber(int[] value, int playerID)
    {
        if (value == null || value.Length < 4)
        {
            return;
        }
        // When value[3] is -1, value[0] is read as a weapon ID and replaced by its index in the
        // local player's totalWeapons. If no weapon matches, value[0] stays unchanged.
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
        // Each receiving client works out damage from its own local player's weapon list.
        int iDmg = GetDMG(value[0], value[1]);
        Health -= iDmg;
        if (HidenTime)
        {
            HidenTime.Show(true, 3);
        }
        if (HiddenListControl)
        {
            foreach (var item in HiddenListControl.Hiddens)
            {
                item.Show(true, 3);
            }
        }
        if (Health <= 0)
        {
            // The State check makes the kill bookkeeping run once, even when later hits keep
            // Health at or below zero.
            if (State != zombieAI.eState.Die)
            {
                if (GetComponent<CharacterController>())
                {
                    GetComponent<CharacterController>().enabled = false;
                }
                if (value[3] == PhotonNetwork.player.ID)
                {
                    GamePlayControler.Instance.CountKill += 1;
                    // Body part 0 is the head, so the kill also counts as a headshot.
                    if (value[1] == 0)
                    {
                        GamePlayControler.Instance.HeadShot += 1;
                        UIGamePlay.Instance.ShowHeadShot();
                    }
                    DataManager.Instance.NetworkObj.SendUpdateKill(0, 1, 0, 0);
                    DataManager.Instance.User.Base.BossKill += 1;
                }
            }
            State = zombieAI.eState.Die;
        }
    }
    /// <summary>
    /// A non-negative index looks up the local player's weapon, and an index past the list returns
    /// 0. Body part 0 is head, 1 is torso, and any other value uses limbs. Shotgun damage is
    /// integer-divided by 6: a headDamage of 100 gives 16. A negative index carries raw damage: -50
    /// gives 50.
    /// </summary>
    int GetDMG(int weaponIndex, int bodyPart) //tham so truyen vao theo weaponIndex, bodyPart
    {
        if (weaponIndex > -1)
        {
            PlayerWeapons tempPlayerWeapons = GamePlayControler.Instance.ourPlayer.GetComponent<PlayerNetwork>().playerWeapons;
            if (weaponIndex >= tempPlayerWeapons.totalWeapons.Count)
            {
                return 0;
            }
            int shotgunNumberOfPellets = tempPlayerWeapons.totalWeapons[weaponIndex].fireType == PlayerWeapons.FireType.Shotgun ? 6 : 1;

            if (bodyPart == 0 || bodyPart == 1)
            {
                if (bodyPart == 0)
                {
                    return tempPlayerWeapons.totalWeapons[weaponIndex].headDamage / shotgunNumberOfPellets;
                }
                else
                {
                    return tempPlayerWeapons.totalWeapons[weaponIndex].torsoDamage / shotgunNumberOfPellets;
                }
            }
            else
            {
                return tempPlayerWeapons.totalWeapons[weaponIndex].limbsDamage / shotgunNumberOfPellets;
            }
        }
        else
        {
            // int.MinValue has no positive counterpart in an int, so it maps to int.MaxValue.
            return weaponIndex == int.MinValue ? int.MaxValue : Mathf.Abs(weaponIndex);
        }
    }
}
