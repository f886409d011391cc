/*
 * Drives the lobby's room list, wait room, player info, friends and server notifications end to
 * end against in-process test servers. Each test first shapes the fake Photon server's rooms or
 * the game server's accounts, then reaches the lobby. It then issues UI commands through
 * Program.Run and pumps frames with Host until a condition holds or a timeout passes. Assertions
 * read back visible texts, active flags, room properties and the server's stored accounts. The
 * helpers build on each other: ToLobby comes before ToRoomList, and ToWaitRoom needs neither
 * beforehand.
 */
using System.Linq;
using DEngine.Common.GameLogic;
using LorraNex;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Hashtable = ExitGames.Client.Photon.Hashtable;

/// <summary>The lobby's rooms, wait room, player info and friends, and the server's events (issue 6 jobs 8–11), from the start's UI-Scene
/// with its sample rooms ("Port Full" 2/2, "Dust Bomb" 3/10, "Port Gunfight" 1/2 betting 4000 gold) and sample player "Rival".</summary>
public class RoomTests : GameTest
{
	/// <summary>
	/// Looked up again on every access rather than cached, by the scene address and 5055, so tests
	/// always reach the server that holds the seeded rooms.
	/// </summary>
	static PhotonServer Photon => PhotonServer.Find(Scenes.Address, 5055);

	/// <summary>
	/// xUnit creates a new instance for every test, so the sample rooms and players are seeded
	/// afresh each time; tests that need an empty list remove them explicitly.
	/// </summary>
	public RoomTests() { Scenes.AddSampleData(Scenes.Address); }

	/// <summary>
	/// Takes the component from each direct child of the named object in sibling order and drops
	/// children without it, so the indexes used in assertions follow on-screen order.
	/// </summary>
	static T[] Rows<T>(string container) where T : Component =>
		GameObject.Find(container).transform.Cast<Transform>().Select(t => t.GetComponent<T>()).Where(c => c != null).ToArray();

	/// <summary>
	/// FindObjectsOfType only returns active objects, so a toast is only seen while it is still on
	/// screen.
	/// </summary>
	static string[] Toasts() => Object.FindObjectsOfType<msgFly>().Select(m => m.TxtMsg.text).ToArray();

	/// <summary>
	/// Only meaningful once the client is inside a room.
	/// </summary>
	static object Prop(string key) => PhotonNetwork.room.CustomProperties[key];

	/// <summary>
	/// Gives the default account a set gold amount; for example, 7000 lets a 6000 bet pass but
	/// refuses the next step above it.
	/// </summary>
	void ToLobby(int gold) => ToLobby("tester", a => a.User.Base.Gold = gold);

	void ToLobby(string nick, System.Action<DEngine.Server.Account> edit)
	{
		// Reuses an existing account or registers one with a mail derived from the nick, so
		// calling this after Friends edits that tester account instead of registering it twice.
		edit(Server.GetAccount(nick) ?? Server.Register(nick + "@mail.com", "secret", nick));
		// The edit is made on the server account before entering, so the lobby reached here sees
		// the changed values.
		ToLobby(nick);
	}

	/// <summary>Registers tester and the named players, each his friend.</summary>
	void Friends(params string[] nicks)
	{
		// Registers tester without checking for an existing account, so Friends must run before
		// any ToLobby in the same test.
		Server.Register("tester@mail.com", "secret", "tester");
		foreach (string nick in nicks)
		{
			Server.Register(nick.ToLower() + "@mail.com", "x", nick);
			// Links each friend by nickname, in one direction only, from tester.
			Server.AddFriend("tester", nick);
		}
	}

	static void ToRoomList()
	{
		Program.Run("click PvPButton OnPointerClick");
		Program.Run("click RoomListSearch refresh_click");
		// Waiting for the Loading overlay to hide is what guarantees the rows exist before callers
		// read them; this fails after 10 s.
		Assert.True(Host.RunUntil(() => !Loading.Instance.gameObject.activeSelf, 10));
	}

