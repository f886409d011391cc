/*
 * Shows one achievement row and lets the player claim its reward once. Show reads the row's
 * progress counter from PlayerPrefs under the player's nickname plus a per-type suffix. It then
 * works out a claim state, keeps it in statusGet and stores it under NickName + "Get" + Type.
 * Get_click acts only on the claimable state that Show produced, so Show must run before a click
 * can grant anything. Gold and gems are added locally, sent through NetworkObj and shown on
 * ItemGetScreen, while items and weapons go through DataManager.BuyItem.
 */
using UnityEngine;
using LorraNex;
public class QuestItem : MonoBehaviour
{
    /// <summary>
    /// Picks which progress key Show reads, and its enum name also becomes part of the claim key.
    /// </summary>
    public AchievementsScreen.eQuestType Type;
    public int RequireValue;
    public int CurrentFinish;
    public int idItemReward;
    /// <summary>
    /// A unit count for Gem, Gold and Item rewards, and a number of days for every other ItemType.
    /// </summary>
    public int QuantityRewad;
    public AchievementsScreen.ItemType ItemType;
    public bool StatusDone;
    public bool Recieved;
    public UnityEngine.UI.Text RequireText;
    public UnityEngine.UI.Text Tittle;
    public UnityEngine.UI.Text Desc;
    public UnityEngine.UI.Text RewardText;
    public string TittleString;
    public string DescString;
    public UnityEngine.UI.Button BtnClick;
    /// <summary>
    /// Claim state: -1 means the target is not reached and nothing is stored, 0 means reached but
    /// not claimed, and 1 means claimed.
    /// </summary>
    int statusGet = -1;
    void Start()
    {
    }
    public void Show()
    {
        // For example, Gold with 50 shows "x50", and Weapon with 7 shows "7 days".
        if (ItemType == AchievementsScreen.ItemType.Gem || ItemType == AchievementsScreen.ItemType.Gold || ItemType == AchievementsScreen.ItemType.Item)
        {
            RewardText.text = "x" + QuantityRewad;
        }
        else
        {
            RewardText.text = QuantityRewad + " days";
        }

        // CurrentFinish changes only when the key exists, so a player with no saved counter keeps
        // the inspector value.
        if (Type == AchievementsScreen.eQuestType.eKillZombie)
        {
            if (PlayerPrefs.HasKey(DataManager.Instance.User.Base.NickName + "KillZombie"))
                CurrentFinish = PlayerPrefs.GetInt(DataManager.Instance.User.Base.NickName + "KillZombie");
        }
        if (Type == AchievementsScreen.eQuestType.eKillBoss)
        {
            if (PlayerPrefs.HasKey(DataManager.Instance.User.Base.NickName + "KillBoss"))
                CurrentFinish = PlayerPrefs.GetInt(DataManager.Instance.User.Base.NickName + "KillBoss");
        }
        if (Type == AchievementsScreen.eQuestType.eKillPVE)
        {
            if (PlayerPrefs.HasKey(DataManager.Instance.User.Base.NickName + "KillPVE"))
                CurrentFinish = PlayerPrefs.GetInt(DataManager.Instance.User.Base.NickName + "KillPVE");
        }
        if (Type == AchievementsScreen.eQuestType.eKillPvP)
        {
            if (PlayerPrefs.HasKey(DataManager.Instance.User.Base.NickName + "KillPVP"))
                CurrentFinish = PlayerPrefs.GetInt(DataManager.Instance.User.Base.NickName + "KillPVP");
        }

        if (Type == AchievementsScreen.eQuestType.eLevelUp)
        {
            if (PlayerPrefs.HasKey(DataManager.Instance.User.Base.NickName + "LevelUp"))
                CurrentFinish = PlayerPrefs.GetInt(DataManager.Instance.User.Base.NickName + "LevelUp");
        }
        if (Type == AchievementsScreen.eQuestType.ePlayPvPMatch)
        {
            if (PlayerPrefs.HasKey(DataManager.Instance.User.Base.NickName + "PlayPVP"))
                CurrentFinish = PlayerPrefs.GetInt(DataManager.Instance.User.Base.NickName + "PlayPVP");
        }
        if (Type == AchievementsScreen.eQuestType.eUnlockNewMission)
        {
            if (PlayerPrefs.HasKey(DataManager.Instance.User.Base.NickName + "UnlockMission"))
                CurrentFinish = PlayerPrefs.GetInt(DataManager.Instance.User.Base.NickName + "UnlockMission");
        }
        if (Type == AchievementsScreen.eQuestType.eWinPvP)
        {
            if (PlayerPrefs.HasKey(DataManager.Instance.User.Base.NickName + "WinPVP"))
                CurrentFinish = PlayerPrefs.GetInt(DataManager.Instance.User.Base.NickName + "WinPVP");
        }
        if (Type == AchievementsScreen.eQuestType.PurchaseItem)
        {
            if (PlayerPrefs.HasKey(DataManager.Instance.User.Base.NickName + "PurchaseItem"))
                CurrentFinish = PlayerPrefs.GetInt(DataManager.Instance.User.Base.NickName + "PurchaseItem");
        }
        if (Type == AchievementsScreen.eQuestType.eVideoAds)
        {
            if (PlayerPrefs.HasKey(DataManager.Instance.User.Base.NickName + "Videoads"))
                CurrentFinish = PlayerPrefs.GetInt(DataManager.Instance.User.Base.NickName + "Videoads");
        }
        // The claim key is written only once the target is met, and after that it is read back
        // whatever the counter says. For example, with RequireValue 10, CurrentFinish 12 and no
        // key, statusGet becomes 0, 0 is stored and the row shows "Get".
        if (PlayerPrefs.HasKey(DataManager.Instance.User.Base.NickName + "Get" + Type) == false)
        {
            if (CurrentFinish >= RequireValue)
            {
                statusGet = 0;
                PlayerPrefs.SetInt(DataManager.Instance.User.Base.NickName + "Get" + Type, 0);
            }
        }
        else
        {
            statusGet = PlayerPrefs.GetInt(DataManager.Instance.User.Base.NickName + "Get" + Type);
        }
        if (statusGet != -1)
        {
            // Any stored claim state disables the video-ads button.
            if (Type == AchievementsScreen.eQuestType.eVideoAds)
            {
                BtnClick.interactable = false;
            }
            if (statusGet == 0)
            {
                RequireText.text = "Get";
            }
            else
            {
                RequireText.text = "Got";
            }
        }
        else
        {
            // A row still in progress shows its count, such as "3/10".
            RequireText.text = CurrentFinish + "/" + RequireValue;
        }
        this.Tittle.text = TittleString;
        this.Desc.text = DescString;

        if (Type == AchievementsScreen.eQuestType.eVideoAds)
        {
            // The video-ads button is also disabled when the counter equals the requirement
            // exactly.
            if (CurrentFinish == RequireValue)
            {
                BtnClick.interactable = false;
            }
        }
    }

