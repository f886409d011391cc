/*
 * Exercises the splash, login and lobby scenes end to end. Each test loads a scene or reaches the
 * login or lobby through the GameTest helpers, then drives frames and clicks through Host and
 * Program.Run. It asserts on scene objects, DataManager state, the Server accounts and the
 * recorded Web requests. LoginRuleTests at the end checks the smaller rules those flows rest on
 * (email validation, localization parsing, string splitting and deferred child destruction)
 * without entering a full flow. Packs is the bundle list read from the web root, and the login's
 * pack list must match it in order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml.Linq;
using LorraNex;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LobbyTests : GameTest
{
	/// <summary>
	/// Names of every Pack element in document order, read once and shared by every test in the
	/// class. A Pack without a name attribute would give a null entry.
	/// </summary>
	static readonly string[] Packs = XDocument.Load(Repo("webroot/LegendOfGun/PackBundle.xml")).Descendants("Pack").Select(p => (string)p.Attribute("name")).ToArray();

	/// <summary>What the game printed while the action ran.</summary>
	static string Printed(Action action)
	{
		// Console.Out is swapped for a StringWriter only while the action runs and is restored in
		// finally, so a throwing action still leaves the console as it was. Output written after
		// the call returns is not captured.
		TextWriter old = Console.Out;
		StringWriter w = new StringWriter();
		Console.SetOut(w);
		try { action(); } finally { Console.SetOut(old); }
		return w.ToString();
	}

	/// <summary>
	/// The image is nearly opaque (alpha above 0.9) at 2 s and partly faded at 4 s while the splash
	/// scene is still current. The login scene must then follow within 2 more seconds.
	/// </summary>
	[Fact]
	public void SplashFadesInAndOutThenLoadsLogin()
	{
		Host.LoadScene(Scenes.Splash);
		CanvasRenderer splash = GameObject.Find("SplashImage").GetComponent<Image>().canvasRenderer;
		Host.RunSeconds(2);
		Assert.True(splash.GetAlpha() > 0.9f);
		Host.RunSeconds(2);
		Assert.InRange(splash.GetAlpha(), 0.1f, 0.9f);
		Assert.True(Scene(Scenes.Splash));
		Assert.True(Host.RunUntil(() => Scene(Scenes.Login), 2));
	}

	[Fact]
	public void LoginChecksVersionCachesEveryPackThenConnects()
	{
		Host.LoadScene(Scenes.Login);
		// The first frame of the login scene must show the version check before ToLogin runs
		// through it.
		Host.Frame();
		Assert.Equal("Checking version...", TextOf("LoadingText"));
		ToLogin();
		// The pack list must match the bundle file's order exactly, and all 20 mission scenes must
		// be among those packs.
		Assert.Equal(Packs, DataManager.Instance.listPack.Select(p => p.Name));
		Assert.Equal(20, DataManager.Instance.ListSceneMission.Count);
		Assert.Empty(DataManager.Instance.ListSceneMission.Except(Packs));
		// Every pack must be cached at its own version, and the update UI must be gone once the
		// login is reached.
		foreach (PackBundle p in DataManager.Instance.listPack)
			Assert.True(Caching.IsVersionCached("http://127.0.0.1/LegendOfGun/" + p.Name + ".android.unity3d", p.Version), p.Name);
		Assert.Null(GameObject.Find("UpdateData"));
		Assert.Null(GameObject.Find("LoadingText"));
		Assert.NotEqual(Guid.Empty, DataManager.Instance.MyZone);
		Assert.Contains("GET /LegendOfGun/versionClient.txt", Web.Requests);
	}

	[Fact]
	public void PackDownloadShowsItsProgress()
	{
		using HttpListener slow = new HttpListener();
		// A random port between 19000 and 19899 makes a clash with another listener less likely.
		string address = "127.0.0.1:" + (19000 + new System.Random().Next(900));
		slow.Prefixes.Add("http://" + address + "/");
		slow.Start();
		// Each response declares the full length, sends the first half, flushes and waits 200 ms
		// before sending the rest, so every download is seen part-way through. The loop ends when
		// GetContext throws after the listener is disposed, and the empty catch swallows that.
		new Thread(() =>
		{
			try
			{
				for (HttpListenerContext c; (c = slow.GetContext()) != null; c.Response.Close())
				{
					byte[] d = File.ReadAllBytes(Repo("webroot" + c.Request.Url.AbsolutePath));
					c.Response.ContentLength64 = d.Length;
					c.Response.OutputStream.Write(d, 0, d.Length / 2);
					c.Response.OutputStream.Flush();
					Thread.Sleep(200);
					c.Response.OutputStream.Write(d, d.Length / 2, d.Length - d.Length / 2);
				}
			}
			catch (Exception) { }
		}) { IsBackground = true }.Start();
		Host.LoadScene(Scenes.Login);
		// ServerAddress is changed right after LoadScene and before any further frame, so the pack
		// downloads go to the slow listener.
		DataManager.Instance.ServerAddress = address;
		var seen = new List<string>();
		// UpdateText is recorded on each frame until the update panel is gone, for up to 60 s.
		Assert.True(Host.RunUntil(() => { seen.Add(TextOf("UpdateText")); return GameObject.Find("UpdateData") == null; }, 60));
		// The regex keeps only the "n/8" count from each recorded text; a null text becomes "" and
		// matches nothing. The distinct counts must run from 1/8 to 8/8 in order, so each of the
		// eight packs showed its progress at least once.
		Assert.Equal(Enumerable.Range(1, 8).Select(i => i + "/8"), seen.Select(t => Regex.Match(t ?? "", @"^Update Data \.\.\.\d+% (\d/8) \n \(Only update when there are changes\) $").Groups[1].Value).Where(v => v != "").Distinct());
	}

	[Fact]
	public void APackThatFailsToDownloadIsSkippedAndTheLoginGoesOn()
	{
		Host.LoadScene(Scenes.Login);
		// This pack has no file on the server. Its request must still be made, and the login panel
		// must still open.
		DataManager.Instance.listPack.Add(new PackBundle { Name = "Missing", Version = 1 });
		Assert.True(Host.RunUntil(() => LoginPanel.Instance != null && LoginPanel.Instance.mLoginPanel.activeSelf, 60));
		Assert.Contains("GET /LegendOfGun/Missing.android.unity3d", Web.Requests);
	}

	[Fact]
	public void OtherVersionSendsThePlayerToTheStore()
	{
		Host.LoadScene(Scenes.Login);
		// A client version other than the one the check expects leads to the store dialog.
		// Pressing OK prints an OpenURL line, and no pack is loaded.
		GameObject.Find("LoginPanel").GetComponent<LoginPanel>().VersionClient = "0.9";
		Assert.Equal("Good news ,Go to store for update!", Dialog("Good news ,Go to store for update!"));
		Assert.Equal("Update", ConfirmDialogueScreen.Instance.OkLabel.text);
		Assert.Contains("OpenURL: market://details?id=com.example.game", Printed(() => Program.Run("click Dialog OKClick")));
		Assert.Empty(DataManager.Instance.listPack);
	}

	/// <summary>
	/// Each row gives the button, the four field values and the expected dialog. bob is registered
	/// first, so his email and nickname collide, and the FB path leaves the nickname empty. In
	/// every row Server keeps bob's account alone and the scene stays Login.
	/// </summary>
	[Theory]
	[InlineData("SignUp_click", "bad.mail", "secret", "secret", "ann", "Email is invalid ! \n\n Please input your email !")]
	[InlineData("SignUp_click", "ann@mail.com", "secret", "secret", " ", "The field is not empty!")]
	[InlineData("SignUp_click", "ann@mail.com", "secret", "secreT", "ann", "Password and ReEnter Password must be the same!")]
	[InlineData("SignUp_click", "bob@mail.com", "secret", "secret", "ann", "Email exist ,please try another !")]
	[InlineData("SignUp_click", "ann@mail.com", "secret", "secret", "bob", "Nickname exist ,please try another !")]
	[InlineData("FBSignUp", "", "", "", "", "Nickname is not empty!")]
	public void RegisterRefusesBadInput(string button, string email, string pass, string repass, string nick, string dialog)
	{
		Server.Register("bob@mail.com", "secret", "bob");
		ToLogin();
		LoginPanel p = LoginPanel.Instance;
		// FB sign-up opens its own register panel; every other row uses the normal one.
		Program.Run(button == "FBSignUp" ? "click LoginPanel OpenRegisterFB" : "click LoginPanel OpenRegister");
		p.txtEmailRegister.text = email;
		p.txtPassRegister.text = pass;
		p.txtRePassRegister.text = repass;
		p.txtNickName.text = nick;
		Program.Run("click LoginPanel " + button);
		Assert.Equal(dialog, Dialog(dialog));
		Assert.Single(Server.Accounts);
		Assert.True(Scene(Scenes.Login));
	}

	[Fact]
	public void RegisterMakesTheAccountAndSignsIn()
	{
		ToLogin();
		Program.Run("click LoginPanel OpenRegister");
		Program.Run("type EmailRegister ann@mail.com");
		Program.Run("type PassRegister secret");
		Program.Run("type RePassRegister secret");
		Program.Run("type NickRegister ann");
		Program.Run("click LoginPanel SignUp_click");
		Assert.True(Host.RunUntil(() => Scene(Scenes.Lobby) && TextOf("NickName") == "ann", 10));
		Assert.Equal("ann@mail.com", Server.GetAccount("ann").Email);
		Assert.Equal("ann", DataManager.Instance.User.Base.NickName);
	}

	[Fact]
	public void SignInLoadsUserFriendsAndStarsAndRemembersTheEmail()
	{
		Server.Register("bob@mail.com", "secret", "bob");
		// ann has two mission records with 3 and 1 stars. The third mission has no record and must
		// read 0.
		Server.Register("ann@mail.com", "secret", "ann").MissionXml = "<Missions><MissionUnlock><Star>3</Star></MissionUnlock><MissionUnlock><Star>1</Star></MissionUnlock></Missions>";
		Server.AddFriend("ann", "bob");
		ToLobby("ann");
		Assert.Equal(new[] { "bob" }, DataManager.Instance.User.FriendList.Select(f => f.Base.NickName));
		Assert.Equal(new[] { 3, 1, 0 }, DataManager.Instance.ListMission.Take(3).Select(m => m.Star));
		Assert.Equal("1", TextOf("Level"));

		// The second half starts the login scene again after Host.Reset, so the prefilled email
		// can only come from what the first sign-in left behind.
		Host.Reset();
		Scenes.RegisterAll();
		Host.LoadScene(Scenes.Login);
		Host.Frame();
		Assert.Equal("ann@mail.com", LoginPanel.Instance.txtEmailLogin.text);
	}

	[Theory]
	[InlineData("ann@mail.com", "wrong")]
	public void SignInWithWrongPasswordIsRefused(string email, string pass)
	{
		Server.Register("ann@mail.com", "secret", "ann");
		ToLogin();
		Program.Run("type EmailLogin " + email);
		Program.Run("type PassLogin " + pass);
		Program.Run("click LoginPanel LoginClick");
		Assert.Equal("Email or Password incorrect !", Dialog("Email or Password incorrect !"));
		Assert.True(Scene(Scenes.Login));
	}

	[Fact]
	public void FinishedRewardedVideoCounts()
	{
		ToLobby("ann");
		// A finished rewarded video is counted per nickname under nick + "Videoads", and
		// ViewingVideoReward is cleared within two frames.
		Assert.True(UnityAdsMrg.Instance.ShowAdsReward());
		Host.RunFrames(2);
		Assert.Equal(1, PlayerPrefs.GetInt("annVideoads"));
		Assert.False(DataManager.Instance.ViewingVideoReward);
	}

	[Theory]
	[InlineData(0, true)]
	[InlineData(1, false)]
	public void AdsAreNotShownToAUserWithChest3(int chest3, bool shown)
	{
		ToLobby();
		DataManager.Instance.User.Base.Chest3 = chest3;
		// Chest3 0 lets the ad show, which prints its success line. Chest3 1 stops it.
		Assert.Equal(shown, Printed(() => { UnityAdsMrg.Instance.ShowAds(); Host.RunFrames(2); }).Contains("The ad was successfully shown."));
	}

	[Fact]
	public void LocalizationAndIconsCoverEverythingTheLobbyShows()
	{
		ToLobby();
		var keys = DataManager.Instance.TextTranslate.TextXmlInfoDict;
		// The Vietnamese dictionary must have exactly the same keys as the current one.
		Assert.Equal(keys.Keys, new DictionaryText("Vietnam").TextXmlInfoDict.Keys);
		var shop = ItemShopDatabase.Instance.ListShop;
		// Keys the lobby needs: one fixed key, each shop item's description, the names of items 18
		// and 19, and the descriptions on every PVEMap and ConquestBossMgr, inactive objects
		// included.
		var needed = new[] { "Son_Flash_End" }
			.Concat(shop.Select(i => "ItemDesc" + i.ID))
			.Concat(shop.Where(i => i.ID == 18 || i.ID == 19).Select(i => i.Name))
			.Concat(Host.AllGameObjects(true).SelectMany(g => g.GetComponents<PVEMap>()).SelectMany(m => m.MapDescs))
			.Concat(Host.AllGameObjects(true).SelectMany(g => g.GetComponents<ConquestBossMgr>()).SelectMany(m => m.BossDescs));
		Assert.Empty(needed.Where(k => !keys.ContainsKey(k)));
		// The localization file must use bare \n line ends.
		Assert.DoesNotContain('\r', File.ReadAllText(Repo("001_LorraNex/Resources/Config/localization.txt")));
		Assert.Empty(shop.Where(i => !ResoureManager.Instance.ItemList.Any(s => s.name == i.Name)).Select(i => i.Name));
		// The main menu's weapons must be exactly the shop items whose WeaponElemGroup is below 3,
		// compared by sorted ID.
		Assert.Equal(shop.Where(i => i.WeaponElemGroup < 3).Select(i => i.ID).OrderBy(i => i), MainMenu.Instance.ListWeapon.Select(w => w.ID).OrderBy(i => i));
	}
}

/// <summary>The rules the login and lobby rest on.</summary>
public class LoginRuleTests : HostTest
{
	/// <summary>
	/// Hyphens, dots, subdomains and a four-letter ending are accepted; a one-letter ending is
	/// refused.
	/// </summary>
	[Theory]
	[InlineData("ann.lee-1@mail.co.uk", true)]
	[InlineData("ann@mail.info", true)]
	[InlineData("ann@mail.c", false)]
	public void ValidateEmail(string email, bool valid) => Assert.Equal(valid, new GameObject("x").AddComponent<LoginPanel>().ValidateEmail(email));

	[Theory]
	[InlineData("English", "A one")]
	[InlineData("Vietnam", "Một")]
	public void DictionaryTextKeepsLinesWithThreeColumns(string language, string one)
	{
		string folder = Path.Combine(Data, "res");
		Directory.CreateDirectory(Path.Combine(folder, "Config"));
		// The file has a three-column line, a two-column line, an empty line and a four-column
		// line. Only "one" and "extra" survive, so lines with fewer than three columns are dropped
		// and extra columns are tolerated. English reads the second column and Vietnam the third.
		File.WriteAllText(Path.Combine(folder, "Config", "localization.txt"), "one\tA one\tMột\nshort\tonly two\n\nextra\tE\tV\tmore\n");
		// Index 0 makes this folder shadow the real localization. The finally block removes it, so
		// later tests read the real file.
		Host.ResourceFolders.Insert(0, folder);
		try
		{
			DictionaryText d = new DictionaryText(language);
			Assert.Equal(new[] { "one", "extra" }, d.TextXmlInfoDict.Keys);
			Assert.Equal(one, d.TextXmlInfoDict["one"].content);
		}
		finally { Host.ResourceFolders.Remove(folder); }
	}

	/// <summary>
	/// Every mark splits, and empty parts are kept: "a;;b" gives "a", "" and "b".
	/// </summary>
	[Theory]
	[InlineData("2030/12/31", '/', "2030|12|31")]
	[InlineData("a;;b", ';', "a||b")]
	public void GetArrayStringSplitsOnEveryMark(string text, char mark, string parts) => Assert.Equal(parts.Split('|'), Helper.GetArrayString(text, mark));

	/// <summary>
	/// With word separators, empty parts are dropped. "/n" followed by "\n" and a trailing "/n"
	/// still leave only two parts.
	/// </summary>
	[Fact]
	public void GetArrayStringWithWordsDropsEmptyParts() =>
		Assert.Equal(new[] { "Boost", "Used" }, Helper.GetArrayString("Boost/n\nUsed/n", new[] { "\n", "/n" }));

	[Fact]
	public void DestroyAllChildEmptiesAListAtTheFrameEnd()
	{
		Transform list = Scenes.Panel(new GameObject("List").transform, "Rows");
		for (int i = 0; i < 3; i++) Scenes.Panel(list, "Row" + i);
		// The three rows are still there right after the call and are gone after one frame.
		Helper.DestroyAllChild(list);
		Assert.Equal(3, list.childCount);
		Host.Frame();
		Assert.Equal(0, list.childCount);
	}
}