	static void JoinByName(string room)
	{
		// Does not wait; callers wait for the map scene or the wait room themselves.
		Program.Run("click JoinByName Show");
		Program.Run("type JoinRoomName " + room);
		Program.Run("click JoinByName Search_click");
	}

	/// <summary>Joins a Gunfight room on Dust another player made (him in it) and runs until the wait room shows.</summary>
	void ToWaitRoom()
	{
		// 7000 gold covers the room's 4000 bet.
		ToLobby(7000);
		Hashtable props = Scenes.RoomProps("PvP_Dust", "Gunfight");
		props["WeaponName"] = "AK47"; props["Rounds"] = 5; props["Gold"] = 4000;
		// The other player is already in the room, so joining fills it; the rounds, gold and
		// weapon set here are what the reset screen reads back later.
		Photon.AddRoom("Duel", 2, 1, props);
		// Only the PvP screen is opened; joining by name needs no refreshed list.
		Program.Run("click PvPButton OnPointerClick");
		JoinByName("Duel");
		// A Gunfight join ends in the wait room instead of loading the map.
		Assert.True(Host.RunUntil(() => WaitRoom.Instance.gameObject.activeSelf, 15));
	}

	// ---- job 8: rooms ----

	[Fact]
	public void RefreshListsTheServersRoomsAndSelectingOneHighlightsIt()
	{
		ToLobby();
		// This extra room is added on top of the seed, yet the expected list holds only the three
		// seeded rooms.
		Photon.AddRoom("Spectators", 4, 1, new Hashtable(Scenes.RoomProps("PvP_Dust", "TDM")) { ["SpecMode"] = "OPEN" });
		ToRoomList();
		RoomEntry[] rows = Rows<RoomEntry>("RoomList");
		// Rows are numbered from 1, the map label carries the mode in yellow markup, and the
		// counts read current/max.
		Assert.Equal(new[] { "1 Port Full PvP_Port<color=yellow>(TDM</color>) 2/2", "2 Dust Bomb PvP_Dust<color=yellow>(Bomb</color>) 3/10", "3 Port Gunfight PvP_Port<color=yellow>(Gunfight</color>) 1/2" },
			rows.Select(r => string.Join(" ", r.index.text, r.RoomName.text, r.MapName.text, r.Players.text)));

		// Selecting two rows in turn must leave only the last one highlighted, so selection is
		// exclusive.
		rows[2].Select_click();
		rows[1].Select_click();
		Host.RunSeconds(1);
		Assert.Equal(new[] { false, true, false }, rows.Select(r => r.ObjTrans.gameObject.activeSelf));
		// The search screen must hold exactly that entry as its selection.
		Assert.Same(rows[1], RoomListSearch.Instance.RoomEntrySelect);
	}

	[Theory]
	[InlineData(-1, "Select a room!")]
	[InlineData(0, "Room is Full !")]
	[InlineData(2, "You are not enough Gold to join this room , please try other room! ")]
	public void JoinSelectedRefusesWithItsMessage(int row, string message)
	{
		ToLobby();
		ToRoomList();
		// Row -1 means no selection, row 0 is the full 2/2 room, and row 2 is the Gunfight room
		// whose 4000-gold bet the default account cannot meet.
		if (row >= 0) Rows<RoomEntry>("RoomList")[row].Select_click();
		Program.Run("click RoomListSearch JoinRoomSelected");
		Assert.Equal(message, Dialog(message));
		// A refusal must leave the client outside any room.
		Assert.False(PhotonNetwork.inRoom);
	}

	[Fact]
	public void RandomJoinWithNoRoomOffersToCreateOne()
	{
		ToLobby();
		// Walks a copied list so that removing rooms does not change the sequence being iterated.
		foreach (var r in Photon.Rooms.ToList()) Photon.RemoveRoom(r.Name);
		ToRoomList();
		Program.Run("click RoomListSearch JoinRandomRoom");
		Assert.Equal("No room found !\n\n You want to create room?", Dialog("No room found !\n\n You want to create room?"));
		Assert.Equal("Create", ConfirmDialogueScreen.Instance.OkLabel.text);
		Program.Run("click Dialog OKClick");
		// Confirming the offer opens the create-room screen.
		Assert.True(CreateRoom.Instance.gameObject.activeSelf);
	}

