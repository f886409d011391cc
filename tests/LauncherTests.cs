/*
 * Runs the patch launcher scene end to end against a local WebServer. Each test loads the Launcher
 * scene through Host and points MGPatcherControllVersion's version and patch URLs at a served
 * folder, either the repo's webroot or one built under Data. It then advances frames until the
 * status or error text settles, and checks the data folder's files and the requests the server
 * logged. The helpers work in order: StartLauncher sets the URLs, Status waits for a status text,
 * and Update waits for "Update required", clicks update and waits for the end. The last tests call
 * the parsing and formatting helpers directly.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ICSharpCode.SharpZipLib.Zip;
using MGPatcherClient.Core;
using System.Net.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LauncherTests : HostTest
{
	/// <summary>
	/// One server per test, over the repo's webroot. Some tests dispose it early so that every
	/// download fails, and Dispose below stops it in any case.
	/// </summary>
	readonly WebServer web = new WebServer(Repo("webroot"));

	/// <summary>
	/// The URLs are set right after LoadScene and before any frame runs, so the first version
	/// request already goes to this server. Request paths then look like
	/// /patches/LorraNex_1_0_1_1.zip.
	/// </summary>
	void StartLauncher(string patchFolder = "patches")
	{
		Host.LoadScene(Scenes.Launcher);
		MGPatcherControllVersion.instance.versionUrl = web.Url + patchFolder;
		MGPatcherControllVersion.instance.patchesUrl = web.Url + patchFolder;
	}

	/// <summary>
	/// True once StatusText equals the text, and false if RunUntil's limit of 20 passes first, so
	/// callers wrap it in Assert.True.
	/// </summary>
	bool Status(string text) => Host.RunUntil(() => TextOf("StatusText") == text, 20);

	/// <summary>
	/// Also stops on any non-empty ErrorText, which lets the failure tests reuse it. When neither
	/// text shows up, the error text becomes the assertion message. The three extra frames run
	/// before callers read files and texts.
	/// </summary>
	void Update(string done = "Update done ")
	{
		Assert.True(Status("Update required"));
		Program.Run("click MGPatcher OnClickUpdate");
		Assert.True(Host.RunUntil(() => TextOf("StatusText") == done || !string.IsNullOrEmpty(TextOf("ErrorText")), 20), TextOf("ErrorText"));
		Host.RunFrames(3);
	}

	[Fact]
	public void VersionCheckAtStart()
	{
		StartLauncher();
		Host.Frame();
		Assert.Equal("Checking version...", TextOf("StatusText"));
		Assert.True(Status("Update required"));
		Assert.Equal("Version start_version/1.1", TextOf("VersionText"));
		Assert.NotNull(GameObject.Find("UpdateButton"));

		// Restarts the host with the scenes registered again. The newest version is written before
		// the scene loads, so the check ends with no update.
		Host.Reset(); Scenes.RegisterAll();
		File.WriteAllText(Path.Combine(Data, "CurrentVersion"), "1.1");
		StartLauncher();
		Assert.True(Status("Update not required"));
		Assert.NotNull(GameObject.Find("PlayButton"));
	}

	[Fact]
	public void ServerStoppedShowsError()
	{
		web.Dispose();
		StartLauncher();
		Assert.True(Host.RunUntil(() => (TextOf("ErrorText") ?? "").StartsWith("ERROR: Can't download version "), 20));
	}

	/// <summary>
	/// Worked cases for the list 1.0&amp;1.1&amp;1.2: installed 1.1 leaves 1.2, and installed 1.2
	/// leaves nothing. An empty CurrentVersion (the start_version row) or an unlisted 0.9 leaves
	/// all three. A lone 2.0 after 1.0 leaves 2.0.
	/// </summary>
	[Theory]
	[InlineData("1.0&1.1&1.2", "1.1", "1.2")]
	[InlineData("1.0&1.1&1.2", "1.2", "")]
	[InlineData("1.0&1.1&1.2", "start_version", "1.0 1.1 1.2")]
	[InlineData("2.0", "1.0", "2.0")]
	[InlineData("1.0&1.1&1.2", "0.9", "1.0 1.1 1.2")]
	public void CheckVersionKeepsVersionsAfterTheInstalledOne(string list, string installed, string pending)
	{
		Directory.CreateDirectory(Path.Combine(Data, "srv"));
		File.WriteAllText(Path.Combine(Data, "srv", "version"), list);
		File.WriteAllText(Path.Combine(Data, "CurrentVersion"), installed == "start_version" ? "" : installed);
		using (WebServer srv = new WebServer(Data))
		{
			Host.LoadScene(Scenes.Launcher);
			MGPatcherControllVersion.instance.versionUrl = srv.Url + "srv";
			// LastVersion turning non-null marks the end of the check. No patch URL is set because
			// nothing is downloaded.
			Assert.True(Host.RunUntil(() => MGPatcherControllVersion.instance.LastVersion != null, 20));
			Assert.Equal(pending, string.Join(" ", MGPatcherControllVersion.instance.Versions));
			Assert.Equal(pending == "" ? installed : pending.Split(' ').Last(), MGPatcherControllVersion.instance.LastVersion);
		}
	}

	[Fact]
	public void UpdateAppliesEveryStep()
	{
		File.WriteAllText(Path.Combine(Data, "stale.txt"), "x");
		StartLauncher();
		// From start_version this applies two steps, start_version to 1.0 and then 1.0 to 1.1, as
		// the two HEAD requests below show. The patch names replace the dots in the versions with
		// underscores.
		Update();
		Assert.Equal(File.ReadAllText(Repo("patches-src/1.1/gamedata.txt")), File.ReadAllText(Path.Combine(Data, "gamedata.txt")));
		Assert.True(File.Exists(Path.Combine(Data, "mgresourcefiles.mg")));
		Assert.False(File.Exists(Path.Combine(Data, "welcome.txt")));
		Assert.Equal("1.1", File.ReadAllText(Path.Combine(Data, "CurrentVersion")));
		Assert.Equal("100%", TextOf("ProgressText"));
		Assert.Equal("Version 1.1/1.1", TextOf("VersionText"));
		Assert.NotNull(GameObject.Find("PlayButton"));
		Assert.Empty(Directory.GetFiles(Data, "*.zip"));
		Assert.Contains("HEAD /patches/LorraNex_start_version_1_0.zip", web.Requests);
		Assert.Contains("HEAD /patches/LorraNex_1_0_1_1.zip", web.Requests);
	}

	[Fact]
	public void DirectUpdateAsksForOnePatch()
	{
		StartLauncher();
		// Set after the scene loads but before the click, so the update asks for a single patch
		// from start_version straight to 1.1.
		MGPatcherControllVersion.instance.directUpdate = true;
		Assert.True(Status("Update required"));
		Program.Run("click MGPatcher OnClickUpdate");
		Host.RunUntil(() => web.Requests.Any(r => r.Contains(".zip")), 10);
		Assert.Equal(new[] { "HEAD /patches/LorraNex_start_version_1_1.zip" }, web.Requests.Where(r => r.StartsWith("HEAD") && r.Contains(".zip")));
	}

	[Fact]
	public void ModifiedFileWithWrongMD5IsRefused()
	{
		File.WriteAllText(Path.Combine(Data, "CurrentVersion"), "1.0");
		// The installed 1.0 file holds other content, so its MD5 no longer matches what the 1.0 to
		// 1.1 step expects. The step is refused with the file's full path, and CurrentVersion
		// stays 1.0.
		File.WriteAllText(Path.Combine(Data, "gamedata.txt"), "not the 1.0 data");
		StartLauncher();
		Update();
		Assert.StartsWith("ERROR: Invalid patch file " + Data + "/gamedata.txt", TextOf("ErrorText"));
		Assert.Equal("1.0", File.ReadAllText(Path.Combine(Data, "CurrentVersion")));
	}

	[Theory]
	[InlineData("missing patch")]
	[InlineData("missing file")]
	[InlineData("bad delta")]
	public void FailedStepShowsItsErrorAndKeepsTheInstall(string fault)
	{
		string srv = Path.Combine(Data, "srv"), game = Path.Combine(Data, "gamedata.txt");
		Directory.CreateDirectory(srv);
		MGVersionControll.CreateVersionFile(srv, new[] { "1.0", "1.1" });
		File.WriteAllText(Path.Combine(Data, "CurrentVersion"), "1.0");
		// In the missing file case the real patch is served but gamedata.txt never exists locally.
		// The other faults start from the real 1.0 data, and in the missing patch case no zip is
		// served at all.
		if (fault == "missing file") File.Copy(Repo("webroot/patches/LorraNex_1_0_1_1.zip"), Path.Combine(srv, "LorraNex_1_0_1_1.zip"));
		else File.Copy(Repo("patches-src/1.0/gamedata.txt"), game);
		// In the bad delta case, conf.txt has a count line and one M entry whose old MD5 is the
		// real file's, so the MD5 check passes. The gamedata.txt entry, however, holds bytes that
		// are not a valid delta.
		if (fault == "bad delta")
			using (ZipOutputStream zip = new ZipOutputStream(File.Create(Path.Combine(srv, "LorraNex_1_0_1_1.zip"))))
				foreach (string[] e in new[] { new[] { "conf.txt", "1\nM\tgamedata.txt\t00\t" + MGFileEntry.GetMD5HashFromFile(game) + "\n" }, new[] { "gamedata.txt", "garbage" } })
				{
					byte[] b = System.Text.Encoding.UTF8.GetBytes(e[1]);
					zip.PutNextEntry(new ZipEntry(e[0]) { Size = b.Length });
					zip.Write(b, 0, b.Length);
				}
		using (WebServer s = new WebServer(Data))
		{
			Host.LoadScene(Scenes.Launcher);
			MGPatcherControllVersion.instance.versionUrl = MGPatcherControllVersion.instance.patchesUrl = s.Url + "srv";
			Update();
		}
		Assert.StartsWith("ERROR: ", TextOf("ErrorText"));
		Assert.Equal("1.0", File.ReadAllText(Path.Combine(Data, "CurrentVersion")));
		if (fault != "missing file") Assert.Equal(File.ReadAllText(Repo("patches-src/1.0/gamedata.txt")), File.ReadAllText(game));
	}

	[Fact]
	public void UntrustedCertificateIsRefused()
	{
		using RSA key = RSA.Create(2048);
		// Valid from yesterday to tomorrow, so the only problem left is that no trusted root
		// signed it. Both callbacks below must refuse it when given the chain error.
		X509Certificate2 cert = new CertificateRequest("CN=127.0.0.1", key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1).CreateSelfSigned(System.DateTimeOffset.Now.AddDays(-1), System.DateTimeOffset.Now.AddDays(1));
		StartLauncher();
		foreach (RemoteCertificateValidationCallback check in new RemoteCertificateValidationCallback[] { MGPatcherControllVersion.instance.MyRemoteCertificateValidationCallback, MGPatcherUpdater.instance.MyRemoteCertificateValidationCallback })
		{
			X509Chain chain = new X509Chain();
			Assert.False(chain.Build(cert));
			Assert.False(check(null, cert, chain, SslPolicyErrors.RemoteCertificateChainErrors));
		}
	}

	[Fact]
	public void PatchMadeFromTwoFoldersIsApplied()
	{
		string srv = Path.Combine(Data, "srv"), v1 = Path.Combine(Data, "v1"), v2 = Path.Combine(Data, "v2");
		string app = Path.Combine(Data, "app");
		Directory.CreateDirectory(srv); Directory.CreateDirectory(v1); Directory.CreateDirectory(Path.Combine(v2, "maps"));
		string text = string.Concat(Enumerable.Range(0, 900).Select(i => "line " + i + "\n"));
		File.WriteAllText(Path.Combine(v1, "a.txt"), text);
		File.WriteAllText(Path.Combine(v1, "old.txt"), "old");
		File.WriteAllText(Path.Combine(v2, "a.txt"), text.Replace("line 500\n", "line 500 changed\n"));
		File.WriteAllText(Path.Combine(v2, "maps", "m.txt"), "new map");
		PatchMaker.Make(v1, v2, Path.Combine(srv, "My_Game_1_0_2_0.zip"));
		MGVersionControll.CreateVersionFile(srv, new[] { "1.0", "2.0" });
		using (ZipFile zf = new ZipFile(Path.Combine(srv, "My_Game_1_0_2_0.zip")))
			Assert.True(zf.GetEntry("a.txt").Size < 4096);

		// Points the launcher at the app folder, so it patches a copy of v1. The space in gameName
		// "My Game" matches the underscore in the zip name My_Game_1_0_2_0.
		Application.persistentDataPath = app;
		Directory.CreateDirectory(app);
		foreach (string f in Directory.GetFiles(v1)) File.Copy(f, Path.Combine(app, Path.GetFileName(f)));
		File.WriteAllText(Path.Combine(app, "CurrentVersion"), "1.0");
		using (WebServer s = new WebServer(Data))
		{
			Host.LoadScene(Scenes.Launcher);
			MGPatcherControllVersion.instance.versionUrl = MGPatcherControllVersion.instance.patchesUrl = s.Url + "srv";
			MGPatcherControllVersion.instance.gameName = "My Game";
			Update();
		}
		Assert.Equal(File.ReadAllText(Path.Combine(v2, "a.txt")), File.ReadAllText(Path.Combine(app, "a.txt")));
		Assert.Equal("new map", File.ReadAllText(Path.Combine(app, "maps", "m.txt")));
		Assert.False(File.Exists(Path.Combine(app, "old.txt")));
		Assert.Equal("2.0", File.ReadAllText(Path.Combine(app, "CurrentVersion")));
	}

	[Fact]
	public void EntryOutsideTheDataFolderIsRefused()
	{
		string srv = Path.Combine(Data, "srv"), app = Path.Combine(Data, "app");
		Directory.CreateDirectory(srv); Directory.CreateDirectory(app);
		using (ZipOutputStream zip = new ZipOutputStream(File.Create(Path.Combine(srv, "LorraNex_1_0_2_0.zip"))))
		{
			// The conf lists one Added entry whose path climbs out of the data folder, and the zip
			// carries no file for it.
			byte[] conf = System.Text.Encoding.UTF8.GetBytes("1\nA\t../evil.txt\t00\n");
			zip.PutNextEntry(new ZipEntry("conf.txt") { Size = conf.Length });
			zip.Write(conf, 0, conf.Length);
		}
		MGVersionControll.CreateVersionFile(srv, new[] { "1.0", "2.0" });
		Application.persistentDataPath = app;
		File.WriteAllText(Path.Combine(app, "CurrentVersion"), "1.0");
		using (WebServer s = new WebServer(Data))
		{
			Host.LoadScene(Scenes.Launcher);
			MGPatcherControllVersion.instance.versionUrl = MGPatcherControllVersion.instance.patchesUrl = s.Url + "srv";
			Update();
		}
		// The entry is refused by its name, and Data, the parent of app, gets no evil.txt.
		Assert.Equal("ERROR: Invalid patch file ../evil.txt", TextOf("ErrorText"));
		Assert.False(File.Exists(Path.Combine(Data, "evil.txt")));
		Assert.Equal("1.0", File.ReadAllText(Path.Combine(app, "CurrentVersion")));
	}

	[Fact]
	public void PlayLoadsTheBundlesFirstScene()
	{
		File.WriteAllText(Path.Combine(Data, "CurrentVersion"), "1.1");
		File.Copy(Repo("patches-src/1.1/mgresourcefiles.mg"), Path.Combine(Data, "mgresourcefiles.mg"));
		StartLauncher();
		Assert.True(Status("Update not required"));
		Program.Run("click MGPatcher OnClickPlay");
		Assert.True(Host.RunUntil(() => SceneManager.GetActiveScene().name == Scenes.Splash && GameObject.Find("MGPatcher") == null, 10));
	}

	[Fact]
	public void LanguageChangesTheMessages()
	{
		// Stopping the server forces an error, which must appear in the language picked through
		// the menu.
		web.Dispose();
		StartLauncher();
		Program.Run("type LanguageMenu German");
		Assert.True(Host.RunUntil(() => !string.IsNullOrEmpty(TextOf("ErrorText")), 20));
		Assert.StartsWith("ERROR: " + new MGPatcherClient.ClientLanguages.German().CantDownloadVersion, TextOf("ErrorText"));
	}

	/// <summary>
	/// 0 bytes gives ".00 B" with no leading zero, and 1536 is 1.5 × 1024, so it gives "1.50 KB".
	/// </summary>
	[Theory]
	[InlineData(0, ".00 B")]
	[InlineData(1536, "1.50 KB")]
	public void HumanReadableSize(long bytes, string text) => Assert.Equal(text, MGUtils.HumanReadableSizeFormat(bytes));

	[Fact]
	public void ParsePatchInfoSkipsCommentsAndReadsEntries()
	{
		// Lines starting with // are skipped and 3 is the count line. Each entry is a type letter
		// and a name, then a new and an old MD5 where present. A missing MD5 prints as empty, and
		// writing back gives only the entries.
		List<MGFileEntry.FileEntry> list = MGFileEntry.ParsePatchInfo("// made by hand\n3\nA\tmaps/a.txt\taaa\nM\tb.txt\tnew\told\n// note\nR\tc.txt\n");
		Assert.Equal(3, list.Count);
		Assert.Equal("Added maps/a.txt aaa ", Line(list[0]));
		Assert.Equal("Modified b.txt new old", Line(list[1]));
		Assert.Equal("Removed c.txt  ", Line(list[2]));
		Assert.Equal("A\tmaps/a.txt\taaa\nM\tb.txt\tnew\told\nR\tc.txt\n", MGFileEntry.FileEntryListToString(list));
	}

	static string Line(MGFileEntry.FileEntry e) => e.entryType + " " + e.filename + " " + e.newMD5 + " " + e.oldMD5;

	public override void Dispose() { web.Dispose(); base.Dispose(); }
}
