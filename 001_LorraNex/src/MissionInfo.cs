/*
 * Drives a mission detail panel. Show stores the chosen mission number, fills the title and star
 * texts from DataManager's mission list, redraws the equipped weapons and plays the opening
 * transition. RefreshUIWeapon turns each equipped weapon's RoleId into a shop entry with the same
 * ID, then picks the sprite whose name equals that entry's Name. Play_click starts the stored
 * mission only after DataManager's weapon check passes.
 */
using System.Collections.Generic;
using System.Linq;
using DEngine.Common.GameLogic;
using UnityEngine;
using UnityEngine.UI;

public class MissionInfo : MonoBehaviour
{
    public TransitionalObject mainTransition;
    /// <summary>
    /// Assigned in Start, so it stays null until this component has started, and a later instance
    /// replaces it.
    /// </summary>
    public static MissionInfo Instance;

    public Image PrimaryWeaponImage;
    public Image SecondWeaponImage;

    public List<Image> listSlot;
    public Text PrimatyName;
    public Text SecondName;
    public Text DescStar, DescStarTime;
    /// <summary>
    /// Written by Show and read by Play_click, so Show must run first to pass the right mission on.
    /// </summary>
    int MissionID;
    public Text MissionTittle;
    public GameObject SelectWeapon;

    public List<Image> Stars;

    // Use this for initialization
    void Start()
    {
        Instance = this;
    }

    public void RefreshUIWeapon()
    {
        // Hides the first four support slots before refilling them, which clears any left from an
        // earlier loadout; listSlot needs at least four entries.
        for (int i = 0; i < 4; i++)
        {
            listSlot[i].gameObject.SetActive(false);
        }


        if (DataManager.Instance.MainWeapon != null)
        {
            SelectWeapon.SetActive(false);

            PrimaryWeaponImage.gameObject.SetActive(true);
            var primary = DataManager.Instance.MainWeapon.Base.RoleId;
            var PrimaryWeapon = ItemShopDatabase.Instance.ListShop.Where(p => p.ID == primary).FirstOrDefault();
            // The sprite is found by name, so the asset name must match the shop entry's Name
            // exactly.
            PrimaryWeaponImage.sprite = ResoureManager.Instance.ItemList.Where(p => p.name == PrimaryWeapon.Name).FirstOrDefault();
            PrimatyName.text = PrimaryWeapon.Name;
        }
        else
        {
            // The selection prompt depends only on the main weapon, not on the second one.
            SelectWeapon.SetActive(true);
            PrimaryWeaponImage.gameObject.SetActive(false);
            PrimatyName.text = string.Empty;
        }

        if (DataManager.Instance.SecondWeapon != null)
        {
            SecondWeaponImage.gameObject.SetActive(true);
            var secondW = DataManager.Instance.SecondWeapon.Base.RoleId;
            var SecondWeapon = ItemShopDatabase.Instance.ListShop.Where(p => p.ID == secondW).FirstOrDefault();
            SecondWeaponImage.sprite = ResoureManager.Instance.ItemList.Where(p => p.name == SecondWeapon.Name).FirstOrDefault();
            SecondName.text = SecondWeapon.Name;
        }
        else
        {
            SecondWeaponImage.gameObject.SetActive(false);
            SecondName.text = string.Empty;
        }

        int count = 0;
        // Each support item takes the next slot from index 0, so the set's size decides how many
        // slots show.
        foreach (var item in DataManager.Instance.ThirdWeaponsSet)
        {
            var itemSp = item.Base.RoleId;

            var itemSupport = ItemShopDatabase.Instance.ListShop.Where(p => p.ID == itemSp).FirstOrDefault();
            listSlot[count].sprite = ResoureManager.Instance.ItemList.Where(p => p.name == itemSupport.Name).FirstOrDefault();
            listSlot[count].gameObject.SetActive(true);
            count++;
        }
    }

    public void Show(int _missionID)
    {
			DataManager.Instance.ScreenState = DataManager.eScreenState.Mission;
        MissionID = _missionID;
        MissionTittle.text = "Mission " + MissionID;
        Debug.Log("mission ID " + MissionID);
        // Mission numbers start at 1, so mission 3 reads ListMission[2].
        DescStar.text = DataManager.Instance.ListMission[_missionID - 1].DescStar;
		DescStarTime.text = DataManager.Instance.ListMission[_missionID - 1].DescStarTime;
        RefreshUIWeapon();

        mainTransition.TriggerTransition();
        DigitalRuby.SoundManagerNamespace.SoundManagerDemo.Instance.PlaySound(0);
    }
    public void Disable()
    {
        gameObject.SetActive(false);
    }

    public void Close()
    {
        // Only fades out; Disable, which deactivates the object, is separate.
        mainTransition.TriggerFadeOut();
        DigitalRuby.SoundManagerNamespace.SoundManagerDemo.Instance.PlaySound(2);
    }

    public void Play_click()
    {
        // On a failed check it returns at once, so no mission starts and no sound plays.
        if (!DataManager.Instance.CheckWeaponReady())
        {
            return;
        }
        DataManager.Instance.CurrentMission = MissionID;
        MissionMgr.Instance.Start_Mission();
        DigitalRuby.SoundManagerNamespace.SoundManagerDemo.Instance.PlaySound(7);
    }


    // Update is called once per frame
    void Update()
    {

    }
}