	/// <summary>The room list's refresh reconnects slowly (the server's answers held 4 s): the room made meanwhile is still found.</summary>
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void RandomAndByNameJoinWaitForASlowRefresh(bool byName)
	{
		ToLobby();
		foreach (var r in Photon.Rooms.ToList()) Photon.RemoveRoom(r.Name);
		ToRoomList();
		// Added after the list was fetched, so only a new server query can find it.
		Photon.AddRoom("Late", 10, 1, Scenes.RoomProps("PvP_Dust", "TDM"));
		if (byName) JoinByName("Late"); else Program.Run("click RoomListSearch JoinRandomRoom");
		// Before the stall starts, the client must go disconnected, then connected, then
		// disconnected again, each within 5 s.
		foreach (bool c in new[] { false, true, false }) Assert.True(Host.RunUntil(() => PhotonNetwork.connected == c, 5));
		// Pausing the message queue for 4 s holds back the server's answers; once it resumes, the
		// join must still reach the map.
		PhotonNetwork.isMessageQueueRunning = false;
		Host.RunSeconds(4);
		PhotonNetwork.isMessageQueueRunning = true;
		Assert.True(Host.RunUntil(() => Scene("PvP_Dust"), 15));
	}

	[Fact]
	public void JoinByNameJoinsTheRoomAndLoadsItsMap()
	{
		ToLobby();
		ToRoomList();
		JoinByName("Dust Bomb");
		Assert.True(Host.RunUntil(() => Scene("PvP_Dust"), 15));
		Assert.Equal("Dust Bomb", PhotonNetwork.room.Name);
		// The seeded room holds 3 of 10, so the join makes 4.
		Assert.Equal(4, PhotonNetwork.room.PlayerCount);
	}

	[Fact]
	public void CreateMakesAndJoinsARoomWithTheChosenPropertiesAndLoadsItsMap()
	{
		ToLobby();
		ToRoomList();
		Program.Run("click RoomListSearch OpenCreateRoom");
		// From the defaults, one mode step, one map step, two limit steps back and one spectator
		// step yield "DeathMatch Dust 6 OPEN".
		foreach (string click in new[] { "NextGameMode", "NextMap", "BackPlayerLimit", "BackPlayerLimit", "NextSpecRoom" })
			Program.Run("click CreateRoom " + click);
		Program.Run("type CreateRoomName Night Shift");
		Assert.Equal("DeathMatch Dust 6 OPEN", string.Join(" ", TextOf("CreateRoomMode"), TextOf("CreateRoomMapName"), TextOf("CreateRoomMaxPlayers"), TextOf("CreateRoomSpec")));
		Program.Run("click CreateRoom CreateRoomOk");
		Assert.True(Host.RunUntil(() => Scene("PvP_Dust"), 15));
		Room room = Photon.GetRoom("Night Shift");
		Assert.Equal(6, room.MaxPlayers);
		// The DeathMatch label is stored as TDM, the round duration is a float 600, and
		// non-Gunfight rooms carry no weapon.
		Assert.Equal(new object[] { "PvP_Dust", "TDM", "OPEN", 600f, null }, new[] { "MapName", "GameMode", "SpecMode", "RoundDuration", "WeaponName" }.Select(k => room.CustomProperties[k]));
	}

