using UnityEngine;

/// <summary>
/// Match state and settings shared by the match scripts.
/// </summary>
public static class GameSettings
{
	public static RoomController rc;
	public static int switchWeaponIndex;
	// 0 spectator, 1 team A (CT), 2 team B (T).
	public static int ourTeam;
	// Indexed by (int)PlayerKeys.
	public static KeyCode[] playerKeys = new KeyCode[] { KeyCode.Q };
	public static bool menuOpened;
	public static float currentFPS;
}
