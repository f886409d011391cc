using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Waiting room of a Gunfight room: shows the room and its players. When the match starts
/// (RoomsManager), LoadingScreen loads the map and sets the player property "Finish"; the map is
/// activated once every player in the room has it.
/// </summary>
public class WaitRoom : MonoBehaviour
{
	public static WaitRoom Instance;
	public LoadingScene LoadingScreen;
	public Text RoomName;
	public Text Players;

	void Start()
	{
		Instance = this;
		gameObject.SetActive(false);
	}

	public void Show()
	{
		// A "Finish" kept from an earlier match must not count for this one.
		ExitGames.Client.Photon.Hashtable h = new ExitGames.Client.Photon.Hashtable();
		h.Add("Finish", 0);
		PhotonNetwork.player.SetCustomProperties(h);
		RoomName.text = PhotonNetwork.room.Name;
		gameObject.SetActive(true);
	}

	public void LeaveRoom_click()
	{
		PhotonNetwork.LeaveRoom();
		gameObject.SetActive(false);
		// The loading screen left by the match's Start (RoomsManager) waits for every player's "Finish".
		LoadingScreen.gameObject.SetActive(false);
		RoomListSearch.Instance.Show();
		RoomListSearch.Instance.refresh_click();
	}

	void Update()
	{
		Players.text = string.Join("\n", PhotonNetwork.playerList.Select(p => p.NickName).ToArray());
		if(PhotonNetwork.playerList.All(p => Equals(p.customProperties["Finish"], 1)))
		{
			LoadingScreen.ActiveScene();
		}
	}
}