	[Fact]
	public void GunfightGoesThroughTheBetScreenToTheWaitRoom()
	{
		// 7000 gold allows a bet of up to 6000.
		ToLobby(7000);
		// After a look at the mission map: back in the menu, MissionMgr must not take the room for a mission.
		foreach (string click in new[] { "MissionsButton OnPointerClick", "Stage1 Stage_click", "StageMapClose OnPointerClick" })
			Program.Run("click " + click);
		ToRoomList();
		Program.Run("click RoomListSearch OpenCreateRoom");
		// Two mode steps reach Gunfight, the last mode, and Gunfight fixes the player limit at 2.
		foreach (string click in new[] { "NextGameMode", "NextGameMode", "NextGunClick", "NextMap" })
			Program.Run("click CreateRoom " + click);
		Assert.Equal("2", TextOf("CreateRoomMaxPlayers"));
		Program.Run("type CreateRoomName Duel");
		Program.Run("click CreateRoom CreateRoomOk");
		Host.RunSeconds(1);
		// In Gunfight, OK opens the bet screen instead of creating the room at once.
		Assert.False(CreateRoom.Instance.gameObject.activeSelf);
		// Rounds reach 7, and gold stops at 6000, the cap for 7000 gold; the step past the cap
		// shows the toast.
		foreach (string click in new[] { "NextRound", "NextRound", "NextGold", "NextGold", "NextGold", "NextGold" })
			Program.Run("click BetSetup " + click);
		Assert.Equal("7 6000", TextOf("BetRounds") + " " + TextOf("BetGold"));
		Assert.Contains("You are not enoguht Gold!", Toasts());
		Program.Run("click BetSetup CreateWaitingRoom");
		Assert.True(Host.RunUntil(() => WaitRoom.Instance.gameObject.activeSelf, 15));
		Assert.Equal(new object[] { "PvP_Port", "Gunfight", "AK47", 7, 6000 }, new[] { "MapName", "GameMode", "WeaponName", "Rounds", "Gold" }.Select(Prop));
		// One frame lets the wait room fill in its name and player texts.
		Host.Frame();
		Assert.Equal("Duel tester", TextOf("WaitRoomName") + " " + TextOf("WaitRoomPlayers"));
		// Nothing else in the lobby takes the created room as its own (the wait room still hears the master; MissionMgr would pause it).
		Assert.True(PhotonNetwork.isMessageQueueRunning);
	}

	// ---- job 9: wait room ----

	[Fact]
	public void WaitRoomBetScreenChangesTheRoomsRoundsGoldAndWeapon()
	{
		ToWaitRoom();
		Program.Run("click ResetRoom Show");
		// The reset screen starts from the room's current properties.
		Assert.Equal("5 4000 AK47", TextOf("ResetRounds") + " " + TextOf("ResetGold") + " " + TextOf("ResetWeapon"));
		// Each step writes straight to the room's properties: rounds 5 to 7, gold 4000 to 6000 in
		// two steps, and the weapon back from AK47 to AWP.
		foreach (string click in new[] { "NextScore", "NextGold", "NextGold", "BackWeapon" })
			Program.Run("click ResetRoom " + click);
		Assert.Equal(new object[] { 7, 6000, "AWP" }, new[] { "Rounds", "Gold", "WeaponName" }.Select(Prop));
		// Gold is already at the 6000 cap for 7000 gold, so this step is refused and the property
		// stays at 6000.
		Program.Run("click ResetRoom NextGold");
		Assert.Equal(6000, Prop("Gold"));
		Assert.Contains("You are not enoguht Gold!", Toasts());
	}

	[Fact]
	public void ChatLinesAppearWithTheSendersAvatar()
	{
		ToWaitRoom();
		// Local avatar 2 shows as sprite Avatar1 and remote avatar 1 shows as Avatar0, so sprites
		// are named one below the avatar number.
		DataManager.Instance.User.Base.Avatar = 2;
		Program.Run("type ChatInput ready?");
		Program.Run("click ChatPanel Send_click");
		// Stands in for a chat line arriving from the other player with avatar 1.
		RoomsManager.Instance.SendChatRemote("go!", 1);
		ItemChat[] lines = Rows<ItemChat>("ChatLines");
		Assert.Equal(new[] { "ready? Avatar1", "go! Avatar0" }, lines.Select(l => l.txtChat.text + " " + l.Avatar.sprite.name));
		// Sending must clear the input field.
		Assert.Equal("", GameObject.Find("ChatInput").GetComponent<InputField>().text);
	}

