// The lobby's room screens inside UI-Scene (room list, creation, bets, wait room, chat, loading
// screen) and the player screens (player info, friends, leaderboards, PvP rank).
using System.Collections.Generic;
using LorraNex;
using UnityEngine;
using UnityEngine.UI;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public static partial class Scenes
{
	public const string SampleRival = "Rival";

	static void BuildRoomScreens(Transform canvas)
	{
		LoadingScene loading = BuildLoadingScreen(canvas);
		MainMenu.Instance.LoadingScreen = loading;
		RoomListSearch list = BuildRoomList(canvas);
		BuildCreateRoom(canvas);
		BuildBetSetup(canvas);
		BuildJoinByName(canvas);
		BuildWaitRoom(canvas, loading);
		InfoPlayer info = BuildInfoPlayer(canvas);
		LeaderboardsScreen board = BuildLeaderboards(canvas);
		FriendPanel friends = BuildFriendPanel(canvas);
		BuildRankPvP(canvas);
		Transform buttons = MainMenu.Instance.mainTransition.transform;
		// Show, then refresh: RoomListSearch.Start's refresh is cut when BuildRoomList fades the list out.
		Btn(buttons, "PvPButton", "PvP", list.Show).onClick.AddListener(list.refresh_click);
		Btn(buttons, "ProfileButton", "Profile", info.ShowMyPlayerInfo);
		Btn(buttons, "LeaderboardsButton", "Leaderboards", board.Show);
		Btn(buttons, "FriendsButton", "Friends", friends.Show);
	}

	/// <summary>Host side, for a person to try the room jobs from the start (Program calls it; the room tests too): three rooms
	/// other players made on the Photon master and one more player on the game server, at that address.</summary>
	public static void AddSampleData(string address)
	{
		PhotonServer photon = PhotonServer.Find(address, 5055);
		photon.AddRoom("Port Full", 2, 2, RoomProps(PvPPort, "TDM"));
		photon.AddRoom("Dust Bomb", 10, 3, RoomProps(PvPDust, "NORMAL"));
		Hashtable gf = RoomProps(PvPPort, "Gunfight");
		gf["WeaponName"] = "AK47"; gf["Rounds"] = 5; gf["Gold"] = 4000;
		photon.AddRoom("Port Gunfight", 2, 1, gf);
		// A rich player to sign in as (rival@mail.com, "secret") for the Gunfight bets, who has finished missions 1-5
		// (3 stars each), so the boss screen is open to him.
		DEngine.Server.Account account = DEngine.Server.GameServer.Find(address + ":2001").Register("rival@mail.com", "secret", SampleRival);
		DEngine.Common.GameLogic.UserGameGun rival = account.User;
		rival.Base.Gold = 20000; rival.Base.Level = 12; rival.Base.LevelRank = 2; rival.Base.TotalWin = 7; rival.Base.TotalLost = 3;
		rival.Base.MissionUnlock = 6;
		account.MissionXml = "<Missions>" + string.Concat(System.Linq.Enumerable.Repeat("<MissionUnlock><Star>3</Star></MissionUnlock>", 5)) + "</Missions>";
	}

	/// <summary>The properties a room made by the game has (RoomListSearch.JoinCreateRoom).</summary>
	public static Hashtable RoomProps(string map, string mode)
	{
		return new Hashtable { { "MapName", map }, { "GameMode", mode }, { "SpecMode", "CLOSE" }, { "RoundDuration", 600f } };
	}

	/// <summary>A panel shown and hidden by its transition, starting hidden.</summary>
	static TransitionalObject HiddenPanel(Transform parent, string name)
	{
		TransitionalObject t = Ui<TransitionalObject>(parent, name);
		t.gameObject.SetActive(false);
		return t;
	}

	static Text RoomText(Transform parent, string name, string text = "")
	{
		Text t = Ui<Text>(parent, name);
		t.text = text;
		return t;
	}

	static LoadingScene BuildLoadingScreen(Transform canvas)
	{
		LoadingScene loading = Ui<LoadingScene>(canvas, "LoadingScreen");
		loading.TextLoad = RoomText(loading.transform, "LoadingSceneText");
		loading.slider = Ui<Slider>(loading.transform, "LoadingSceneSlider");
		return loading;
	}

	static RoomListSearch.AvailableMaps PvPMap(string name, string view)
	{
		return new RoomListSearch.AvailableMaps { mapName = name, mapNameView = view, mapPreview = new Sprite(name) };
	}

	static RoomListSearch BuildRoomList(Transform canvas)
	{
		// Active for its first frames (its Start sets Instance, which CreateRoom and MainMenu use),
		// then faded out: shown, it would also take the PvE rooms' OnJoinedRoom.
		RoomListSearch list = Ui<RoomListSearch>(canvas, "RoomListSearch");
		list.mainTransition = list.gameObject.AddComponent<TransitionalObject>();
		list.container = Ui<RectTransform>(list.transform, "RoomList");
		list.vertical = list.container.gameObject.AddComponent<VerticalLayoutGroup>();
		list.spacing = 10;
		list.availableMapsBomb = new[] { PvPMap(PvPDust, "Dust"), PvPMap(PvPPort, "Port") };
		list.availableMapsDM = new[] { PvPMap(PvPPort, "Port"), PvPMap(PvPDust, "Dust") };
		list.availableMapsGF = new[] { PvPMap(PvPDust, "Dust"), PvPMap(PvPPort, "Port") };
		list.availableMaps = list.availableMapsBomb;

		GameObject row = Host.NewPrefab("RoomEntry");
		row.AddComponent<RectTransform>();
		RoomEntry entry = row.AddComponent<RoomEntry>();
		entry.Selected = new Sprite("RoomSelected");
		entry.index = RoomText(row.transform, "Number");
		entry.RoomName = RoomText(row.transform, "Name");
		entry.MapName = RoomText(row.transform, "Map");
		entry.Players = RoomText(row.transform, "Players");
		entry.ObjTrans = HiddenPanel(row.transform, "Selected");
		Ui<Image>(entry.ObjTrans.transform, "Frame").sprite = entry.Selected;
		list.PrefabRoomEntry = row;
		list.mainTransition.TriggerFadeOut();
		return list;
	}

	static void BuildCreateRoom(Transform canvas)
	{
		CreateRoom create = Ui<CreateRoom>(canvas, "CreateRoom");
		Transform t = create.transform;
		create.mainTransition = create.gameObject.AddComponent<TransitionGroup>();
		create.rightWindowTransition = Ui<TransitionalObject>(t, "CreateRoomWindow");
		create.mainTransition.transitionalObjects.Add(create.rightWindowTransition);
		create.TxtNameRoom = Ui<InputField>(t, "CreateRoomName");
		create.TxtMaxPlayer = RoomText(t, "CreateRoomMaxPlayers");
		create.BtnBackPlayer = Btn(t, "CreateRoomBackPlayers", "<", create.BackPlayerLimit);
		create.BtnNextPlayer = Btn(t, "CreateRoomNextPlayers", ">", create.NextPlayerLimit);
		create.TxtGameMode = RoomText(t, "CreateRoomMode");
		create.TxtPrivateRoom = RoomText(t, "CreateRoomSpec");
		create.Map = Ui<Image>(t, "CreateRoomMap");
		create.TxtMapName = RoomText(t, "CreateRoomMapName");
		create.GunSelect = new GameObject("CreateRoomGun", typeof(RectTransform));
		create.GunSelect.transform.SetParent(t, false);
		create.TxtGunName = RoomText(create.GunSelect.transform, "CreateRoomGunName");
	}

	static void BuildBetSetup(Transform canvas)
	{
		BetSetup bet = Ui<BetSetup>(canvas, "BetSetup");
		bet.mainTransition = HiddenPanel(bet.transform, "BetPanel");
		bet.TxtRound = RoomText(bet.mainTransition.transform, "BetRounds");
		bet.TxtGoldReward = RoomText(bet.mainTransition.transform, "BetGold");
	}

	static void BuildJoinByName(Transform canvas)
	{
		// The search coroutine runs on this object, so only the panel below fades out.
		JoinByName join = Ui<JoinByName>(canvas, "JoinByName");
		join.mainTransition = HiddenPanel(join.transform, "JoinByNamePanel");
		join.RoomName = Ui<InputField>(join.mainTransition.transform, "JoinRoomName");
	}

	static void BuildWaitRoom(Transform canvas, LoadingScene loading)
	{
		GameObject go = new GameObject("WaitRoom", typeof(RectTransform));
		go.transform.SetParent(canvas, false);
		Transform t = go.transform;
		// Built before WaitRoom so that their Start runs before WaitRoom's Start hides the room.
		ChatPanel chat = Chat(t);
		Btn(chat.transform, "ChatSend", "Send", chat.Send_click);

		ResetRoom reset = Ui<ResetRoom>(t, "ResetRoom");
		reset.MainTrans = HiddenPanel(reset.transform, "ResetRoomPanel");
		reset.TxtScore = RoomText(reset.MainTrans.transform, "ResetRounds");
		reset.TxtGold = RoomText(reset.MainTrans.transform, "ResetGold");
		reset.TxtGun = RoomText(reset.MainTrans.transform, "ResetWeapon");

		WaitRoom wait = go.AddComponent<WaitRoom>();
		wait.LoadingScreen = loading;
		wait.RoomName = RoomText(t, "WaitRoomName");
		wait.Players = RoomText(t, "WaitRoomPlayers");
		// After WaitRoom: its Start (battle music, Instance) runs when the wait room first shows.
		RoomsManager rooms = go.AddComponent<RoomsManager>();
		go.AddComponent<PhotonView>();
		Btn(t, "WaitBets", "Bets", reset.Show);
		Btn(t, "WaitStart", "Start", rooms.ActiveSceneGP);
		Btn(t, "WaitLeave", "Leave", wait.LeaveRoom_click);
	}

	/// <summary>A chat panel (the wait room's, the match's window): its lines, its input and the line prefab.</summary>
	public static ChatPanel Chat(Transform parent)
	{
		ChatPanel chat = Ui<ChatPanel>(parent, "ChatPanel");
		chat.Container = Ui<RectTransform>(chat.transform, "ChatLines");
		chat.InputChat = Ui<InputField>(chat.transform, "ChatInput");
		GameObject line = Host.NewPrefab("ItemChat");
		ItemChat item = line.AddComponent<ItemChat>();
		item.txtChat = RoomText(line.transform, "ChatText");
		item.Avatar = Ui<Image>(line.transform, "ChatAvatar");
		chat.ItemChatPrefab = line;
		return chat;
	}

	static InfoPlayer BuildInfoPlayer(Transform canvas)
	{
		InfoPlayer info = Ui<InfoPlayer>(canvas, "InfoPlayer");
		Transform t = info.transform;
		info.mainTransition = info.gameObject.AddComponent<TransitionGroup>();
		info.rightWindowTransition = Ui<TransitionalObject>(t, "InfoWindow");
		info.pieBackingTransition = Ui<TransitionalObject>(t, "InfoPieBacking");
		info.mainTransition.transitionalObjects.Add(info.rightWindowTransition);
		info.pieChart = Ui<PieChart>(info.pieBackingTransition.transform, "InfoPieChart");
		Transform w = info.rightWindowTransition.transform;
		info.NickName = RoomText(w, "InfoNickName");
		info.Lvl = RoomText(w, "InfoLevel");
		info.ZombieKill = RoomText(w, "InfoZombieKills");
		info.EnemyKill = RoomText(w, "InfoEnemyKills");
		info.BossKill = RoomText(w, "InfoBossKills");
		info.DestroyBase = RoomText(w, "InfoDestroyBase");
		info.Win = RoomText(w, "InfoWins");
		info.Lose = RoomText(w, "InfoLosses");
		info.Weapons = RoomText(w, "InfoWeapons");
		info.Soliders = RoomText(w, "InfoSoldiers");
		info.ParentGun = new GameObject("InfoGun", typeof(RectTransform));
		info.ParentGun.transform.SetParent(w, false);
		info.Gun = info.ParentGun.AddComponent<Image>();
		info.ListMedal = new List<GameObject>();
		info.ListEquip = new List<Image>();
		for (int i = 1; i <= 4; i++)
		{
			info.ListMedal.Add(Ui<Image>(w, "InfoMedal" + i).gameObject);
			info.ListMedal[i - 1].GetComponent<Image>().sprite = new Sprite("Medal" + i);
			info.ListEquip.Add(Ui<Image>(w, "InfoEquip" + i));
		}
		info.btnAddFriend = Btn(w, "InfoAddFriend", "Add friend", info.AddFriend_click).gameObject;
		info.btnDeleteFriend = Btn(w, "InfoDeleteFriend", "Delete friend", info.DeleteFriend_click).gameObject;
		Btn(w, "InfoClose", "Back", info.Close);
		return info;
	}

	/// <summary>A leaderboard / friend row: rank, nick, value, online state, room, avatar, info and invite buttons.</summary>
	static GameObject BoardRow(string name)
	{
		GameObject row = Host.NewPrefab(name);
		row.AddComponent<RectTransform>();
		LeaderboardEntry e = row.AddComponent<LeaderboardEntry>();
		e.rankLabel = RoomText(row.transform, "Rank");
		e.nameLabel = RoomText(row.transform, "Nick");
		e.multiplierLabel = RoomText(row.transform, "Value");
		e.timeLabel = RoomText(row.transform, "State");
		e.scoreLabel = RoomText(row.transform, "Room");
		e.Avatar = Ui<Image>(row.transform, "RowAvatar");
		e.InfoBtn = Ui<Button>(row.transform, "Info").gameObject;
		e.InviteBtn = Ui<Button>(row.transform, "Invite").gameObject;
		row.AddComponent<BoardRowButtons>();
		return row;
	}

	static LeaderboardsScreen BuildLeaderboards(Transform canvas)
	{
		LeaderboardsScreen board = Ui<LeaderboardsScreen>(canvas, "LeaderboardsScreen");
		board.mainTransition = board.gameObject.AddComponent<TransitionalObject>();
		board.EntryPrefab = BoardRow("LeaderboardEntry");
		board.ContainerLevel = Ui<RectTransform>(board.transform, "TopLevel");
		board.ContainerPvP = Ui<RectTransform>(board.transform, "TopPvP");
		board.ContainerBoss = Ui<RectTransform>(board.transform, "TopBoss");
		Btn(board.transform, "LeaderboardsClose", "Back", board.Close);
		return board;
	}

	static FriendPanel BuildFriendPanel(Transform canvas)
	{
		FriendPanel friends = Ui<FriendPanel>(canvas, "FriendPanel");
		friends.mainTransition = friends.gameObject.AddComponent<TransitionalObject>();
		friends.EntryPrefab = BoardRow("FriendEntry");
		friends.Container = Ui<RectTransform>(friends.transform, "FriendList");
		Btn(friends.transform, "FriendsClose", "Back", friends.Close);
		return friends;
	}

	static void BuildRankPvP(Transform canvas)
	{
		RankPvPMatch rank = Ui<RankPvPMatch>(canvas, "RankPvPMatch");
		RankPvPEntry e = Ui<RankPvPEntry>(rank.transform, "RankPvPEntry");
		e.PosTxt = RoomText(e.transform, "RankPvPPos", "1");
		e.NickTxt = RoomText(e.transform, "RankPvPNick", SampleRival);
		e.ScoreTxt = RoomText(e.transform, "RankPvPScore", "0");
		e.MainWeaponImg = Ui<Image>(e.transform, "RankPvPWeapon");
		e.AvatarImg = Ui<Image>(e.transform, "RankPvPAvatar");
		e.FriendBtn = Btn(e.transform, "RankPvPAddFriend", "Add friend", e.AddFriend_click).gameObject;
	}
}

/// <summary>Start's helper on the leaderboard/friend row prefab (not game code): the inspector's wiring of the row's Info and
/// Invite buttons to its LeaderboardEntry, which Unity copies into every instantiated row.</summary>
public class BoardRowButtons : MonoBehaviour
{
	void Awake()
	{
		LeaderboardEntry e = GetComponent<LeaderboardEntry>();
		e.InfoBtn.GetComponent<Button>().onClick.AddListener(e.ViewInfo);
		e.InviteBtn.GetComponent<Button>().onClick.AddListener(e.InviteRoom);
	}
}
