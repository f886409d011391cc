using UnityEngine;

/// <summary>
/// PvP ranking screen hosting RankPvPEntry rows; its parent holds their toasts.
/// </summary>
public class RankPvPMatch : MonoBehaviour
{
	public static RankPvPMatch Instance;

	void Start()
	{
		Instance = this;
	}
}