	[Fact]
	public void KickMakesTheNamedPlayerLeave()
	{
		ToWaitRoom();
		// Kicking another name leaves the local client in the room; kicking its own nick sends it
		// back to the room list.
		Program.Run("click WaitRoom KickSend Player1");
		Assert.True(PhotonNetwork.inRoom);
		Program.Run("click WaitRoom KickSend tester");
		Assert.False(PhotonNetwork.inRoom);
		Assert.False(WaitRoom.Instance.gameObject.activeSelf);
		Assert.True(RoomListSearch.Instance.gameObject.activeSelf);
	}

	[Fact]
	public void StartLoadsTheMapAndActivatesItOnceEveryPlayerHasLoaded()
	{
		ToWaitRoom();
		Program.Run("click WaitRoom ActiveSceneGP");
		// Equals is used because the property value comes back boxed as an object.
		Assert.True(Host.RunUntil(() => Equals(PhotonNetwork.player.CustomProperties["Finish"], 1), 10));
		Assert.Equal("Loading Complete !", LoadingScene.Instance.TextLoad.text);
		// The local load alone must not activate the map while the other player has not reported
		// Finish.
		Host.RunSeconds(1);
		Assert.True(Scene(Scenes.Lobby));
		// Once the other player's Finish is set on the server, the map is activated.
		Photon.GetPlayers("Duel").Single(p => !p.IsLocal).SetCustomProperties(new Hashtable { { "Finish", 1 } });
		Assert.True(Host.RunUntil(() => Scene("PvP_Dust"), 10));
	}

	[Fact]
	public void StartWithAMapThatFailsToDownloadHidesTheLoadingScreen()
	{
		ToWaitRoom();
		using WebServer empty = new WebServer(Data);
		// Clearing Unity's cache forces a download from the local web server that ServerAddress
		// now points at.
		Caching.CleanCache();
		DataManager.Instance.ServerAddress = new System.Uri(empty.Url).Authority;
		Program.Run("click WaitRoom ActiveSceneGP");
		// Exactly one request is made, and the loading screen hides while the client stays in the
		// lobby.
		Assert.True(Host.RunUntil(() => empty.Requests.Count == 1 && !LoadingScene.Instance.gameObject.activeSelf, 10));
		Assert.True(Scene(Scenes.Lobby));
	}

	// ---- job 10: player info and friends ----

	[Fact]
	public void PlayerInfoShowsHisStatsMedalChartFavouriteWeaponAndEquippedItems()
	{
		ToLobby("tester", a =>
		{
			UserGameGun u = a.User;
			u.Base.Level = 20; u.Base.LevelRank = 3; u.Base.TotalWin = 4; u.Base.TotalLost = 2;
			u.Base.ZombieKills = 30; u.Base.EnemyKills = 10; u.Base.BossKill = 5; u.Base.DestroyBase = 5;
			UserRoleCL medkit = new UserRoleCL();
			// This role item is expected to show as the Medkit sprite among the equipped items.
			medkit.Base.RoleId = 22; medkit.Base.ElemID = 3; medkit.Base.Slot = 1; medkit.Attrib.Count = 3;
			u.UserRoles.Add(medkit);
		});
		Program.Run("click ProfileButton OnPointerClick");
		InfoPlayer info = InfoPlayer.Instance;
		// A LevelRank of 3 shows as yellow Vip3 after the nick.
		Assert.Equal("tester<color=yellow> (Vip3)</color> 20 4 2 5 3", string.Join(" ", new[] { "InfoNickName", "InfoLevel", "InfoWins", "InfoLosses", "InfoBossKills", "InfoWeapons" }.Select(TextOf)));
		Assert.Equal(new[] { false, false, true, false }, info.ListMedal.Select(m => m.activeSelf));
		// The chart shares come from the kill counts 30, 10, 5 and 5 out of a total of 50: 0.6,
		// 0.2, 0.1 and 0.1.
		Assert.Equal(new[] { 0.6f, 0.2f, 0.1f, 0.1f }, info.pieChart.shares);
		Assert.Equal(new[] { 1 }, MainMenu.Instance.ListWeapon.Where(w => w.gameObject.activeSelf).Select(w => w.ID));
		Assert.Equal(new[] { "Medkit" }, info.ListEquip.Where(e => e.gameObject.activeSelf).Select(e => e.sprite.name));
		// Players cannot add themselves, so the add button is hidden on their own info.
		Assert.False(info.btnAddFriend.activeSelf);
	}

