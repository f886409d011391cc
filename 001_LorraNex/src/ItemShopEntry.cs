/*
 * Shows one shop item in a row and drives the buy, equip and unequip buttons on the shared Shop
 * panel. SetData stores the item, resets the row and calls ShowForUse. ShowForUse looks up the
 * user's role whose RoleId matches the item and whose TimeRequest is above zero, and from it sets
 * the Shop buttons and the row's count text. Select_click deselects the previously selected entry
 * and fills the Shop's prices and icons. It then enables the buy buttons for an unowned item or
 * defers to ShowForUse, and records itself as the selection. Because ShowForUse writes shared Shop
 * state, the last entry to run it decides which buttons are visible.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ItemShopEntry : MonoBehaviour
{
    public Text Price;
    public Text Name;
    public Image IconWeapon;
    public Image IconPrice;
    public Text DaysForUse;
    public itemShopData Item;
    public GameObject PriceItem;
    public TransitionalObject ObjTrans;
    /// <summary>
    /// The user's role for this item, refreshed by both ShowForUse and Select_click; it is null
    /// when no role has this RoleId with a TimeRequest above zero.
    /// </summary>
    DEngine.Common.GameLogic.UserRoleCL RoleGunExist;
    // Use this for initialization
    void Start()
    {
    }

    public void ShowForUse()
    {
        // A role whose TimeRequest is zero is ignored, so the item counts as unowned and nothing
        // below runs, leaving the Shop buttons as they were.
        RoleGunExist = DataManager.Instance.User.UserRoles.Where(p => p.Base.RoleId == Item.ID && p.Attrib.TimeRequest > 0).FirstOrDefault();
        if (RoleGunExist != null)
        {
            // An owned item starts with both buy buttons hidden, and later branches re-enable them
            // only for time-limited or stackable entries.
            Shop.Instance.BuyForever.SetActive(false);
            Shop.Instance.BuyDay.SetActive(false);
            if (PriceItem)
            {
                PriceItem.SetActive(false);
            }
            // A nonzero Slot counts as equipped: Equip is hidden and UnEquip is shown only when
            // ElemID is exactly 3. With Slot 0, Equip is shown instead.
            if (RoleGunExist.Base.Slot != 0)
            {
                Shop.Instance.Equip.SetActive(false);
                if (RoleGunExist.Base.ElemID == 3)
                {
                    Shop.Instance.UnEquip.SetActive(true);
                }
                else
                {
                    Shop.Instance.UnEquip.SetActive(false);
                }
            }
            else
            {
                Shop.Instance.Equip.SetActive(true);
                Shop.Instance.UnEquip.SetActive(false);
            }

            // A TimeRequest of exactly 9999 shows no count, only "Equiped" when slotted. Any other
            // value shows text such as "5 days" or "5 days (Equiped)" and re-enables BuyDay, plus
            // BuyForever when WeaponElemGroup is below 3.
            if (RoleGunExist.Attrib.TimeRequest == 9999)
            {
                DaysForUse.text = string.Empty;
                if (RoleGunExist.Base.Slot != 0)
                {
                    DaysForUse.text = "Equiped";
                }

            }
            else
            {
                Shop.Instance.BuyDay.SetActive(true);
                if (Item.WeaponElemGroup < 3)
                {
                    Shop.Instance.BuyForever.SetActive(true);
                }

                if (RoleGunExist.Base.Slot == 0)
                {
                    DaysForUse.text = RoleGunExist.Attrib.TimeRequest + " days";
                }
                else
                {
                    DaysForUse.text = RoleGunExist.Attrib.TimeRequest + " days (Equiped)";
                }
            }

            //always new item for day
            if (Item.WeaponElemGroup >= 3)
            {
                // For WeaponElemGroup 3 and above, this block overrides the text set above. It
                // shows Attrib.Count with an "x" prefix, so a slotted Count of 4 reads "x4
                // (Equiped)". It also rewrites the Shop's per-day price and icon.
                Shop.Instance.BuyDay.SetActive(true);
                PriceItem.SetActive(true);

                if (Item.PriceType == "Gem")
                {
                    IconPrice.sprite = ResoureManager.Instance.GemSprite;
                    Shop.Instance.IconDay.sprite = ResoureManager.Instance.GemSprite;
                }

                if (Item.PriceType == "Gold")
                {
                    Debug.Log("gold type");
                    IconPrice.sprite = ResoureManager.Instance.GoldSprite;
                    Shop.Instance.IconDay.sprite = ResoureManager.Instance.GoldSprite;
                }
                if (Item.PriceType == "Medal")
                {
                    IconPrice.sprite = ResoureManager.Instance.MedalSprite;
                    Shop.Instance.IconDay.sprite = ResoureManager.Instance.MedalSprite;
                }
                // Here the Shop's day label becomes "x{NumDay}", matching the format Select_click
                // uses for this group.
                Shop.Instance.PriceForDay.text = Item.PriceForDay.ToString();
                Shop.Instance.DayNum.text = string.Format("x{0}", Item.NumDay);
                DaysForUse.text = string.Format("x{0}", RoleGunExist.Attrib.Count);
                if (RoleGunExist.Base.Slot == 0)
                {
                    DaysForUse.text = string.Format("x{0}", RoleGunExist.Attrib.Count);
                }
                else
                {
                    DaysForUse.text = string.Format("x{0} (Equiped)", RoleGunExist.Attrib.Count);
                }
                // With ElemID 3 or more and no count left, both Equip and UnEquip are hidden,
                // overriding the slot-based choice made earlier.
                if (RoleGunExist.Base.ElemID >= 3 && RoleGunExist.Attrib.Count <= 0)
                {
                    Shop.Instance.Equip.SetActive(false);
                    Shop.Instance.UnEquip.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Works as the highlight toggle: it plays ObjTrans's transition when selected and its fade-out
    /// otherwise.
    /// </summary>
    public void ItemSelected(bool _selected)
    {
        if (_selected)
            ObjTrans.TriggerTransition();
        else ObjTrans.TriggerFadeOut();
    }

    public void SetData(itemShopData _item)
    {
        // Clears the highlight and the count text so values from a previously shown item do not
        // linger. PriceItem is re-shown because ShowForUse may have hidden it.
        ItemSelected(false);
        DaysForUse.text = string.Empty;

        PriceItem.SetActive(true);
        Item = _item;
        // Item must be assigned before this call, and the call also changes the shared Shop
        // buttons.
        ShowForUse();
        // For IDs 18 and 19, Item.Name is used as a key into TextXmlInfoDict and its content is
        // shown; every other item shows Name directly.
        if (_item.ID == 18 || _item.ID == 19)
        {
            Name.text = DataManager.Instance.TextTranslate.TextXmlInfoDict[Item.Name].content;
        }
        else
        {
            Name.text = Item.Name;
        }
        // If PriceType is none of "Gem", "Gold" or "Medal", the price icon keeps whatever sprite
        // it already had.
        Price.text = Item.PriceForever.ToString();
        Debug.Log("gem PriceType " + Item.PriceType);
        if (Item.PriceType == "Gem")
        {
            IconPrice.sprite = ResoureManager.Instance.GemSprite;
        }

        if (Item.PriceType == "Gold")
        {
            IconPrice.sprite = ResoureManager.Instance.GoldSprite;
        }

        if (Item.PriceType == "Medal")
        {
            IconPrice.sprite = ResoureManager.Instance.MedalSprite;
        }

        // Uses the first ItemList sprite whose name equals Item.Name, or null when none matches.
        IconWeapon.sprite = ResoureManager.Instance.ItemList.Where(p => p.name == Item.Name).FirstOrDefault();


        // Items on tab 3 get a 120x120 icon, and all others get 400x200.
        if (Item.Tab == 3)
        {
            IconWeapon.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(120, 120);
        }
        else
        {
            IconWeapon.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(400, 200);
        }
    }

    public void Select_click()
    {
        // Un-highlights the previous selection before highlighting this entry, so
        // Shop.Instance.ItemSelect must already be set.
        Shop.Instance.ItemSelect.ItemSelected(false);
        ItemSelected(true);
        // Looked up again so that a purchase made since SetData is reflected.
        RoleGunExist = DataManager.Instance.User.UserRoles.Where(p => p.Base.RoleId == Item.ID && p.Attrib.TimeRequest > 0).FirstOrDefault();


        Shop.Instance.PriceForDay.text = Item.PriceForDay.ToString();
        Shop.Instance.PriceForever.text = Item.PriceForever.ToString();
        Shop.Instance.DayNum.text = string.Format("{0} days", Item.NumDay);
        if (Item.PriceType == "Gem")
        {
            Shop.Instance.IconDay.sprite = ResoureManager.Instance.GemSprite;
            Shop.Instance.IconForever.sprite = ResoureManager.Instance.GemSprite;
        }

        if (Item.PriceType == "Gold")
        {
            Shop.Instance.IconDay.sprite = ResoureManager.Instance.GoldSprite;
            Shop.Instance.IconForever.sprite = ResoureManager.Instance.GoldSprite;
        }

        if (Item.PriceType == "Medal")
        {
            Shop.Instance.IconDay.sprite = ResoureManager.Instance.MedalSprite;
            Shop.Instance.IconForever.sprite = ResoureManager.Instance.MedalSprite;
        }

        // For an unowned item, both buy buttons are shown and equip controls hidden. Group 3 and
        // above shows the amount as "x{NumDay}" and has no forever purchase.
        if (RoleGunExist == null)
        {
            Shop.Instance.BuyForever.SetActive(true);
            Shop.Instance.BuyDay.SetActive(true);
            Shop.Instance.Equip.SetActive(false);
            Shop.Instance.UnEquip.SetActive(false);
            if (Item.WeaponElemGroup < 3)
            {
                Shop.Instance.DayNum.text = string.Format("{0} days", Item.NumDay);
            }
            else
            {
                Shop.Instance.DayNum.text = string.Format("x{0}", Item.NumDay);
                Shop.Instance.BuyForever.SetActive(false);
            }
        }
        else
        {
            ShowForUse();
        }

        // Recording this entry lets the next Select_click un-highlight it.
        Shop.Instance.ItemSelect = this;
        Shop.Instance.ItemSelectOld = this;
        Shop.Instance.SelectedID = Item.ID;
        // Hides every weapon preview, then shows only the one whose ID matches Item.ID, if there
        // is one.
        foreach (ItemWeapon shopWeapon in LorraNex.MainMenu.Instance.ListWeapon)
        {
            shopWeapon.gameObject.SetActive(false);
        }
        ItemWeapon selectedWeapon = LorraNex.MainMenu.Instance.ListWeapon.Where(p => p.ID == Item.ID).FirstOrDefault();
        if (selectedWeapon)
        {
            selectedWeapon.gameObject.SetActive(true);
        }
        InfoWeapon.Instance.Close();
        ItemInfo.Instance.Close();
    }
}
