// The match scenes (missions, PvE, boss, PvP) and the prefabs they use.
using UnityEngine;

public static partial class Scenes
{
	static void RegisterMatchScenes()
	{
	}
}
