/*
 * Shows one chat line by activating itself, setting the text and picking an avatar sprite from a
 * 1-based index.
 */
using UnityEngine;
using UnityEngine.UI;
public class ItemChat : MonoBehaviour {

	public Text txtChat;
	public Image Avatar;
	void Start ()
	{

	}


	public void AddChat(string chat,int avatar)
	{
		gameObject.SetActive(true);
		txtChat.text=chat;
		Avatar.sprite=ResoureManager.Instance.Avatar[avatar-1];
	}
}
