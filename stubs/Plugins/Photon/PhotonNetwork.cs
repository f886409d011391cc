// Stand-in for Photon PUN classic's PhotonNetwork (not Photon): connection states that advance over frames against an in-process
// PhotonServer, rooms and offline mode, PhotonNetwork.Instantiate from Resources; callbacks are broadcast to every active MonoBehaviour.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public enum ConnectionState { Disconnected, Connecting, Connected, Disconnecting, InitializingApplication }

public enum PhotonTargets { All, Others, MasterClient, AllBuffered, OthersBuffered, AllViaServer, AllBufferedViaServer }

public static class PhotonNetwork
{
	const int ConnectFrames = 2;
	static ConnectionState state = ConnectionState.Disconnected;
	static int wait;
	static string targetAddress;
	static int targetPort;
	static PhotonServer server;
	static bool offline;
	static Room currentRoom;
	static readonly List<Action> pending = new List<Action>();
	static int lastViewId;
	internal static bool spawning;
	internal static object[] spawnData;

	public static readonly PhotonPlayer player = new PhotonPlayer(true, "");
	public static float BackgroundTimeout = 60f;
	// While false, nothing arriving from the server is dispatched (connection steps and room results wait).
	public static bool isMessageQueueRunning = true;

	public static bool offlineMode
	{
		get => offline;
		set
		{
			if (value == offline) return;
			if (value && (state == ConnectionState.Connected || state == ConnectionState.Connecting))
			{
				Debug.LogError("Can't start OFFLINE mode while connected!");
				return;
			}
			DropConnection();
			// Turning offline mode on sends no callback here, unlike PUN classic, which sends
			// OnConnectedToMaster when offline mode starts.
			offline = value;
		}
	}

	public static ConnectionState connectionState => offline ? ConnectionState.Connected : state;
	public static bool connected => offline || state == ConnectionState.Connected;
	public static bool inRoom => currentRoom != null;
	public static Room room => currentRoom;
	public static bool isMasterClient => offline || currentRoom != null && currentRoom.MasterClientId == player.ID;
	public static string playerName { get => player.NickName; set => player.NickName = value; }
	public static PhotonPlayer[] playerList => currentRoom == null ? new[] { player } : currentRoom.players.ToArray();
	static bool OnMaster => !offline && state == ConnectionState.Connected && server != null;
	public static int countOfPlayers => OnMaster ? server.rooms.Sum(r => r.PlayerCount) + (currentRoom == null ? 1 : 0) : 0;
	public static int GetPing() => OnMaster ? server.LatencyMs : 0;
	public static RoomInfo[] GetRoomList() => OnMaster ? server.rooms.Where(r => r.IsVisible).Select(r => r.LobbyCopy()).ToArray() : new RoomInfo[0];

	public static bool ConnectToMaster(string masterServerAddress, int port, string appID, string gameVersion)
	{
		if (offline) { Debug.LogWarning("ConnectToMaster() disabled in offline mode."); return false; }
		if (state != ConnectionState.Disconnected) { Debug.LogWarning("ConnectToMaster() was called while the state is " + state); return false; }
		targetAddress = masterServerAddress;
		targetPort = port;
		state = ConnectionState.Connecting;
		wait = ConnectFrames;
		SchedulePump();
		return true;
	}

	public static void Disconnect()
	{
		if (offline)
		{
			offline = false;
			DropConnection();
			Host.Broadcast("OnDisconnectedFromPhoton");
			return;
		}
		if (state == ConnectionState.Disconnected || state == ConnectionState.Disconnecting) return;
		state = ConnectionState.Disconnecting;
		SchedulePump();
	}

	public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
	{
		// typedLobby is ignored and every room goes into one shared list, unlike PUN classic,
		// which lists the room in the given lobby.
		return RoomOperation("CreateRoom", roomName, roomOptions, true, false);
	}

	public static bool JoinOrCreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
	{
		return RoomOperation("JoinOrCreateRoom", roomName, roomOptions, true, true);
	}