	[Fact]
	public void AddAndDeleteFriendFromHisInfo()
	{
		ToLobby();
		Program.Run("click LeaderboardsButton OnPointerClick");
		Host.RunFrames(5);
		// The sample rival is found by name on the level board; his info shows red Vip2.
		Rows<LeaderboardEntry>("TopLevel").Single(r => r.nameLabel.text == Scenes.SampleRival).ViewInfo();
		Assert.Equal("Rival<color=red> (Vip2)</color>", TextOf("InfoNickName"));
		Assert.True(InfoPlayer.Instance.btnAddFriend.activeSelf);
		Program.Run("click InfoPlayer AddFriend_click");
		Host.RunFrames(3);
		int rival = Server.GetAccount(Scenes.SampleRival).User.Id;
		// The server stores friends as account ids.
		Assert.Equal(new[] { rival }, Server.GetAccount("tester").Friends);
		Assert.Contains(DataManager.Instance.User.FriendList, f => f.Base.NickName == Scenes.SampleRival);
		Rows<LeaderboardEntry>("TopLevel").Single(r => r.nameLabel.text == Scenes.SampleRival).ViewInfo();
		Assert.True(InfoPlayer.Instance.btnDeleteFriend.activeSelf && !InfoPlayer.Instance.btnAddFriend.activeSelf);
		Program.Run("click InfoPlayer DeleteFriend_click");
		Host.RunFrames(3);
		Assert.Empty(Server.GetAccount("tester").Friends);
	}

	[Fact]
	public void LeaderboardRowsFromTheServersRankListsViewInfoAndInvite()
	{
		int boss = 0;
		// The pre-increment gives boss kills 1, 2 and 3, so the boss board lists Cid, Ben, Ann.
		foreach (string nick in new[] { "Ann", "Ben", "Cid" }) Server.Register(nick + "@mail.com", "x", nick).User.Base.BossKill = ++boss;
		ToWaitRoom();
		Program.Run("click LeaderboardsButton OnPointerClick");
		Host.RunFrames(5);
		LeaderboardEntry[] level = Rows<LeaderboardEntry>("TopLevel");
		// The level-12 rival leads, and the four level-1 accounts follow in registration order,
		// tester last because ToWaitRoom registers it after them.
		Assert.Equal(new[] { "1 Rival 12", "2 Ann 1", "3 Ben 1", "4 Cid 1", "5 tester 1" }, level.Select(r => r.rankLabel.text + " " + r.nameLabel.text + " " + r.multiplierLabel.text));
		// Only the top three ranks are colored yellow, blue and magenta.
		Assert.Equal(new[] { Color.yellow, Color.blue, Color.magenta }, level.Take(3).Select(r => r.rankLabel.color));
		Assert.DoesNotContain(level[3].rankLabel.color, new[] { Color.yellow, Color.blue, Color.magenta });
		Assert.Equal("Rival 7", Rows<LeaderboardEntry>("TopPvP")[0].nameLabel.text + " " + Rows<LeaderboardEntry>("TopPvP")[0].multiplierLabel.text);
		Assert.Equal("Cid Ben Ann", string.Join(" ", Rows<LeaderboardEntry>("TopBoss").Take(3).Select(r => r.nameLabel.text)));

		// Info#1 opens the first row, the level-12 rival; Invite#3 invites the third row, Ben.
		Program.Run("click Info#1 OnPointerClick");
		Assert.Equal("12", TextOf("InfoLevel"));
		Program.Run("click Invite#3 OnPointerClick");
		Assert.Contains("Invite <color=green>Ben</color>", Toasts());
	}

