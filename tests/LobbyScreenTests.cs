/*
 * Runs the lobby scene against the in-process server. Accounts are registered or changed through
 * Server before ToLobby loads them, and screens are driven by click commands naming an object, a
 * method and an optional argument. Each purchase or reward is checked both in DataManager.Instance
 * and in the server's account. LobbyRuleTests skips the scene: it builds a DataManager on a bare
 * GameObject and a QuestItem with widgets from Scenes.Ui, and calls their methods directly. Quest
 * counters there come from PlayerPrefs keys made of the nickname and the counter name.
 */
using System.Collections.Generic;
using System.Linq;
using DEngine.Common.GameLogic;
using DEngine.Server;
using LorraNex;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The lobby's screens (shop, missions, PvE/boss, daily quests, store) from the start's UI-Scene, and the rules under them.</summary>
public class LobbyScreenTests : GameTest
{
	/// <summary>
	/// The object may also be given as a full path, as in Canvas/Quests/Quest_VideoAds/QuestGet.
	/// </summary>
	static void Click(string command) => Program.Run("click " + command);
	/// <summary>
	/// Shop rows are named Shop_ plus the item, as in Shop_AK47. A row not on screen makes Find
	/// return null, and GetComponent then throws.
	/// </summary>
	static ItemShopEntry Row(string item) => GameObject.Find("Shop_" + item).GetComponent<ItemShopEntry>();
	static bool Shown(string name) => GameObject.Find(name) != null;
	static string Quest(string type) => GameObject.Find("Quest_" + type).GetComponent<QuestItem>().RequireText.text;
	/// <summary>
	/// ElemID groups roles: 1 is the main weapon, 2 the second weapon and 3 the counted support
	/// items, as the equip test shows. TimeRequest 9999 is the forever value, and Slot 0 means not
	/// equipped.
	/// </summary>
	static UserRoleCL Role(int id, int elem, int slot, int days = 9999, int count = 0) =>
		new UserRoleCL { Base = { RoleId = id, ElemID = elem, Slot = slot }, Attrib = { TimeRequest = days, Count = count } };

	Account Account(string nick) => Server.GetAccount(nick) ?? Server.Register(nick + "@mail.com", "secret", nick);
	UserRoleCL ServerRole(string nick, int id) => Server.GetAccount(nick).User.UserRoles.FirstOrDefault(r => r.Base.RoleId == id);

	/// <summary>The lobby with its Photon master connection made (MissionMgr connects on start), as a player finds it a moment after signing in.</summary>
	void ReadyLobby(string nick)
	{
		ToLobby(nick);
		Assert.True(Host.RunUntil(() => PhotonNetwork.connected, 5));
	}

	/// <summary>
	/// Lets 1.1 seconds of game time pass after opening the shop before switching tabs.
	/// </summary>
	static void OpenShop(int tab)
	{
		Click("ShopButton OnPointerClick");
		Host.RunSeconds(1.1f);
		Click("Shop ShowTab " + tab);
	}

	static void Select(string item, string button)
	{
		Click("Shop_" + item + " Select_click");
		Click("Shop " + button);
	}

