/*
 * Runs the local player's life in a mission scene. Start publishes initial Photon custom
 * properties and the nickname, then StartSpawn waits one second and destroys any earlier networked
 * player. It spawns a new one, chooses weapons through LoadWeapon and applies setup that depends
 * on MissionSpawnManager's IDMission, then restarts a shield countdown. Each frame, Update mirrors
 * the player's C4 and defuse flags, leaves the room on Escape, averages the frame rate and tracks
 * cursor lock state. ShowIntroPlayyer and UpDraft switch between the playable view and an intro
 * view at PosShowPlayer.
 */
using System.Collections;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TacticalAI;

public class GamePlayControler : Photon.MonoBehaviour
{
    [HideInInspector]
    public PlayerNetwork ourPlayer;
    public GameObject ourPlayerGO;

    public List<Transform> PosSpawnA;

    public bool SpawnRandomPoint;
    public GameObject cameraIntro;

    [HideInInspector]
    public List<PlayerNetwork> otherPlayers = new List<PlayerNetwork>();

    /// <summary>
    /// Assigned in Awake, so it holds whichever instance woke last.
    /// </summary>
    public static GamePlayControler Instance;

    public AudioClip buySound;
    public AudioClip cashRegisterSound;
    public AudioClip ctWin;
    public AudioClip tWin;

    public AudioClip headShot;
    public AudioClip killingSpree;
    public AudioClip DoubleKill;
    public AudioClip Hattrick;
    public AudioClip Unstoppable;
    public AudioClip MonsterKill;
    public AudioClip MegaKill;
    public AudioClip UltraKill;
    public AudioClip GodLike;
    public AudioClip KillNormalDie;

    public AudioClip bombDisarm;
    public AudioClip Diffuse;
    public AudioClip DiffuseTake;
    public AudioClip SndStar;



    public bool ShowPlayer = true;

    [HideInInspector]
    public bool showBuyMenu;
    [HideInInspector]
    public bool showOptions;

    [HideInInspector]
    public bool StartFollow;
    [HideInInspector]
    public bool FollowCamera;
    public float distance;

    public bool CanMove = true;



    [HideInInspector]
    public bool C4Tag;
    [HideInInspector]
    public bool DiffuseTag;
    [HideInInspector]
    public bool DiffuseCreateUI;
    [HideInInspector]
    public bool C4XTag;

    [HideInInspector]
    public bool SwitchTeam;
    [HideInInspector]
    public bool CashOn;


    string C4WHO = string.Empty;

    bool eneteredGrenadeSpot = false;

    [HideInInspector]
    public bool showFPS = true;

    /// <summary>
    /// FPS sampling state: accum sums timeScale/deltaTime each frame, frames counts those frames,
    /// and timeleft counts down from updateInterval before an average is published.
    /// </summary>
    float accum = 0.0f;
    int frames = 0;
    float timeleft;
    float updateInterval = 1f;
    float roundDuration;
    float referenceTime;

    /// <summary>
    /// -1 means no state applied yet, so the first Update always calls LockCursor; 0 is unlocked, 1
    /// is locked.
    /// </summary>
    private int lockState = -1;
    /// <summary>
    /// Published as the "Team" custom property in Start and checked again after each spawn.
    /// </summary>
    private int Team = 1;
    private int howPlayer = 0;

    [HideInInspector]
    public float currentRoundTime;
    float seconds = 0.0f;
    float minutes = 0.0f;

    public xmlReader xml;
    public AudioSource ZeroStrikeX;
    public GameObject CameraFirst;
    public int HeadShot;
    public int CountKill = 0;
    public bool EndGane;
    public System.DateTime TimeStart;
    public int Star;
    public GameObject DefeatGO;
    public GameObject StartGO;

    public GameObject ParentShipOrHeli;

    public List<GameObject> IntroObjects;
    public Transform PosShowPlayer;

    /// <summary>
    /// Counts down whole seconds in ShieldTimer; zero once the countdown has finished.
    /// </summary>
    public float timeToShield = 0;
    public int GoldReward = 0;


    void Awake()
    {
        Instance = this;
    }
    // Use this for initialization
    void Start()
    {
      
        PhotonNetwork.isMessageQueueRunning = true;
        DataManager.Instance.PlayerHPInit = 100;
        TimeStart = System.DateTime.Now;

        ExitGames.Client.Photon.Hashtable customInitProps = new ExitGames.Client.Photon.Hashtable();
        // These defaults, including "Team" 0 and "PlayerHP" -1, go out first; the second call
        // below then replaces "Team" with the Team field.
        customInitProps.Add("Kills", 0);
        customInitProps.Add("Deaths", 0);
        customInitProps.Add("Ping", PhotonNetwork.GetPing());
        customInitProps.Add("Team", 0);
        customInitProps.Add("PlayerHP", -1);
        PhotonNetwork.player.SetCustomProperties(customInitProps);

        ExitGames.Client.Photon.Hashtable customPropsTeam = new ExitGames.Client.Photon.Hashtable();
        customPropsTeam.Add("Team", Team);
        PhotonNetwork.player.SetCustomProperties(customPropsTeam);

        PhotonNetwork.player.NickName = DataManager.Instance.User.Base.NickName;


        if (CameraFirst != null)
        {
            CameraFirst.SetActive(false);
        }
        // Spawning is delayed; StartSpawn waits one second before creating the player.
        StartCoroutine(StartSpawn());
    }
    
