// HOST SIDE, NOT PHOTON API. Stand-in for a Photon master server (not Photon): an in-process room list registered under an address and port,
// which PhotonNetwork.ConnectToMaster reaches. The host or a test adds rooms and players "made by other players" here.
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;

public class PhotonServer
{
	static readonly Dictionary<string, PhotonServer> servers = new Dictionary<string, PhotonServer>();
	internal readonly List<Room> rooms = new List<Room>();
	internal bool running = true;
	readonly string key;
	internal int LatencyMs;

	PhotonServer(string key) { this.key = key; }

	// Starts (or restarts, empty) the master server at address:port.
	public static PhotonServer Start(string address, int port)
	{
		var s = new PhotonServer(address + ":" + port);
		if (servers.TryGetValue(s.key, out var old)) old.running = false;
		servers[s.key] = s;
		return s;
	}

	public static PhotonServer Find(string address, int port) => servers.TryGetValue(address + ":" + port, out var s) ? s : null;

	// Stops the server; a client connected to it loses the connection on its next frame.
	public void Stop()
	{
		running = false;
		if (servers.TryGetValue(key, out var s) && s == this) servers.Remove(key);
	}

	// Stops every server and puts the client back to its start state (disconnected, online, no room).
	public static void ResetAll()
	{
		foreach (var s in servers.Values.ToList()) s.Stop();
		PhotonNetwork.ResetClient();
	}

	public IEnumerable<Room> Rooms => rooms;
	public Room GetRoom(string name) => rooms.FirstOrDefault(r => r.Name == name);

	// A room made by another player, with playerCount players in it and all its properties listed in the lobby.
	public Room AddRoom(string name, int maxPlayers, int playerCount, Hashtable customProperties, bool open = true, bool visible = true)
	{
		var props = customProperties ?? new Hashtable();
		var r = new Room(name, new RoomOptions
		{
			maxPlayers = (byte)maxPlayers, isOpen = open, isVisible = visible,
			customRoomProperties = props, customRoomPropertiesForLobby = props.Keys.Select(k => k.ToString()).ToArray()
		});
		rooms.Add(r);
		for (int i = 0; i < playerCount; i++) AddPlayer(name, "Player" + (i + 1));
		return r;
	}

	public void RemoveRoom(string name) => rooms.RemoveAll(r => r.Name == name && !PhotonNetwork.InRoom(r));

	public PhotonPlayer[] GetPlayers(string roomName) => GetRoom(roomName)?.players.ToArray() ?? new PhotonPlayer[0];

	// Another player joins the room; set his properties with PhotonPlayer.SetCustomProperties.
	internal PhotonPlayer AddPlayer(string roomName, string nickName)
	{
		var r = GetRoom(roomName);
		var p = r.AddPlayer(new PhotonPlayer(false, nickName));
		if (PhotonNetwork.InRoom(r)) PhotonNetwork.Queue(() => UnityEngine.Host.Broadcast("OnPhotonPlayerConnected", p));
		return p;
	}
}
