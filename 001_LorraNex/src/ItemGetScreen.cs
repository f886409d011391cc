/*
 * Fills a fixed row of reward slots from ItemList and shows the popup. Callers fill ItemList and
 * then call Show, and Start has already hidden the object.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// "You received" popup: one slot (icon, name and quantity) per reward in ItemList.
/// </summary>
public class ItemGetScreen : MonoBehaviour
{
	public static ItemGetScreen Instance;
	public List<GameSlyce.RewardItem> ItemList = new List<GameSlyce.RewardItem>();
	public List<Image> Icons;
	public List<Text> Quantities;

	void Start()
	{
		Instance = this;
		gameObject.SetActive(false);
	}

	public void Show()
	{
		// Quantities must be as long as Icons. For example, two rewards in three slots leave the
		// third slot hidden.
		for(int i = 0; i < Icons.Count; i++)
		{
			Icons[i].gameObject.SetActive(i < ItemList.Count);
			Quantities[i].gameObject.SetActive(i < ItemList.Count);
			if(i < ItemList.Count)
			{
				Icons[i].sprite = ItemList[i].rewardIcon;
				Quantities[i].text = ItemList[i].rewardName + " x" + ItemList[i].rewardQuantity;
			}
		}
		gameObject.SetActive(true);
	}

	public void Close()
	{
		gameObject.SetActive(false);
	}
}
