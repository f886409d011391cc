/*
 * Drives the room browser. Each refresh drops the current Photon connection, reconnects to the
 * master server, copies the lobby room list into availableRooms and rebuilds the list UI from it.
 * Joining by selection, at random or by name all end in JoinCreateRoom, which rebuilds the room's
 * custom properties from the listed values and calls JoinOrCreateRoom. The refreshingRooms flag
 * lets RandomRoomRefresh and JoinByName wait for RefreshRooms to finish before they read
 * availableRooms. When Photon reports the join, OnJoinedRoom either loads the map's asset bundle
 * and scene or, for Gunfight rooms, shows the waiting room; the failure callbacks stop every
 * running coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using LorraNex;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class RoomListSearch : Photon.MonoBehaviour {
	[System.Serializable]
	public class AvailableMaps {
		public string mapName;
		public string mapNameView;
		public Sprite mapPreview;
	}

	public TransitionalObject mainTransition;
	public GameObject PrefabRoomEntry;
	public RectTransform container;
	public VerticalLayoutGroup vertical;
	public int spacing;
	/// <summary>
	/// Snapshot of the lobby room list, replaced whole at the end of each RefreshRooms. It starts
	/// empty so that length checks work before the first refresh. The indices passed to
	/// RoomEntry.Init refer to this array.
	/// </summary>
	public RoomInfo[] availableRooms = new RoomInfo[0];
	/// <summary>
	/// True from the start of RefreshRooms until its final step; other coroutines poll it to know
	/// when availableRooms is current.
	/// </summary>
	private bool refreshingRooms = false;
	private int currentPing;
	private int totalPlayers;
	private int totalRooms;
	// select room
	private int selectedRoom = -1; // selects current index of list
	public static RoomListSearch Instance;
	public RoomEntry RoomEntrySelect;
	public GameObject roomInGameControllerPrefab;


	public GameObject GrenadeSpotPrefab;
	public GameObject CreateRoomPanel;
	public AvailableMaps[] availableMapsBomb;
	[HideInInspector]
	public AvailableMaps[] availableMaps;
	public AvailableMaps[] availableMapsDM;
	public AvailableMaps[] availableMapsGF;

	/// <summary>
	/// Saved by JoinByName so that StartSearchConnectName can match it after the refresh completes.
	/// </summary>
	private string NameRoomJoin;

	/// <summary>
	/// Publishes the singleton, applies the inspector spacing to the layout group and starts a
	/// silent first refresh, with no loading overlay.
	/// </summary>
	void Start() {
		Instance = this;
		vertical.spacing = spacing;
		PhotonNetwork.BackgroundTimeout = 45;
		StartCoroutine(RefreshRooms(false));

	}


	void UpdateUI()
	{
		// Rebuilds the list from scratch, so repeated refreshes don't stack entries; while
		// disconnected the list stays empty.
		Helper.DestroyAllChild (container);

		if(PhotonNetwork.connected)
		{

			for(int i= 0; i < availableRooms.Length; i++)
				if ((string) availableRooms [i].customProperties ["SpecMode"] != "OPEN") {
					RoomInfo rinfo = availableRooms [i];

					GameObject go = Instantiate (PrefabRoomEntry);
					go.transform.SetParent (container);
					// Scale and position are reset after SetParent so the layout group places the
					// entry at its own size.
					go.transform.localScale = Vector3.one;
					go.transform.localPosition = Vector3.zero;
					go.SetActive (true);
					// Requires each listed room to expose MapName and GameMode in the lobby;
					// JoinCreateRoom always lists both.
					go.GetComponent<RoomEntry> ().Init (i, rinfo.Name, rinfo.CustomProperties ["MapName"].ToString (), rinfo.CustomProperties ["GameMode"].ToString (), rinfo.PlayerCount, rinfo.MaxPlayers);
				}
		}

	}

	void Update()
	{
	}

	public void Show()
	{
		mainTransition.TriggerTransition();
	}

	public void Close()
	{
		mainTransition.TriggerFadeOut();
		SceneManager.LoadScene ("UI-Scene");
	}
	/// <summary>
	/// Matches the highlighted entry back to a room by the name shown in its RoomName text, not by
	/// index. It then checks capacity and, for Gunfight rooms, the gold stake. Closed rooms, and
	/// names no longer in the list, fall through without any message.
	/// </summary>
	public void JoinRoomSelected()
	{
		if (RoomEntrySelect == null) {
			
			ConfirmDialogueScreen.Instance.Show ("Select a room!", true, false, "Ok", "Cancel", null, string.Empty);
			return;
		}
		for(int i= 0;i< availableRooms.Length;i++)
		{
			if(availableRooms [i].Name == RoomEntrySelect.RoomName.text && availableRooms [i].IsOpen)
			{
				// Full means PlayerCount equal to MaxPlayers, e.g. 8 of 8.
				if (availableRooms [i].PlayerCount == availableRooms [i].MaxPlayers) {
					ConfirmDialogueScreen.Instance.Show ("Room is Full !", true, false, "Ok", "Cancel", null, string.Empty);
					return;
				}
					
				// The user needs strictly more gold than the room's Gold stake: with a stake of
				// 100, a balance of exactly 100 is refused.
				if ((string)availableRooms [i].CustomProperties["GameMode"] == "Gunfight" && DataManager.Instance.User.Base.Gold <= (int)availableRooms [i].CustomProperties["Gold"]) {
					ConfirmDialogueScreen.Instance.Show ("You are not enough Gold to join this room , please try other room! ", true, false, "Ok", "Cancel", null, string.Empty);
					return;
				}
				Loading.Instance.Show("Joining...");
				// Rounds and Gold are read only when WeaponName exists, because JoinCreateRoom
				// writes the three together. Otherwise -1 is passed and weaponName becomes "No",
				// which makes JoinCreateRoom leave them out.
				int roundGunfight = availableRooms [i].customProperties ["WeaponName"] != null ? (int)availableRooms [i].customProperties ["Rounds"] : -1;
				int goldGunfight = availableRooms [i].customProperties ["WeaponName"] != null ? (int)availableRooms [i].customProperties ["Gold"] : -1;
				// Re-sends the room's own listed settings, so if the room has vanished by join
				// time, JoinOrCreateRoom recreates it with the same properties.
				StartCoroutine (JoinCreateRoom( availableRooms[i].Name,  (string) availableRooms[i].customProperties["MapName"],  availableRooms[i].maxPlayers, (string) availableRooms[i].customProperties ["GameMode"],  (string)availableRooms [i].customProperties ["SpecMode"], (float)availableRooms [i].customProperties ["RoundDuration"]
					, availableRooms [i].customProperties ["WeaponName"] != null ? (string)availableRooms [i].customProperties ["WeaponName"] : "No", roundGunfight, goldGunfight));
				return;
			}
		
		}
	}

	public void refresh_click()
	{
		StartCoroutine(RefreshRooms(true));
	}

	/// <summary>
	/// Forces a fresh session to get the room list. It disconnects and waits until connected is
	/// false, then connects to the master and waits until it is true, then pauses 0.75 s before
	/// reading the list.
	/// </summary>
	IEnumerator RefreshRooms(bool _showWaiting)
	{
		refreshingRooms = true;
		// reset the room select index
		selectedRoom = -1;

		if(_showWaiting)
		{
			Loading.Instance.Show("Refreshing...");
		}
			
			
		while(PhotonNetwork.connected == true)
		{
			
			// Disconnect is issued only when not already disconnecting, so it isn't repeated every
			// frame while the shutdown is under way.
			if(PhotonNetwork.connectionState != ConnectionState.Disconnecting)
			{
				
				PhotonNetwork.Disconnect();
			}
			yield return null;
		}
			
		while(PhotonNetwork.connected == false)
		{
			
			// ConnectToMaster is called only from states outside this set, so a connect already in
			// progress isn't restarted each frame.
			if (PhotonNetwork.connectionState != ConnectionState.InitializingApplication
				&& PhotonNetwork.connectionState != ConnectionState.Connecting 
				&& PhotonNetwork.connectionState != ConnectionState.Disconnecting 
				&& PhotonNetwork.connectionState != ConnectionState.Connected)
			{
				PhotonNetwork.ConnectToMaster(DataManager.Instance.ServerAddress,5055,"YOUR_PHOTON_APP_ID","1" );
			}

			yield return null;
		}
		yield return new WaitForSeconds(0.75f);
		Debug.Log("PhotonNetwork.GetRoomList() " + PhotonNetwork.GetRoomList().Length);
		currentPing = PhotonNetwork.GetPing();
		availableRooms = PhotonNetwork.GetRoomList();
		totalPlayers = PhotonNetwork.countOfPlayers;
		totalRooms = availableRooms.Length;

		// Runs after availableRooms is replaced, so the entry indices match the new array.
		UpdateUI();
		if(_showWaiting)
		{
			Loading.Instance.Close();
		}
		// Cleared last, so pollers see the flag drop only after availableRooms and the UI are both
		// updated.
		refreshingRooms = false;

	}


	public void OpenCreateRoom()
	{
		CreateRoom.Instance.Show();
	}
	public void JoinRandomRoom()
	{
		StartCoroutine (RandomRoomRefresh ());

	}
	/// <summary>
	/// Does its own disconnect and reconnect, then starts RefreshRooms (which reconnects again) and
	/// polls refreshingRooms to wait for it.
	/// </summary>
	IEnumerator RandomRoomRefresh()
	{
		Loading.Instance.Show("Searching...");

		while(PhotonNetwork.connected == true)
		{

			if(PhotonNetwork.connectionState != ConnectionState.Disconnecting)
			{

				PhotonNetwork.Disconnect();
			}
			yield return null;
		}
		while(PhotonNetwork.connected == false)
		{

			if (PhotonNetwork.connectionState != ConnectionState.InitializingApplication
				&& PhotonNetwork.connectionState != ConnectionState.Connecting 
				&& PhotonNetwork.connectionState != ConnectionState.Disconnecting 
				&& PhotonNetwork.connectionState != ConnectionState.Connected)
			{
				PhotonNetwork.ConnectToMaster(DataManager.Instance.ServerAddress,5055,"YOUR_PHOTON_APP_ID","1" );
			}

			yield return null;
		}
		yield return new WaitForSeconds(0.75f);
		StartCoroutine(RefreshRooms(false));
		while(refreshingRooms)
		{
			yield return null;
		}
		// Both the empty-list case and the no-free-room case offer to create a room; choosing
		// Create calls OpenCreateRoom on this object by name.
		if (availableRooms.Length <= 0) {
			Loading.Instance.Close();
			ConfirmDialogueScreen.Instance.Show ("No room found !\n\n You want to create room?", true, true, "Create", "Cancel", gameObject, "OpenCreateRoom");
			yield break;
		}
		// A room is free when it is open and has a spare slot. The Gunfight gold rule is checked
		// only on the room picked, not while filtering.
		var freeRooms = availableRooms.Where (p => p.IsOpen && p.PlayerCount < p.MaxPlayers).ToList();
		if (freeRooms.Count <= 0) {
			Loading.Instance.Close();
			ConfirmDialogueScreen.Instance.Show ("No room Free !\n\n You want to create room?", true, true, "Create", "Cancel", gameObject, "OpenCreateRoom");
			yield break;
		}
		// The int overload of Random.Range excludes its upper bound, so irand runs from 1 to Count
		// and irand - 1 is a valid index. With 3 free rooms, irand is 1, 2 or 3.
		int irand = Random.Range (1, freeRooms.Count + 1);
		RoomInfo roomRnd = freeRooms [irand - 1];
		// If the pick is a Gunfight room the player can't afford, the search ends with a message
		// instead of trying another room.
		if ((string)roomRnd.CustomProperties["GameMode"] == "Gunfight" && DataManager.Instance.User.Base.Gold <= (int)roomRnd.CustomProperties["Gold"]) {
			Loading.Instance.Close();
			ConfirmDialogueScreen.Instance.Show ("Room found: Gunfight mode !\n\n You are not enough Gold to join , please try again! ", true, false, "Ok", "Cancel", null, string.Empty);
			yield break;
		}
		int roundGunfight = roomRnd.customProperties ["WeaponName"] != null ? (int)roomRnd.customProperties ["Rounds"] : -1;
		int goldGunfight = roomRnd.customProperties ["WeaponName"] != null ? (int)roomRnd.customProperties ["Gold"] : -1;
		StartCoroutine (JoinCreateRoom(roomRnd.Name, (string)roomRnd.customProperties ["MapName"], roomRnd.maxPlayers, (string)roomRnd.customProperties ["GameMode"], (string)roomRnd.customProperties ["SpecMode"], (float)roomRnd.customProperties ["RoundDuration"],
			roomRnd.customProperties ["WeaponName"] != null ? (string)roomRnd.customProperties ["WeaponName"] : "No",roundGunfight,goldGunfight));
		// The overlay closes as soon as the join coroutine starts; the join itself continues in
		// that coroutine.
		Loading.Instance.Close();

	}

	/// <summary>
	/// Public coroutine that callers must start themselves. It reconnects and records the name,
	/// then stops this component's coroutines before starting a refresh, waiting for it and
	/// searching for the name.
	/// </summary>
	public IEnumerator JoinByName(string _name)
	{
		Loading.Instance.Show("Connecting to room...");

		while(PhotonNetwork.connected == true)
		{

			if(PhotonNetwork.connectionState != ConnectionState.Disconnecting)
			{

				PhotonNetwork.Disconnect();
			}
			yield return null;
		}

		while(PhotonNetwork.connected == false)
		{

			if (PhotonNetwork.connectionState != ConnectionState.InitializingApplication
				&& PhotonNetwork.connectionState != ConnectionState.Connecting 
				&& PhotonNetwork.connectionState != ConnectionState.Disconnecting 
				&& PhotonNetwork.connectionState != ConnectionState.Connected)
			{
				PhotonNetwork.ConnectToMaster(DataManager.Instance.ServerAddress,5055,"YOUR_PHOTON_APP_ID","1" );
			}

			yield return null;
		}
		yield return new WaitForSeconds(0.75f);
		NameRoomJoin = _name;

		StopAllCoroutines ();

		StartCoroutine(RefreshRooms(false));
		while(refreshingRooms)
		{
			yield return null;
		}
		StartSearchConnectName();
	}

	/// <summary>
	/// Joins the first open room whose name equals NameRoomJoin exactly; a closed or missing room
	/// leads to the create-room prompt.
	/// </summary>
	private void StartSearchConnectName()
	{
		for(int i= 0;i< availableRooms.Length;i++)
			if(availableRooms [i].Name == NameRoomJoin && availableRooms [i].IsOpen)
			{
				int roundGunfight = availableRooms [i].customProperties ["WeaponName"] != null ? (int)availableRooms [i].customProperties ["Rounds"] : -1;
				int goldGunfight = availableRooms [i].customProperties ["WeaponName"] != null ? (int)availableRooms [i].customProperties ["Gold"] : -1;
				StartCoroutine (JoinCreateRoom(NameRoomJoin,  (string) availableRooms[i].customProperties["MapName"],  availableRooms[i].maxPlayers, (string) availableRooms[i].customProperties ["GameMode"],  (string)availableRooms [i].customProperties ["SpecMode"], (float)availableRooms [i].customProperties ["RoundDuration"]
					, availableRooms [i].customProperties ["WeaponName"] != null ? (string)availableRooms [i].customProperties ["WeaponName"] : "No",roundGunfight,goldGunfight));
				Loading.Instance.Close();
				return;
			}
		Loading.Instance.Close();
		ConfirmDialogueScreen.Instance.Show ("No room found !.\n\n You want to create room?", true, true, "Create", "Cancel", gameObject, "OpenCreateRoom");

	}

	/// <summary>
	/// Photon callback, found by name, after any join or create succeeds. Gunfight rooms go to the
	/// waiting room; every other mode switches to multiplayer mode and loads the map.
	/// </summary>
	private void OnJoinedRoom()
	{
		Debug.Log ("multiplayer mode");
		if ((string)PhotonNetwork.room.customProperties ["GameMode"] != "Gunfight") {
			
			DataManager.Instance.MultiplayerMode = true;
			// The message queue is paused before the map loads, so incoming network messages are
			// held rather than dispatched during the load.
			PhotonNetwork.isMessageQueueRunning = false;
			StartCoroutine(LoadCache ((string)PhotonNetwork.room.customProperties ["MapName"]));
		} else {
			Loading.Instance.Close ();
			WaitRoom.Instance.Show ();
		}
	}
	/// <summary>
	/// Finds the map's PackBundle by name and loads its bundle from Unity's cache when Pack.Version
	/// matches, downloading it otherwise. The bundle is stored on DataManager before LoadScene so
	/// the new scene can reach it.
	/// </summary>
	IEnumerator LoadCache(string sceneName)
	{
		PackBundle Pack = DataManager.Instance.listPack.Where (p => p.Name == sceneName).FirstOrDefault ();
		Debug.Log ("load ");
		//Start downloading the file

		WWW www = WWW.LoadFromCacheOrDownload("http://" + DataManager.Instance.ServerAddress + "/LegendOfGun/" + Pack.Name + ".android.unity3d", Pack.Version);

		//Wait for download to complete
		while (!www.isDone)
		{
			yield return null;
		}

		yield return www;

		// On a download error the overlay closes and no scene is loaded.
		if (!string.IsNullOrEmpty(www.error))
		{
			print(www.error); //error catching
			Loading.Instance.Close();
			yield break;
		}

		//Cache hoac tai tu server
		DataManager.Instance.AssetBunldeCached = www.assetBundle;

		//Dislay your scene
		SceneManager.LoadScene(sceneName);
		//Dispose the WWW class
		www.Dispose();
	}

	/// <summary>
	/// Non-coroutine entry point, so other components can start JoinCreateRoom with its lifetime
	/// tied to this component.
	/// </summary>
	public void CallJoinCreateRoom(string newRoomName, string newMapName, int newMaxPlayers, string newGameMode, string newSpecMode, float roundDuration,string weaponName, int roundGunFight, int goldGunfight)
	{
		StartCoroutine (JoinCreateRoom (newRoomName, newMapName, newMaxPlayers, newGameMode, newSpecMode, roundDuration,weaponName,roundGunFight, goldGunfight));
	}
	/// <summary>
	/// Waits for a connection, then sets the user's nickname plus Level and Avatar player
	/// properties and stores the nickname in PlayerPrefs before joining.
	/// </summary>
	public IEnumerator JoinCreateRoom(string newRoomName, string newMapName, int newMaxPlayers, string newGameMode, string newSpecMode, float roundDuration,string weaponName, int roundGunFight, int goldGunfight)
	{

		while(PhotonNetwork.connected == false)
		{
			
			if (PhotonNetwork.connectionState != ConnectionState.InitializingApplication
				&& PhotonNetwork.connectionState != ConnectionState.Connecting 
				&& PhotonNetwork.connectionState != ConnectionState.Disconnecting 
				&& PhotonNetwork.connectionState != ConnectionState.Connected)
			{
				PhotonNetwork.ConnectToMaster(DataManager.Instance.ServerAddress,5055,"YOUR_PHOTON_APP_ID","1" );
			}

			yield return null;
		}
			
		yield return new WaitForSeconds(0.5f);

		PhotonNetwork.playerName = DataManager.Instance.User.Base.NickName;
		ExitGames.Client.Photon.Hashtable setPlayerProperties = new ExitGames.Client.Photon.Hashtable ();
		setPlayerProperties.Add ("Level", DataManager.Instance.User.Base.Level);
		setPlayerProperties.Add ("Avatar", DataManager.Instance.User.Base.Avatar);
		PhotonNetwork.player.SetCustomProperties (setPlayerProperties);

		PlayerPrefs.SetString("NickName", PhotonNetwork.playerName);


		if (PhotonNetwork.connected)
		{
			
			ExitGames.Client.Photon.Hashtable _mapProps = new ExitGames.Client.Photon.Hashtable();
			_mapProps["MapName"]		= newMapName;
			_mapProps["GameMode"]	= newGameMode;
			_mapProps["SpecMode"] = newSpecMode;
			_mapProps["RoundDuration"] = roundDuration;

			// A weaponName of "No" marks a non-Gunfight room: WeaponName, Rounds and Gold are then
			// neither stored nor listed. This is why the join paths test WeaponName for null
			// before reading Rounds and Gold.
			if (weaponName != "No") {
				
				_mapProps["WeaponName"]	= weaponName;
				_mapProps["Rounds"] = roundGunFight;
				_mapProps["Gold"]	= goldGunfight;
			}

			// Only the keys named here are visible in the lobby, so these are the only custom
			// properties available in availableRooms.
			string[] roomPropsInLobby;
			if (weaponName != "No") {
				roomPropsInLobby = new string[] {"MapName", "GameMode", "SpecMode", "RoundDuration", "WeaponName", "Rounds","Gold"};
			} else {
				roomPropsInLobby = new string[] {"MapName", "GameMode", "SpecMode", "RoundDuration"};
			}
			// maxPlayers is narrowed to a byte, so a value above 255 wraps.
			RoomOptions options = new RoomOptions() { cleanupCacheOnLeave = true, isOpen = true, isVisible = true,  maxPlayers = (byte)newMaxPlayers , customRoomProperties = _mapProps, customRoomPropertiesForLobby = roomPropsInLobby};

			// Joins the named room if it exists and creates it with these options otherwise.
			// Success ends in OnJoinedRoom; failure ends in one of the callbacks below.
			PhotonNetwork.JoinOrCreateRoom(newRoomName, options, null);

		}
		else
		{
			yield return null;
		}
	}

	/// <summary>
	/// Failure callbacks: each stops every coroutine on this component, ending any pending refresh,
	/// search or join.
	/// </summary>
	void OnPhotonCreateGameFailed()
	{
		this.StopAllCoroutines();
	}

	void OnPhotonJoinRoomFailed()
	{
		this.StopAllCoroutines();
	}


	/// <summary>
	/// Also fires when connecting fails, which halts the reconnect loops that would otherwise keep
	/// waiting.
	/// </summary>
	void OnFailedToConnectToPhoton()
	{
		this.StopAllCoroutines();
	}

}
