/*
 * Lets the player page through a set of PvE maps and start a single-player offline session on the
 * selected one. Show only opens the panel at user level 3 or above, and Start_Mission checks
 * weapons before a coroutine leaves Photon, switches to offline mode and joins or creates a hidden
 * one-player room. The room callbacks close the panel, pause the message queue and fetch the map's
 * asset bundle before the loading screen takes over.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using LorraNex;
using DigitalRuby.SoundManagerNamespace;

public class PVEMap : MonoBehaviour
{
    public TransitionGroup mainTransition;
    public Text MapName, Desc;
    public Image BackgroundMap;
    /// <summary>
    /// MapNames, MapDescs, SceneName and MapSprites are all read at the same indexBoss, so their
    /// entries must line up; MapDescs holds keys into the translation dictionary, not display text.
    /// </summary>
    public List<string> MapNames, MapDescs, SceneName;
    public List<Sprite> MapSprites;
    /// <summary>
    /// Selected map index, starting at 0 and kept within 0 to MapNames.Count - 1 by the paging
    /// buttons.
    /// </summary>
    private int indexBoss;

	void Start () {
        // The panel is hidden at start and only appears through Show's transition.
        gameObject.SetActive(false);
        MapName.text = MapNames[indexBoss];
        BackgroundMap.sprite = MapSprites[indexBoss];
        Desc.text = DataManager.Instance.TextTranslate.TextXmlInfoDict[MapDescs[indexBoss]].content;
	}

    void Update()
    {
    }

    public void Show()
    {
        // Below level 3 a floating message is shown and the panel stays shut.
        if (DataManager.Instance.User.Base.Level < 3)
        {
            ResoureManager.Instance.ShowMsgTextFLy("Reach Level 3 to Unlock PvE Mode! ", MainMenu.Instance.transform.parent,-1);
            return;
        }

        mainTransition.TriggerGroupTransition();
        Shutters.Instance.Show();
        MainMenu.Instance.Minimise();
        SoundManagerDemo.Instance.PlaySound(eSoundEffect.Laser);

    }

    public void Close()
    {
        mainTransition.TriggerGroupFadeOut();
        Shutters.Instance.Close();
        MainMenu.Instance.Show();

        SoundManagerDemo.Instance.PlaySound(eSoundEffect.Chink);
    }

    public void Start_Mission()
    {
        // A failed check ends here; any feedback comes from CheckWeaponReady.
        if (!DataManager.Instance.CheckWeaponReady())
        {
            return;
        }
        
        Debug.Log("start PVE");
        StartCoroutine(OpenRoomOffline());
    }

    IEnumerator OpenRoomOffline()
    {
        // Disconnect is only requested when not already disconnecting, and the loop waits a frame
        // at a time until the connection is gone, because offline mode is set only afterwards.
        while (PhotonNetwork.connected)
        {
            if (PhotonNetwork.connectionState != ConnectionState.Disconnecting)
            {
                PhotonNetwork.Disconnect();
            }
            yield return null;
        }
        PhotonNetwork.offlineMode = true;
        DataManager.Instance.ScreenState = DataManager.eScreenState.PVE;

        ExitGames.Client.Photon.Hashtable roomProperties = new ExitGames.Client.Photon.Hashtable();
        // The selected map name travels with the room as a custom property.
        roomProperties["MapName"] = MapName.text;
        RoomOptions roomOptions = new RoomOptions();
        roomOptions.cleanupCacheOnLeave = true;
        roomOptions.isOpen = true;
        roomOptions.isVisible = false;
        roomOptions.maxPlayers = 1;
        roomOptions.customRoomProperties = roomProperties;
        // The room name is built from the user's nickname, so each user joins or creates the same
        // PvE room.
        PhotonNetwork.JoinOrCreateRoom("PVE" + DataManager.Instance.User.Base.NickName, roomOptions, null);
    }

    public void OnJoinedRoom()
    {
        
        // While a mission or boss fight is running, the callback does nothing.
        if (DataManager.Instance.ScreenState == DataManager.eScreenState.Mission || DataManager.Instance.ScreenState == DataManager.eScreenState.BossKill)
        {
            return;
        }
        // A master client returns here, leaving the scene load to OnCreatedRoom.
        if (PhotonNetwork.isMasterClient)
        {
            return;
        }
        Debug.Log("joinroom");
        Close();
        // Pausing the message queue keeps network messages from being handled while the scene
        // loads.
        PhotonNetwork.isMessageQueueRunning = false;
        StartCoroutine(LoadSceneCache(SceneName[indexBoss]));
    }

    public void OnCreatedRoom()
    {
        Debug.Log("createroom PVE " + SceneName[indexBoss]);
        if (DataManager.Instance.ScreenState == DataManager.eScreenState.Mission || DataManager.Instance.ScreenState == DataManager.eScreenState.BossKill)
        {
            return;
        }
        
        Close();
        PhotonNetwork.isMessageQueueRunning = false;
        StartCoroutine(LoadSceneCache(SceneName[indexBoss]));
    }
    
    IEnumerator LoadSceneCache(string sceneName)
    {
        Debug.Log("load  scene " + sceneName);
        Debug.Log("load");
        // The pack whose Name equals the scene name supplies both the bundle file name and the
        // version that LoadFromCacheOrDownload uses to pick a cached copy or download again.
        PackBundle Pack = DataManager.Instance.listPack.Where(p => p.Name == sceneName).FirstOrDefault();
        WWW www = WWW.LoadFromCacheOrDownload("http://" + DataManager.Instance.ServerAddress + "/LegendOfGun/" + Pack.Name + ".android.unity3d", Pack.Version);
        while (!www.isDone)
        {
            yield return null;
        }
        // Wait for download to complete
        yield return www;
        // On error the message is logged and the loading screen is never started.
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.Log(www.error);
            yield break;
        }
        // The bundle is kept on DataManager for the scene load, and the request is disposed
        // afterwards.
        DataManager.Instance.AssetBunldeCached = www.assetBundle;
        www.Dispose();
        MainMenu.Instance.LoadingScreen.StartLoad(sceneName);

    }

    public void BackModeBtn()
    {
        indexBoss--;
        // Pressing Back on the first map clamps to 0 and shows it again.
        if (indexBoss < 0)
        {
            indexBoss = 0;
        }
        MapName.text = MapNames[indexBoss];
        BackgroundMap.sprite = MapSprites[indexBoss];
        Desc.text = DataManager.Instance.TextTranslate.TextXmlInfoDict[MapDescs[indexBoss]].content;
    }
    public void NextModeBtn()
    {
        // Next stops at the last map, so extra presses redisplay it.
        if (indexBoss < MapNames.Count - 1)
        {
            indexBoss++;
        }
        MapName.text = MapNames[indexBoss];
        BackgroundMap.sprite = MapSprites[indexBoss];
        Desc.text = DataManager.Instance.TextTranslate.TextXmlInfoDict[MapDescs[indexBoss]].content;
    }
}
