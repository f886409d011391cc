using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Runs a PvP match; InitGamePlay makes it from a prefab and fills its spawn points. Our player
/// joins the smaller team (1 = A/CT, 2 = B/T; 0 = spectator) and spawns at a point of his team,
/// the "Normal" points in the "NORMAL" (bomb) mode. A round lasts the room's "RoundDuration"; in
/// "NORMAL" and "Gunfight" it also ends when one team has no living player, and the dead wait for
/// the next round, while in "TDM" and "FFA" the dead respawn after respawnDelay. When time runs out
/// the team with more living players wins. currentGameStatus (and TeamWinGunFight in "Gunfight")
/// is then 1 or 2 for the winner, 3 for a draw; UIPvP shows it, and resultTime later a new round
/// starts with every player put back at a spawn point. UIPvP's round texts show the time left, each
/// team's living players and its won rounds. When a team has won the room's "Rounds" (a Gunfight
/// room's), the match ends: the result goes to the game server (the room's "Gold" bet won or lost)
/// and resultTime later we leave for the lobby, as Escape does at any time.
/// </summary>
public class RoomController : MonoBehaviour
{
	[HideInInspector]
	public List<Transform> teamASpawnPoints = new List<Transform>();
	[HideInInspector]
	public List<Transform> teamBSpawnPoints = new List<Transform>();
	[HideInInspector]
	public List<Transform> teamANormalPoints = new List<Transform>();
	[HideInInspector]
	public List<Transform> teamBNormalPoints = new List<Transform>();

	[HideInInspector]
	public bool showScoreBoard;
	[HideInInspector]
	public string currentGameMode;
	[HideInInspector]
	public int currentGameStatus;
	[HideInInspector]
	public int TeamWinGunFight;
	// 1 once the round's win sound has started.
	[HideInInspector]
	public int SoundBas;

	public AudioSource ZeroStrikeX;
	public AudioClip ctWin;
	public AudioClip tWin;
	[HideInInspector]
	public PlayerNetwork ourPlayer;
	public MatchChat mc;

	public float respawnDelay = 3f;
	public float resultTime = 5f;
	// Players of the other teams killed by our player in this match.
	[HideInInspector]
	public int CountKill;

	float roundDuration;
	float roundEnd;
	float respawnAt;
	int winsA, winsB;

	void Awake()
	{
		GameSettings.rc = this;
		currentGameMode = (string)PhotonNetwork.room.customProperties["GameMode"];
		roundDuration = (float)PhotonNetwork.room.customProperties["RoundDuration"];
	}

	void Start()
	{
		// Turns the Photon message queue back on, which the room list turned off for the load.
		PhotonNetwork.isMessageQueueRunning = true;
		roundEnd = Time.time + roundDuration;
		int countA = 0, countB = 0;
		foreach (PlayerNetwork player in Players())
		{
			if (player.playerTeam == 1)
			{
				countA++;
			}
			else if (player.playerTeam == 2)
			{
				countB++;
			}
		}
		PrepareRespawn(countA <= countB ? 1 : 2, false, false);
	}