	[Fact]
	public void ShopListsBuysEquipsAndOpensTheStoreWhenShort()
	{
		foreach (int id in new[] { 20, 21, 22, 23, 25 }) Account("buyer").User.UserRoles.Add(Role(id, 3, 0, 9999, 2));
		ToLobby("buyer");
		OpenShop(1);
		Assert.Equal(new[] { "M4A1", "AK47", "AWP", "M3" }, GameObject.Find("ShopList").GetComponentsInChildren<ItemShopEntry>().Select(r => r.Name.text));
		Assert.Equal(("Equiped", "8000", "Gold", "Gem"), (Row("M4A1").DaysForUse.text, Row("AK47").Price.text, Row("AK47").IconPrice.sprite.name, Row("AWP").IconPrice.sprite.name));
		Assert.Equal("AK47", Row("AK47").IconWeapon.sprite.name);

		Select("AK47", "BuyDay_click");
		Select("AWP", "BuyForever_click");
		Assert.Equal(("7 days", ""), (Row("AK47").DaysForUse.text, Row("AWP").DaysForUse.text));
		// Buying AK47 for 7 days and AWP forever leaves 1200 gold and 5 gems. The server holds the
		// same numbers, with AK47 as role 3 and AWP as role 4.
		Assert.Equal((1200, 5), (DataManager.Instance.User.Base.Gold, DataManager.Instance.User.Base.Gems));
		Assert.Equal((1200, 5, 7, 9999), (Server.GetAccount("buyer").User.Base.Gold, Server.GetAccount("buyer").User.Base.Gems, ServerRole("buyer", 3).Attrib.TimeRequest, ServerRole("buyer", 4).Attrib.TimeRequest));
		Select("AK47", "BuyDay_click");
		// A second day purchase adds 7 days to the 7 already left.
		Assert.Equal("14 days", Row("AK47").DaysForUse.text);
		Click("Shop ShowInfo");
		Assert.Equal(("AK47", "AK47 assault rifle: heavy hits.\nDamage 36, strong recoil."), (TextOf("WeaponName"), TextOf("WeaponDesc")));

		Click("Shop ShowTab 3");
		Assert.Equal("Boost Gold", Row("ItemName18").Name.text);
		// Four items fill the four support slots, so Armor, a fifth, is refused with a dialog that
		// must be closed before the next click.
		foreach (string item in new[] { "Shield", "BulletClip", "Medkit", "FlyCam" }) Select(item, "Equip_click");
		Assert.Equal("x2 (Equiped)", Row("FlyCam").DaysForUse.text);
		Select("Armor", "Equip_click");
		Assert.Equal("Slots is full!", Dialog("Slots is full!"));
		Click("Dialog OKClick");
		Select("Shield", "UnEquip_click");
		// Unequipping Shield keeps its two uses and frees slot 1 without moving FlyCam (role 23)
		// out of slot 4.
		Assert.Equal(("x2", 0, 4), (Row("Shield").DaysForUse.text, ServerRole("buyer", 20).Base.Slot, ServerRole("buyer", 23).Base.Slot));
		Click("Shop ShowInfo");
		Assert.Equal("Shield: blocks damage for a few seconds.\nOne use per purchase unit.", TextOf("ItemInfoDesc"));

		Click("Shop ShowTab 1");
		Select("M3", "BuyForever_click");
		// M3 forever costs more than the 1200 gold left. Accepting the dialog replaces the Shop
		// with the Store after a second.
		Assert.NotNull(Dialog("You are out of Gold \n\n You want to buy Gold?"));
		Click("Dialog OKClick");
		Host.RunSeconds(1);
		Assert.True(Shown("Store") && !Shown("Shop"));

		ToLobby("buyer");
		OpenShop(1);
		Assert.Equal("14 days", Row("AK47").DaysForUse.text);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void MissionMapUnlocksToProgressAndPlayLoadsTheMission(bool weapons)
	{
		Account acc = Account("hero");
		// Missions 1 to 11 are finished with stars from i % 3 + 1, so they cycle 1, 2, 3, and
		// mission 12 is open.
		acc.User.Base.MissionUnlock = 12;
		acc.MissionXml = "<Missions>" + string.Concat(Enumerable.Range(0, 11).Select(i => "<MissionUnlock><Star>" + (i % 3 + 1) + "</Star></MissionUnlock>")) + "</Missions>";
		acc.User.UserRoles.ForEach(r => r.Base.Slot = weapons ? 1 : 0);
		acc.User.UserRoles.Add(Role(22, 3, 1, 9999, 3));
		ReadyLobby("hero");
		Click("MissionsButton OnPointerClick");
		Assert.Equal("12", TextOf("CurrentMission"));
		// -1 marks a stage whose Lock child is active; otherwise the value is the count of active
		// Star children. Stage 12 therefore gives 0, and stages 13 to 20 give -1.
		int[] stars = Enumerable.Range(1, 20).Select(i => GameObject.Find("Stage" + i)).Select(s => s.transform.Find("Lock").gameObject.activeSelf ? -1
			: Enumerable.Range(1, 3).Count(n => s.transform.Find("Star" + n).gameObject.activeSelf)).ToArray();
		Assert.Equal(new[] { 1, 2, 3, 1, 2, 3, 1, 2, 3, 1, 2, 0, -1, -1, -1, -1, -1, -1, -1, -1 }, stars);
		Click("Stage13 Stage_click");
		Assert.False(Shown("MissionInfoPanel"));

		Click("Stage12 Stage_click");
		Assert.Equal(("Mission 12", "Kill 70 zombies", "Finish within 5:00"), (TextOf("MissionTitle"), TextOf("DescStar"), TextOf("DescStarTime")));
		Assert.Equal(weapons ? new[] { "M4A1", "Glock", "Medkit" } : new[] { "", "", "Medkit" },
			new[] { TextOf("PrimaryName"), TextOf("SecondName"), GameObject.Find("ItemSlot1").GetComponent<Image>().sprite.name });
		Click("MissionInfo Play_click");
		// With no weapon equipped, Play stops at the expired weapon dialog and no mission loads.
		if (!weapons)
		{
			Assert.NotNull(Dialog("Weapon equiped is expired ! \n\n Please purchase again or select another weapon! "));
			return;
		}
		Assert.True(Host.RunUntil(() => Scene("Mission_Factory"), 10));
		Assert.True(PhotonNetwork.offlineMode && PhotonNetwork.room.Name == "missionhero");
	}

	[Theory]
	[InlineData("PvEButton", "PvEMap", "Reach Level 3 to Unlock PvE Mode! ", "Lab", "PvELab", "Fight your way out of the infected laboratory./nWatch the corners.", "PvE_Lab")]
	[InlineData("BossButton", "BossMgr", "Complete mission 5 to unlock! ", "Colossus", "BossColossus", "The Colossus climbs the tower./nShoot its weak spots before it reaches the top.", "Boss_Tower")]
	public void PvEAndBossScreensUnlockBrowseAndStart(string button, string screen, string locked, string second, string picture, string desc, string scene)
	{
		// Before the account qualifies, the button only shows the locked message. Level 3 and
		// MissionUnlock 6 later meet both locks, and NextModeBtn moves to the second map, whose
		// descriptions contain the literal characters /n.
		ToLobby();
		Click(button + " OnPointerClick");
		Assert.Equal(locked, TextOf("MsgText(Clone)"));
		Assert.False(Shown(screen));

		Account("veteran").User.Base.Level = 3;
		Account("veteran").User.Base.MissionUnlock = 6;
		ReadyLobby("veteran");
		Click(button + " OnPointerClick");
		Click(screen + " NextModeBtn");
		Image pic = GameObject.Find(screen + "Panel").GetComponentsInChildren<Image>().First(i => i.name.EndsWith("Picture"));
		Assert.Equal((second, picture, desc), (TextOf(screen == "PvEMap" ? "PvEMapName" : "BossName"), pic.sprite.name, TextOf(screen == "PvEMap" ? "PvEDesc" : "BossDesc")));
		Click(screen + " Start_Mission");
		Assert.True(Host.RunUntil(() => Scene(scene), 10));
	}

	[Theory]
	[InlineData("BossButton OnPointerClick|BossMgr Start_Mission")]
	[InlineData("PvEButton OnPointerClick|PvEMap Start_Mission")]
	[InlineData("MissionsButton OnPointerClick|Stage1 Stage_click|MissionInfo Play_click")]
	public void AMapWhoseBundleFailsToDownloadIsNotLoaded(string clicks)
	{
		Account("veteran").User.Base.Level = 3;
		Account("veteran").User.Base.MissionUnlock = 6;
		ReadyLobby("veteran");
		using WebServer empty = new WebServer(Data);
		// Clearing the cache forces the map to request its bundle from the empty server, whose
		// host and port become the bundle address.
		Caching.CleanCache();
		DataManager.Instance.ServerAddress = new System.Uri(empty.Url).Authority;
		foreach (string c in clicks.Split('|')) Click(c);
		// The lobby must still be active when RunUntil's limit of 10 runs out. Exactly one request
		// is made, and no loading screen is left behind.
		Assert.False(Host.RunUntil(() => !Scene(Scenes.Lobby), 10));
		Assert.Single(empty.Requests);
		Assert.False(Shown("LoadingScreen"));
	}

	[Fact]
	public void DailyQuestsCountGiveTheirRewardOnceAndResetNextDay()
	{
		ToLobby();
		// Keys are the nickname plus the counter name. 50 kills meet the zombie quest's 50 and 1
		// meets the boss quest's 1, while 4 of 10 PvP kills do not.
		PlayerPrefs.SetInt("testerKillZombie", 50);
		PlayerPrefs.SetInt("testerKillBoss", 1);
		PlayerPrefs.SetInt("testerKillPVP", 4);
		PlayerPrefs.SetInt("testerKillPVE", 30);
		Click("QuestsButton OnPointerClick");
		Assert.Equal(("Get", "Get", "4/10", "0/1"), (Quest("KillZombie"), Quest("KillBoss"), Quest("KillPvP"), Quest("PurchaseItem")));

		Click("Quest_KillZombie Get_click");
		// The second click adds nothing: a single Gold x500 takes 2000 to 2500, on the client and
		// on the server.
		Click("Quest_KillZombie Get_click");
		Assert.Equal(("Got", 2500, 2500, "Gold x500"), (Quest("KillZombie"), DataManager.Instance.User.Base.Gold, Server.GetAccount("tester").User.Base.Gold, TextOf("RewardText1")));
		Click("ItemGetScreen Close");
		Click("Quest_KillBoss Get_click");
		Assert.Equal((25, "Gems x5"), (Server.GetAccount("tester").User.Base.Gems, TextOf("RewardText1")));
		Click("Quest_KillPVE Get_click");
		Assert.Equal((2, 2), (DataManager.Instance.User.UserRoles.First(r => r.Base.RoleId == 21).Attrib.Count, ServerRole("tester", 21).Attrib.Count));

		// One watched video counts 1 of 3, and two more clicks make 3. Each wait lets the video's
		// result arrive before the next check.
		Click("Quests ViewVideoReward_click");
		Host.RunSeconds(0.2f);
		Assert.Equal("1/3", Quest("VideoAds"));
		Click("QuestWatch OnPointerClick");
		Click("QuestWatch OnPointerClick");
		Host.RunSeconds(0.2f);
		Click("Canvas/Quests/Quest_VideoAds/QuestGet OnPointerClick");
		Assert.Equal(("Got", "Gems x1", 26), (Quest("VideoAds"), TextOf("RewardText1"), Server.GetAccount("tester").User.Base.Gems));

		// A login date far in the past makes the reloaded lobby start a new day, with every
		// counter back at 0.
		PlayerPrefs.SetString("testerDayLogin", "2000/01/01");
		SceneManager.LoadScene(Scenes.Lobby);
		Host.RunSeconds(1);
		Click("QuestsButton OnPointerClick");
		Assert.Equal(("0/50", "0/1", "0/3"), (Quest("KillZombie"), Quest("KillBoss"), Quest("VideoAds")));
	}

	[Fact]
	public void StorePurchaseAddsGemsAndAnOfferCallsTheUpgradesScreen()
	{
		// Resets the static event so that only handlers added in this test run when it is raised.
		Soomla.Store.StoreEvents.OnItemPurchased = delegate { };
		ToLobby();
		Soomla.Store.StoreEvents.OnItemPurchased(new Soomla.Store.PurchasableVirtualItem("388 gems", "gems388"), "");
		Host.RunSeconds(0.2f);
		Assert.Equal((408, 408, "Gems x388"), (DataManager.Instance.User.Base.Gems, Server.GetAccount("tester").User.Base.Gems, TextOf("RewardText1")));

		// offer3 pays 20000 gold (2000 to 22000) and 300 gems (408 to 708), and makes roles 4 and
		// 6 forever.
		Soomla.Store.StoreEvents.OnItemPurchased(new Soomla.Store.PurchasableVirtualItem("Offer", "offer3"), "");
		Host.RunSeconds(0.2f);
		Assert.Equal(("Gold x20000", "Gems x300"), (TextOf("RewardText1"), TextOf("RewardText2")));
		Assert.Equal((22000, 708), (Server.GetAccount("tester").User.Base.Gold, Server.GetAccount("tester").User.Base.Gems));
		Assert.Equal(new[] { 9999, 9999 }, new[] { 4, 6 }.Select(id => ServerRole("tester", id).Attrib.TimeRequest));
	}

	[Theory]
	[InlineData(3, false, -1, 7, 0)]
	[InlineData(3, true, -1, 9999, 0)]
	[InlineData(3, false, 3, 10, 0)]
	[InlineData(3, true, 3, 9999, 0)]
	[InlineData(21, false, -1, 9999, 5)]
	[InlineData(21, false, 2, 9999, 7)]
	public void BuyItemAddsOrExtendsTheRoleHereAndOnTheServer(int id, bool forever, int owned, int days, int count)
	{
		if (owned >= 0)
		{
			// Ids above 20 are counted items held forever with owned uses. Other ids are group 1
			// weapons whose expiry is owned days ahead.
			UserRoleCL role = Role(id, id > 20 ? 3 : 1, 0, id > 20 ? 9999 : owned, id > 20 ? owned : 0);
			role.Base.UnlockExprires = System.DateTime.Now.AddDays(owned).ToString("yyyy/MM/dd HH:mm:ss");
			Account("rich").User.UserRoles.Add(role);
		}
		ToLobby("rich");
		OpenShop(1);
		DataManager.Instance.BuyItem(ItemShopDatabase.Instance.ListShop.First(i => i.ID == id), forever);
		Host.RunSeconds(0.1f);
		foreach (UserRoleCL r in new[] { DataManager.Instance.User.UserRoles.First(r => r.Base.RoleId == id), ServerRole("rich", id) })
		{
			Assert.Equal((days, count), (r.Attrib.TimeRequest, r.Attrib.Count));
			if (days != 9999) Assert.Equal(System.DateTime.Now.AddDays(days).Date, System.DateTime.Parse(r.Base.UnlockExprires, System.Globalization.CultureInfo.InvariantCulture).Date);
		}
		Assert.Equal(1, PlayerPrefs.GetInt("richPurchaseItem"));
	}
}

/// <summary>The rules the lobby's screens rest on: DataManager's equipment, item use and ranks, and the daily quests' states.</summary>
public class LobbyRuleTests : HostTest
{
	static UserRoleCL Role(int id, int elem, int slot, int count = 0) =>
		new UserRoleCL { Base = { RoleId = id, ElemID = elem, Slot = slot }, Attrib = { TimeRequest = 9999, Count = count } };

