/*
 * Runs the mission-select screen and switches Photon between online and offline play. Start stores
 * this object in the static Instance and starts a coroutine that waits for any existing connection
 * to drop, then keeps asking to connect to the master server until connected. Start_Mission does
 * the reverse: it disconnects, turns on offline mode and creates a hidden one-player room.
 * Photon's OnCreatedRoom callback then loads the current mission's scene. ShowStage and Close open
 * and hide the stage list, together with the shutters and the main menu.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LorraNex;
using DigitalRuby.SoundManagerNamespace;
using UnityEngine.UI;
public class MissionMgr : MonoBehaviour {

	public List<Stage> ListStage;
	public GameObject Panel;
	public TransitionalObject mainTransition;
	public Text TxtCurrentMission;

    public static MissionMgr Instance;
	// Use this for initialization
	void Start () {
        PhotonNetwork.offlineMode = false;
        Instance = this;
		StartCoroutine(ConnectMaster());
	}
	IEnumerator ConnectMaster()
	{
		// Disconnect is requested only while not already disconnecting, and the loop yields each
		// frame until connected turns false.
		while (PhotonNetwork.connected)
		{
			if (PhotonNetwork.connectionState != ConnectionState.Disconnecting)
				PhotonNetwork.Disconnect();

			yield return null;
		}
		while (!PhotonNetwork.connected
		       ){
			// ConnectToMaster is called only when no attempt is already starting, connecting,
			// disconnecting or connected, so a pending attempt is not repeated every frame.
			if (PhotonNetwork.connectionState != ConnectionState.InitializingApplication &&
			                PhotonNetwork.connectionState != ConnectionState.Connecting &&
			                PhotonNetwork.connectionState != ConnectionState.Disconnecting &&
			                PhotonNetwork.connectionState != ConnectionState.Connected)
			{
				Debug.Log("connect to master");
				PhotonNetwork.ConnectToMaster(DataManager.Instance.ServerAddress, 5055, "YOUR_APP_ID", "1");
			}

			yield return null;
		}

	}

    public void Start_Mission()
    {
        StartCoroutine(OpenRoomOffine());
    }

    IEnumerator OpenRoomOffine()
    {
        while ( PhotonNetwork.connected)
        {
            if (PhotonNetwork.connectionState != ConnectionState.Disconnecting)
                PhotonNetwork.Disconnect();

            yield return null;
        }
        // Offline mode is switched on only after the disconnect has completed.
        PhotonNetwork.offlineMode = true;
        RoomOptions roomOptions = new RoomOptions();
        roomOptions.cleanupCacheOnLeave = true;
        roomOptions.isOpen = true;
        roomOptions.isVisible = false;
        roomOptions.maxPlayers = 1;
        // The room name is "mission" followed by the user's nickname.
        PhotonNetwork.CreateRoom("mission" + DataManager.Instance.User.Base.NickName, roomOptions, null);
    }
    public void OnCreatedRoom()
    {
        Debug.Log("OnCreatedRoom in mission");
        // A mission scene is loaded from here only in the Mission state.
        if(DataManager.Instance.ScreenState != DataManager.eScreenState.Mission)
        {
            return;
        }
            // Pausing the message queue stops network messages from being dispatched while the
            // scene loads. CurrentMission is 1-based, so mission 3 loads ListSceneMission[2].
            PhotonNetwork.isMessageQueueRunning = false;
        StartCoroutine(DataManager.Instance.LoadSceneMissionFromCache(DataManager.Instance.ListSceneMission[DataManager.Instance.CurrentMission - 1]));
    }

    // Update is called once per frame
    void Update () {
		
	}
    public void ShowStage()
    {
        TxtCurrentMission.text =DataManager.Instance.User.Base.MissionUnlock.ToString();
        mainTransition.TriggerTransition();
        Shutters.Instance.Show();
        MainMenu.Instance.Minimise();
        // Every stage is locked first. Then the first MissionUnlock stages, capped at 20, are
        // activated with the star count at the same index in ListMission. For example, a
        // MissionUnlock of 5 activates stages 0 to 4.
        foreach(Stage st in ListStage)
        {
            st.LockStage();
        }
         if(DataManager.Instance.User.Base.MissionUnlock > 20)
        {
            DataManager.Instance.User.Base.MissionUnlock = 20;
        }
        for(int i =0;i< DataManager.Instance.User.Base.MissionUnlock;i++)
        {
            ListStage[i].ActiveStage(DataManager.Instance.ListMission[i].Star);
        }
        SoundManagerDemo.Instance.PlaySound((int)SoundFxList.ePickStage);
    }
    public void Close()
    {
		mainTransition.TriggerFadeOut();
        Shutters.Instance.Close();
        MainMenu.Instance.Show();
    }
}
