using System.Diagnostics;
using System.Net;
using System.Threading;
using LorraNex;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The game's tests: webroot/ served on port 80 as the start serves it, the game server at Scenes.Address, and the way in.</summary>
public abstract class GameTest : HostTest
{
	protected readonly WebServer Web = Serve();
	protected DEngine.Server.GameServer Server => DEngine.Server.GameServer.Find(Scenes.Address + ":2001");

	/// <summary>Port 80 is the game's content port; another run holding it is waited for.</summary>
	static WebServer Serve()
	{
		for (Stopwatch clock = Stopwatch.StartNew(); ; Thread.Sleep(200))
		{
			try { return new WebServer(Repo("webroot"), 80); }
			catch (HttpListenerException) when (clock.ElapsedMilliseconds < 60000) { }
		}
	}

	protected static bool Scene(string name) => SceneManager.GetActiveScene().name == name;

	/// <summary>Runs until the dialog shows that text; returns the text shown.</summary>
	protected static string Dialog(string text, float seconds = 30)
	{
		Host.RunUntil(() => ConfirmDialogueScreen.Instance != null && ConfirmDialogueScreen.Instance.gameObject.activeSelf && ConfirmDialogueScreen.Instance.Msg.text == text, seconds);
		return ConfirmDialogueScreen.Instance != null && ConfirmDialogueScreen.Instance.gameObject.activeSelf ? ConfirmDialogueScreen.Instance.Msg.text : null;
	}

	/// <summary>The Login scene with its login panel shown: version checked, packs cached, server connected, zones received.</summary>
	protected void ToLogin()
	{
		Host.LoadScene(Scenes.Login);
		Assert.True(Host.RunUntil(() => LoginPanel.Instance != null && LoginPanel.Instance.mLoginPanel.activeSelf, 60), "login panel not shown");
	}

	/// <summary>Registers nick (nick@mail.com, "secret") if absent, signs in through the login panel and runs until UI-Scene's MainMenu has started.</summary>
	protected void ToLobby(string nick = "tester")
	{
		if (Server.GetAccount(nick) == null) Server.Register(nick + "@mail.com", "secret", nick);
		ToLogin();
		Program.Run("type EmailLogin " + nick + "@mail.com");
		Program.Run("type PassLogin secret");
		Program.Run("click LoginPanel LoginClick");
		Assert.True(Host.RunUntil(() => Scene(Scenes.Lobby) && MainMenu.Instance != null && MainMenu.Instance.NickName.text == nick, 30), "lobby not reached");
	}

	public override void Dispose() { Web.Dispose(); base.Dispose(); }
}