	/// <summary>
	/// The nickname rules prefixes the quest keys. GetWeaponEquiped runs after the roles are added,
	/// so the equipped sets include them.
	/// </summary>
	static DataManager Data(params UserRoleCL[] roles)
	{
		DataManager data = new GameObject("DataManager").AddComponent<DataManager>();
		data.User = new UserGameGun { Base = { NickName = "rules" } };
		data.User.UserRoles.AddRange(roles);
		data.NetworkObj = new NetControl();
		data.GetWeaponEquiped();
		return data;
	}

	[Fact]
	public void EquipReplacesTheWeaponOfItsGroupAndSupportItemsTakeTheFirstFreeOfFourSlots()
	{
		DataManager d = Data(Role(1, 1, 1), Role(3, 1, 0), Role(2, 2, 1), Role(20, 3, 2, 1), Role(21, 3, 0, 1), Role(22, 3, 0, 1), Role(23, 3, 0, 1), Role(24, 3, 0, 1));
		int Slot(int id) => d.User.UserRoles.First(r => r.Base.RoleId == id).Base.Slot;
		Assert.True(d.SetEquipWeapon(3, 1));
		Assert.Equal((0, 1, 3, 2), (Slot(1), Slot(3), d.MainWeapon.Base.RoleId, d.SecondWeapon.Base.RoleId));
		Assert.True(d.SetEquipWeapon(21, 3) && d.SetEquipWeapon(22, 3) && d.SetEquipWeapon(23, 3));
		// Support items take the first free slot: 21 gets 1, 22 skips the taken 2 for 3, and 23
		// gets 4. Item 24 then waits until freeing slot 2 lets it in.
		Assert.Equal(new[] { 2, 1, 3, 4 }, new[] { 20, 21, 22, 23 }.Select(Slot));
		Assert.False(d.SetEquipWeapon(24, 3));
		Assert.True(d.UnEquipWeapon(20, 3));
		Assert.True(d.SetEquipWeapon(24, 3));
		Assert.Equal((0, 2, 4), (Slot(20), Slot(24), d.ThirdWeaponsSet.Count));
		Assert.False(d.UnEquipWeapon(99, 3));
	}

