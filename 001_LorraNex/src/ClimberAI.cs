/*
 * A networked crawling enemy that walks over surfaces, regularly picks a random player and leaps
 * at them along an arc, dealing damage where it lands. Only the master client moves it and runs
 * the repeating TakeAction and Attack schedules, while every other client just plays animations
 * from State. Hits enter through ApplyDamage and SendDamage and then reach all clients as the
 * DamageRemoteClimber RPC, where each client subtracts health locally and only the shooter's
 * client counts the kill. State is shared by movement, damage and UpdateAnim. Once it becomes Die,
 * the master destroys the object over the network after three seconds.
 */
using UnityEngine;
using System.Collections;

public class ClimberAI : Photon.MonoBehaviour
{
    public float raycastRangeDetection = 1.0f; //the range of the raycast used for detection
    public float speed = 1.0f; //The speed of which to move
    public float changeDirRate = 1.0f; //The rate of which to change the direction
    public float attackChance = 50.0f; //The chance to start attacking

    public bool accurateJump; //Whether or not the jump should be accurate and follow if the target moves or if it should be inaccurate and just go to where the target was when the jump started.
    public Transform target; //The target to attack
    public Transform posHead;
    public float attackRate = 1.0f; //The rate in which to start an attack with the targeted player
    public float attackRange = 100.0f; //The range in which to check for the player when attacking
    public float attackSkillRange = 10.0f; //The range in which to check for the player when attacking
    public float damageRange = 5.0f; //The range in which to deal damage when jumping on the player
    public float hopHeight = 30f; //How high to jump up when attacking
    public LayerMask blockingLayers; //The layers for which the spider will turn around on to not hit them. (Doesn't always work due to this being a raycast)
    public LayerMask walkingLayers; //The layers to which the spider will track and walk on. 
    public float jumpTime = 2.0f; //The timer for which to do the hop action

    /// <summary>
    /// Shared output of every raycast in Update and Hop; each cast overwrites it, so its normal is
    /// read straight after the cast that filled it.
    /// </summary>
    private RaycastHit hit;
    [HideInInspector]
    public bool floor;
    [HideInInspector]
    public bool wall;
    [HideInInspector]
    public bool hopping;
    [HideInInspector]
    public bool wandering = true;
    /// <summary>
    /// True during the two-second window that TakeAction opens, while Update adds random yaw.
    /// </summary>
    private bool lerpRot;
    private float randRot;
    private float randRotSpeed;
    private float randTurnRate;
    /// <summary>
    /// Jump progress from 0 to just past 1, advanced by Hop and read by the landing check in
    /// Update.
    /// </summary>
    private float timer;

    /// <summary>
    /// Refreshed only while target is set, so after the target is cleared it keeps the last
    /// measured distance.
    /// </summary>
    private float dist; //The distance to the target (if there is one)
    public Collider[] headHitBoxes;
    public Collider[] torsoHitBoxes;
    public Collider[] limbsHitBoxes;

    private bool HitLashBang = false;
    private float TimeHitFLashBangBegin;

    public float Health;
    public float MaxHealth;
    public zombieAI.eState State;
    public Animator animator;
    public Animation Anim;

    public Timed HidenTime;

    public string IdleAnim;
    public string WalkAnim;
    public string AttackAnim;
    public string DieAnim;
    public string JumpAnim;

    public GameObject EffectSkilPrefab;
    public Transform SkillPos;
    private bool SkillActive = false;
    /// <summary>
    /// Optional component whose Hiddens list gets the same Show and StartUpdate calls as HidenTime.
    /// </summary>
    HiddenTimeControl HiddenListControl;
    private void Awake()
    {
        

        // Clamped so the InvokeRepeating schedules in Start always get a positive interval; 0 or
        // -2 becomes 0.1 seconds.
        if (changeDirRate <= 0)
        {
            changeDirRate = 0.1f;
        }
        if (attackRate <= 0)
        {
            attackRate = 0.1f;
        }
        HiddenListControl = GetComponent<HiddenTimeControl>();
    }