	static bool RoomOperation(string op, string roomName, RoomOptions options, bool create, bool join)
	{
		if (currentRoom != null) { Debug.LogError(op + " failed. The client is already in a room."); return false; }
		if (offline)
		{
			Enter(new Room(roomName ?? "offline room", options), true);
			return true;
		}
		if (!OnMaster) { Debug.LogError(op + " failed. Client is not on Master Server or not yet ready to call operations."); return false; }
		// Failures are broadcast with no arguments, unlike PUN classic, which passes the error
		// code and message to the failure callback.
		pending.Add(() =>
		{
			if (currentRoom != null) return;
			Room r = server.rooms.FirstOrDefault(x => x.Name == roomName);
			if (r == null && create)
			{
				r = new Room(roomName ?? Guid.NewGuid().ToString(), options);
				server.rooms.Add(r);
				Enter(r, true);
			}
			else if (r != null && join && r.IsOpen && !r.IsFull) Enter(r, false);
			else Host.Broadcast(join ? "OnPhotonJoinRoomFailed" : "OnPhotonCreateGameFailed");
		});
		SchedulePump();
		return true;
	}

	static void Enter(Room r, bool created)
	{
		r.AddPlayer(player);
		currentRoom = r;
		if (created) Host.Broadcast("OnCreatedRoom");
		Host.Broadcast("OnJoinedRoom");
	}

	public static bool LeaveRoom()
	{
		if (currentRoom == null) { Debug.LogWarning("PhotonNetwork.LeaveRoom() called while not in a room."); return false; }
		LeaveCurrentRoom();
		if (offline) Host.Broadcast("OnLeftRoom");
		else { pending.Add(() => Host.Broadcast("OnLeftRoom")); SchedulePump(); }
		return true;
	}

	static void LeaveCurrentRoom()
	{
		if (currentRoom == null) return;
		currentRoom.RemovePlayer(player);
		if (currentRoom.PlayerCount == 0) server?.rooms.Remove(currentRoom);
		currentRoom = null;
	}

	static void DropConnection()
	{
		LeaveCurrentRoom();
		pending.Clear();
		server = null;
		state = ConnectionState.Disconnected;
	}

	public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group)
	{
		return Instantiate(prefabName, position, rotation, group, null);
	}

	// Clones the prefab found by name in Resources; its PhotonViews belong to the local player and carry the data (also during Awake).
	public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group, object[] data)
	{
		// Spawns only on this client and never uses group, unlike PUN classic, which also
		// instantiates the object on the other clients in the room and puts its views in that
		// interest group.
		if (currentRoom == null) { Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Client should be in a room."); return null; }
		var prefab = Resources.Load(prefabName) as GameObject;
		if (prefab == null) { Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Verify the Prefab is in a Resources folder."); return null; }
		if (prefab.GetComponent<PhotonView>() == null) { Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Prefab must have a PhotonView component."); return null; }
		GameObject go;
		spawning = true;
		spawnData = data;
		try { go = UnityEngine.Object.Instantiate(prefab, position, rotation); }
		finally { spawning = false; spawnData = null; }
		foreach (var view in go.GetComponentsInChildren<PhotonView>(true))
			view.SetInstantiated(player.ID, player.ID * 1000 + ++lastViewId, data);
		return go;
	}

	public static void Destroy(GameObject targetGo)
	{
		// Destroys any GameObject, locally only, with no checks, unlike PUN classic, which needs a
		// PhotonView and ownership or master client rights and removes the object on all clients.
		UnityEngine.Object.Destroy(targetGo);
	}

	internal static bool InRoom(Room r) => r != null && r == currentRoom;

	internal static void Queue(Action a)
	{
		pending.Add(a);
		SchedulePump();
	}

	internal static void ResetClient()
	{
		offline = false;
		DropConnection();
		isMessageQueueRunning = true;
		player.CustomProperties.Clear();
	}

	static void SchedulePump()
	{
		Host.BeforeFrame -= Pump;
		Host.BeforeFrame += Pump;
	}

	// One step per frame, on the main thread before the frame's scripts run.
	static void Pump()
	{
		if (!isMessageQueueRunning) return;
		if (state == ConnectionState.Connecting && --wait <= 0)
		{
			server = PhotonServer.Find(targetAddress, targetPort);
			state = server != null ? ConnectionState.Connected : ConnectionState.Disconnected;
			if (server != null) { Host.Broadcast("OnConnectedToPhoton"); Host.Broadcast("OnJoinedLobby"); }
			else Host.Broadcast("OnFailedToConnectToPhoton");
			return;
		}
		if (state == ConnectionState.Disconnecting || state == ConnectionState.Connected && !server.running)
		{
			bool lost = state == ConnectionState.Connected;
			DropConnection();
			if (lost) Host.Broadcast("OnConnectionFail");
			Host.Broadcast("OnDisconnectedFromPhoton");
			return;
		}
		if (pending.Count == 0) return;
		var now = pending.ToArray();
		pending.Clear();
		foreach (var a in now) a();
	}
}