	/// <summary>
	/// Health item 22 gives 80 when equipped and uses one of its two, but gives 0 unequipped and
	/// keeps both. Armor 25 gives 30, and at 0 uses it leaves its slot. Role 21 gives 100 and role
	/// 20 gives 0, yet each spends a use.
	/// </summary>
	[Theory]
	[InlineData(-1, 22, 1, 2, 80, 1)]
	[InlineData(-1, 22, 0, 2, 0, 2)]
	[InlineData(-2, 25, 1, 1, 30, 0)]
	[InlineData(21, 21, 1, 3, 100, 2)]
	[InlineData(20, 20, 1, 3, 0, 2)]
	public void EquippedCountedItemsAreUsedOneAtATime(int check, int id, int slot, int count, int result, int left)
	{
		DataManager d = Data(Role(id, 3, slot, count));
		Assert.Equal(result, check == -1 ? d.CheckHealthItemEquiped() : check == -2 ? d.CheckArmorItemEquiped() : d.CheckBulletClipItem(check));
		UserRoleCL role = d.User.UserRoles[0];
		Assert.Equal((left, left == 0 ? 0 : slot), (role.Attrib.Count, role.Base.Slot));
	}

	/// <summary>
	/// With role 1005 present, 5 gives 5 and 6 gives -1, while 0 gives 0.
	/// </summary>
	[Theory]
	[InlineData(0, 0)]
	[InlineData(5, 5)]
	[InlineData(6, -1)]
	public void CheckRoleExistLooksForTheCharacterRole(int id, int expected) => Assert.Equal(expected, Data(Role(1005, 4, 0)).CheckRoleExist(id));