	[Fact]
	public void FriendListShowsEachFriendsOnlineState()
	{
		Friends("Ann", "Bob");
		ToLobby();
		// Bob's room is reported before the list opens; the list also holds tester, shown as
		// Online.
		Server.NotifyJoinChallengeRoom("Bob", "Dust Bomb");
		Program.Run("click FriendsButton OnPointerClick");
		Host.RunFrames(5);
		Assert.Equal(new[] { "Ann Offline ", "Bob In room Dust Bomb", "tester Online " },
			Rows<LeaderboardEntry>("FriendList").Select(r => r.nameLabel.text + " " + r.timeLabel.text + " " + r.scoreLabel.text));
	}

	[Fact]
	public void RankPvPRowAddsHimAsFriend()
	{
		ToLobby();
		Program.Run("click RankPvPEntry AddFriend_click");
		Host.RunFrames(3);
		// After a successful add, the row's add button is gone.
		Assert.Null(GameObject.Find("RankPvPAddFriend"));
		Assert.Contains("Add friend success !", Toasts());
		Assert.Equal(new[] { Server.GetAccount(Scenes.SampleRival).User.Id }, Server.GetAccount("tester").Friends);
		Assert.Contains(DataManager.Instance.User.FriendList, f => f.Base.NickName == Scenes.SampleRival);
	}

	// ---- job 11: server events ----

	[Fact]
	public void FriendLoggingInOutJoiningAndLeavingARoomUpdatesHisState()
	{
		Friends("Ann");
		ToLobby();
		UserGameGun ann = DataManager.Instance.User.FriendList.Single(f => f.Base.NickName == "Ann");
		// Fires a notification, pumps two frames, then reports the friend's online code and room
		// name.
		System.Func<System.Action, string> after = notify => { notify(); Host.RunFrames(2); return ann.Base.Online + " " + ann.Base.RoomName; };
		// Login gives 1, joining gives 2 with the room name, leaving returns to 1, and logout
		// gives 0.
		Assert.Equal("1 ", after(() => Server.NotifyLogin("Ann")));
		Assert.Equal("2 Dust Bomb", after(() => Server.NotifyJoinChallengeRoom("Ann", "Dust Bomb")));
		Assert.Equal("1 ", after(() => Server.NotifyLeaveRoom("Ann")));
		Assert.Equal("0 ", after(() => Server.NotifyLogout("Ann")));
	}

	[Fact]
	public void InviteShowsTheDialogAndJoinJoinsTheRoom()
	{
		ToLobby();
		Server.NotifyInviteChallengeRoom(Scenes.SampleRival, "Dust Bomb", "tester");
		string text = "<color=green> Rival </color> invite to room <color=yellow> Dust Bomb </color>";
		Assert.Equal(text, Dialog(text));
		// The invite dialog offers Join and No, and Join enters the named room.
		Assert.Equal("Join No", ConfirmDialogueScreen.Instance.OkLabel.text + " " + ConfirmDialogueScreen.Instance.CancelLabel.text);
		Program.Run("click Dialog OKClick");
		Assert.True(Host.RunUntil(() => Scene("PvP_Dust"), 15));
		Assert.Equal("Dust Bomb", PhotonNetwork.room.Name);
	}

	[Fact]
	public void InviteFromALockedInviterShowsNothing()
	{
		ToLobby();
		Server.NotifyInviteChallengeRoom(Scenes.SampleRival, "Dust Bomb", "tester");
		Assert.NotNull(Dialog("<color=green> Rival </color> invite to room <color=yellow> Dust Bomb </color>"));
		// The inviter is locked before the dialog is closed, so his second invite to another room
		// must show no dialog.
		Program.Run("click Dialog LockUser_Click");
		Program.Run("click Dialog Close");
		Host.RunSeconds(1);
		Server.NotifyInviteChallengeRoom(Scenes.SampleRival, "Port Gunfight", "tester");
		Host.RunFrames(5);
		Assert.False(ConfirmDialogueScreen.Instance.gameObject.activeSelf);
	}

