/*
 * Downloads the shop catalogue XML from the server once Start runs and turns each Item element
 * into an itemShopData entry in ListShop, which other screens look up by ID. The list stays empty
 * until the download finishes, and a failed request leaves it empty.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

public class ItemShopDatabase : MonoBehaviour {

	public static ItemShopDatabase Instance;
	public List<itemShopData> ListShop=new List<itemShopData>();
	void Start () {
		Instance=this;
		StartCoroutine(LoadItemShop());
			
	}
	IEnumerator LoadItemShop()
	{
		string url = "http://" + DataManager.Instance.ServerAddress + "/LegendOfGun/ShopData.xml";

		WWW www = new WWW(url);

		yield return www;
		if (!string.IsNullOrEmpty(www.error))
		{
			Debug.Log(www.error);
			yield break;
		}

		string content = www.text;

		Debug.Log ("df");
		Debug.Log(content);
		
		XmlDocument  xmldoc = new XmlDocument();
		// A null XmlResolver stops the parser from fetching external entities or DTDs referenced
		// by the downloaded text.
		xmldoc.XmlResolver = null;
		xmldoc.LoadXml(content);
		
		XmlNodeList aNodes = xmldoc.SelectNodes("/ShopCollection/Items/Item");
		foreach(XmlNode node in aNodes) {
			itemShopData data=new itemShopData();
			data.Name=node.Attributes["name"].Value;
			// Every child element must exist and the numeric ones must parse; otherwise an
			// exception ends the coroutine, keeping the items added so far.
			data.ID=int.Parse(node.SelectSingleNode("ID").InnerText);
			data.Tab=int.Parse(node.SelectSingleNode("Tab").InnerText);
			data.PriceType=node.SelectSingleNode("PriceType").InnerText;
			data.NumDay=int.Parse(node.SelectSingleNode("NumDay").InnerText);
			data.PriceForDay=int.Parse(node.SelectSingleNode("PriceDay").InnerText);
			data.PriceForever=int.Parse(node.SelectSingleNode("PriceForever").InnerText);
			data.ShowShop=int.Parse(node.SelectSingleNode("ShopShow").InnerText);
			data.DateTimeStop=node.SelectSingleNode("DateTimeShow").InnerText;
			data.WeaponElemGroup=int.Parse(node.SelectSingleNode("WeaponElementGroup").InnerText);
			ListShop.Add(data);
			Debug.Log("PriceType "+data.PriceType);
			// The date is split on '/' only for logging; DateTimeStop itself stays raw text.
			var dateParts=Helper.GetArrayString(data.DateTimeStop,'/');
			foreach (var item in dateParts) {
				Debug.Log("time "+item);
			}
			Debug.Log(System.DateTime.Now.ToString("yyyy/MM/dd hh:mm:ss"));

		}
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
/// <summary>
/// Plain record of one shop item as read from the XML; nothing here checks its values.
/// </summary>
public class itemShopData
{
	public int ID;
	public int Tab;
	public int WeaponElemGroup;
	public string Name;
	public string PriceType;
	public int NumDay;
	public int PriceForDay;
	public int PriceForever;
	public int ShowShop;
	public string DateTimeStop;
}
