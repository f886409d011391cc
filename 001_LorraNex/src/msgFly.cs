using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Toast text: flies up, fades out and removes itself after LifeTime seconds.
/// </summary>
public class msgFly : MonoBehaviour
{
	public Text TxtMsg;
	public float Speed = 60;
	public float LifeTime = 1.5f;
	float timer;

	public void ShowText(string msg)
	{
		TxtMsg.text = msg;
		Destroy(gameObject, LifeTime);
	}

	public void SetSizeFont(int size)
	{
		TxtMsg.fontSize = size;
	}

	void Update()
	{
		timer += Time.deltaTime;
		transform.localPosition += new Vector3(0, Speed * Time.deltaTime, 0);
		Color c = TxtMsg.color;
		TxtMsg.color = new Color(c.r, c.g, c.b, 1 - timer / LifeTime);
	}
}