	/// <summary>
	/// Puts our player in team (0 = spectator) and spawns him there. His present body is removed
	/// first when he switches side (wasSwitched), when the round is reset (ResetOn) or when he is
	/// dead; a living player who keeps his side keeps his body.
	/// </summary>
	public void PrepareRespawn(int team, bool wasSwitched, bool ResetOn)
	{
		if (ourPlayer && (wasSwitched || ResetOn || ourPlayer.playerKilled))
		{
			PhotonNetwork.Destroy(ourPlayer.gameObject);
			ourPlayer = null;
		}
		GameSettings.ourTeam = team;
		ExitGames.Client.Photon.Hashtable props = new ExitGames.Client.Photon.Hashtable();
		props.Add("Team", team);
		PhotonNetwork.player.SetCustomProperties(props);
		if (team == 0 || ourPlayer)
		{
			return;
		}
		List<Transform> points;
		if (currentGameMode == "NORMAL")
		{
			points = team == 1 ? teamANormalPoints : teamBNormalPoints;
		}
		else
		{
			points = team == 1 ? teamASpawnPoints : teamBSpawnPoints;
		}
		Transform point = points[Random.Range(0, points.Count)];
		GameObject playerObj = PhotonNetwork.Instantiate("Player" + DataManager.Instance.User.Base.Avatar, point.position, point.rotation, 0, new object[] { team });
		ourPlayer = playerObj.GetComponent<PlayerNetwork>();
	}

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			LeaveMatch();
			return;
		}
		if (currentGameStatus != 0)
		{
			return;
		}
		bool deathMatch = currentGameMode == "TDM" || currentGameMode == "FFA";
		if (deathMatch && ourPlayer && ourPlayer.playerKilled)
		{
			if (respawnAt == 0)
			{
				respawnAt = Time.time + respawnDelay;
			}
			else if (Time.time >= respawnAt)
			{
				respawnAt = 0;
				PrepareRespawn(GameSettings.ourTeam, false, false);
			}
		}

		int aliveA = 0, aliveB = 0, deadA = 0, deadB = 0;
		foreach (PlayerNetwork player in Players())
		{
			if (player.playerTeam == 1)
			{
				if (player.playerKilled) deadA++; else aliveA++;
			}
			else if (player.playerTeam == 2)
			{
				if (player.playerKilled) deadB++; else aliveB++;
			}
		}
		if (Time.time >= roundEnd)
		{
			EndRound(aliveA > aliveB ? 1 : aliveB > aliveA ? 2 : 3);
		}
		else if (!deathMatch && deadA > 0 && aliveA == 0 && aliveB > 0)
		{
			EndRound(2);
		}
		else if (!deathMatch && deadB > 0 && aliveB == 0 && aliveA > 0)
		{
			EndRound(1);
		}
		int left = Mathf.Max(0, Mathf.CeilToInt(roundEnd - Time.time));
		UIPvP.Instance.roundTimeText.text = string.Format("{0:00}:{1:00}", left / 60, left % 60);
		UIPvP.Instance.roundCounterText.text = aliveA.ToString();
		UIPvP.Instance.roundTerorText.text = aliveB.ToString();
		UIPvP.Instance.roundCounterScoreText.text = winsA.ToString();
		UIPvP.Instance.roundTerorScoreText.text = winsB.ToString();
	}

	void EndRound(int winner)
	{
		currentGameStatus = winner;
		if (currentGameMode == "Gunfight")
		{
			TeamWinGunFight = winner;
		}
		if (winner == 1)
		{
			winsA++;
		}
		else if (winner == 2)
		{
			winsB++;
		}
		showScoreBoard = true;
		UIPvP.Instance.showResult = true;
		object rounds = PhotonNetwork.room.customProperties["Rounds"];
		if (rounds != null && Mathf.Max(winsA, winsB) >= (int)rounds)
		{
			bool won = winner == GameSettings.ourTeam;
			int gold = currentGameMode == "Gunfight" ? (int)PhotonNetwork.room.customProperties["Gold"] : 0;
			DataManager.Instance.NetworkObj.SendEndGame(won ? "Win" : "Lose", CountKill, won ? gold : -gold, currentGameMode);
			Invoke("LeaveMatch", resultTime);
			return;
		}
		Invoke("NewRound", resultTime);
	}

	void LeaveMatch()
	{
		PhotonNetwork.LeaveRoom();
		SceneManager.LoadScene("UI-Scene");
	}

	void NewRound()
	{
		currentGameStatus = 0;
		TeamWinGunFight = 0;
		SoundBas = 0;
		showScoreBoard = false;
		UIPvP.Instance.showResult = false;
		UIPvP.Instance.ImageWin.gameObject.SetActive(false);
		respawnAt = 0;
		roundEnd = Time.time + roundDuration;
		if (GameSettings.ourTeam != 0)
		{
			PrepareRespawn(GameSettings.ourTeam, false, true);
		}
	}

	static List<PlayerNetwork> Players()
	{
		List<PlayerNetwork> players = new List<PlayerNetwork>();
		foreach (GameObject go in GameObject.FindGameObjectsWithTag("Player"))
		{
			if (go.GetComponent<PlayerNetwork>())
			{
				players.Add(go.GetComponent<PlayerNetwork>());
			}
		}
		return players;
	}
}