	[Theory]
	[InlineData(5, 0)]
	[InlineData(14, 1)]
	[InlineData(30, 2)]
	[InlineData(31, 3)]
	public void GetIndexMedalByLevel(int level, int medal) => Assert.Equal(medal, Data().GetIndexMedal(level));

	/// <summary>
	/// The requirement is 5 in every row. Below it the text is n/5, at or above it Get, and with a
	/// got flag of 1 it is Got. Video ads at 5 show Get but leave the button not interactable.
	/// </summary>
	[Theory]
	[InlineData(AchievementsScreen.eQuestType.eKillZombie, 2, -1, "2/5", true)]
	[InlineData(AchievementsScreen.eQuestType.eKillZombie, 5, -1, "Get", true)]
	[InlineData(AchievementsScreen.eQuestType.eWinPvP, 7, -1, "Get", true)]
	[InlineData(AchievementsScreen.eQuestType.eWinPvP, 0, 0, "Get", true)]
	[InlineData(AchievementsScreen.eQuestType.eLevelUp, 5, 1, "Got", true)]
	[InlineData(AchievementsScreen.eQuestType.eVideoAds, 4, -1, "4/5", true)]
	[InlineData(AchievementsScreen.eQuestType.eVideoAds, 5, -1, "Get", false)]
	public void QuestShowsProgressThenGetThenGot(AchievementsScreen.eQuestType type, int done, int got, string text, bool button)
	{
		Data();
		string counter = new Dictionary<AchievementsScreen.eQuestType, string> { [AchievementsScreen.eQuestType.eKillZombie] = "KillZombie",
			[AchievementsScreen.eQuestType.eWinPvP] = "WinPVP", [AchievementsScreen.eQuestType.eLevelUp] = "LevelUp", [AchievementsScreen.eQuestType.eVideoAds] = "Videoads" }[type];
		PlayerPrefs.SetInt("rules" + counter, done);
		// The flag's key uses the enum name, as in rulesGeteKillZombie.
		if (got >= 0) PlayerPrefs.SetInt("rulesGet" + type, got);
		QuestItem q = new GameObject("Quest").AddComponent<QuestItem>();
		q.Type = type;
		q.RequireValue = 5;
		q.RequireText = Scenes.Ui<Text>(q.transform, "Require");
		q.Tittle = Scenes.Ui<Text>(q.transform, "Title");
		q.Desc = Scenes.Ui<Text>(q.transform, "Desc");
		q.RewardText = Scenes.Ui<Text>(q.transform, "Reward");
		q.BtnClick = Scenes.Ui<Button>(q.transform, "Get");
		q.Show();
		Assert.Equal((text, button), (q.RequireText.text, q.BtnClick.interactable));
		// Show writes 0 to the got flag once a quest is met and leaves it unset (-1 here) while in
		// progress. A flag of 1 stays as it was.
		Assert.Equal(text == "2/5" || text == "4/5" ? -1 : got == 1 ? 1 : 0, PlayerPrefs.GetInt("rulesGet" + type, -1));
	}
}
