/*
 * Fills and animates a player profile panel: kill-stat pie chart, level, wins and losses, medal,
 * favourite weapon, up to four equipped support items and a rank-coloured nickname. Show keeps the
 * given UserGameGun, passes it to ReadData for text and chart, then runs the panel transitions,
 * minimises the main menu and opens the shutters. The kept user lets the friend buttons add or
 * remove that player both on the server and in the local FriendList, and Close undoes the menu
 * changes.
 */
using UnityEngine;
using LorraNex;
using UnityEngine.UI;
using System.Linq;
using DEngine.Common.GameLogic;
using DigitalRuby.SoundManagerNamespace;
using System.Collections.Generic;
public class InfoPlayer : MonoBehaviour {

	public Text Lvl;
	public Text ZombieKill;
	public Text BossKill;
	public Text EnemyKill;
	public Text DestroyBase;
	public Text Win;
	public Text Lose;

	public Text Weapons;
	public Text Soliders;

	public Image Gun;
	public TransitionGroup mainTransition;
	public TransitionalObject rightWindowTransition;

	public PieChart pieChart;
	public TransitionalObject pieBackingTransition;

	public GameObject ParentGun;
	public Text NickName;
	public List<GameObject> ListMedal;
	private UserGameGun UserShow;
	public static InfoPlayer Instance;
	public GameObject btnAddFriend;
	public GameObject btnDeleteFriend;
	public List<Image> ListEquip;
	/// <summary>
	/// The alpha transition is prepared before the panel is hidden, and Instance is only assigned
	/// once Start has run.
	/// </summary>
	void Start () 
	{
		rightWindowTransition.InitialiseAlphaTransition();
		gameObject.SetActive(false);
		Instance=this;
	}
	public void ShowMyPlayerInfo()
	{
		Show(DataManager.Instance.User);
	}
	public void Show(UserGameGun objUser)
	{
		UserShow=objUser;
		ReadData(objUser);
		foreach (var item in ListMedal) {
			item.SetActive(false);
		}
		// Exactly one medal stays visible, chosen from the player's level through GetIndexMedal.
		ListMedal[DataManager.Instance.GetIndexMedal(objUser.Base.Level)].SetActive(true);
		mainTransition.JumpToStart();
		mainTransition.TriggerGroupTransition(true);
		pieBackingTransition.JumpToStart();
		pieBackingTransition.Delay = -0.5f;
		pieBackingTransition.TriggerTransition();
		pieChart.Reset();
	  	MainMenu.Instance.Minimise();
		Shutters.Instance.Show();
		// Friendship is matched by nickname, not Id; the add button shows only for another player
		// not yet listed, the delete button only for another player who is.
		var objUserFriend=DataManager.Instance.User.FriendList.Where(p=>p.Base.NickName==objUser.Base.NickName).FirstOrDefault();
		btnAddFriend.SetActive(false);
		btnDeleteFriend.SetActive(objUserFriend!=null && objUser.Base.NickName!=DataManager.Instance.User.Base.NickName);
		if(objUser.Base.NickName!=DataManager.Instance.User.Base.NickName &&objUserFriend==null)
		{
			btnAddFriend.SetActive(true);
		}
		MainMenu.Instance.LoadAvatar(objUser);

		// Equipped roles of element group 3 with at least one attribute fill the ListEquip slots
		// in list order, each sprite found by the matching shop item's name.
		var thirdWeapons=objUser.UserRoles.Where(p=>p.Base.ElemID==3&&p.Base.Slot>=1&&p.Attrib.Count>0f).ToList();
		for (int i = 0; i < 4; i++) {
			ListEquip[i].gameObject.SetActive(false);
		}
		for (int i = 0; i < thirdWeapons.Count; i++) {
			var itemSupport=ItemShopDatabase.Instance.ListShop.Where(p=>p.ID==thirdWeapons[i].Base.RoleId).FirstOrDefault();
			ListEquip[i].sprite=ResoureManager.Instance.ItemList.Where(p=>p.name==itemSupport.Name).FirstOrDefault();
			ListEquip[i].gameObject.SetActive(true);
		}
		SoundManagerDemo.Instance.PlaySound(4);
	}
	public void AddFriend_click()
	{
		DataManager.Instance.NetworkObj.AddFriend(UserShow.Id, 1);
		DataManager.Instance.User.FriendList.Add(UserShow);
		btnAddFriend.SetActive(false);
	}
	public void DeleteFriend_click()
	{
		// Removal reuses AddFriend with -1 where adding passes 1.
		DataManager.Instance.NetworkObj.AddFriend(UserShow.Id, -1);
		var item=DataManager.Instance.User.FriendList.Where(p=>p.Base.NickName==UserShow.Base.NickName).FirstOrDefault();
		DataManager.Instance.User.FriendList.Remove(item);
		btnDeleteFriend.SetActive(false);
	}
	public void Close()
	{
		mainTransition.TriggerGroupFadeOut();
		// The main menu comes back only when neither the leaderboard nor the friend panel is still
		// open; the avatar always reverts to the local user.
		if(!LeaderboardsScreen.Instance.isShow&&!FriendPanel.Instance.isShow)
		{
			MainMenu.Instance.Show();
			Shutters.Instance.Close();
		}
		MainMenu.Instance.LoadAvatar(DataManager.Instance.User);
		SoundManagerDemo.Instance.PlaySound(3);
	}
	public void ReadData(UserGameGun user)
	{
		Debug.Log("load chart");
		PieStatData pieStatData1=null;
		PieStatData pieStatData2=null;
		PieStatData pieStatData3=null;
		PieStatData pieStatData4=null;
		// The first call builds the chart from four new entries; later calls overwrite pieData in
		// place, so indices 0 to 3 must keep this order: zombie, enemy, boss, base kills.
		if(!pieChart.Init)
		{
			 pieStatData1	= new PieStatData();
			pieStatData1.StatName="zombieSkill";
			pieStatData1.StatValue=user.Base.ZombieKills;

			 pieStatData2= new PieStatData();
			pieStatData2.StatName="enemiesSkill";
			pieStatData2.StatValue=user.Base.EnemyKills;

			 pieStatData3= new PieStatData();
			pieStatData3.StatName="bossKill";
			pieStatData3.StatValue=user.Base.BossKill;

			 pieStatData4= new PieStatData();
			pieStatData4.StatName="Aliens killed with Drones";
			pieStatData4.StatValue=user.Base.DestroyBase;
			Debug.Log("init chart");

		}
		else
		{
			Debug.Log("Update chart");
			pieChart.pieData[0].StatValue=user.Base.ZombieKills;
			pieChart.pieData[1].StatValue=user.Base.EnemyKills;
			pieChart.pieData[2].StatValue=user.Base.BossKill;
			pieChart.pieData[3].StatValue=user.Base.DestroyBase;
		}

		if(!pieChart.Init)
			pieChart.GeneratePieChart(pieStatData1,pieStatData2,pieStatData3,pieStatData4);
		else
			pieChart.UpdateData();
		Debug.Log("lvl info "+user.Base.Level);
		Lvl.text	= user.Base.Level.ToString();
		var UserRoles=user.UserRoles.OrderByDescending(p=>p.Base.UseTimes).ToList();
		foreach (var item in MainMenu.Instance.ListWeapon) {
			item.gameObject.SetActive(false);
		}
		if(UserRoles.Count>0)
		{
			int idGunFavorite;
			// The favourite is the first equipped element-1 role, falling back to ID 5, and is
			// shown only when the player owns any role.
			var mainWeapon=user.UserRoles.Where(p=>p.Base.ElemID==1&&p.Base.Slot>=1).FirstOrDefault();
			if(mainWeapon!=null)
				idGunFavorite=mainWeapon.Base.RoleId;
			else
			{
				idGunFavorite=5;
			}
			var item= MainMenu.Instance.ListWeapon.Where(p=>p.ID==idGunFavorite).FirstOrDefault();
			if(item)
				item.gameObject.SetActive(true);
		}

		Win.text	=user.Base.TotalWin.ToString();
		Lose.text	=user.Base.TotalLost.ToString();
		// Ranks 1, 2 and 3 give green, red and yellow, anything else white; e.g. rank 2 appends
		// "<color=red> (Vip2)</color>" to the nickname.
		string colorName="white";
		if(user.Base.LevelRank==1)
		{
			colorName="green";
		}

		if(user.Base.LevelRank==2)
		{
			colorName="red";
		}
		if(user.Base.LevelRank==3)
		{
			colorName="yellow";
		}

		NickName.text=user.Base.NickName+string.Format("<color={0}> (Vip{1})</color>",colorName,user.Base.LevelRank);
		Weapons.text=user.UserRoles.Count.ToString();
		BossKill.text=user.Base.BossKill.ToString();
	}
	public void Initialise()
	{
		Debug.Log("play");
		pieChart.PlayPieChart();
	}
	void Update () {
	
	}
}
