// The splash, login and lobby (UI-Scene) scenes.
using System.Collections.Generic;
using System.Linq;
using GameSlyce;
using LorraNex;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>The client version in the login scene (LoginPanel.VersionClient); the content server's versionClient.txt matches it.</summary>
	public const string ClientVersion = "1.0";

	/// <summary>
	/// Binds each lobby-side scene name to its builder. The match scenes are bound in
	/// MatchScenes.Register.
	/// </summary>
	static void RegisterLobbyScenes()
	{
		Host.RegisterScene(Splash, BuildSplash);
		Host.RegisterScene(Login, BuildLogin);
		Host.RegisterScene(Lobby, BuildLobby);
	}

	/// <summary>A button with a label, its click wired.</summary>
	public static Button Btn(Transform parent, string name, string label, UnityAction click)
	{
		// The label becomes the button's first child. Dialog and the quest rows read it back
		// through GetChild(0), so nothing may be added to the button before it.
		Button b = Ui<Button>(parent, name);
		Ui<Text>(b.transform, "Label").text = label;
		b.onClick.AddListener(click);
		return b;
	}

	/// <summary>An object holding only children (a panel), optionally starting hidden.</summary>
	public static Transform Panel(Transform parent, string name, bool active = true)
	{
		GameObject go = new GameObject(name, typeof(RectTransform));
		// Passing false keeps the panel's local position and scale as they are, rather than
		// adjusting them to keep its world placement.
		go.transform.SetParent(parent, false);
		go.SetActive(active);
		return go.transform;
	}

	static void BuildSplash()
	{
		// The splash canvas is a plain RectTransform object, and SplashFade on it gets the image
		// and the scene to load next.
		Transform canvas = new GameObject("Splash", typeof(RectTransform)).transform;
		SplashFade fade = canvas.gameObject.AddComponent<SplashFade>();
		fade.splashImage = Ui<Image>(canvas, "SplashImage");
		fade.splashImage.sprite = new Sprite("SplashLogo");
		Ui<Text>(fade.splashImage.transform, "SplashTitle").text = "LorraNex";
		// Login is the scene SplashFade is given to load next.
		fade.loadLevel = Login;
	}

	static void BuildLogin()
	{
		// Built first, so DataManager, the resources and the sound exist before any login
		// component is created.
		BuildGameData();
		Transform canvas = new GameObject("LoginCanvas", typeof(RectTransform)).transform;
		GameObject fb = new GameObject("Facebook");
		fbmanager face = fb.AddComponent<fbmanager>();
		face.email = "player@facebook.com";
		face.fullname = "Facebook Player";
		face.MyIDFB = "100001";

		// Every field and button below sits in the LoginPanel object's hierarchy, under ui.
		LoginPanel login = Ui<LoginPanel>(canvas, "LoginPanel");
		Transform ui = login.transform;
		login.VersionClient = ClientVersion;
		login.txtProcess = Ui<Text>(Panel(ui, "UpdateData"), "UpdateText");

		// The sign-in, register and Facebook register panels all start hidden and are handed to
		// LoginPanel through its fields.
		Transform signIn = Panel(ui, "SignIn", false);
		login.mLoginPanel = signIn.gameObject;
		login.txtEmailLogin = Ui<InputField>(signIn, "EmailLogin");
		login.txtPassLogin = Ui<InputField>(signIn, "PassLogin");
		Btn(signIn, "LoginButton", "Sign in", login.LoginClick);
		Btn(signIn, "RegisterButton", "Register", login.OpenRegister);
		Btn(signIn, "FacebookButton", "Facebook", face.LoginFB_click);

		Transform register = Panel(ui, "RegisterPanel", false);
		login.RegisterPanel = register.gameObject;
		login.mainTransition = register.gameObject.AddComponent<TransitionalObject>();
		login.txtEmailRegister = Ui<InputField>(register, "EmailRegister");
		login.txtPassRegister = Ui<InputField>(register, "PassRegister");
		login.txtRePassRegister = Ui<InputField>(register, "RePassRegister");
		login.txtNickName = Ui<InputField>(register, "NickRegister");
		Btn(register, "SignUpButton", "Sign up", login.SignUp_click);
		Btn(register, "CloseRegister", "Back", login.QuitRegister);

		Transform fbRegister = Panel(ui, "RegisterFBPanel", false);
		login.FBTransition = fbRegister.gameObject.AddComponent<TransitionalObject>();
		login.txtNickNameFB = Ui<InputField>(fbRegister, "NickFB");
		Btn(fbRegister, "FBSignUpButton", "Sign up", login.FBSignUp);

		Dialog(canvas);
		// The dialog and busy panel are built after the login panels, so they come later in the
		// canvas's child order. The busy panel is also the login's version-check panel.
		login.CheckVesionPanel = BusyPanel(canvas);
	}

	/// <summary>The objects kept from the login scene on: DataManager with the shop data, resources, sound, ads and store events.</summary>
	static void BuildGameData()
	{
		GameObject go = new GameObject("DataManager");
		// ServerAddress takes the Address member of Scenes, and the list of locked users starts
		// empty.
		DataManager data = go.AddComponent<DataManager>();
		data.ServerAddress = Address;
		data.CountryDetect = "";
		data.UserListLock = new List<string>();
		// Entry i = 1 to 20 sits at index i − 1. Values up to 10 give MissionCity and the rest
		// MissionFactory, so index 10 (i = 11) is the first MissionFactory.
		data.ListSceneMission = Enumerable.Range(1, 20).Select(i => i <= 10 ? MissionCity : MissionFactory).ToList();
		go.AddComponent<ItemShopDatabase>();

		ResoureManager res = go.AddComponent<ResoureManager>();
		res.GoldSprite = new Sprite("Gold");
		res.GemSprite = new Sprite("Gem");
		res.MedalSprite = new Sprite("Medal");
		res.BgRound = new Sprite("BgRound");
		res.BgRoundTime = new Sprite("BgRoundTime");
		// One sprite per ItemNames entry, in the same order.
		res.ItemList = ItemNames.Select(n => new Sprite(n)).ToList();
		res.Avatar = Enumerable.Range(0, 5).Select(i => new Sprite("Avatar" + i)).ToArray();
		// Shared reward items, whose rewardQuantity UpgradesScreen sets before adding them to
		// ItemGetScreen.
		res.ItemGold = new RewardItem { rewardName = "Gold", rewardIcon = res.GoldSprite };
		res.ItemGem = new RewardItem { rewardName = "Gems", rewardIcon = res.GemSprite };
		res.Players = new List<GameObject>();
		res.RocketPrefab = Resources.Load("Rocket") as GameObject;
		GameObject msg = Host.NewPrefab("MsgText");
		msg.AddComponent<RectTransform>();
		// The message prefab's msgFly takes the Text on the same object as its TxtMsg.
		msg.AddComponent<msgFly>().TxtMsg = msg.AddComponent<Text>();
		res.MsgTextPrefab = msg;

		DigitalRuby.SoundManagerNamespace.SoundManagerDemo sound = go.AddComponent<DigitalRuby.SoundManagerNamespace.SoundManagerDemo>();
		// Each clip gets its own AudioSource on the DataManager object, and the order of the names
		// fixes each source's index in its array.
		sound.SoundAudioSources = Sources(go, "PanelOpen", "Coin", "PanelClose", "Close", "ScreenOpen", "Click", "Reward", "StartMission");
		sound.EffectAudioSources = Sources(go, "Laser", "Chink");
		sound.MusicAudioSources = Sources(go, "MenuMusic", "BattleMusic");
		go.AddComponent<UnityAdsMrg>();
		go.AddComponent<Soomla.Store.Example.Example>();
	}

	/// <summary>The icons of the shop's items (ResoureManager.ItemList), named as ShopData.xml names them.</summary>
	static readonly string[] ItemNames = { "M4A1", "Glock", "AK47", "AWP", "M3", "Deagle", "ItemName18", "ItemName19", "Shield", "BulletClip", "Medkit", "FlyCam", "Stealth", "Armor" };

	/// <summary>
	/// Each source has playOnAwake off, so nothing plays while the objects are being built.
	/// </summary>
	static AudioSource[] Sources(GameObject go, params string[] clips) => clips.Select(c =>
	{
		AudioSource s = go.AddComponent<AudioSource>();
		s.playOnAwake = false;
		s.clip = new AudioClip(c);
		return s;
	}).ToArray();

	/// <summary>The confirm dialog (ConfirmDialogueScreen), hidden by its Start.</summary>
	public static ConfirmDialogueScreen Dialog(Transform canvas)
	{
		ConfirmDialogueScreen d = Ui<ConfirmDialogueScreen>(canvas, "Dialog");
		Transform ui = d.transform;
		d.mainTransition = d.gameObject.AddComponent<TransitionalObject>();
		d.Tittle = Ui<Text>(ui, "DialogTitle");
		d.Msg = Ui<Text>(ui, "DialogText");
		d.OKBtn = Btn(ui, "DialogOK", "OK", d.OKClick).gameObject;
		d.OkLabel = d.OKBtn.transform.GetChild(0).GetComponent<Text>();
		d.CancelBtn = Btn(ui, "DialogCancel", "Cancel", d.Close).gameObject;
		d.CancelLabel = d.CancelBtn.transform.GetChild(0).GetComponent<Text>();
		d.Inputs = new List<InputField> { Ui<InputField>(ui, "DialogInput") };
		d.LockMsg = Btn(ui, "DialogLock", "Block invites from this player", d.LockUser_Click).gameObject;
		return d;
	}

	/// <summary>The busy indicator (Loading), hidden by its Awake; the last one built is Loading.Instance.</summary>
	public static Loading BusyPanel(Transform canvas)
	{
		Loading l = Ui<Loading>(canvas, "Loading");
		l.Msg = Ui<Text>(l.transform, "LoadingText");
		return l;
	}

	static void BuildLobby()
	{
		Transform canvas = new GameObject("Canvas", typeof(RectTransform)).transform;
		MainMenu menu = Ui<MainMenu>(canvas, "MainMenu");
		Transform header = Panel(menu.transform, "Header");
		menu.Avatar = Ui<Image>(header, "Avatar");
		menu.NickName = Ui<Text>(header, "NickName");
		menu.Level = Ui<Text>(header, "Level");
		// MainMenu's transition sits on the main buttons' panel. BuildLobbyScreens later finds
		// that panel through mainTransition.transform and puts the screen buttons in it, so this
		// field must be set before that call.
		menu.mainTransition = Panel(menu.transform, "MainButtons").gameObject.AddComponent<TransitionalObject>();
		Transform weapons = Panel(menu.transform, "WeaponPreview");
		// One inactive preview object per WeaponIds entry, with its ID set to that shop item's ID.
		menu.ListWeapon = WeaponIds.Select(id =>
		{
			ItemWeapon w = new GameObject("Weapon" + id).AddComponent<ItemWeapon>();
			w.transform.SetParent(weapons, false);
			w.ID = id;
			w.gameObject.SetActive(false);
			return w;
		}).ToList();

		Shutters shutters = Ui<Shutters>(canvas, "Shutters");
		// The shutter doors start hidden and animate through their own TransitionalObject.
		shutters.mainTransition = Panel(shutters.transform, "ShutterDoors", false).gameObject.AddComponent<TransitionalObject>();

		NewsTicker news = Ui<NewsTicker>(canvas, "NewsTicker");
		news.TickerText = Ui<Text>(news.transform, "TickerText");
		news.News = new List<string> { "Welcome, soldier!", "New boss in the Tower: Conquest mode.", "Invite your friends and fight together." };

		// The lobby builds its own dialog and busy panel. The screens come last because they look
		// up MainMenu in this canvas.
		Dialog(canvas);
		BusyPanel(canvas);
		BuildLobbyScreens(canvas);
	}

	/// <summary>The weapons with a 3-D preview in the lobby (ItemWeapon.ID = the shop item's ID).</summary>
	static readonly int[] WeaponIds = { 1, 2, 3, 4, 5, 6 };
}
