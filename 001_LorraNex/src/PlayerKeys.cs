/// <summary>
/// Index into GameSettings.playerKeys.
/// </summary>
public enum PlayerKeys
{
	SwitchWeapon
}
