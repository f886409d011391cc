using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Mission-complete panel; MissionSpawnManager fills the clear time. When shown it also shows the
/// stars won (one object per star) and the gold reward of the match.
/// </summary>
public class CompletePopup : MonoBehaviour
{
	public int minutes;
	public int seconds;
	public Text textTimeScore;
	public GameObject[] Stars;
	public Text textGold;

	void OnEnable()
	{
		for (int i = 0; i < Stars.Length; i++)
		{
			Stars[i].SetActive(i < GamePlayControler.Instance.Star);
		}
		textGold.text = "+" + GamePlayControler.Instance.GoldReward;
	}
}