    public void PlaySndStar()
    {
        ZeroStrikeX.clip = SndStar;
        ZeroStrikeX.Play();
    }
    public void SoundDie()
    {
        ZeroStrikeX.clip = KillNormalDie;
        ZeroStrikeX.Play();
    }
    
  
    /// <summary>
    /// For each weapon list, selects the index whose ID equals the equipped item's RoleId. If
    /// several entries match, the last one wins; if none does, the earlier selection stays. Grenade
    /// and Flash are both matched against every item in ThirdWeaponsSet. Mission settings are
    /// applied afterwards, so they take precedence over the equipped choices.
    /// </summary>
    void LoadWeapon()
    {
        DataManager.Instance.GetWeaponEquiped();

        for (int i = 0; i < ourPlayer.playerWeapons.primaryWeapons.Count; i++)
        {
            if (ourPlayer.playerWeapons.primaryWeapons[i].ID == DataManager.Instance.MainWeapon.Base.RoleId)
            {
                ourPlayer.playerWeapons.selectedPrimary = i;
            }
        }
        for (int i = 0; i < ourPlayer.playerWeapons.secondaryWeapons.Count; i++)
        {
            if (ourPlayer.playerWeapons.secondaryWeapons[i].ID == DataManager.Instance.SecondWeapon.Base.RoleId)
            {
                ourPlayer.playerWeapons.selectedSecondary = i;
            }
        }
        for (int i = 0; i < ourPlayer.playerWeapons.Grenade.Count; i++)
        {
            foreach (var item in DataManager.Instance.ThirdWeaponsSet)
            {
                if (ourPlayer.playerWeapons.Grenade[i].ID == item.Base.RoleId)
                {
                    ourPlayer.playerWeapons.selectedGrenade = i;
                }
            }

        }

        for (int i = 0; i < ourPlayer.playerWeapons.Flash.Count; i++)
        {
            foreach (var item in DataManager.Instance.ThirdWeaponsSet)
            {
                if (ourPlayer.playerWeapons.Flash[i].ID == item.Base.RoleId)
                {
                    ourPlayer.playerWeapons.selectedFlash = i;
                }
            }
        }

        // Zero means the mission forces no primary gun.
        int missionGunId = 0;
        if (MissionSpawnManager.Instance != null)
        {
            // The mission's health replaces the default of 100 set in Start and is copied to the
            // spawned player.
            DataManager.Instance.PlayerHPInit = MissionSpawnManager.Instance.HealthMission;
            ourPlayer.HealthGet = DataManager.Instance.PlayerHPInit;

            if (MissionSpawnManager.Instance.GunMission != 0)
            {
                missionGunId = MissionSpawnManager.Instance.GunMission;
            }
            if (MissionSpawnManager.Instance.IDMission == 15)
            {
            }

            if (missionGunId != 0)
            {
                for (int i = 0; i < ourPlayer.playerWeapons.primaryWeapons.Count; i++)
                {
                    if (ourPlayer.playerWeapons.primaryWeapons[i].ID == missionGunId)
                    {
                        ourPlayer.playerWeapons.selectedPrimary = i;
                    }
                   
                }
            }
        }
        // Mission 9 resets both selections to the first list entry, overriding any match above,
        // and sets switchWeaponIndex to 2.
        if (MissionSpawnManager.Instance.IDMission == 9) { //fixed missionID
            ourPlayer.playerWeapons.selectedPrimary = 0;
            ourPlayer.playerWeapons.selectedSecondary = 0;
            GameSettings.switchWeaponIndex = 2;
        }
    }

    /// <summary>
    /// Sets the counter to 6 and decrements it before each one-second wait, so it reads 5 at once
    /// and reaches 0 after about five seconds.
    /// </summary>
    IEnumerator ShieldTimer() {
        timeToShield = 6;
        while (timeToShield > 0) {
            timeToShield--;
            yield return new WaitForSeconds(1f);
        }
    }

