/*
 * Runs one mission scene. Each frame Update refreshes the round label, prunes destroyed or dead
 * mobs from its lists, spawns the next wave once no counted mob remains, and releases timed spawns
 * from the first wave as their delays pass. It also checks the loss conditions: player killed
 * without respawn, all allies dead, or all protected NPCs dead. When every wave has spawned and
 * both mob lists are empty, SetEndGame(true) scores stars and gold in CheckStar, then ShowComplete
 * saves progress; losses go to ShowDefeat instead. Progress and rewards are written into the
 * GamePlayControler.Instance and DataManager.Instance singletons, and the EndGame flag lets each
 * ending fire only once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;

public class MissionSpawnManager : MonoBehaviour
{
    public int IDMission;
    public int HealthMission = 100;
    /// <summary>
    /// Wave-spawned mobs that count toward progress; Update drops destroyed entries and zombieAI
    /// mobs whose Health is at or below zero.
    /// </summary>
    public List<GameObject> ListMobs = new List<GameObject>();
	/// <summary>
	/// Mobs from timed wave-0 entries; they are kept out of ListMobs so they never hold back the
	/// next wave, but they must all die before the mission completes.
	/// </summary>
	public List<GameObject> ListMobsTime = new List<GameObject>();
	/// <summary>
	/// NPCs to protect; every entry must carry NPCAI, and the mission is lost once none has Health
	/// above zero.
	/// </summary>
	public List<GameObject> ListProtect;
    public List<Wave> ListWave;
    /// <summary>
    /// Read only when SupportAlly is set: the mission is lost when no entry is on team 1 with
    /// health above zero.
    /// </summary>
    public List<GameObject> ListAlly;

    /// <summary>
    /// Index of the next wave to spawn, which is also the round number shown; it equals
    /// ListWave.Count once every wave has spawned.
    /// </summary>
    int CurWave = 0;
    /// <summary>
    /// Set first thing in SetEndGame; every ending path checks it so completion or defeat is
    /// triggered once.
    /// </summary>
    bool EndGame = false;
    public CompletePopup Completed;
    /// <summary>
    /// MinuteStar and SecondStar form the time limit for the time star, compared as minutes and
    /// then seconds in CheckStar.
    /// </summary>
    public int MinuteStar;
    public int SecondStar;
    /// <summary>
    /// Zero or less disables the kill star; RequireHeadShot works the same way for the headshot
    /// star.
    /// </summary>
    public int RequireKillStar;

    public int RequireHeadShot;

    public bool SpawnAnimMob;
    public bool SupportAlly;
    public static MissionSpawnManager Instance;
    /// <summary>
    /// Read only in boss mode: value 1 grants 10 Chest1 and opens the spin reward.
    /// </summary>
    public int TypeReward = 1;
    public int GunMission;
    [Serializable]
    public class Wave
    {
        public int WaveID;
        public List<RoleSpawn> ListSpawn;
    }
    [Serializable]
    public class RoleSpawn
    {
        public GameObject RolePrefab;
        public Transform PosSpawn;
        /// <summary>
        /// Zero spawns the entry with its wave; a positive value is read only in wave 0 and means
        /// seconds after Start.
        /// </summary>
        public float timeSpawn;
    }
   
    /// <summary>
    /// Time.time at Start; timed spawns compare their delay against the time elapsed since this
    /// moment.
    /// </summary>
    float TimeStart;
    void Start()
    {
        Instance = this;
        TimeStart = Time.time;

        // Passing false unloads the bundle's data but keeps assets already loaded from it alive.
        DataManager.Instance.AssetBunldeCached.Unload(false);
    }
    /// <summary>
    /// Closes the room to new joiners, waits two seconds, then either runs the boss-mode payout and
    /// exits, or shows the completion popup and saves unlock, stars and kill counts locally and to
    /// the server.
    /// </summary>
    System.Collections.IEnumerator ShowComplete()
    {
        PhotonNetwork.room.IsOpen = false;
        yield return new WaitForSeconds(2f);
        // The integer Range excludes its maximum, so adRoll is 1 or 2 and the ad shows about half
        // the time.
        int adRoll = UnityEngine.Random.Range(1,3);
        if (adRoll == 2)
        {
            UnityAdsMrg.Instance.ShowAds();
        }

        GamePlayControler.Instance.EndGane = true;
        // Boss mode shows only BossCompleted and adds this match's kills to a per-screen tally;
        // the mission unlock and star saving below are skipped.
        if (IsBossMode)
        {

            BossCompleted.SetActive(true);
            if(DataManager.Instance.ScreenState == DataManager.eScreenState.BossKill)
            {
                int killBoss = 0;
                // PlayerPrefs keys are prefixed with the nickname, so tallies are kept per account
                // on this device.
                if (PlayerPrefs.HasKey(DataManager.Instance.User.Base.NickName + "KillBoss"))
                {
                    killBoss = PlayerPrefs.GetInt(DataManager.Instance.User.Base.NickName + "KillBoss");

                }
                killBoss += GamePlayControler.Instance.CountKill;
                PlayerPrefs.SetInt(DataManager.Instance.User.Base.NickName + "KillBoss", killBoss);
            }
            if (DataManager.Instance.ScreenState == DataManager.eScreenState.PVE)
            {
                int killPVE = 0;
                if (PlayerPrefs.HasKey(DataManager.Instance.User.Base.NickName + "KillPVE"))
                {
                    killPVE = PlayerPrefs.GetInt(DataManager.Instance.User.Base.NickName + "KillPVE");

                }
                killPVE += GamePlayControler.Instance.CountKill;
                PlayerPrefs.SetInt(DataManager.Instance.User.Base.NickName + "KillPVE", killPVE);
            }

            if (TypeReward == 1)
            {
                DataManager.Instance.OpenSpinReward = true;
                int countReward = 10;
                DataManager.Instance.User.Base.Chest1 += countReward;
                DataManager.Instance.NetworkObj.SendUpdateRewardSpin(1, countReward);
            }

            yield break;
        }
        Completed.gameObject.SetActive(true);
       

        // Only a first clear of the newest mission raises MissionUnlock and the UnlockMission
        // tally; replaying mission 2 with MissionUnlock already 5 changes neither.
        if (DataManager.Instance.User.Base.MissionUnlock < IDMission + 1)
        {
            DataManager.Instance.User.Base.MissionUnlock = IDMission + 1;
            int unlockMission = 0;
            if (PlayerPrefs.HasKey(DataManager.Instance.User.Base.NickName + "UnlockMission"))
            {
                unlockMission = PlayerPrefs.GetInt(DataManager.Instance.User.Base.NickName + "UnlockMission");

            }
            unlockMission ++;
            PlayerPrefs.SetInt(DataManager.Instance.User.Base.NickName + "UnlockMission", unlockMission);

        }
        var mission = DataManager.Instance.ListMission.Where(p => p.IDMission == IDMission).FirstOrDefault();
        // Star was computed by CheckStar, which SetEndGame calls before starting this coroutine.
        mission.Star = GamePlayControler.Instance.Star;
        int questZombie = 0;
        if (PlayerPrefs.HasKey(DataManager.Instance.User.Base.NickName + "KillZombie"))
        {
            questZombie = PlayerPrefs.GetInt(DataManager.Instance.User.Base.NickName + "KillZombie");
        }
        questZombie += GamePlayControler.Instance.CountKill;
        PlayerPrefs.SetInt(DataManager.Instance.User.Base.NickName + "KillZombie", questZombie);

        Debug.Log("star " + mission.Star);
        DataManager.Instance.NetworkObj.SendUpdateMission(IDMission, GamePlayControler.Instance.Star, GamePlayControler.Instance.CountKill,0,0,0);
        yield return null;
    }
    /// <summary>
    /// Shows an ad on every fourth defeat: the stored counter goes 0, 1, 2, 3, and at 3 the ad
    /// plays and the counter resets to 0.
    /// </summary>
    System.Collections.IEnumerator ShowDefeat()
    {
        yield return new WaitForSeconds(2f);
        int icountMatch = PlayerPrefs.GetInt("CountMatch", 0);
        if (icountMatch >=3)
        {
            UnityAdsMrg.Instance.ShowAds();
            PlayerPrefs.SetInt("CountMatch", 0);
        }
        else
        {
            icountMatch++;
            PlayerPrefs.SetInt("CountMatch", icountMatch);
        }

        GamePlayControler.Instance.EndGane = true;
        GamePlayControler.Instance.DefeatGO.SetActive(true);
        yield return null;
    }
    /// <summary>
    /// Scores the run from wall-clock time since GamePlayControler's TimeStart. One base star, plus
    /// one each for beating the time limit, the kill target and the headshot target, capped at 3.
    /// Example: MinuteStar 3 and SecondStar 30 give the time star at 3:10 but not at 3:45. It also
    /// awards gold.
    /// </summary>
    void CheckStar()
    {
        TimeSpan timeTaken = System.DateTime.Now - GamePlayControler.Instance.TimeStart;
        Completed.minutes = timeTaken.Minutes;
        Completed.seconds = timeTaken.Seconds;
        Debug.Log(string.Format("time {0}:{1}", Completed.minutes, Completed.seconds));
        Completed.textTimeScore.text = string.Format("{0:D2}:{1:D2}", Completed.minutes, Completed.seconds);
        GamePlayControler.Instance.Star = 1;
        if (Completed.minutes < MinuteStar)
        {
            GamePlayControler.Instance.Star += 1;
        }
        else if (Completed.minutes == MinuteStar)
        {
            if (Completed.seconds < SecondStar)
            {
                GamePlayControler.Instance.Star += 1;
            }
        }
        if (RequireKillStar > 0)
        {
            if (GamePlayControler.Instance.CountKill >= RequireKillStar)
            {
                GamePlayControler.Instance.Star += 1;
            }
        }
        if (RequireHeadShot > 0)
        {
            if (GamePlayControler.Instance.HeadShot >= RequireHeadShot)
            {
                GamePlayControler.Instance.Star += 1;
            }
        }
        // All three bonuses can reach 4, so the total is clamped to 3.
        if (GamePlayControler.Instance.Star > 3)
        {
            GamePlayControler.Instance.Star = 3;
        }

        // set gold
        GamePlayControler.Instance.GoldReward = IDMission * 10 + GamePlayControler.Instance.HeadShot *2;
        // GoldReward above is IDMission times 10 plus 2 per headshot; mission 5 with 3 headshots
        // gives 50 + 6 = 56, sent to the server and added locally.
        DataManager.Instance.NetworkObj.SendGoldGems(GamePlayControler.Instance.GoldReward, 0);
        DataManager.Instance.User.Base.Gold += GamePlayControler.Instance.GoldReward;

    }
    /// <summary>
    /// EndGame is set before anything else so Update's guarded calls cannot start a second ending.
    /// On a loss caused by the player's death, the intro camera is placed 2 units above the player
    /// camera and aimed at the body before the kill animation plays.
    /// </summary>
    void SetEndGame(bool _completed)
    {
        EndGame = true;
        if (_completed)
        {
            CheckStar();
            StartCoroutine(ShowComplete());
        }
        else
        {
            if (GamePlayControler.Instance.ourPlayer.playerKilled)
            {
                GamePlayControler.Instance.cameraIntro.SetActive(true);
                GamePlayControler.Instance.cameraIntro.transform.position = new Vector3(GamePlayControler.Instance.ourPlayer.cameraMouseLook.gameObject.transform.position.x,
                    GamePlayControler.Instance.ourPlayer.cameraMouseLook.gameObject.transform.position.y + 2,
                    GamePlayControler.Instance.ourPlayer.cameraMouseLook.gameObject.transform.position.z);

                GamePlayControler.Instance.cameraIntro.transform.LookAt(GamePlayControler.Instance.ourPlayer.transform);
                GamePlayControler.Instance.ourPlayer.firstPersonView.SetActive(false);
                GamePlayControler.Instance.ourPlayer.Counter.SetActive(true);
                GamePlayControler.Instance.ourPlayer.soldierAnimation.PlayKillAnimation();

            }
            StartCoroutine(ShowDefeat());
        }
    }
    /// <summary>
    /// True only when wave 0 has no timed entries left and every timed mob is gone. Timed entries
    /// are removed from ListSpawn as they spawn, so a pending delay blocks completion.
    /// </summary>
    bool MobsTimeDieAll() {
        int timedSpawns = 0;
        if (ListWave.Count > 0)
        {
            foreach (var RoleSpawn in ListWave[0].ListSpawn)
            {
                if (RoleSpawn.timeSpawn > 0)
                {
                    timedSpawns++;
                }
            }
        }
        if (timedSpawns == 0 && ListMobsTime.Count <= 0)
        {
            return true;
        }
        return false;
    }
    public    bool RespawnMode;
    [HideInInspector]
    public bool WaitForRespawn;
    public bool EnemyWander;
    public bool IsBossMode;
    public GameObject BossCompleted;
    /// <summary>
    /// Free respawn, used when the countdown runs out.
    /// </summary>
    void RespawnPlayer()
    {
       
        StartCoroutine(GamePlayControler.Instance.StartSpawn());
    }
    /// <summary>
    /// Called by name from the respawn dialog. It costs 2 gems, deducted locally and sent to the
    /// server as -2; with fewer gems it shows a message and the countdown keeps running.
    /// </summary>
    void RespawnPlayerNow()
    {
        if (DataManager.Instance.User.Base.Gems >=2)
        {
            DataManager.Instance.User.Base.Gems -= 2;
            DataManager.Instance.NetworkObj.SendGoldGems(0,-2);
            

        }else
        {
            ResoureManager.Instance.ShowMsgTextFLy("Out of gems", UIGamePlay.Instance.ParentUIControl.transform, -1);
            return;

        }

        StartCoroutine(GamePlayControler.Instance.StartSpawn());
    }
    public bool HideWeaponControl;
    /// <summary>
    /// Time.time deadline for the automatic respawn.
    /// </summary>
    float startWaitRespawn;
    /// <summary>
    /// Each death lengthens the wait by 10 s: the first death waits 10 s, the second 20 s.
    /// </summary>
    int countDie = 0;
    /// <summary>
    /// Makes the countdown expiry call RespawnPlayer only once per death.
    /// </summary>
    bool Respawned = false;
    /// <summary>
    /// The completion check runs first and returns early, so nothing spawns or ends in defeat after
    /// victory. Pruning happens after that check, so mobs removed this frame count toward
    /// completion on the next frame.
    /// </summary>
    void Update()
    {

        // Mission 4 keeps the player's tag at "Untagged" every frame.
        if (IDMission ==4)
        {
            if (GamePlayControler.Instance.ourPlayerGO)
            {
                GamePlayControler.Instance.ourPlayerGO.tag = "Untagged";
            }
        }
        if (ListWave.Count <= 0)
        {
            // Missions with no waves always show round 1/1.
            UIGamePlay.Instance.WaveText.text = string.Format("Round {0}/{1}", 1, 1);
        }
        else
            UIGamePlay.Instance.WaveText.text = string.Format("Round {0}/{1}", CurWave, ListWave.Count);

        // With no waves, CurWave 0 already meets the count, so the mission completes once both mob
        // lists are empty.
        if (ListMobs.Count <= 0 && MobsTimeDieAll() && CurWave >= ListWave.Count)
        {
            if (!EndGame)
            {
                SetEndGame(true);
            }
            return;
        }
        // Destroyed Unity objects compare equal to null, so this drops mobs that were destroyed.
        ListMobs.RemoveAll(r => r == null);
        ListAlly.RemoveAll(r => r == null);
        ListMobsTime.RemoveAll(r => r == null);
        if (ListMobs.Count > 0)
        {
            var PlayersAI = ListMobs.Where(p=>p.GetComponent<TacticalAI.BaseScript>()!=null).ToList();

            if (PlayersAI.Count>0)
            {
                List<GameObject> AllyAI = PlayersAI.Where(p => p.GetComponent<TacticalAI.TargetScript>().myTeamID == 2).ToList();

                var EnemyAliveCount = AllyAI.Where(p=>p.GetComponent<TacticalAI.HealthScript>().health >0).ToList().Count();
            }
            // The ally loss check is evaluated only while ListMobs has entries.
            if (SupportAlly)
            {
                var AllyAliveCount = ListAlly.Where(p => p.GetComponent<TacticalAI.TargetScript>().myTeamID == 1 && p.GetComponent<TacticalAI.HealthScript>().health > 0).ToList();
                Debug.Log("ally alive " + ListAlly.Count);
                if (AllyAliveCount.Count <= 0)
                {
                    if (!EndGame)
                    {
                        Debug.Log("ally die , endgame");
                        SetEndGame(false);
                    }

                }


            }

        }
      
        // Without RespawnMode, death ends the match; with it, the first frame after a death opens
        // the paid-respawn dialog and starts the countdown.
        if (GamePlayControler.Instance.ourPlayer && GamePlayControler.Instance.ourPlayer.playerKilled)
        {
            if (!RespawnMode)
            {
                if (!EndGame)
                {
                    SetEndGame(false);
                }

            }
            else
            {
                // Runs once while WaitForRespawn is false: it counts the death, sets the deadline
                // and moves the intro camera to the player's view.
                if (!WaitForRespawn)
                {
                    Respawned = false;
                    WaitForRespawn = true;
                    countDie++;
                    
                    Debug.Log("Shown respawn " + countDie);
                    UIGamePlay.Instance.Dialog.Show("You want to respawn now ?", true, false, "2", "",this.gameObject, "RespawnPlayerNow");
                    // Example: a second death at Time.time 100 gives a deadline of 120.
                    startWaitRespawn = Time.time + 10 * countDie;

                    GamePlayControler.Instance.cameraIntro.SetActive(true);
                    GamePlayControler.Instance.cameraIntro.transform.position=GamePlayControler.Instance.ourPlayer.cameraMouseLook.gameObject.transform.position;
                   
                }
                if (WaitForRespawn)
                {
                    // While time remains, the dialog title shows the seconds left instead of its
                    // question.
                    if (startWaitRespawn - Time.time > 0)
                    {
                        UIGamePlay.Instance.Dialog.Tittle.text = string.Format("Respawn time: {0:00}s ", startWaitRespawn - Time.time);
                    }
                    else
                    {
                        if (!Respawned)
                        {
                            Respawned = true;
                            UIGamePlay.Instance.Dialog.Close();
                            RespawnPlayer();
                        }

                    }
                }

            }
        }
        
        // Counts zombieAI mobs, falling back to TacticalAI mobs only when there are none; the next
        // wave spawns only when this count is zero.
        int CountZombie = 0;
        if (ListMobs.Count > 0)
        {
            CountZombie = ListMobs.Where(p => p.GetComponent<zombieAI>() != null).ToList().Count();
            if (CountZombie == 0)
            {
                CountZombie = ListMobs.Where(p => p.GetComponent<TacticalAI.BaseScript>() != null).ToList().Count();

            }
        }

        if (CountZombie <= 0 )
        {
            // Spawns every zero-delay entry of the current wave, then advances CurWave; a wave
            // with no such entries still advances.
            if ( ListWave.Count > 0 && CurWave < ListWave.Count)
            {
                
                foreach (var RoleSpawn in ListWave[CurWave].ListSpawn)
                {
                    if (RoleSpawn.timeSpawn == 0)
                    {
                        var mhMob = Instantiate(RoleSpawn.RolePrefab, RoleSpawn.PosSpawn.transform.position, RoleSpawn.PosSpawn.transform.rotation);
                        if (mhMob.GetComponent<zombieAI>())
                        {
                            mhMob.GetComponent<zombieAI>().AIType = enumAIType.MoveToTarget;
                            if (SpawnAnimMob)
                                mhMob.GetComponent<zombieAI>().State = zombieAI.eState.Spawn;
                        } 
                        // EnemyWander overrides the MoveToTarget set just above.
                        if (EnemyWander)
                        {
                            if (mhMob.GetComponent<zombieAI>())
                            {
                                mhMob.GetComponent<zombieAI>().AIType = enumAIType.Wander;

                            }
                            if (mhMob.GetComponent<TacticalAI.BaseScript>())
                            {
                                mhMob.GetComponent<TacticalAI.BaseScript>().myIdleBehaviour = TacticalAI.BaseScript.IdleBehaviour.Wander ;
                                
                            }

                        }
                        // TacticalAI mobs join team 2, allied with teams 0 and 2 and hostile to
                        // team 1, the team the ally check looks for.
                        if (mhMob.GetComponent<TacticalAI.BaseScript>())
                        {
                            mhMob.GetComponent<TacticalAI.TargetScript>().myTeamID = 2;
                            mhMob.GetComponent<TacticalAI.TargetScript>().alliedTeamsIDs = new int[2] { 0, 2 };
                            mhMob.GetComponent<TacticalAI.TargetScript>().enemyTeamsIDs = new int[1] { 1 };
                            Debug.Log("init team " + mhMob.GetComponent<TacticalAI.TargetScript>().enemyTeamsIDs.Length);

                        }
                        ListMobs.Add(mhMob);
                    }

                }
                CurWave++;
            }
        }
       
        // Timed entries are read only from wave 0 and at most one spawns per frame. The break is
        // required because the entry is removed from the list being iterated, and continuing the
        // foreach would throw.
        if (ListWave.Count > 0)
        {
            foreach (var RoleSpawn in ListWave[0].ListSpawn)
            {
                if (RoleSpawn.timeSpawn > 0)
                {
                    if (Time.time - TimeStart >= RoleSpawn.timeSpawn)
                    {
                        var mhMob = Instantiate(RoleSpawn.RolePrefab, RoleSpawn.PosSpawn.transform.position, RoleSpawn.PosSpawn.transform.rotation);
                        if (mhMob.GetComponent<zombieAI>())
                        {
                            mhMob.GetComponent<zombieAI>().AIType = enumAIType.MoveToTarget;
                            if(SpawnAnimMob)
                                mhMob.GetComponent<zombieAI>().State = zombieAI.eState.Spawn;
                        }
                        ListMobsTime.Add(mhMob);
                        ListWave[0].ListSpawn.Remove(RoleSpawn);
                        break;
                    }
                }
            }
        }

        // Dead zombies leave the list as soon as Health hits zero, before they are destroyed;
        // TacticalAI mobs leave only once destroyed, through the null pruning.
        if (ListMobs.Count >0)
        {
            List<GameObject> listMobRemove;
            listMobRemove = ListMobs.Where(p => p.GetComponent<zombieAI>() != null).ToList();
            foreach (var item in listMobRemove)
            {

                if (item.GetComponent<zombieAI>().Health <= 0)
                {
                    ListMobs.Remove(item);
                }
            }
        }
        if (ListMobsTime.Count > 0)
        {
            List<GameObject> listMobRemove;
            listMobRemove = ListMobsTime.Where(p => p.GetComponent<zombieAI>() != null).ToList();
            foreach (var item in listMobRemove)
            {

                if (item.GetComponent<zombieAI>().Health <= 0)
                {
                    ListMobsTime.Remove(item);
                }
            }
        }
        // Every protected entry must have NPCAI; the match is lost when none has Health above
        // zero.
        if (ListProtect.Count > 0)
        {
            var countLive = ListProtect.Where(p => p.GetComponent<TacticalAI.NPCAI>().Health > 0).ToList().Count();
            if (countLive <= 0)
            {
                if (!EndGame)
                {
                    SetEndGame(false);
                }

            }
        }
    }
}
