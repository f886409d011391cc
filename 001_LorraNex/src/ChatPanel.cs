using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Chat of the waiting room: each line is an ItemChat row; the send button sends the input's text
/// with the user's avatar through RoomsManager.
/// </summary>
public class ChatPanel : MonoBehaviour
{
	public static ChatPanel Instance;
	public GameObject ItemChatPrefab;
	public Transform Container;
	public InputField InputChat;

	void Start()
	{
		Instance = this;
	}

	public void InsertChat(string content, int avatar)
	{
		GameObject go = Instantiate(ItemChatPrefab);
		go.transform.SetParent(Container);
		go.transform.localScale = Vector3.one;
		go.transform.localPosition = Vector3.zero;
		go.GetComponent<ItemChat>().AddChat(content, avatar);
	}

	public void Send_click()
	{
		RoomsManager.Instance.SendChat(InputChat.text, DataManager.Instance.User.Base.Avatar);
		InputChat.text = string.Empty;
	}
}