    public IEnumerator StartSpawn()
    {
        yield return new WaitForSeconds(1f);

        if (ourPlayer)
        {
            // Destroyed through PhotonNetwork so the removal reaches the other clients in the
            // room.
            PhotonNetwork.Destroy(ourPlayer.gameObject);


        }

        // Shield, fly-cam and stealth item flags start false on every spawn.
        UIGamePlay.Instance.bActiveShieldItem = false;
        UIGamePlay.Instance.bActiveFlyCamItem = false;
        UIGamePlay.Instance.bActiveStealthItem = false;


        if (!SpawnRandomPoint)
        {
            SpawnPlayer(PosSpawnA[0]);

        }
        else
        {
            // The integer Random.Range excludes its upper bound, so any index from 0 to Count-1
            // can be picked.
            int rand = Random.Range(0, PosSpawnA.Count);
            SpawnPlayer(PosSpawnA[rand]);


        }

        GameSettings.ourTeam = 1; //0:sniper 1: master || for attack team
        LoadWeapon();


        // Shows the soldier model, hides the Counter and Teror objects, and sets the z of Teror's
        // parent to -0.42 while keeping its x and y.
        ourPlayer.soldierAnimation.gameObject.SetActive(true);
        ourPlayer.Counter.SetActive(false);
        ourPlayer.Teror.SetActive(false);
        ourPlayer.Teror.transform.parent.localPosition = new Vector3(ourPlayer.Teror.transform.parent.localPosition.x, ourPlayer.Teror.transform.parent.localPosition.y, -0.42f);
        ourPlayer.SetupOffline();

        if (ourPlayer.gameObject.GetComponent<TacticalAI.TargetScript>()) {
            // The AI target takes its team from the "Team" property. Allies are team 1 and enemies
            // are teams 2 and 0.
            ourPlayer.GetComponent<TacticalAI.TargetScript>().myTeamID = (int)PhotonNetwork.player.customProperties["Team"];
            Debug.Log((int)PhotonNetwork.player.customProperties["Team"] + " team AI " + ourPlayer.GetComponent<TacticalAI.TargetScript>().myTeamID);
            ourPlayer.GetComponent<TacticalAI.TargetScript>().alliedTeamsIDs = new int[] { 1 };
            ourPlayer.GetComponent<TacticalAI.TargetScript>().enemyTeamsIDs = new int[] { 2,0 };
            // The property is published again only when it is missing or differs from the Team
            // field.
            if (PhotonNetwork.player.customProperties["Team"] == null || (int)PhotonNetwork.player.customProperties["Team"] != Team)
            {

                ExitGames.Client.Photon.Hashtable customPropsTeam = new ExitGames.Client.Photon.Hashtable();
                customPropsTeam.Add("Team", Team);
                PhotonNetwork.player.SetCustomProperties(customPropsTeam);
            }
        }

        Destroy(ourPlayer.GetComponent<RadarSystem>());

        //if off gravity
        if (!CanMove)
        {
            // With CanMove false, missions 10 and 12 turn off the CharacterController.
            if (MissionSpawnManager.Instance.IDMission == 10 || MissionSpawnManager.Instance.IDMission == 12) //space
            {
                ourPlayer.GetComponent<CharacterController>().enabled = false;
            }
        }

        if (MissionSpawnManager.Instance.IDMission == 6) {
            // The layer is applied to the player and recursively to all its descendants.
            Helper.SetLayerAllChild(ourPlayer.transform, 16, true); //nasa
        } else {
            Helper.SetLayerAllChild(ourPlayer.transform, 15, true);
        }
        

        if (ShowPlayer)
        {
            cameraIntro.SetActive(false);
        }

        if (StartGO)
        {
            StartGO.SetActive(true);
            Destroy(StartGO, 1.5f);
        }
        Debug.Log("ShowPlayer " + ShowPlayer);
        ourPlayerGO.SetActive(ShowPlayer);
        UIGamePlay.Instance.ParentUIControl.SetActive(ShowPlayer);

        // The earlier countdown is stopped first, so a respawn restarts from 6 and two timers
        // never decrement the same field; both calls use the string form, which is what lets
        // StopCoroutine find it.
        StopCoroutine("ShieldTimer");
        StartCoroutine("ShieldTimer");
        // Cleared only after the whole spawn sequence has finished.
        MissionSpawnManager.Instance.WaitForRespawn = false;
    }

    /// <summary>
    /// Instantiates the prefab named "Player" plus the user's avatar number, so avatar 3 loads
    /// "Player3". It is created with identity rotation and then turned to the spawn point's
    /// rotation.
    /// </summary>
    public void SpawnPlayer(Transform spawnPoint)
    {
        int avatar = DataManager.Instance.User.Base.Avatar;
        GameObject playerOb = PhotonNetwork.Instantiate("Player" + avatar, spawnPoint.position, Quaternion.identity, 0);
        ourPlayer = playerOb.GetComponent<PlayerNetwork>();
        ourPlayer.transform.rotation = spawnPoint.rotation;

        ourPlayerGO = playerOb;

        if (ParentShipOrHeli) {
            // Parenting makes the player move with the ship or helicopter.
            ourPlayerGO.transform.SetParent(ParentShipOrHeli.transform);
        }
    }

