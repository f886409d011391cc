// The splash, login and lobby (UI-Scene) scenes.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	static void RegisterLobbyScenes()
	{
		Host.RegisterScene(Splash, () => Ui<Text>(new GameObject("Splash", typeof(RectTransform)).transform, "Title").text = "Splash");
	}
}