    // Use this for initialization
    void Start()
    {

        

        //InvokeRepeating is a way to schedule a function to repeat
        InvokeRepeating("TakeAction", 0.0f, changeDirRate);
        // These run on every client but return at once unless this is the master client. Attack
        // first fires after one attackRate and then every attackRate; TakeAction fires at once and
        // then every changeDirRate.
        InvokeRepeating("Attack", attackRate, attackRate);
        SetupBoxes(headHitBoxes, HitBoxZombie.BodyPart.Head);
        SetupBoxes(torsoHitBoxes, HitBoxZombie.BodyPart.Torso);
        SetupBoxes(limbsHitBoxes, HitBoxZombie.BodyPart.Limbs);
        // Captures the inspector health as the maximum, so it relies on Start running before any
        // damage arrives.
        MaxHealth = Health;

    }

    /// <summary>
    /// Turns each collider into a trigger, tags it "Body" and adds a HitBoxZombie that knows this
    /// transform and the body part. An empty array does nothing, and a second call would add a
    /// second HitBoxZombie to each collider.
    /// </summary>
    private void SetupBoxes(Collider[] tmpBoxes, HitBoxZombie.BodyPart bp)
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
    /// Picks a random object tagged "Player" on every Attack tick, so the target can switch between
    /// attacks. Random.Range with ints excludes the upper bound, so with 3 players the index is 0
    /// to 2. With no players the previous target stays.
    /// </summary>
    private void SearchAI()
    {
        GameObject[] gos = GameObject.FindGameObjectsWithTag("Player");
        if (gos.Length > 0)
        {
            int index = Random.Range(0, gos.Length);
            target = gos[index].transform;
            Debug.Log(gos.Length + " target " + target.name);
        }
    }

    /// <summary>
    /// Records that a flash-bang hit and the time it happened.
    /// </summary>
    public void DngHitFlashBang()
    {
        HitLashBang = true;
        TimeHitFLashBangBegin = Time.time;
    }

    /// <summary>
    /// Applies idamage, 101 by default, and shows the timed objects. Every client that calls this
    /// sets State to Die once health reaches zero, but only the client whose player ID equals
    /// idPlayer counts the kill. The State != Die test keeps that client from counting it twice.
    /// </summary>
    public void BombDmg(int idPlayer, int idamage = 101)
    {
        if (HidenTime)
        {
            HidenTime.Show(true, 3);
        }
        if (HiddenListControl)
        {
            foreach (Timed time in HiddenListControl.Hiddens)
            {
                time.Show(true, 3);
            }
        }
        Debug.Log("BombDmg");
        Health -= idamage;

        if (Health <= 0)
        {
            if (PhotonNetwork.player.ID == idPlayer)
            {
                if (State != zombieAI.eState.Die)
                {
                    GamePlayControler.Instance.CountKill++;
                    if (GetComponent<CharacterController>())
                    {
                        GetComponent<CharacterController>().enabled = false;
                    }
                    DataManager.Instance.NetworkObj.SendUpdateKill(0, 1, 0, 0);
                    DataManager.Instance.User.Base.BossKill++;
                }
            }
            State = zombieAI.eState.Die;
        }
    }

