/*
 * Menu panel for picking a boss fight and starting it in a multiplayer room. NextModeBtn and
 * BackModeBtn move indexBoss through the parallel lists BossNames, BossSprites, BossDescs and
 * MapName, which must share indices. Start_Mission joins or creates a hidden four-player room
 * named after the boss. The Photon callbacks OnCreatedRoom and OnJoinedRoom then close the panel,
 * pause network messages and load the boss map from an asset bundle.
 */
using DigitalRuby.SoundManagerNamespace;
using ExitGames.Client.Photon;
using LorraNex;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class ConquestBossMgr : MonoBehaviour
{
    public TransitionGroup mainTransition;
    public Text BossName;
    public Image BackgroundBoss;
    public Text Desc;
    public List<string> BossNames;
    public List<Sprite> BossSprites;
    public List<string> BossDescs;
    public List<string> MapName;
    private int indexBoss;
    /// <summary>
    /// The panel starts hidden and is filled for the first boss. Desc is looked up by the
    /// translation key in BossDescs.
    /// </summary>
    void Start()
    {
        gameObject.SetActive(false);
        BossName.text = BossNames[indexBoss];
        BackgroundBoss.sprite = BossSprites[indexBoss];
        Desc.text = DataManager.Instance.TextTranslate.TextXmlInfoDict[BossDescs[indexBoss]].content;
    }

    void Update()
    {

    }
    public void Show()
    {
        // Bosses open only once MissionUnlock reaches 6.
        if(DataManager.Instance.User.Base.MissionUnlock < 6)
        {
            ResoureManager.Instance.ShowMsgTextFLy("Complete mission 5 to unlock! ", MainMenu.Instance.transform.parent);
            return;
        }
        mainTransition.TriggerGroupTransition();
        Shutters.Instance.Show();
        MainMenu.Instance.Minimise();
        DataManager.Instance.ScreenState = DataManager.eScreenState.BossKill;
        SoundManagerDemo.Instance.PlaySound(4);
    }
    public void Close()
    {
        mainTransition.TriggerGroupFadeOut();
        Shutters.Instance.Close();
        MainMenu.Instance.Show();
        SoundManagerDemo.Instance.PlaySound(3);
    }
    /// <summary>
    /// Stops if CheckWeaponReady fails. The room is invisible, so players enter it only by its
    /// exact name. Because roomNumber always ends as 1, everyone who picks a boss shares the room
    /// named after it plus "missionBoss1" until four players are in.
    /// </summary>
    public void Start_Mission()
    {
        if (!DataManager.Instance.CheckWeaponReady())
        {
            return;
        }
        Hashtable CustomPropsMap = new Hashtable();
        CustomPropsMap["MapName"] = BossName.text; //need send to server
        RoomOptions roomOptions = new RoomOptions();
        roomOptions.cleanupCacheOnLeave = true;
        roomOptions.isOpen = true;
        roomOptions.isVisible = false;
        roomOptions.maxPlayers = 4;
        roomOptions.customRoomProperties = CustomPropsMap;
        int roomNumber = UnityEngine.Random.Range(1, 20);
        roomNumber = 1;
        PhotonNetwork.JoinOrCreateRoom(BossName.text + "missionBoss" + roomNumber, roomOptions, null);
    }
    /// <summary>
    /// Finds the pack whose Name matches the scene and loads it from cache, or downloads it by
    /// Pack.Version. On an error it logs and stops before the scene load starts. On success it
    /// stores the bundle in DataManager and then starts the loading screen.
    /// </summary>
    IEnumerator LoadSceneCache(string sceneName)
    {
        Debug.Log("load  scene " + sceneName);
        Debug.Log("load");
        PackBundle Pack = DataManager.Instance.listPack.Where(p => p.Name == sceneName).FirstOrDefault();
        WWW www = WWW.LoadFromCacheOrDownload("http://" + DataManager.Instance.ServerAddress + "/LegendOfGun/" + Pack.Name + ".android.unity3d", Pack.Version);
        while (!www.isDone)
        {
            yield return null;
        }
        yield return www;
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.Log(www.error);
            yield break;
        }
        DataManager.Instance.AssetBunldeCached = www.assetBundle;
        www.Dispose();

        MainMenu.Instance.LoadingScreen.StartLoad(sceneName);
    }
    /// <summary>
    /// Ignored while in Mission or PVE. The master is skipped because OnCreatedRoom already starts
    /// its scene load.
    /// </summary>
    public void OnJoinedRoom()
    {
        if (DataManager.Instance.ScreenState == DataManager.eScreenState.Mission || DataManager.Instance.ScreenState == DataManager.eScreenState.PVE)
        {
            return;
        }
        if (PhotonNetwork.isMasterClient)
        {
            return;
        }
        Debug.Log("joinroom");
        Close();
        // The message queue is paused so no incoming network messages are processed while the boss
        // scene loads.
        PhotonNetwork.isMessageQueueRunning = false;
        StartCoroutine(LoadSceneCache(MapName[indexBoss]));
    }
    public void OnCreatedRoom()
    {
        Debug.Log("createroom Boss");
        if (DataManager.Instance.ScreenState == DataManager.eScreenState.Mission || DataManager.Instance.ScreenState == DataManager.eScreenState.PVE)
        {
            return;
        }
        Close();
        PhotonNetwork.isMessageQueueRunning = false;
        StartCoroutine(LoadSceneCache(MapName[indexBoss]));
    }
    /// <summary>
    /// Steps back one boss but never below the first.
    /// </summary>
    public void BackModeBtn()
    {
        indexBoss--;
        if (indexBoss < 0)
        {
            indexBoss = 0;
        }
        BossName.text = BossNames[indexBoss];
        BackgroundBoss.sprite = BossSprites[indexBoss];
        Desc.text = DataManager.Instance.TextTranslate.TextXmlInfoDict[BossDescs[indexBoss]].content;
    }
    /// <summary>
    /// Steps forward one boss and stops at the last entry of BossNames.
    /// </summary>
    public void NextModeBtn()
    {
        if (indexBoss < BossNames.Count - 1)
        {
            indexBoss++;
        }
        BossName.text = BossNames[indexBoss];
        BackgroundBoss.sprite = BossSprites[indexBoss];
        Desc.text = DataManager.Instance.TextTranslate.TextXmlInfoDict[BossDescs[indexBoss]].content;
    }
}
