// Stand-in for Photon PUN classic's room and player classes (not Photon): RoomInfo (lobby listing), Room (joined room), PhotonPlayer, RoomOptions, TypedLobby.
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;

public class RoomOptions
{
	public bool isVisible = true;
	public bool isOpen = true;
	public byte maxPlayers;
	public bool cleanupCacheOnLeave = true;
	public Hashtable customRoomProperties;
	public string[] customRoomPropertiesForLobby;
}

public class TypedLobby { }

// What the lobby lists about a room: only the properties the room made visible in the lobby.
public class RoomInfo
{
	protected string roomName;
	protected Hashtable properties = new Hashtable();
	protected int listedPlayers;
	protected byte maxPlayersField;
	protected bool openField = true, visibleField = true;

	internal RoomInfo() { }
	internal RoomInfo(string name, int players, byte max, bool open, bool visible)
	{
		roomName = name; listedPlayers = players; maxPlayersField = max; openField = open; visibleField = visible;
	}

	public string Name => roomName;
	public virtual int PlayerCount => listedPlayers;
	public byte MaxPlayers => maxPlayersField;
	public byte maxPlayers => maxPlayersField;
	public virtual bool IsOpen { get => openField; set => openField = value; }
	internal bool IsVisible { get => visibleField; set => visibleField = value; }
	public Hashtable CustomProperties => properties;
	public Hashtable customProperties => properties;
	public override string ToString() => $"Room '{roomName}' {PlayerCount}/{maxPlayersField} open:{openField}";
}

// A room on a master server (or the offline room); the joined client sees all its properties.
public class Room : RoomInfo
{
	internal readonly List<PhotonPlayer> players = new List<PhotonPlayer>();
	internal string[] lobbyKeys;

	internal Room(string roomName, RoomOptions options)
	{
		options = options ?? new RoomOptions();
		this.roomName = roomName;
		maxPlayersField = options.maxPlayers;
		openField = options.isOpen;
		visibleField = options.isVisible;
		if (options.customRoomProperties != null) properties = new Hashtable(options.customRoomProperties);
		lobbyKeys = options.customRoomPropertiesForLobby ?? new string[0];
	}

	public override int PlayerCount => players.Count;
	internal int MasterClientId => players.Count == 0 ? -1 : players.Min(p => p.ID);

	// Merges the given properties (a null value removes the key); the lobby listing follows.
	public void SetCustomProperties(Hashtable propertiesToSet)
	{
		PhotonPlayer.Merge(properties, propertiesToSet);
	}

	internal bool IsFull => maxPlayersField > 0 && players.Count >= maxPlayersField;

	internal PhotonPlayer AddPlayer(PhotonPlayer p)
	{
		// IDs continue from the highest ID present, so the ID of a player who was highest and left
		// is given out again, unlike the Photon server, which never reuses an actor number within
		// a room.
		p.ID = players.Count == 0 ? 1 : players.Max(x => x.ID) + 1;
		p.room = this;
		players.Add(p);
		return p;
	}

	internal void RemovePlayer(PhotonPlayer p)
	{
		players.Remove(p);
		if (p.room == this) { p.room = null; p.ID = -1; }
	}

	internal RoomInfo LobbyCopy()
	{
		var info = new RoomInfo(roomName, players.Count, maxPlayersField, openField, visibleField);
		foreach (var k in lobbyKeys) if (properties.ContainsKey(k)) info.CustomProperties[k] = properties[k];
		return info;
	}
}

public class PhotonPlayer
{
	public int ID = -1;
	public readonly bool IsLocal;
	internal Room room;
	readonly Hashtable properties = new Hashtable();

	public PhotonPlayer(bool isLocal, string nickName) { IsLocal = isLocal; NickName = nickName; }

	public string NickName { get; set; }
	public Hashtable CustomProperties => properties;
	public Hashtable customProperties => properties;

	public void SetCustomProperties(Hashtable propertiesToSet) => Merge(properties, propertiesToSet);

	internal static void Merge(Hashtable target, Hashtable changes)
	{
		if (changes == null) return;
		foreach (var kv in changes)
			if (kv.Value == null) target.Remove(kv.Key); else target[kv.Key] = kv.Value;
	}

	public override string ToString() => $"#{ID} '{NickName}'";
}
