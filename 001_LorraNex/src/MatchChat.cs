using UnityEngine;

/// <summary>
/// In-match chat of a PvP room (RoomController.mc): its window holds a ChatPanel, whose typed line
/// Send_click sends to everyone in the room, as the wait room's chat does.
/// </summary>
public class MatchChat : Photon.MonoBehaviour
{
	public GameObject ChatWindow;
	public ChatPanel Chat;

	public void Chat_OpenClick()
	{
		ChatWindow.SetActive(true);
	}

	public void Send_click()
	{
		photonView.RPC("SendChatRemote", PhotonTargets.All, Chat.InputChat.text, DataManager.Instance.User.Base.Avatar);
		Chat.InputChat.text = string.Empty;
	}

	[PunRPC]
	public void SendChatRemote(string contentChat, int Avatar)
	{
		Chat.InsertChat(contentChat, Avatar);
	}
}
