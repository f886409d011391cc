using UnityEngine;

/// <summary>
/// Grenade pickup of a PvP map, placed by InitGamePlay at each _ReferencePoints/Hegrenades point.
/// When our living player comes within radius and has the grenade grenadeID among his grenades,
/// he takes it (it becomes his selected grenade) and the pickup is gone for respawnTime seconds.
/// </summary>
public class GrenadeSpot : MonoBehaviour
{
	[HideInInspector]
	public RoomController rc;
	[HideInInspector]
	public Transform thisT;
	public int grenadeID;
	public float radius = 1.5f;
	public float respawnTime = 30f;
	public GameObject pickupModel;

	float backAt;

	void Update()
	{
		if (!pickupModel.activeSelf)
		{
			if (Time.time >= backAt)
			{
				pickupModel.SetActive(true);
			}
			return;
		}
		PlayerNetwork player = rc.ourPlayer;
		if (!player || player.playerKilled || Vector3.Distance(player.transform.position, thisT.position) > radius)
		{
			return;
		}
		int index = player.playerWeapons.Grenade.FindIndex(g => g.ID == grenadeID);
		if (index >= 0)
		{
			player.playerWeapons.selectedGrenade = index;
			pickupModel.SetActive(false);
			backAt = Time.time + respawnTime;
		}
	}
}