	[Theory]
	[InlineData("Nobody", "User not exist !")]
	[InlineData("Ann", "Friend exist !")]
	[InlineData("Rival", null)]
	public void AddFriendAnswers(string nick, string toast)
	{
		Friends("Ann");
		ToLobby();
		// Covers an unknown nick, an existing friend and a new friend, in that order of cases.
		DataManager.Instance.NetworkObj.AddFriendByNick(nick, 1);
		Host.RunFrames(3);
		if (toast != null) Assert.Contains(toast, Toasts());
		else Assert.Contains(DataManager.Instance.User.FriendList, f => f.Base.NickName == nick);
	}

	[Fact]
	public void LostConnectionShowsItsMessage()
	{
		ToLobby();
		// Dropping every connection must raise the network-error dialog.
		Server.DropConnections();
		string text = "Cannot connect to server , please check your network and try again !";
		Assert.Equal(text, Dialog(text));
	}

	// ---- the rules these jobs rest on ----

	[Theory]
	[InlineData("NextPlayerLimit", "CreateRoomMaxPlayers", "10")]
	[InlineData("BackPlayerLimit", "CreateRoomMaxPlayers", "2")]
	[InlineData("NextGameMode", "CreateRoomMode", "Gunfight")]
	[InlineData("NextMap", "CreateRoomMapName", "Port")]
	[InlineData("NextGunClick", "CreateRoomGunName", "Random Weapon")]
	public void CreateRoomSelectorsClampAtTheirEnds(string click, string text, string end)
	{
		ToLobby();
		ToRoomList();
		Program.Run("click RoomListSearch OpenCreateRoom");
		// The gun selector only applies in Gunfight, so two mode steps come first.
		if (text == "CreateRoomGunName") { Program.Run("click CreateRoom NextGameMode"); Program.Run("click CreateRoom NextGameMode"); }
		// Six clicks go past every selector's range, so the value must sit at its end.
		for (int i = 0; i < 6; i++) Program.Run("click CreateRoom " + click);
		Assert.Equal(end, TextOf(text));
	}

	[Theory]
	[InlineData(2000, "2000", false)]
	[InlineData(7000, "6000", true)]
	[InlineData(50000, "20000", true)]
	public void BetSetupCapsGoldByTheUsersGoldAndClampsRounds(int gold, string maxBet, bool creates)
	{
		ToLobby(gold);
		BetSetup.Instance.Show();
		// Twelve steps reach the cap: 2000 gold caps at 2000, 7000 at 6000, and 50000 at 20000.
		for (int i = 0; i < 12; i++) Program.Run("click BetSetup NextGold");
		Assert.Equal(maxBet, TextOf("BetGold"));
		for (int i = 0; i < 6; i++) Program.Run("click BetSetup BackRound");
		// Rounds are clamped between 3 and 11.
		Assert.Equal("3", TextOf("BetRounds"));
		for (int i = 0; i < 6; i++) Program.Run("click BetSetup NextRound");
		Assert.Equal("11", TextOf("BetRounds"));
		// A bet of all one's gold is refused at creation.
		Program.Run("click BetSetup CreateWaitingRoom");
		// Only the 2000 case bets all of the account's gold, so it alone gets this refusal toast.
		Assert.Equal(!creates, Toasts().Contains("You are not enought Gold!"));
	}

	[Fact]
	public void ListsAreRebuiltNotAppended()
	{
		ToLobby();
		ToRoomList();
		// After removing a room, refreshing must leave two rows, not the old three plus new ones.
		Photon.RemoveRoom("Port Full");
		Program.Run("click RoomListSearch refresh_click");
		Assert.True(Host.RunUntil(() => !Loading.Instance.gameObject.activeSelf, 10));
		Host.Frame();
		Assert.Equal(new[] { "Dust Bomb", "Port Gunfight" }, Rows<RoomEntry>("RoomList").Select(r => r.RoomName.text));
		Program.Run("click LeaderboardsButton OnPointerClick");
		Host.RunFrames(5);
		// Each board must hold its current two rows, not rows added on top of earlier ones.
		Assert.Equal(new[] { 2, 2, 2 }, new[] { "TopLevel", "TopPvP", "TopBoss" }.Select(c => Rows<LeaderboardEntry>(c).Length));
	}
}
