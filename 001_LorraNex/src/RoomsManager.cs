/*
 * In-room network relay: each public method sends an RPC to every client, including the sender,
 * and the matching PunRPC method does the local work. That work is loading the room's map, adding
 * a chat line, or leaving the room.
 */
using UnityEngine;
using DigitalRuby.SoundManagerNamespace;
using LorraNex;
using System.Linq;

public class RoomsManager : Photon.MonoBehaviour
{
	
	public static RoomsManager Instance = null;									

	void Start()
	{
		Instance = this;
		SoundManagerDemo.Instance.PlayMusic(1);
	}
		
	public void ActiveSceneGP()
	{
		photonView.RPC ("RemoteActiveSceneGP", PhotonTargets.All);
	}

	[PunRPC]
	public void RemoteActiveSceneGP()
	{
		Debug.Log ("Load scene");
		WaitRoom.Instance.LoadingScreen.StartLoad((string) PhotonNetwork.room.customProperties ["MapName"], true);
	}

	public void SendChat(string contentChat, int Avatar)
	{
		photonView.RPC ("SendChatRemote", PhotonTargets.All, contentChat, Avatar);
	}
	[PunRPC]
	public void SendChatRemote(string contentChat, int Avatar)
	{
		ChatPanel.Instance.InsertChat (contentChat, Avatar);
	}
		
	public void KickSend(string _nick)
	{
		photonView.RPC ("KickRemote", PhotonTargets.All, _nick);
	}
	[PunRPC]
	void KickRemote(string _nick)
	{
		// Every client receives the kick; only the one whose own nickname matches leaves.
		if (_nick == DataManager.Instance.User.Base.NickName) {
			WaitRoom.Instance.LeaveRoom_click ();
		}
	}
}
