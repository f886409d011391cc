// The game's scenes for the start (see Scenes.cs). Until the game's files compile, the game's
// first scene is a plain one that shows the launcher's Play step works.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	public const string Splash = "Splash";

	static void RegisterGame()
	{
		Host.RegisterScene(Splash, () => Ui<Text>(new GameObject("Splash", typeof(RectTransform)).transform, "Title").text = "Splash");
	}
}
