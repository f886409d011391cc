// The game's scenes for the start (see Scenes.cs), and the stand-in servers the game reaches.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>This machine: the game's address setting (DataManager) points here; the content server listens on port 80.</summary>
	public const string Address = "127.0.0.1";
	public const string Splash = "Splash", Login = "Login", Lobby = "UI-Scene";

	/// <summary>The in-process game server and Photon master server at this machine's address.</summary>
	public static void StartServers()
	{
		DEngine.Server.GameServer.Start(Address + ":2001");
		PhotonServer.Start(Address, 5055);
	}

	static void RegisterGame()
	{
		RegisterLobbyScenes();
		RegisterMatchScenes();
	}
}
