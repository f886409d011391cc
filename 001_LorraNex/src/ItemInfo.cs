using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Panel for a support item of the shop: its icon and description (key "ItemDesc"+ID, "/n"
/// breaks lines).
/// </summary>
public class ItemInfo : MonoBehaviour
{
	public static ItemInfo Instance;
	public Image Icon;
	public Text Desc;

	void Start()
	{
		Instance = this;
		gameObject.SetActive(false);
	}

	public void Show(itemShopData item)
	{
		Icon.sprite = ResoureManager.Instance.ItemList.Where(p => p.name == item.Name).FirstOrDefault();
		Desc.text = DataManager.Instance.TextTranslate.TextXmlInfoDict["ItemDesc" + item.ID].content.Replace("/n", "\n");
		gameObject.SetActive(true);
	}

	public void Close()
	{
		gameObject.SetActive(false);
	}
}