    void FixedUpdate()
    {
        // Walks backwards so RemoveAt does not shift entries that are still unchecked; destroyed
        // Unity objects compare equal to null and are dropped.
        for (int i = otherPlayers.Count - 1; i >= 0; i--)
        {
            if (otherPlayers[i] == null)
            {
                otherPlayers.RemoveAt(i);
            }
            else
            {
            }
        }
    }

    void Update()
    {       


        if (ourPlayer)
        {
            // The flags are copied only while the player is alive, so after death they keep their
            // last values until the player object is gone.
            if (ourPlayer.playerKilled == false && ourPlayer.fpsController != null)
            {
                DiffuseTag = ourPlayer.fpsController.Diffusetg;
                C4XTag = ourPlayer.fpsController.C4XTG;
                C4Tag = ourPlayer.fpsController.C4tg;
            }
        }
        else
        {
            C4Tag = false;
            DiffuseTag = false;
            C4XTag = false;
        }

        for (int i = 0; i < otherPlayers.Count; i++)
        {
        }

        if (Input.GetKeyDown(KeyCode.Tab))
        {
        }

        // Escape unloads unused assets, forces a garbage collection, leaves the Photon room and
        // loads "UI-Scene".
        if (Input.GetKeyDown(KeyCode.Escape))
        {

            Resources.UnloadUnusedAssets();
            System.GC.Collect();
            PhotonNetwork.LeaveRoom();
            SceneManager.LoadScene("UI-Scene");
        }

        if (Input.GetKeyDown(GameSettings.playerKeys[(int)PlayerKeys.SwitchWeapon]))
        {
        }

        // Reset every frame.
        GameSettings.menuOpened = false;

        if (!ourPlayer)
        {
            eneteredGrenadeSpot = false;
        }

        // timeleft starts at 0, so the first frame publishes a single-frame value. After that, 60
        // frames of 1/60 s at timeScale 1 give accum 3600 and frames 60, and 3600/60 publishes 60
        // fps.
        timeleft -= Time.deltaTime;
        accum += Time.timeScale / Time.deltaTime;
        ++frames;

        if (timeleft <= 0.0)
        {
            float fps = accum / frames;
            GameSettings.currentFPS = fps;
            timeleft = updateInterval;
            accum = 0.0f;
            frames = 0;
        }

        // Eases distance toward 5. For example, from 0 with deltaTime 0.02 the factor is 0.21,
        // giving 1.05.
        distance = Mathf.Lerp(distance, 5f, Time.deltaTime * 10.5f);

        // LockCursor is called only when the wanted state changes: unlocked while the buy menu or
        // options are open, locked otherwise.
        if (showBuyMenu || showOptions)
        {
            if (lockState != 0)
            {
                lockState = 0;
                LockCursor(false);
            }
        }
        else
        {
            if (lockState != 1)
            {
                lockState = 1;
                LockCursor(true);
            }
        }
    }

    void LockCursor(bool lockCursor)
    {
    }

    /// <summary>
    /// true shows the intro objects and camera and hides the player, UI controls and drive button;
    /// false reverses all of them. In both cases the player is moved to PosShowPlayer.
    /// </summary>
    public void ShowIntroPlayyer(bool _bShow)
    {
        foreach (var obj in IntroObjects)
        {
            obj.SetActive(_bShow);
        }
        if (ourPlayerGO) {
            ourPlayerGO.SetActive(!_bShow);
        }
        ourPlayerGO.transform.position = PosShowPlayer.position;
        cameraIntro.SetActive(_bShow);
        UIGamePlay.Instance.ParentUIControl.SetActive(!_bShow);
        if (UIGamePlay.Instance.DriveBtn) {
            UIGamePlay.Instance.DriveBtn.SetActive(!_bShow);
        }


       
    }

    //checkdistance have mode driver
    public void UpDraft() {
        // Compares horizontal distance only, with both heights set to 0. A player at (2,10,0) and
        // a point at (0,0,0) are 2 apart, which is under 3, so the intro view opens.
        Vector3 playerFlatPosition = ourPlayerGO.transform.position;
        Vector3 showPointFlatPosition = PosShowPlayer.position;

        playerFlatPosition.y = 0;
        showPointFlatPosition.y = 0;
        Debug.Log("up craft");
        if (Vector3.Distance(playerFlatPosition, showPointFlatPosition) < 3) {
        
            ShowIntroPlayyer(true);
        
        } else {
            ResoureManager.Instance.ShowMsgTextFLy("Go to near motor !", UIGamePlay.Instance.transform);
        }

        
    
    }

}
