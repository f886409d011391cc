using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Modal busy indicator with a message. Hidden from its Awake, so a Show in another Start holds.
/// </summary>
public class Loading : MonoBehaviour
{
	public static Loading Instance;
	public Text Msg;

	void Awake()
	{
		Instance = this;
		gameObject.SetActive(false);
	}

	public void Show(string message)
	{
		Msg.text = message;
		gameObject.SetActive(true);
	}

	public void Close()
	{
		gameObject.SetActive(false);
	}
}
