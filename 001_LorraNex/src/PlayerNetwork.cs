using UnityEngine;

/// <summary>
/// Root of the player prefab "Player&lt;avatar&gt;", made by PhotonNetwork.Instantiate. The owner
/// sees the first-person view and moves; the others see the CT ("Counter") or T ("Teror") body of
/// the player's team, given as the first instantiation datum (missions give none: GameSettings.ourTeam).
/// Damage and the shield go to every copy by RPC, so all copies keep the same health.
/// </summary>
public class PlayerNetwork : Photon.MonoBehaviour
{
	public PlayerWeapons playerWeapons;
	public int HealthGet = 100;
	[HideInInspector]
	public bool playerKilled;
	public FPSController fpsController;
	public SoldierAnimation soldierAnimation;
	public GameObject Counter;
	public GameObject Teror;
	public GameObject firstPersonView;
	public Camera cameraMouseLook;
	public Transform posSkill;
	public GameObject shieldEffect;
	[HideInInspector]
	public int playerTeam;

	float shieldEnd;

	void Awake()
	{
		if (photonView.instantiationData != null)
		{
			playerTeam = (int)photonView.instantiationData[0];
		}
	}

	void Start()
	{
		bool mine = photonView.isMine;
		firstPersonView.SetActive(mine);
		fpsController.enabled = mine;
		Counter.SetActive(!mine && playerTeam == 1);
		Teror.SetActive(!mine && playerTeam == 2);
	}

	/// <summary>
	/// Makes this the locally played player of a match without teams on the network.
	/// </summary>
	public void SetupOffline()
	{
		playerTeam = GameSettings.ourTeam;
		playerKilled = false;
		firstPersonView.SetActive(true);
		fpsController.enabled = true;
	}

	public void ActiveShield(bool on, int seconds)
	{
		photonView.RPC("ShieldRemote", PhotonTargets.All, on, seconds);
	}

	[PunRPC]
	void ShieldRemote(bool on, int seconds)
	{
		shieldEnd = on ? Time.time + seconds : 0;
		shieldEffect.SetActive(on);
	}

	/// <summary>
	/// Melee damage (zombies, monsters); attackerId is the attacker's Photon ID, -1 for an AI.
	/// </summary>
	public void DealDmgZombie(int damage, int attackerId)
	{
		photonView.RPC("DamageRemote", PhotonTargets.All, damage, attackerId);
	}

	[PunRPC]
	void DamageRemote(int damage, int attackerId)
	{
		if (playerKilled || shieldEnd > 0)
		{
			return;
		}
		HealthGet -= damage;
		if (HealthGet <= 0)
		{
			HealthGet = 0;
			playerKilled = true;
			fpsController.enabled = false;
			if (photonView.isMine && GamePlayControler.Instance)
			{
				GamePlayControler.Instance.SoundDie();
			}
			// A PvP match counts the kills of our player.
			if (attackerId == PhotonNetwork.player.ID && GameSettings.rc)
			{
				GameSettings.rc.CountKill++;
			}
		}
	}

	void Update()
	{
		if (shieldEnd > 0 && Time.time >= shieldEnd)
		{
			shieldEnd = 0;
			shieldEffect.SetActive(false);
		}
	}
}
