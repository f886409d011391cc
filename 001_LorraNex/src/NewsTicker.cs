using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// News line scrolling right to left across the lobby, one item after another.
/// </summary>
public class NewsTicker : MonoBehaviour
{
	public static NewsTicker Instance;
	public Text TickerText;
	public List<string> News;
	public float Width = 1000;
	public float Speed = 150;

	void Start()
	{
		Instance = this;
	}

	public void StartBroadcast()
	{
		StopAllCoroutines();
		StartCoroutine(Broadcast());
	}

	IEnumerator Broadcast()
	{
		for(int i = 0; ; i = (i + 1) % News.Count)
		{
			TickerText.text = News[i];
			for(float x = Width / 2; x > -Width / 2; x -= Speed * Time.deltaTime)
			{
				TickerText.transform.localPosition = new Vector3(x, 0, 0);
				yield return null;
			}
		}
	}
}
