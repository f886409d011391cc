using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Panel for the weapon selected in the shop: its name, icon and description (key "ItemDesc"+ID,
/// "/n" breaks lines).
/// </summary>
public class InfoWeapon : MonoBehaviour
{
	public static InfoWeapon Instance;
	public Text Name;
	public Image Icon;
	public Text Desc;

	void Start()
	{
		Instance = this;
		gameObject.SetActive(false);
	}

	public void Show()
	{
		itemShopData item = Shop.Instance.ItemSelect.Item;
		Name.text = item.Name;
		Icon.sprite = ResoureManager.Instance.ItemList.Where(p => p.name == item.Name).FirstOrDefault();
		Desc.text = DataManager.Instance.TextTranslate.TextXmlInfoDict["ItemDesc" + item.ID].content.Replace("/n", "\n");
		gameObject.SetActive(true);
	}

	public void Close()
	{
		gameObject.SetActive(false);
	}
}
