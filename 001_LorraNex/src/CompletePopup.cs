using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Mission-complete panel; MissionSpawnManager fills the clear time.
/// </summary>
public class CompletePopup : MonoBehaviour
{
	public int minutes;
	public int seconds;
	public Text textTimeScore;
}
