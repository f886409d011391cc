using UnityEngine;

/// <summary>
/// Grenade pickup of a PvP map, placed by InitGamePlay at each _ReferencePoints/Hegrenades point,
/// which hands it the match's RoomController and its own transform.
/// </summary>
public class GrenadeSpot : MonoBehaviour
{
	[HideInInspector]
	public RoomController rc;
	[HideInInspector]
	public Transform thisT;
}