    /// <summary>
    /// Same flow as BombDmg, but with a fixed 30 damage per call; 100 health needs four calls.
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
            foreach (Timed time in HiddenListControl.Hiddens)
            {
                time.Show(true, 3);
            }
        }
        if (Health <= 0)
        {
            if (PhotonNetwork.player.ID == idPlayer)
            {
                if (State != zombieAI.eState.Die)
                {
                    GamePlayControler.Instance.CountKill++;
                    if (GetComponent<CharacterController>())
                    {
                        GetComponent<CharacterController>().enabled = false;
                    }
                    DataManager.Instance.NetworkObj.SendUpdateKill(0, 1, 0, 0);
                    DataManager.Instance.User.Base.BossKill++;
                }
            }
            State = zombieAI.eState.Die;
        }
    }

    /// <summary>
    /// value[3] carries the shooter's player ID, so only the shooter's own client broadcasts.
    /// PhotonTargets.All also runs the RPC on the sender, so the shooter takes the same damage path
    /// as everyone else.
    /// </summary>
    public void SendDamage(int[] value)
    {
        if (value[3] == PhotonNetwork.player.ID)
        {
            Debug.Log("toi ban");
            photonView.RPC("DamageRemoteClimber", PhotonTargets.All, value,PhotonNetwork.player.ID);
        }
    }

    /// <summary>
    /// Entry point for hit boxes and weapons; it only forwards to SendDamage.
    /// </summary>
    public void ApplyDamage(int [] value)
    {
        SendDamage(value);
    }

    [PunRPC]
    public void DamageRemoteClimber(int[] value , int playerID)
    {
        // value[0] is a weapon value, value[1] a body part (0 head, 1 torso, anything else limbs)
        // and value[3] a player ID. Shorter arrays are ignored because index 3 is read.
        if (value == null || value.Length < 4)
        {
            return;
        }
        // When value[3] is -1, value[0] is treated as a weapon ID and replaced by its index in
        // this client's own weapon list. If no ID matches, it is left as given.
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
        // Damage is computed from the weapon list of the receiving client's local player, using
        // the index in value[0].
        int damage = GetDMG(value[0], value[1]);
        Health -= damage;
        if (HidenTime)
        {
            HidenTime.Show(true, 3);
        }
        if (HiddenListControl)
        {
            foreach (Timed time in HiddenListControl.Hiddens)
            {
                time.Show(true, 3);
            }
        }

        // Both thresholds are checked in turn, so at 150 health the chance ends at 80. A lower
        // chance means fewer jumps, because Attack needs a roll of 0 to 100 to be at or below it.
        if (Health < 1000)
        {
            attackChance = 60;
        }
        if (Health < 200)
        {
            attackChance = 80;
        }
        // Unlike BombDmg, this disables the CharacterController on every client. The kill and the
        // headshot, when value[1] is 0, are counted only on the shooter's client.
        if (Health <= 0)
        {
            if (State != zombieAI.eState.Die)
            {
                if (GetComponent<CharacterController>())
                {
                    GetComponent<CharacterController>().enabled = false;
                }
                if (value[3] == PhotonNetwork.player.ID)
                {
                    GamePlayControler.Instance.CountKill++;
                    if (value[1] == 0)
                    {
                        GamePlayControler.Instance.HeadShot++;
                        UIGamePlay.Instance.ShowHeadShot();
                    }
                    DataManager.Instance.NetworkObj.SendUpdateKill(0, 1, 0, 0);
                    DataManager.Instance.User.Base.BossKill++;
                }
            }
            State = zombieAI.eState.Die;
        }
    }

    /// <summary>
    /// A negative weaponIndex is raw damage: -25 gives 25. Otherwise the damage for the body part
    /// is read from the weapon, and an index past the end of the list gives 0.
    /// </summary>
    private int GetDMG(int weaponIndex, int bodyPart)
    {

        if (weaponIndex > -1)
        {
            PlayerWeapons _playerWeapons = GamePlayControler.Instance.ourPlayer.GetComponent<PlayerNetwork>().playerWeapons;
            if (weaponIndex >= _playerWeapons.totalWeapons.Count)
            {
                return 0;
            }
            // Shotgun damage is split over 6 pellets with integer division: a headDamage of 90
            // gives 15 per pellet, and 5 gives 0.
            int perBullet = (_playerWeapons.totalWeapons[weaponIndex].fireType == PlayerWeapons.FireType.Shotgun) ? 6 : 1;
            if (bodyPart == 0 || bodyPart == 1)
            {

                if (bodyPart == 0)
                {
                    return _playerWeapons.totalWeapons[weaponIndex].headDamage / perBullet;
                }
                else
                {
                    return _playerWeapons.totalWeapons[weaponIndex].torsoDamage / perBullet;
                }


            }
            else
            {
                return _playerWeapons.totalWeapons[weaponIndex].limbsDamage / perBullet;
            }
        }
        else
        {
            return Mathf.Abs(weaponIndex);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Each frame, the timed objects update only on the client that owns this photon view.
        if (photonView.isMine)
        {
            if (HidenTime)
            {
                HidenTime.StartUpdate = true;
            }
            if (HiddenListControl)
            {
                foreach (Timed time in HiddenListControl.Hiddens)
                {
                    time.StartUpdate = true;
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
                foreach (Timed time in HiddenListControl.Hiddens)
                {
                    time.StartUpdate = false;
                }
            }
        }
        // Everything past this point, movement and AI alike, runs only on the master client; the
        // others only play the animation for State.
        if (!PhotonNetwork.isMasterClient)
        {
            UpdateAnim();
            return;
        }

        //Checking if the target exists

        if (target != null)
        {
            dist = Vector3.Distance(transform.position, target.position);
        }
        // Anything that falls below y -20 is put back at y 10, keeping x and z.
        if (transform.position.y < -20)
        {
            transform.position = new Vector3(transform.position.x, 10, transform.position.z);
        }

        // An active skill pauses all walking until SkillFinish clears it.
        if (wandering && !hopping && State != zombieAI.eState.Die)
        {
            if (!SkillActive)
            {
                transform.Translate(0, 0, speed * Time.deltaTime, Space.Self);
                // While walking, this overwrites idle or attack states every frame.
                State = zombieAI.eState.run;
                //If there is a surface below
                if (Physics.Raycast(transform.position, -transform.up, out hit, raycastRangeDetection, walkingLayers) && !wall)
                {
                    floor = true;
                    //Rotate to match the surface
                    transform.rotation = Quaternion.Lerp(transform.rotation,
                                              Quaternion.FromToRotation(transform.up, hit.normal) * transform.rotation,
                                              speed * 30 * Time.deltaTime);
                }
                else
                {
                    floor = false;
                }
                //If there is a surface in front
                if (Physics.Raycast(transform.position, transform.forward, out hit, raycastRangeDetection, walkingLayers))
                {
                    wall = true;
                    //Rotate to match the surface in front
                    transform.rotation = Quaternion.Lerp(transform.rotation,
                                              Quaternion.FromToRotation(transform.up, hit.normal) * transform.rotation,
                                              speed * 30 * Time.deltaTime);
                }
                else
                {
                    wall = false;
                }
                //Move around on a predetermined axis for if no surface is found
                if (!floor && !wall)
                {
                    transform.Rotate(new Vector3(speed * 40 * Time.deltaTime, 0, 0));
                    transform.Translate(0, -speed * Time.deltaTime, 0);
                }
                // don't touhg the wall
                if (Physics.Raycast(transform.position, transform.forward, out hit, raycastRangeDetection, blockingLayers))
                {
                    transform.Translate(0, 0, -1 * Time.deltaTime);
                    transform.localEulerAngles += new Vector3(0, -90, 0);
                }
                //Move down if no floor is found
                if (!floor)
                {
                    transform.Translate(0, -speed / 2 * Time.deltaTime, 0);
                }
                //Randomization part
                if (lerpRot)
                {
                    // randRotSpeed is an int from -100 to 99, so the random drift turns up to
                    // about 100 degrees per second.
                    transform.Rotate(0, randRotSpeed * Time.deltaTime, 0);
                }
            }

        }
        // timer passes 1 on the last step of Hop, before hopping is cleared, so this landing check
        // gets that frame to snap to a surface.
        if (hopping && timer > 1)
        {
            if (Physics.Raycast(transform.position, -transform.up, out hit, raycastRangeDetection, walkingLayers))
            {
                // Stops Hop and every other coroutine on this component. Setting timer to exactly
                // 1 makes the timer > 1 test fail afterwards, so this landing runs once.
                StopAllCoroutines();
                timer = 1;
                hopping = false;
                wandering = true;
                //Rotate to match the surface
                transform.rotation = Quaternion.Lerp(transform.rotation,
                                            Quaternion.FromToRotation(transform.up, hit.normal) * transform.rotation,
                                            speed * 30 * Time.deltaTime);
            }
            else if (Physics.Raycast(transform.position, transform.forward, out hit, raycastRangeDetection, walkingLayers))
            {
                StopAllCoroutines();
                timer = 1;
                hopping = false;
                wandering = true;
                //Rotate to match the surface
                transform.rotation = Quaternion.Lerp(transform.rotation,
                                            Quaternion.FromToRotation(transform.up, hit.normal) * transform.rotation,
                                            speed * 30 * Time.deltaTime);
            }
        }

        // While not walking, whether jumping or after a jump, it sinks at half speed along its own
        // down.
        if (!wandering)
        {
            transform.Translate(0, -speed / 2 * Time.deltaTime, 0);
        }


        // After a jump that found no surface, it falls faster and probes downward until it lands
        // and walking resumes.
        if (!wandering && !wall && !floor && !hopping)
        {
            transform.Translate(0, -speed * Time.deltaTime, 0);
            if (Physics.Raycast(transform.position, -transform.up, out hit, raycastRangeDetection, walkingLayers))
            {
                floor = true;
                wandering = true;
            }

        }
        UpdateAnim();

    }

    /// <summary>
    /// With an Animator, the State enum value goes into the integer "Anim". Without one, the legacy
    /// Animation restarts the named clip only when that clip is not already playing.
    /// </summary>
    private void UpdateAnim()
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
                    animator.speed = 1;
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
            case zombieAI.eState.HitBody:
                animator.speed = 1;
                animator.SetInteger("Anim", (int)State);
                break;

            case zombieAI.eState.attack1:
                if (animator)
                {
                    animator.speed = 1;
                    animator.SetInteger("Anim", (int)State);
                    // The timed objects are shown every frame until the Animator reaches a state
                    // tagged "Attack".
                    if (!animator.GetCurrentAnimatorStateInfo(0).IsTag("Attack"))
                    {
                        if (HidenTime)
                        {
                            HidenTime.Show(true, 3);
                        }
                        if (HiddenListControl)
                        {
                            foreach (Timed time in HiddenListControl.Hiddens)
                            {
                                time.Show(true, 3);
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
                            foreach (Timed time in HiddenListControl.Hiddens)
                            {
                                time.Show(true, 3);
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
                    animator.speed = 1;
                    animator.SetInteger("Anim", (int)State);
                    if (!animator.GetCurrentAnimatorStateInfo(0).IsTag("Attack"))
                    {
                        if (HidenTime)
                        {
                            // The skill attack shows the timed objects with 10 instead of 3.
                            HidenTime.Show(true, 10);
                        }
                        if (HiddenListControl)
                        {
                            foreach (Timed time in HiddenListControl.Hiddens)
                            {
                                time.Show(true, 10);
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
                            foreach (Timed time in HiddenListControl.Hiddens)
                            {
                                time.Show(true, 10);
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
                // The target is cleared and the object untagged, so Attack and Hop stop using the
                // target and the object no longer carries its tag.
                target = null;
                gameObject.tag = "Untagged";
                if (animator)
                {
                    animator.speed = 1;
                    // The "death" trigger is set on each frame until the Animator reaches a
                    // Die-tagged state. Only the master schedules the destroy.
                    if (!animator.GetCurrentAnimatorStateInfo(0).IsTag("Die"))
                    {                      
                        animator.SetTrigger("death");
                        if (PhotonNetwork.isMasterClient)
                        {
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
                            foreach (Timed time in HiddenListControl.Hiddens)
                            {
                                time.Show(true, 3);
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
    /// Waits _time seconds, then removes the object on all clients through PhotonNetwork.Destroy.
    /// </summary>
    IEnumerator DestroyCharacter(float _time)
    {        
        yield return new WaitForSeconds(_time);
        PhotonNetwork.Destroy(gameObject);
    }

    /// <summary>
    /// Picks a new random yaw speed each call. A new two-second window opens only when none is
    /// running, so a call during a window just changes the speed for the rest of it.
    /// </summary>
    void TakeAction()
    {
        if(! PhotonNetwork.isMasterClient)
        {
            return;
        }
        randRotSpeed = Random.Range(-100, 100);
        randTurnRate = Random.Range(1, 6);
        if (!lerpRot)
        {
            lerpRot = true;
            StartCoroutine(TimerRot());
        }
    }
    IEnumerator TimerRot()
    {
        yield return new WaitForSeconds(2);
        lerpRot = false;
    }

    /// <summary>
    /// Clears SkillActive so that walking and jump attacks resume; the State idle set here holds
    /// only until Update sets run again.
    /// </summary>
    public void SkillFinish()
    {
        State = zombieAI.eState.idle;
        SkillActive = false;
        Debug.Log("End skill");
    }
    /// <summary>
    /// The skill fires when there is a target, this is not mid-jump, nothing on walkingLayers lies
    /// between them, and the target is within attackSkillRange. chance is a float from 0 to 3, so
    /// chance &lt; 5 holds every time. The target must carry a TacticalAI.TargetScript, whose
    /// transform is read here.
    /// </summary>
    private void CheckActiveSkill()
    {
        if (!hopping && SkillPos!=null && target != null)
        {
            float chance = Random.Range(0, 3);
            Vector3 diff = target.GetComponent<TacticalAI.TargetScript>().targetObjectTransform.position - posHead.position;
            Ray mRay = new Ray(transform.position, diff);
            RaycastHit mHit;
            bool isHit = Physics.Raycast(mRay, out mHit);
            if (isHit)
            {
                Debug.Log("see " + mHit.collider.gameObject.name);
            }
            if (!Physics.Linecast(transform.position,target.position, walkingLayers) && chance < 5 && dist <= attackSkillRange && !SkillActive)
            {
                        Debug.Log("spider  attack kill");
                        transform.LookAt(target.position);
                        SkillActive = true;
                        State = zombieAI.eState.attack2;
                        Vector3 pos = Vector3.zero;
                        // This array is passed to the spawned prefab as Photon instantiation data.
                        // PhotonNetwork.Instantiate finds the prefab by name, so EffectSkilPrefab
                        // must be loadable by that name.
                        object[] value = new object[5] { 0, PhotonNetwork.playerName, pos, target.name,50};
                        PhotonNetwork.Instantiate(EffectSkilPrefab.name, SkillPos.transform.position,
                              EffectSkilPrefab.transform.rotation,0, value);
                    
            }
        }
        
    }

    /// <summary>
    /// Order matters here: a fresh target is chosen, the skill gets first try, and only without an
    /// active skill is a jump rolled.
    /// </summary>
    void Attack()
    {
        if (!PhotonNetwork.isMasterClient)
        {
            return;
        }
        if (State != zombieAI.eState.Die)
        {
            SearchAI();
        }
        CheckActiveSkill();
        if (SkillActive)
        {
            return;
        }
        else if (target != null && State != zombieAI.eState.Die)
        {

            //Check if the target is close enough and the chance is made
            float chance = Random.Range(0, 101);
            Vector3 diff = target.GetComponent<TacticalAI.TargetScript>().targetObjectTransform.position - posHead.position;
            Ray mRay = new Ray(transform.position, diff);
            RaycastHit mHit;
            bool isHit = Physics.Raycast(mRay, out mHit);
            if (isHit)
            {
                Debug.Log("see " + mHit.collider.gameObject.name);
            }
            if (!Physics.Linecast(transform.position, target.position, walkingLayers) && chance <= attackChance && dist <= attackRange)
            {
                Debug.Log("spider can attack jump");
                // The flags are cleared so that after the jump the fall and landing logic in
                // Update takes over.
                wandering = false;
                floor = false;
                wall = false;
                transform.LookAt(target.position);
                DoHop(jumpTime);

            }

        }
    }

    /// <summary>
    /// Needs target to be set, because its current position becomes the jump destination.
    /// </summary>
    public void DoHop(float time)
    {
        StartCoroutine(Hop(target.position, time));
    }

    /// <summary>
    /// Moves linearly from the start to dest over time seconds and adds sin(pi*timer)*hopHeight of
    /// lift. With jumpTime 2 and hopHeight 30, the body peaks 30 units up after one second and
    /// lands at dest after two.
    /// </summary>
    IEnumerator Hop(Vector3 dest, float time)
    {
        // A jump already in progress or a dead body ends the new coroutine at once.
        if (hopping || State == zombieAI.eState.Die)
        {
            yield break;
        }
        hopping = true;
        Vector3 startPos = transform.localPosition;
        timer = 0;
        Debug.Log("hop");
        while (timer <= 1)
        {
            //Checks if you would like the jump to be accurate or not
            if (accurateJump == true && target != null)
            {
                dest = target.position;
            }

            //The sin function makes a nice parabolla curve. 
            //The hopHeight is the height of the hop and the timer is the value for it to go up and down based on a sin wave. 	
            float height = Mathf.Sin(Mathf.PI * timer) * hopHeight;

            //The Lerp is the lenth of the hop, it moves linearly along the full jumpTime with the last parameter and goes from point A to B with the two first parameters.
            //The Vector3.up is a shorthand of writing Vector3(0,1,0), It represents the height of the object above ground while still allowing it to follow a parabolla curve.
            transform.localPosition = Vector3.Lerp(startPos, dest, timer) + Vector3.up * height;

            //To ensure a full reach of the shaping the timer is incremented with the current rate of time.
            timer += Time.deltaTime / time;
            //After it has done the leap and part of the wandering damage might be dealt.
            if (timer > 1)
            {
                Debug.Log("jump end");
                // An accurate jump always tests for damage. An inaccurate one also needs the last
                // distance measured in Update to be within damageRange. Either way, the live
                // distance must be within damageRange before 20 damage is dealt to each damage
                // component the target has.
                if (accurateJump == true || accurateJump == false && dist <= damageRange)
                {
                    if (target != null && Vector3.Distance(transform.position, target.position) <= damageRange)
                    {
                        if (target.GetComponent<PlayerNetwork>())
                        {
                            target.GetComponent<PlayerNetwork>().DealDmgZombie(20, -1);
                        }
                        if (target.GetComponent<TacticalAI.HealthScript>())
                        {
                            //TacticalAI/AISquad part 
                            target.GetComponent<TacticalAI.HealthScript>().Damage1(20.0f);
                        }
                    }
                }
            }
            yield return null;
        }
        // Reached only when the loop ends by itself; a landing in Update stops this coroutine
        // first and clears hopping there instead.
        hopping = false;
    }



    /// <summary>
    /// Draws the downward and forward walkable probes, each raycastRangeDetection long, when the
    /// object is selected in the editor.
    /// </summary>
    void OnDrawGizmosSelected()
    {
        //Just for the editor to see the raycasts
        Gizmos.color = Color.red;
        Vector3 direction = -transform.up * raycastRangeDetection;
        Gizmos.DrawRay(transform.position, direction);
        Gizmos.color = Color.red;
        Vector3 forward = transform.forward * raycastRangeDetection;
        Gizmos.DrawRay(transform.position, forward);
    }
}
