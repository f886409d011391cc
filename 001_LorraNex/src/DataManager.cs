/*
 * Keeps one persistent instance holding the signed-in player's data, equipped weapons,
 * leaderboards and mission list, reached through the static Instance set in Awake. Start loads
 * localized text and starts a coroutine that downloads the mission XML and parses it into
 * ListMission. LoadMissionFinish then copies star counts from the user's own mission XML into that
 * list by position, so the download must finish first. GetWeaponEquiped fills MainWeapon,
 * SecondWeapon and ThirdWeapons from User.UserRoles. The equip, unequip, buy and use methods
 * change those roles locally and then report each change through NetworkObj.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using System.Xml;
using LorraNex;
using LorraNex.MenuGame;
using DEngine.Common.GameLogic;

public class DataManager : MonoBehaviour {

	#region Singleton
	public static DataManager Instance;


	/// <summary>
	/// Assigns the static handle on every Awake, so a DataManager created later replaces the
	/// earlier one as Instance.
	/// </summary>
	void Awake() {
		Instance = this;
	}


	#endregion

	/// <summary>
	/// Treated as one-based: LoadSceneMissionFromCache reads ListSceneMission[CurrentMission - 1],
	/// so mission 1 maps to the first scene name.
	/// </summary>
	public int CurrentMission;
	public string ServerAddress = "203.0.113.10";
	public List<string> ListSceneMission;
    private UserGameGun user;
	private DEngine.Common.GameLogic.UserRoleCL mainWeapon;
	private DEngine.Common.GameLogic.UserRoleCL secondWeapon;
	/// <summary>
	/// Stays null until GetWeaponEquiped runs, and the item checks, UnEquipWeapon and
	/// SetEquipWeapon dereference it, so they need that call first.
	/// </summary>
	private List<DEngine.Common.GameLogic.UserRoleCL> ThirdWeapons;
	public  System.Guid  MyZone;
    public UserGameGun User
    {
        get
        {
            return user;
        }

        set
        {
            user = value;
        }
    }

    public DEngine.Common.GameLogic.UserRoleCL MainWeapon
    {
        get
        {
            return mainWeapon;
        }

        set
        {
            mainWeapon = value;
        }
    }

    public DEngine.Common.GameLogic.UserRoleCL SecondWeapon
    {
        get
        {
            return secondWeapon;
        }

        set
        {
            secondWeapon = value;
        }
    }

     public NetControl NetworkObj;
	
	private List<UserGameGun> listTopLevel= new List<UserGameGun>();
	private List<UserGameGun> listTopPvP= new List<UserGameGun>();
	private List<UserGameGun> listTopBoss= new List<UserGameGun>();

    public List<UserGameGun> ListTopLevel
    {
        get
        {
            return listTopLevel;
        }

        set
        {
            listTopLevel = value;
        }
    }
    public List<UserGameGun> ListTopPvP
    {
        get
        {
            return listTopPvP;
        }

        set
        {
            listTopPvP = value;
        }
    }
    public List<UserGameGun> ListTopBoss
    {
        get
        {
            return listTopBoss;
        }

        set
        {
            listTopBoss = value;
        }
    }


    /// <summary>
    /// Reads and writes through the static Instance rather than this object, so any DataManager's
    /// property touches the singleton's list.
    /// </summary>
    public List<DEngine.Common.GameLogic.UserRoleCL> ThirdWeaponsSet
    {
        get
        {
            return Instance.ThirdWeapons;
        }

        set
        {
            Instance.ThirdWeapons = value;
        }
    }

    public string CountryDetect;

	public GameObject PlayerPrefab;

	public List<MissionData> ListMission = new List<MissionData>();

	public bool LoginFB;
	/// <summary>
	/// Looks up the role whose RoleId is idRole plus 1000, so idRole 3 searches for 1003. It
	/// returns 0 for idRole 0, idRole when that role is owned, and -1 otherwise. The zero test
	/// comes after the lookup, so User must be set even then.
	/// </summary>
	public int CheckRoleExist(int idRole)
	{
		int characterRoleId = 1000+idRole;
		var Role = User.UserRoles.Where (p => p.Base.RoleId ==characterRoleId).FirstOrDefault();	

		if (idRole==0) {
			return 0;
		}

		if (Role != null) {
			
			return idRole;	
		}
		return -1;
	}
    /// <summary>
    /// Maps a level to a medal index: up to 5 gives 0, 6 to 14 gives 1, 15 to 30 gives 2 and above
    /// 30 gives 3. Level 15 fails the second test because 15 is not below 15, so it returns 2.
    /// </summary>
    public int GetIndexMedal(int ilevel)
    {
        if (ilevel <=5)
        {
            return 0;
        }
        if (ilevel < 15)
        {
            return 1;
        }
        if (ilevel <= 30)
        {
            return 2;
        }
        return 3;
    }

	public int PlayerHPInit ;
	public int PlayerHPAdd ;



	public bool MultiplayerMode;
    public bool AutoFire;
    public bool JustUpLevel;
    public DictionaryText TextTranslate;
    public bool ShowBuyMenuMultiPlayer;

    public bool OpenSpinReward;
	/// <summary>
	/// DontDestroyOnLoad keeps the manager alive across scene loads. The mission download runs as a
	/// coroutine, so ListMission is still empty when Start returns. The text lookups throw
	/// KeyNotFoundException if a key is absent from the localization table.
	/// </summary>
	void Start () {

		DontDestroyOnLoad (this);
		PlayerHPInit = 100;
        StartCoroutine(LoadMission());

        TextTranslate = new DictionaryText("English");
        Debug.Log(TextTranslate.TextXmlInfoDict["Son_Flash_End"].content);
        string txtDesc = TextTranslate.TextXmlInfoDict["ItemDesc"+19].content;

        // Descriptions may mark line breaks with a real newline or with the literal characters /n,
        // so the text is split on both and empty pieces are dropped.
        string[] separators = { "\n", "/n" };
        string[] txt = txtDesc.Split(separators, StringSplitOptions.RemoveEmptyEntries);
        foreach (var item in txt)
        {
            Debug.Log("txt split : " + item);
        }


    }

    void Update()
    {
    }

    public List<string> UserListLock;

    public int myTeam;

	/// <summary>
	/// Fills User locally with fixed currency values and sample roles of ElemID 2 and 3, without
	/// any server call.
	/// </summary>
	private void InitDataTest()
	{
		User = new UserGameGun ();

		User.Base.MissionUnlock = 5;
		User.Base.ZombieKills = 5;
		User.Base.Gold = 1000;
		User.Base.Gems = 9999999;


		DEngine.Common.GameLogic.UserRoleCL role = new DEngine.Common.GameLogic.UserRoleCL();

		role.Base.UseTimes = 1;
		role.Base.RoleId = 1;
		role.Attrib.TimeRequest = 9999;
		role.Base.Slot=1;
		role.Base.ElemID = 1;

		DEngine.Common.GameLogic.UserRoleCL role2 = new DEngine.Common.GameLogic.UserRoleCL();

		role2.Base.UseTimes = 1;
		role2.Base.RoleId = 2;
		role2.Attrib.TimeRequest = 9999;
		role2.Base.Slot=1;
		role2.Base.ElemID = 2;


		User.UserRoles.Add (role2);

		DEngine.Common.GameLogic.UserRoleCL boostarmor = new DEngine.Common.GameLogic.UserRoleCL();

		boostarmor.Base.UseTimes = 0;
		boostarmor.Base.RoleId = 19;
		boostarmor.Attrib.TimeRequest = 9999;
		boostarmor.Attrib.Count = 15;
		boostarmor.Base.Slot=0;
		boostarmor.Base.ElemID = 3;
		User.UserRoles.Add (boostarmor);
	}
    /// <summary>
    /// Takes the first entry in ThirdWeapons with RoleId 22 and Count above 0 and consumes one
    /// through UseItem, which also reports the use to the server. It then returns 80, or returns 0
    /// when no such entry exists.
    /// </summary>
    public int CheckHealthItemEquiped()
    {
        var role = ThirdWeapons.Where(p => p.Base.RoleId == 22 && p.Attrib.Count > 0).FirstOrDefault();
        if (role!=null)
        {
            UseItem(role.Base.RoleId,1);
            return 80;
        }
        return 0;
    }
    /// <summary>
    /// Uses the same pattern as the health check, for RoleId 25, and returns 30.
    /// </summary>
    public int CheckArmorItemEquiped()
    {
        var role = ThirdWeapons.Where(p => p.Base.RoleId == 25 && p.Attrib.Count > 0).FirstOrDefault();
        if (role != null)
        {
            UseItem(role.Base.RoleId,1);
            return 30;
        }
        return 0;
    }
    /// <summary>
    /// Consumes one of any equipped item with stock, but only id 21 yields 100. Any other id still
    /// spends one and returns 0.
    /// </summary>
    public int CheckBulletClipItem(int id)
    {
        var role = ThirdWeapons.Where(p => p.Base.RoleId == id && p.Attrib.Count > 0).FirstOrDefault();
        if (role != null)
        {

            UseItem(role.Base.RoleId, 1);
            if(id == 21)
                return 100;
        }
        return 0;
    }
    /// <summary>
    /// Downloads the mission XML, waits for the request, then builds one MissionData per
    /// /MissionCollection/Items/Item node and appends it to ListMission in document order. A
    /// missing child element or a non-numeric ID or reward throws and stops the coroutine partway.
    /// An empty node list makes the final ListMission[0] read throw.
    /// </summary>
    public IEnumerator LoadMission()
    {
        string strURL = "http://" + ServerAddress + "/LegendOfGun/Mission.xml";

        WWW www = new WWW(strURL);
        yield return www;

        string xmlInfo = www.text;
        Debug.Log("df");
        Debug.Log(xmlInfo);
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.LoadXml(xmlInfo);


        XmlNodeList Nodes = xmlDoc.SelectNodes("/MissionCollection/Items/Item");
        Debug.Log("aNodes " + Nodes.Count);
        foreach (XmlNode node in Nodes)
        {

            MissionData item = new MissionData();

            item.IDMission = int.Parse(node.Attributes["ID"].Value);
            item.MissionName = node.SelectSingleNode("MissionName").InnerText;
            item.DescStar = node.SelectSingleNode("DescStar").InnerText;
            item.DescStarTime = node.SelectSingleNode("DescStarTime").InnerText;
            item.Desc = node.SelectSingleNode("Desc").InnerText;

            item.GemsReward = int.Parse(node.SelectSingleNode("GemsReward").InnerText);
            item.GoldReward = int.Parse(node.SelectSingleNode("GoldReward").InnerText);

            ListMission.Add(item);
            Debug.Log("item.Desc " + item.DescStar);
            Debug.Log(System.DateTime.Now.ToString("yyyy/MM/dd hh:mm:ss"));

        }
        Debug.Log("item.Desc " + ListMission[0].DescStar);
    }

    /// <summary>
    /// Parses the user's MissionXml and writes each MissionUnlock node's Star to the ListMission
    /// entry at the same position, so the first node sets mission 0. It relies on LoadMission
    /// having filled the list in the same order. More nodes than missions throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    public void LoadMissionFinish()
    {
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.LoadXml(Instance.User.MissionXml);



        XmlNodeList Nodes = xmlDoc.SelectNodes("/Missions/MissionUnlock");
        Debug.Log("mission fnish "+Nodes.Count);
        int count = 0 ;
        foreach (XmlNode node in Nodes)
        {

            Debug.Log("star "+node.SelectSingleNode("Star").InnerText);

            ListMission[count].Star = int.Parse(node.SelectSingleNode("Star").InnerText);
            count++;
        }

    }


	/// <summary>
	/// Picks equipped roles by ElemID: 1 is the main weapon, 2 the second weapon and 3 the
	/// consumables, and any slot of 1 or more counts as equipped. Consumables also need Count above
	/// 0. FirstOrDefault leaves a group null when nothing matches, and CheckWeaponReady reports
	/// that case.
	/// </summary>
	public void GetWeaponEquiped()
	{
		MainWeapon = User.UserRoles.Where (p => p.Base.ElemID == 1 && p.Base.Slot>=1).FirstOrDefault();

		SecondWeapon = User.UserRoles.Where (p => p.Base.ElemID == 2 && p.Base.Slot>=1).FirstOrDefault();

		ThirdWeapons = User.UserRoles.Where (p => p.Base.ElemID == 3 && p.Base.Slot>=1 && p.Attrib.Count>0).ToList();
	}

	/// <summary>
	/// Returns false and shows a confirm dialog when either the main or the second weapon is null.
	/// The dialog is passed this gameObject and the name OpenStoreFromShop.
	/// </summary>
	public bool CheckWeaponReady()
	{
		if (Instance.MainWeapon == null || Instance.SecondWeapon == null) {
			ConfirmDialogueScreen.Instance.Show ("Weapon equiped is expired ! \n\n Please purchase again or select another weapon! ",
				true,
				false,
				"Ok", 
				string.Empty,
				gameObject, 
				"OpenStoreFromShop");

			return false;		
		}

		return true;
	}

	/// <summary>
	/// Clears the slot of the role with the given id and removes it from ThirdWeapons whatever its
	/// group. It then sends slot 0 for that group to the server. It returns false with no message
	/// when the user does not own the role.
	/// </summary>
	public bool UnEquipWeapon(int _ID, int _group)
	{
		var role = User.UserRoles.Where (p => p.Base.RoleId == _ID).FirstOrDefault();	
		if (role != null) {
			role.Base.Slot = 0;
			ThirdWeapons.Remove (role);
			NetworkObj.SendCardSetSlot (_ID, 0, _group);
			return true;
		}
		return false;
	}

	/// <summary>
	/// For groups 1 and 2, the currently equipped role is unslotted first and the new one takes
	/// slot 1. For group 3, the call refuses when four consumables are already equipped, and
	/// otherwise gives the role the lowest free slot from 1 to 4. The chosen slot is sent to the
	/// server.
	/// </summary>
	public bool SetEquipWeapon(int _ID, int _group)
	{
		int _slot = 0;
		if (_group == 1 && MainWeapon!=null) {
			MainWeapon.Base.Slot = 0;
		}
		if (_group == 2 && SecondWeapon!=null) {
			SecondWeapon.Base.Slot = 0;
		}

		if (_group == 3) {
			if (ThirdWeapons.Count == 4)
				return false;
		}

		if (_group == 3) 
		{
			var listExists = User.UserRoles.Where (p => p.Base.ElemID ==3 && p.Base.Slot>0).ToList();
			// checkSlot[i] becomes nonzero when a consumable already sits in slot i + 1. With
			// slots 1 and 3 taken it reads {1,0,3,0}, so the loop below assigns slot 2.
			int[] checkSlot = {0,0,0,0};

			for (int i = 0; i < 4; i++) {
				foreach (var item in listExists) {
					if (item.Base.Slot == i + 1)
						checkSlot [i] = item.Base.Slot;
				}
			}


			// _ID must name an owned role here, because this branch has no null check.
			var role = User.UserRoles.Where (p => p.Base.RoleId == _ID).FirstOrDefault();
			for (int i = 0; i < 4; i++) {
				if(checkSlot[i]==0)
				{
					role.Base.Slot = i+1;
					break;
				}
			}
			_slot = role.Base.Slot;
			ThirdWeapons.Add (role);
		} else {

			var role = User.UserRoles.Where (p => p.Base.RoleId == _ID).FirstOrDefault();
			if (role != null) {
				role.Base.Slot = 1;
				if (_group == 1)
					MainWeapon = role;
				else
					SecondWeapon = role;
				
				_slot = role.Base.Slot;
			}
		}
		NetworkObj.SendCardSetSlot (_ID, _slot, _group);

		return true;
	}



    #region Scene


    public string RoomNameInvite;

    public enum eScreenState
    {
        Lobby,
        Mission,
        BossKill,
        PVE
    }

    public eScreenState ScreenState;
    #endregion

    public GameBase GameBaseManager;
	#region events

    /// <summary>
    /// Unless bAdd is set, counts purchases per player in PlayerPrefs under the nickname followed
    /// by PurchaseItem. For an owned role with ElemID 3 or above, NumDay is added to Count. Owned
    /// weapons have their period started or extended by NumDay days, or set to 9999 when bought
    /// forever. An unowned item becomes a new slot-0 role, and every path refreshes the shop and
    /// calls SendAddRole.
    /// </summary>
    public void BuyItem(itemShopData itemBuy,bool _bforever, bool bAdd=false)
	{

        int count=0;
        if (!bAdd)
        {
            if (PlayerPrefs.HasKey(Instance.User.Base.NickName+"PurchaseItem"))
            {
                count = PlayerPrefs.GetInt(Instance.User.Base.NickName + "PurchaseItem");
            }
            count++;
            PlayerPrefs.SetInt(Instance.User.Base.NickName + "PurchaseItem", count);
        }
		var role = User.UserRoles.Where (p => p.Base.RoleId == itemBuy.ID).FirstOrDefault();	
		if (role != null) {

            if (role.Base.ElemID >= 3)
            {
                role.Attrib.Count += itemBuy.NumDay;
                Shop.Instance.Refresh ();
                NetworkObj.SendAddRole (role.Base.RoleId, 9999, role.Base.ElemID,itemBuy.NumDay);
                return;
            }
            else
            {
                int _time=0;
                if (!_bforever)
                {
                    // A TimeRequest at or below 0 starts a fresh period from now. A role already
                    // at 9999 is left unchanged by a timed purchase, and a time of 0 is sent.
                    if (role.Attrib.TimeRequest <= 0)
                    {
                        role.Base.UnlockTime = System.DateTime.Now.ToString("yyyy/MM/dd hh:mm:ss");
                        role.Base.UnlockExprires = System.DateTime.Now.AddDays(itemBuy.NumDay).ToString("yyyy/MM/dd hh:mm:ss");
                        role.Attrib.TimeRequest = itemBuy.NumDay;
                        _time = itemBuy.NumDay;
                    }
                    else if (role.Attrib.TimeRequest != 9999)
                    {
                        // Extends from the stored expiry, not from now: an expiry three days out
                        // plus a 7-day purchase ends ten days out. The result is stored in
                        // MM/dd/yyyy order while new periods use yyyy/MM/dd, so Convert.ToDateTime
                        // must parse either form.
                        System.DateTime values = Convert.ToDateTime(role.Base.UnlockExprires);

                        values = values.AddDays(itemBuy.NumDay);
                        role.Base.UnlockExprires = values.ToString("MM/dd/yyyy hh:mm:ss");

                        role.Attrib.TimeRequest += itemBuy.NumDay;
                        _time = itemBuy.NumDay;

                    }
                }
                else
                {
                    role.Attrib.TimeRequest = 9999;

                    _time = (int)role.Attrib.TimeRequest;
                }
                NetworkObj.SendAddRole(role.Base.RoleId, _time, role.Base.ElemID,1);
                Shop.Instance.Refresh();
            }

            return;
        }	


		DEngine.Common.GameLogic.UserRoleCL NewRole = new DEngine.Common.GameLogic.UserRoleCL();

		NewRole.Base.UseTimes = 0;
		NewRole.Base.RoleId = itemBuy.ID;

        if (!_bforever)
        {
            NewRole.Base.UnlockTime = System.DateTime.Now.ToString("yyyy/MM/dd hh:mm:ss");
            NewRole.Base.UnlockExprires = System.DateTime.Now.AddDays(itemBuy.NumDay).ToString("yyyy/MM/dd hh:mm:ss");
            NewRole.Attrib.TimeRequest = itemBuy.NumDay;
        }
        else
        {
            NewRole.Attrib.TimeRequest = 9999;
        }

        // Consumable groups always store 9999 whatever _bforever says, and their NumDay goes into
        // Count instead, so buying 5 of a new item sends Count 5.
        if(itemBuy.WeaponElemGroup >=3)
            NewRole.Attrib.TimeRequest = 9999;


		NewRole.Base.Slot=0;
        NewRole.Base.ElemID = itemBuy.WeaponElemGroup;
        if(NewRole.Base.ElemID >= 3)
        {
            NewRole.Attrib.Count += itemBuy.NumDay;
        }
		User.UserRoles.Add (NewRole);

        Shop.Instance.Refresh ();
        NetworkObj.SendAddRole (NewRole.Base.RoleId, (int)NewRole.Attrib.TimeRequest, NewRole.Base.ElemID, (int)NewRole.Attrib.Count);

    }

    /// <summary>
    /// Subtracts count from the owned role's Count and unslots the role when Count reaches exactly
    /// 0, then reports the use. An unknown id changes nothing and sends nothing. The emptied role
    /// stays in ThirdWeapons, but the Count &gt; 0 filters in the item checks skip it.
    /// </summary>
    public void UseItem(int idItem,int count)
    {
        var role = Instance.User.UserRoles.Where(p => p.Base.RoleId == idItem).FirstOrDefault();
        if (role!=null)
        {
            role.Attrib.Count -= count;
            if(role.Attrib.Count == 0)
            {
                role.Base.Slot = 0;
            }
            Instance.NetworkObj.SendUseItem(idItem,count);
        }
    }
    #endregion

    public AssetBundle AssetBunldeCached;


    /// <summary>
    /// Frees unused assets and forces a garbage collection before fetching. It then loads the named
    /// bundle through Unity's version-keyed cache, downloading only when that version is not
    /// cached. On error it logs and stops. Otherwise it starts the loading screen for the current
    /// mission's scene and keeps the bundle in AssetBunldeCached before disposing the request.
    /// </summary>
    public IEnumerator LoadSceneMissionFromCache(string sceneName)
    {
        Debug.Log("load  scene " + sceneName);
        Resources.UnloadUnusedAssets();
        System.GC.Collect();


        // sceneName must match a PackBundle in listPack, otherwise Pack is null and building the
        // URL throws.
        PackBundle Pack = listPack.Where(p => p.Name == sceneName).FirstOrDefault();
        WWW www = WWW.LoadFromCacheOrDownload("http://" + ServerAddress + "/LegendOfGun/" + Pack.Name + ".android.unity3d", Pack.Version);
        while (!www.isDone)
        {
            yield return null;
        }
        yield return www;


        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.Log(www.error);
            yield break;
        }
        MainMenu.Instance.LoadingScreen.StartLoad(Instance.ListSceneMission[Instance.CurrentMission - 1]);

        AssetBunldeCached= www.assetBundle;
        www.Dispose();
       
      
    }

    public List<PackBundle> listPack = new List<PackBundle>();
    public string[] GunListPvPMode = new string[] { "AWP","AK47", "M3", "Random Weapon" };

    public bool ViewingVideoReward;
}
