// The lobby's screens inside UI-Scene (shop, missions, PvE/boss, quests, store).
using System.Collections.Generic;
using System.Linq;
using GameSlyce;
using LorraNex;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>Builds the lobby's screens under the UI-Scene's canvas (called by the UI-Scene builder), with their opening buttons in the main menu's button panel.</summary>
	static void BuildLobbyScreens(Transform canvas)
	{
		// Needs the MainMenu built under the same canvas, with its mainTransition already set.
		// Each Btn line builds its screen first and wires the button to one of that screen's
		// methods, so the screen exists before the first click.
		Transform buttons = canvas.GetComponentInChildren<MainMenu>().mainTransition.transform;
		Btn(buttons, "ShopButton", "Shop", BuildShopScreen(canvas).Show);
		Btn(buttons, "MissionsButton", "Missions", BuildMissionScreens(canvas).ShowStage);
		Btn(buttons, "PvEButton", "PvE", BuildPvEScreen(canvas).Show);
		Btn(buttons, "BossButton", "Boss", BuildBossScreen(canvas).Show);
		Btn(buttons, "QuestsButton", "Daily quests", BuildQuestScreen(canvas).Show);
		Btn(buttons, "StoreButton", "Store", BuildStoreScreen(canvas).Show);
		// These screens get no menu button. ItemGetScreen is shown by
		// UpgradesScreen.PurchasedPack.
		BuildUpgradesScreen(canvas);
		BuildItemGetScreen(canvas);
		BuildRoomScreens(canvas);
	}

	static Shop BuildShopScreen(Transform canvas)
	{
		Shop shop = Ui<Shop>(canvas, "Shop");
		Transform ui = shop.transform;
		// The shop uses a TransitionGroup where the other screens use a single TransitionalObject,
		// so the right window below can be added to it.
		shop.mainTransition = shop.gameObject.AddComponent<TransitionGroup>();
		for (int tab = 1; tab <= 3; tab++)
		{
			// t copies the loop counter because every lambda shares the single for variable.
			// Without the copy, all three tab buttons would call ShowTab(4), the value the counter
			// holds after the loop. Labels come from the array at tab − 1.
			int t = tab;
			Btn(ui, "ShopTab" + tab, new[] { "Primary", "Secondary", "Items" }[tab - 1], () => shop.ShowTab(t));
		}
		shop.vertical = Ui<VerticalLayoutGroup>(ui, "ShopList");
		shop.container = (RectTransform)shop.vertical.transform;
		shop.spacing = 10;

		Transform right = Panel(ui, "ShopRight");
		shop.rightWindowTransition = right.gameObject.AddComponent<TransitionalObject>();
		// Listing the right window in the group's transitionalObjects ties it to the shop's
		// mainTransition.
		shop.mainTransition.transitionalObjects.Add(shop.rightWindowTransition);
		shop.BuyDay = Btn(right, "BuyDayButton", "Buy", shop.BuyDay_click).gameObject;
		// The price, day count and icon for the timed purchase are children of the Buy button, so
		// hiding the button hides them too.
		shop.PriceForDay = Ui<Text>(shop.BuyDay.transform, "PriceForDay");
		shop.DayNum = Ui<Text>(shop.BuyDay.transform, "DayNum");
		shop.IconDay = Ui<Image>(shop.BuyDay.transform, "IconDay");
		shop.BuyForever = Btn(right, "BuyForeverButton", "Buy forever", shop.BuyForever_click).gameObject;
		shop.PriceForever = Ui<Text>(shop.BuyForever.transform, "PriceForever");
		shop.IconForever = Ui<Image>(shop.BuyForever.transform, "IconForever");
		shop.Equip = Btn(right, "EquipButton", "Equip", shop.Equip_click).gameObject;
		shop.UnEquip = Btn(right, "UnEquipButton", "Unequip", shop.UnEquip_click).gameObject;
		Btn(right, "ShopInfoButton", "Info", shop.ShowInfo);
		Btn(ui, "ShopClose", "Back", shop.Close);

		// The row prefab is built once and kept as ItemPrefab, and ShopRowName renames each row
		// from its item when that row starts.
		GameObject row = Host.NewPrefab("ShopItem");
		row.AddComponent<RectTransform>();
		ItemShopEntry entry = row.AddComponent<ItemShopEntry>();
		row.AddComponent<ShopRowName>();
		entry.Name = Ui<Text>(row.transform, "ItemName");
		entry.IconWeapon = Ui<Image>(row.transform, "ItemIcon");
		entry.DaysForUse = Ui<Text>(row.transform, "DaysForUse");
		entry.PriceItem = Panel(row.transform, "PriceItem").gameObject;
		entry.Price = Ui<Text>(entry.PriceItem.transform, "Price");
		entry.IconPrice = Ui<Image>(entry.PriceItem.transform, "PriceIcon");
		// The selection highlight starts hidden and has its own TransitionalObject.
		entry.ObjTrans = Panel(row.transform, "Selected", false).gameObject.AddComponent<TransitionalObject>();
		shop.ItemPrefab = row;

		// The weapon and item info windows sit on the canvas, not inside the shop.
		InfoWeapon info = Ui<InfoWeapon>(canvas, "InfoWeapon");
		info.Name = Ui<Text>(info.transform, "WeaponName");
		info.Icon = Ui<Image>(info.transform, "WeaponIcon");
		info.Desc = Ui<Text>(info.transform, "WeaponDesc");
		Btn(info.transform, "InfoWeaponClose", "Close", info.Close);
		ItemInfo item = Ui<ItemInfo>(canvas, "ItemInfo");
		item.Icon = Ui<Image>(item.transform, "ItemInfoIcon");
		item.Desc = Ui<Text>(item.transform, "ItemInfoDesc");
		Btn(item.transform, "ItemInfoClose", "Close", item.Close);
		return shop;
	}

	static MissionMgr BuildMissionScreens(Transform canvas)
	{
		// The stage map starts hidden, and MissionMgr holds it both as Panel and through
		// mainTransition.
		MissionMgr mgr = Ui<MissionMgr>(canvas, "MissionMgr");
		Transform map = Panel(mgr.transform, "StageMap", false);
		mgr.Panel = map.gameObject;
		mgr.mainTransition = map.gameObject.AddComponent<TransitionalObject>();
		mgr.TxtCurrentMission = Ui<Text>(map, "CurrentMission");
		// Twenty stages, numbered 1 to 20 like DataManager.ListSceneMission. Each stage gets a
		// button calling Stage_click, a lock label and three star labels.
		mgr.ListStage = Enumerable.Range(1, 20).Select(i =>
		{
			Stage st = Ui<Stage>(map, "Stage" + i);
			st.gameObject.AddComponent<Button>().onClick.AddListener(st.Stage_click);
			Ui<Text>(st.transform, "StageNumber").text = i.ToString();
			st.LockObj = Ui<Text>(st.transform, "Lock").gameObject;
			st.LockObj.GetComponent<Text>().text = "locked";
			// Each star is a Text showing "*" and is stored by its GameObject.
			st.Stars = Enumerable.Range(1, 3).Select(s => Ui<Text>(st.transform, "Star" + s)).Select(t => { t.text = "*"; return t.gameObject; }).ToList();
			return st;
		}).ToList();
		Btn(map, "StageMapClose", "Back", mgr.Close);

		// Mission info is a separate canvas child, and its content panel starts hidden under its
		// own transition.
		MissionInfo info = Ui<MissionInfo>(canvas, "MissionInfo");
		Transform panel = Panel(info.transform, "MissionInfoPanel", false);
		info.mainTransition = panel.gameObject.AddComponent<TransitionalObject>();
		info.MissionTittle = Ui<Text>(panel, "MissionTitle");
		info.DescStar = Ui<Text>(panel, "DescStar");
		info.DescStarTime = Ui<Text>(panel, "DescStarTime");
		info.PrimaryWeaponImage = Ui<Image>(panel, "PrimaryWeapon");
		info.PrimatyName = Ui<Text>(panel, "PrimaryName");
		info.SecondWeaponImage = Ui<Image>(panel, "SecondWeapon");
		info.SecondName = Ui<Text>(panel, "SecondName");
		// Four item slots, named ItemSlot1 to ItemSlot4.
		info.listSlot = Enumerable.Range(1, 4).Select(i => Ui<Image>(panel, "ItemSlot" + i)).ToList();
		info.SelectWeapon = Ui<Text>(panel, "SelectWeapon").gameObject;
		info.SelectWeapon.GetComponent<Text>().text = "Select your weapons in the shop";
		Btn(panel, "PlayMission", "Play", info.Play_click);
		Btn(panel, "MissionInfoClose", "Close", info.Close);
		return mgr;
	}

	/// <summary>A map/boss chooser's panel: a TransitionGroup on the screen with one member panel.</summary>
	static Transform ChooserPanel(MonoBehaviour screen, out TransitionGroup group)
	{
		// The group goes on the screen object, and its single member goes on a new child named
		// after the screen, such as "PvEMapPanel" for PvEMap. The caller receives the group
		// through the out parameter and stores it as mainTransition.
		group = screen.gameObject.AddComponent<TransitionGroup>();
		Transform panel = Panel(screen.transform, screen.name + "Panel");
		group.transitionalObjects.Add(panel.gameObject.AddComponent<TransitionalObject>());
		return panel;
	}

	static PVEMap BuildPvEScreen(Transform canvas)
	{
		PVEMap pve = Ui<PVEMap>(canvas, "PvEMap");
		Transform ui = ChooserPanel(pve, out pve.mainTransition);
		pve.MapName = Ui<Text>(ui, "PvEMapName");
		pve.Desc = Ui<Text>(ui, "PvEDesc");
		pve.BackgroundMap = Ui<Image>(ui, "PvEPicture");
		// The four lists line up by index. Entry 0 is Forest with its description, the PvEForest
		// scene and its sprite, and entry 1 is Lab, so a new map needs an entry in all four.
		pve.MapNames = new List<string> { "Forest", "Lab" };
		pve.MapDescs = new List<string> { "PvEDesc_Forest", "PvEDesc_Lab" };
		pve.SceneName = new List<string> { PvEForest, PvELab };
		pve.MapSprites = new List<Sprite> { new Sprite("PvEForest"), new Sprite("PvELab") };
		Btn(ui, "PvEBack", "<", pve.BackModeBtn);
		Btn(ui, "PvENext", ">", pve.NextModeBtn);
		Btn(ui, "PvEStart", "Start", pve.Start_Mission);
		Btn(ui, "PvEClose", "Back", pve.Close);
		return pve;
	}

	static ConquestBossMgr BuildBossScreen(Transform canvas)
	{
		ConquestBossMgr boss = Ui<ConquestBossMgr>(canvas, "BossMgr");
		Transform ui = ChooserPanel(boss, out boss.mainTransition);
		boss.BossName = Ui<Text>(ui, "BossName");
		boss.Desc = Ui<Text>(ui, "BossDesc");
		boss.BackgroundBoss = Ui<Image>(ui, "BossPicture");
		// As with PvE, the four lists line up by index. Entry 0 opens BossArena, which MatchScenes
		// builds without the climber spawner, and entry 1 opens BossTower.
		boss.BossNames = new List<string> { "Tyrant", "Colossus" };
		boss.BossDescs = new List<string> { "BossDesc_Tyrant", "BossDesc_Colossus" };
		boss.MapName = new List<string> { BossArena, BossTower };
		boss.BossSprites = new List<Sprite> { new Sprite("BossTyrant"), new Sprite("BossColossus") };
		Btn(ui, "BossBack", "<", boss.BackModeBtn);
		Btn(ui, "BossNext", ">", boss.NextModeBtn);
		Btn(ui, "BossStart", "Start", boss.Start_Mission);
		Btn(ui, "BossClose", "Back", boss.Close);
		return boss;
	}

	/// <summary>The daily quests: type, required count, reward kind and amount, title, description.</summary>
	static readonly (AchievementsScreen.eQuestType type, int require, AchievementsScreen.ItemType reward, int amount, string title, string desc)[] QuestList =
	{
		(AchievementsScreen.eQuestType.eKillZombie, 50, AchievementsScreen.ItemType.Gold, 500, "Zombie hunter", "Kill 50 zombies"),
		(AchievementsScreen.eQuestType.eKillBoss, 1, AchievementsScreen.ItemType.Gem, 5, "Boss slayer", "Kill a boss"),
		(AchievementsScreen.eQuestType.eKillPvP, 10, AchievementsScreen.ItemType.Gold, 300, "Sharpshooter", "Kill 10 players in PvP"),
		(AchievementsScreen.eQuestType.eKillPVE, 30, AchievementsScreen.ItemType.Item, 2, "Survivor", "Kill 30 enemies in PvE"),
		(AchievementsScreen.eQuestType.ePlayPvPMatch, 3, AchievementsScreen.ItemType.Gold, 200, "Fighter", "Play 3 PvP matches"),
		(AchievementsScreen.eQuestType.eWinPvP, 1, AchievementsScreen.ItemType.Gem, 2, "Winner", "Win a PvP match"),
		(AchievementsScreen.eQuestType.eUnlockNewMission, 1, AchievementsScreen.ItemType.Gold, 200, "Explorer", "Unlock a new mission"),
		(AchievementsScreen.eQuestType.eLevelUp, 1, AchievementsScreen.ItemType.Gem, 3, "Veteran", "Reach a new level"),
		(AchievementsScreen.eQuestType.PurchaseItem, 1, AchievementsScreen.ItemType.Gold, 100, "Shopper", "Buy an item in the shop"),
		(AchievementsScreen.eQuestType.eVideoAds, 3, AchievementsScreen.ItemType.Gem, 1, "Viewer", "Watch 3 videos"),
	};

	static AchievementsScreen BuildQuestScreen(Transform canvas)
	{
		AchievementsScreen screen = Ui<AchievementsScreen>(canvas, "Quests");
		screen.mainTransition = screen.gameObject.AddComponent<TransitionalObject>();
		Button close = Btn(screen.transform, "QuestsClose", "Close", screen.Close);
		screen.closeButton = close.gameObject.AddComponent<Animator>();
		screen.ListQuest = QuestList.Select(q =>
		{
			// TrimStart removes every leading 'e'. So eKillZombie becomes Quest_KillZombie, while
			// PurchaseItem, which has no such prefix, stays Quest_PurchaseItem.
			QuestItem item = Ui<QuestItem>(screen.transform, "Quest_" + q.type.ToString().TrimStart('e'));
			item.Type = q.type;
			// Each row copies its QuestList entry: the required count, the reward kind and the
			// amount.
			item.RequireValue = q.require;
			item.ItemType = q.reward;
			item.QuantityRewad = q.amount;
			item.idItemReward = 21; // an item reward is BulletClips (ShopData.xml id 21)
			item.TittleString = q.title;
			item.DescString = q.desc;
			item.Tittle = Ui<Text>(item.transform, "QuestTitle");
			item.Desc = Ui<Text>(item.transform, "QuestDesc");
			item.RewardText = Ui<Text>(item.transform, "QuestReward");
			// The Get button starts with an empty label, and that label child becomes RequireText.
			Button get = Btn(item.transform, "QuestGet", "", item.Get_click);
			item.RequireText = get.transform.GetChild(0).GetComponent<Text>();
			// The video row's own button watches a video (QuestItem.Show disables it once done); on the other rows it is Get.
			item.BtnClick = q.type == AchievementsScreen.eQuestType.eVideoAds ? Btn(item.transform, "QuestWatch", "Watch a video", screen.ViewVideoReward_click) : get;
			return item;
		}).ToList();
		return screen;
	}

	static StoreScreen BuildStoreScreen(Transform canvas)
	{
		StoreScreen store = Ui<StoreScreen>(canvas, "Store");
		store.mainTransition = store.gameObject.AddComponent<TransitionalObject>();
		// The store keeps its own gem reward item, separate from ResoureManager's.
		store.ItemGem = new RewardItem { rewardName = "Gems", rewardIcon = new Sprite("Gem") };
		// One store entry per value in Helper.ShopItemToPurchasableItemID, named Store_ plus the
		// product and labelled with it.
		foreach (string product in Helper.ShopItemToPurchasableItemID.Values)
		{
			ItemStoreEntry e = Ui<ItemStoreEntry>(store.transform, "Store_" + product);
			Ui<Text>(e.transform, "Product").text = product;
		}
		Btn(store.transform, "StoreClose", "Back", store.Close);
		return store;
	}

	static void BuildUpgradesScreen(Transform canvas)
	{
		UpgradesScreen up = Ui<UpgradesScreen>(canvas, "Upgrades");
		// UpgradesScreen.PurchasedPack looks packs up by ProductId. offer2 gives no gold, so its
		// popup shows only gems. The listed item IDs are shop item IDs bought for the user.
		up.Packs = new List<UpgradesScreen.OfferPack>
		{
			new UpgradesScreen.OfferPack { ProductId = "offer1", Gold = 5000, Gems = 50 },
			new UpgradesScreen.OfferPack { ProductId = "offer2", Gems = 100, ItemIDs = new List<int> { 3 } },
			new UpgradesScreen.OfferPack { ProductId = "offer3", Gold = 20000, Gems = 300, ItemIDs = new List<int> { 4, 6 } },
		};
	}

	static void BuildItemGetScreen(Transform canvas)
	{
		ItemGetScreen get = Ui<ItemGetScreen>(canvas, "ItemGetScreen");
		// Three icons and three texts, so Icons and Quantities are the same length, as
		// ItemGetScreen.Show needs.
		get.Icons = Enumerable.Range(1, 3).Select(i => Ui<Image>(get.transform, "RewardIcon" + i)).ToList();
		get.Quantities = Enumerable.Range(1, 3).Select(i => Ui<Text>(get.transform, "RewardText" + i)).ToList();
		Btn(get.transform, "ItemGetClose", "OK", get.Close);
	}
}

/// <summary>Start's helper on the shop's row prefab (not game code): names each row after its item ("Shop_AK47") so a person can click it.</summary>
public class ShopRowName : MonoBehaviour
{
	void Start()
	{
		// ItemShopEntry.Item must be set before this Start runs.
		name = "Shop_" + GetComponent<ItemShopEntry>().Item.Name;
	}
}