    public void Get_click()
    {
        // Only state 0 grants anything, so a second click or an unfinished row does nothing.
        if (statusGet == 0)
        {
            // The claimed state is saved before the reward is granted.
            PlayerPrefs.SetInt(DataManager.Instance.User.Base.NickName + "Get" + Type, 1);
            statusGet = 1;
            RequireText.text = "Got";
            if (ItemType == AchievementsScreen.ItemType.Gold)
            {
                DataManager.Instance.User.Base.Gold += QuantityRewad;
                // The server is told the gold and gem amounts as (gold, gems).
                DataManager.Instance.NetworkObj.SendGoldGems(QuantityRewad, 0);
                ResoureManager.Instance.ItemGold.rewardQuantity = QuantityRewad;
                // The popup list is cleared so it shows only this reward.
                ItemGetScreen.Instance.ItemList.Clear();
                ItemGetScreen.Instance.ItemList.Add(ResoureManager.Instance.ItemGold);
                ItemGetScreen.Instance.Show();
            }
            if (ItemType == AchievementsScreen.ItemType.Gem)
            {
                DataManager.Instance.User.Base.Gems += QuantityRewad;
                DataManager.Instance.NetworkObj.SendGoldGems(0, QuantityRewad);
                ResoureManager.Instance.ItemGem.rewardQuantity = QuantityRewad;
                ItemGetScreen.Instance.ItemList.Clear();
                ItemGetScreen.Instance.ItemList.Add(ResoureManager.Instance.ItemGem);
                ItemGetScreen.Instance.Show();
            }
            if (ItemType == AchievementsScreen.ItemType.Item || ItemType == AchievementsScreen.ItemType.Weapon)
            {
                // Granted as the shop grants a bought item: QuantityRewad units, or days for a weapon.
                itemShopData itemShop = ItemShopDatabase.Instance.ListShop.Find(p => p.ID == idItemReward);
                // The shop entry is looked up only to copy its WeaponElemGroup, and QuantityRewad
                // is passed as NumDay.
                DataManager.Instance.BuyItem(new itemShopData { ID = idItemReward, WeaponElemGroup = itemShop.WeaponElemGroup, NumDay = QuantityRewad }, false, true);
            }
            Debug.Log("get quest");
        }

    }
}
