/*
 * Shop screen. Opening it or switching tab hides the action buttons and runs the transitions;
 * after one second it fills the list with that tab's items whose ShowShop is 1, then selects the
 * first. ItemSelect is the item that buying, equipping and info act on, and ShowTab sets it to the
 * first entry. ItemSelectOld is the entry matching SelectedID, which Refresh and the equip actions
 * reselect after rebuilding. Purchases lower the local balance, report the change with
 * SendGoldGems and pass the item to DataManager.BuyItem; if the balance is short, the store is
 * offered instead.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DigitalRuby.SoundManagerNamespace;
using LorraNex;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class Shop : MonoBehaviour {
	public GameObject ItemPrefab;

	public TransitionGroup mainTransition;
	public TransitionalObject rightWindowTransition;

	public static Shop Instance;

	public RectTransform container;
	public int spacing;

	public GameObject BuyForever;
	public GameObject BuyDay;
	public GameObject Equip;
	public GameObject UnEquip;

	public Text PriceForever;
	public Text PriceForDay;

	public Image IconForever;
	public Image IconDay;

	public Text DayNum;

	public VerticalLayoutGroup vertical;
	public ItemShopEntry ItemSelect;
	public ItemShopEntry ItemSelectOld;
	public int SelectedID;
	/// <summary>
	/// The last tab shown; Refresh and the equip actions rebuild it. It starts at 1, the tab that
	/// Show opens.
	/// </summary>
	private int TabIndex = 1;
	private GameObject fisrtItem;

	public GameObject PlayerPrefab;
	// Use this for initialization
	void Start () {
		Instance = this;
		vertical.spacing = spacing;
		rightWindowTransition.InitialiseAlphaTransition ();
		// The shop deactivates itself after setup, so it stays hidden until Show is called.
		gameObject.SetActive (false);
		System.DateTime fdate = System.DateTime.Now.AddDays(30);
		Debug.Log ("ngay het han " + fdate.ToString ("yyyy/MM/dd hh:mm:ss"));
	}

	/// <summary>
	/// Same as GotoTab(1), plus an opening sound.
	/// </summary>
	public void Show()
	{

		BuyDay.SetActive (false);
		BuyForever.SetActive (false);
		Equip.SetActive (false);
		UnEquip.SetActive (false);
		mainTransition.JumpToStart ();
		mainTransition.TriggerGroupTransition (true);
		MainMenu.Instance.Minimise ();
		Shutters.Instance.Show ();
		StartCoroutine (OpenGotoTab (1));
		SoundManagerDemo.Instance.PlaySound (4);
	}

	public void GotoTab(int index)
	{
		BuyDay.SetActive (false);
		BuyForever.SetActive (false);
		Equip.SetActive (false);
		UnEquip.SetActive (false);
		mainTransition.JumpToStart ();
		mainTransition.TriggerGroupTransition (true);
		MainMenu.Instance.Minimise ();
		Shutters.Instance.Show ();
		StartCoroutine (OpenGotoTab (index));
	}

	/// <summary>
	/// If the tab has no items, ItemSelect stays null and SelectItemDefault selects nothing.
	/// </summary>
	private IEnumerator OpenGotoTab(int _index)
	{
		yield return new WaitForSeconds (1f);
		ShowTab (_index);
		SelectItemDefault ();
	}

	public void SelectItemDefault()
	{
		if (ItemSelect) {
			ItemSelect.Select_click ();
		}
	}
	/// <summary>
	/// Rebuilds the current tab and reselects the entry for SelectedID.
	/// </summary>
	public void Refresh()
	{
		ShowTab (TabIndex);
		if (ItemSelectOld != null)
			ItemSelectOld.Select_click ();
	}

	/// <summary>
	/// Hides every ItemWeapon in MainMenu's list, then rebuilds container from ItemShopDatabase.
	/// </summary>
	public void ShowTab(int _index)
	{
		BuyDay.SetActive (false);
		BuyForever.SetActive (false);
		Equip.SetActive (false);
		UnEquip.SetActive (false);
		TabIndex = _index;
		foreach (ItemWeapon w in MainMenu.Instance.ListWeapon) {
			w.gameObject.SetActive (false);
		}
		
		var result = ItemShopDatabase.Instance.ListShop.Where (p => p.Tab == _index && p.ShowShop == 1).ToList ();


		Helper.DestroyAllChild(container);
		int _count = 0;
		fisrtItem = null;
		ItemSelect = null;
		foreach(itemShopData p in result)
		{
			GameObject go = Instantiate (ItemPrefab);
			go.transform.SetParent (container);
			go.transform.localScale = Vector3.one;
			go.transform.localPosition = Vector3.zero;
			go.SetActive(true);
			go.GetComponent<ItemShopEntry> ().SetData (p);
			Debug.Log (" item shop " + p.Name);
			// ItemSelectOld is assigned only on a match; otherwise it keeps its previous value.
			if (p.ID == SelectedID)
				ItemSelectOld = go.GetComponent<ItemShopEntry> ();
			
			// The first entry built (_count 0) becomes ItemSelect.
			if (_count == 0) {
				ItemSelect = go.GetComponent<ItemShopEntry> ();
			}

			_count++;
		}
		SoundManagerDemo.Instance.PlaySound (5);

	}

	public void Close()
	{
		StartCoroutine (CloseAll ());
		SoundManagerDemo.Instance.PlaySound (3);
	}

	/// <summary>
	/// The zero-second wait defers the fade-out and menu return to a later frame, after the info
	/// panels close.
	/// </summary>
	private IEnumerator CloseAll ()
	{
		InfoWeapon.Instance.Close ();
		ItemInfo.Instance.Close ();
		yield return new WaitForSeconds (0f);
		mainTransition.TriggerGroupFadeOut ();
		MainMenu.Instance.Show ();
		Shutters.Instance.Close ();
		MainMenu.Instance.LoadAvatar (DataManager.Instance.User);

	}

	/// <summary>
	/// Charges PriceForDay in gems when PriceType is "Gem" and in gold for any other value; a
	/// balance equal to the price is enough. SendGoldGems takes the gold delta first and the gem
	/// delta second. BuyItem's second argument is false here and true in BuyForever_click.
	/// </summary>
	public void BuyDay_click()
	{
		if (ItemSelect.Item.PriceType == "Gem") {
			if (DataManager.Instance.User.Base.Gems >= ItemSelect.Item.PriceForDay) {
				DataManager.Instance.User.Base.Gems -= ItemSelect.Item.PriceForDay;
				DataManager.Instance.NetworkObj.SendGoldGems (0, -ItemSelect.Item.PriceForDay);
				DataManager.Instance.BuyItem (ItemSelect.Item, false,false);
			} else
			{
				
				// Choosing Buy calls OpenStoreFromShop on this object by name.
				ConfirmDialogueScreen.Instance.Show("You are out of gem \n\n You want to buy Gem?", true, true, "Buy", "Not Now",gameObject, "OpenStoreFromShop");
			}
		}
		else
		{
			if (DataManager.Instance.User.Base.Gold >= ItemSelect.Item.PriceForDay) {
				DataManager.Instance.User.Base.Gold -= ItemSelect.Item.PriceForDay;
				DataManager.Instance.NetworkObj.SendGoldGems (-ItemSelect.Item.PriceForDay, 0);
				DataManager.Instance.BuyItem (ItemSelect.Item, false,false);
			}
			else
			{
				
				ConfirmDialogueScreen.Instance.Show("You are out of Gold \n\n You want to buy Gold?", true, true, "Buy", "Not Now",gameObject, "OpenStoreFromShop");
			}
		}
	}
	/// <summary>
	/// Same flow as BuyDay_click, but with PriceForever.
	/// </summary>
	public void BuyForever_click()
	{
		if (ItemSelect.Item.PriceType == "Gem") {
			Debug.Log ("buy " + ItemSelect.Item.PriceType);
			if (DataManager.Instance.User.Base.Gems >= ItemSelect.Item.PriceForever)
			{
				DataManager.Instance.User.Base.Gems -= ItemSelect.Item.PriceForever;
				DataManager.Instance.NetworkObj.SendGoldGems (0, -ItemSelect.Item.PriceForever);
				DataManager.Instance.BuyItem (ItemSelect.Item, true,false);
			}	
			else
			{
				ConfirmDialogueScreen.Instance.Show("You are out of gem \n\n You want to buy Gem?", true, true, "Buy", "Not Now",gameObject, "OpenStoreFromShop");
			}
		}
		else
		{
			if (DataManager.Instance.User.Base.Gold >= ItemSelect.Item.PriceForever) {
				DataManager.Instance.User.Base.Gold -= ItemSelect.Item.PriceForever;
				DataManager.Instance.NetworkObj.SendGoldGems (-ItemSelect.Item.PriceForever, 0);
				DataManager.Instance.BuyItem (ItemSelect.Item, true,false);
			}
			else
			{
				ConfirmDialogueScreen.Instance.Show("You are out of Gold \n\n You want to buy Gold?", true, true, "Buy", "Not Now",gameObject, "OpenStoreFromShop");
			}
		}
	}
	/// <summary>
	/// Closes the shop first, then opens the store screen.
	/// </summary>
	public void OpenStoreFromShop()
	{
		Close ();
		StoreScreen.Instance.Show ();
	}
	/// <summary>
	/// A false result from SetEquipWeapon is reported as full slots. On success, the tab is rebuilt
	/// and ItemSelectOld is reselected so the button states update.
	/// </summary>
	public void Equip_click()
	{
		
		if (DataManager.Instance.SetEquipWeapon (ItemSelect.Item.ID, ItemSelect.Item.WeaponElemGroup)) {
			ShowTab (TabIndex);
			ItemSelectOld.Select_click ();
			MissionInfo.Instance.RefreshUIWeapon ();
		} else {
			ConfirmDialogueScreen.Instance.Show("Slots is full!", true, false, "Ok", string.Empty, null, string.Empty);
		}
		SoundManagerDemo.Instance.PlaySound (5);
	}

	public void UnEquip_click()
	{
		DataManager.Instance.UnEquipWeapon (ItemSelect.Item.ID, ItemSelect.Item.WeaponElemGroup);
		ShowTab (TabIndex);
		ItemSelectOld.Select_click ();
		MissionInfo.Instance.RefreshUIWeapon ();
		SoundManagerDemo.Instance.PlaySound (5);
	}

	/// <summary>
	/// A WeaponElemGroup of 0 to 2 opens the weapon info panel; 3 and above open the item panel for
	/// the selected item.
	/// </summary>
	public void ShowInfo()
	{
		if (ItemSelect.Item.WeaponElemGroup < 3) {
			InfoWeapon.Instance.Show ();
		} else {
			ItemInfo.Instance.Show (ItemSelect.Item);
		}
	}


}
