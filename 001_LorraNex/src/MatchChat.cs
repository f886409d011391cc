using UnityEngine;

/// <summary>
/// In-match chat of a PvP room (RoomController.mc).
/// </summary>
public class MatchChat : MonoBehaviour
{
	public GameObject ChatWindow;

	public void Chat_OpenClick()
	{
		ChatWindow.SetActive(true);
	}
}
