/// <summary>
/// Data of the match's on-screen buttons (fire, reload, aim, jump, crouch, c4, defuse, grenade,
/// flash, switch weapon).
/// </summary>
public class RoomUI
{
	[System.Serializable]
	public class ActionButton
	{
	}
}
