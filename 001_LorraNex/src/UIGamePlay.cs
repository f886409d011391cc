using UnityEngine;
using UnityEngine.UI;
using LorraNex;

/// <summary>
/// Mission HUD: the touch controls, the drive button, the wave counter, the respawn dialog, the
/// head-shot banner and the flags of the items used this life.
/// </summary>
public class UIGamePlay : MonoBehaviour
{
	public static UIGamePlay Instance;

	[HideInInspector]
	public bool bActiveShieldItem, bActiveFlyCamItem, bActiveStealthItem;
	public GameObject ParentUIControl;
	public GameObject DriveBtn;
	public Text WaveText;
	public ConfirmDialogueScreen Dialog;
	public GameObject HeadShotBanner;
	public float headShotTime = 1.5f;

	float hideHeadShotAt;

	void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// Shows the head-shot banner for headShotTime seconds with the head-shot sound.
	/// </summary>
	public void ShowHeadShot()
	{
		HeadShotBanner.SetActive(true);
		hideHeadShotAt = Time.time + headShotTime;
		GamePlayControler.Instance.ZeroStrikeX.clip = GamePlayControler.Instance.headShot;
		GamePlayControler.Instance.ZeroStrikeX.Play();
	}

	void Update()
	{
		if (HeadShotBanner.activeSelf && Time.time >= hideHeadShotAt)
		{
			HeadShotBanner.SetActive(false);
		}
	}
}
