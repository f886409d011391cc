/*
 * Edits the current network room's settings for round count, gold bet and weapon. Show finds where
 * each current room property sits in BetSetup.RoundList, BetSetup.GOldList and
 * DataManager.GunListPvPMode, and stores those positions in the Index fields. Each Next or Back
 * method steps its index, clamps it to the list ends, writes the new value back as a room custom
 * property and plays sound 5. Show must run first so the indices match the room. Raising the bet
 * is refused when it exceeds the player's gold.
 */
using UnityEngine;
using System.Collections;
using ExitGames.Client.Photon;
using DigitalRuby.SoundManagerNamespace;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class ResetRoom : MonoBehaviour
{
    public UnityEngine.UI.Text TxtScore;
    public UnityEngine.UI.Text TxtGold;
    public UnityEngine.UI.Text TxtGun;
    public TransitionalObject MainTrans;
    // Use this for initialization
    void Start()
    {
    }

    /// <summary>
    /// These hold positions into the three lists and are shared by Show and every step method.
    /// </summary>
    public int IndexScore = 0;
    public int IndexGold = 0;
    public int IndexGun = 0;
    public void Show()
    {
        MainTrans.TriggerTransition();
        // Indices are reset before the searches below count upward from zero.
        IndexScore = 0;
        IndexGold = 0;
        IndexGun = 0;
        // The room property must hold a boxed int for this cast to work.
        int curScore = (int)PhotonNetwork.room.CustomProperties["Rounds"];

        // This is a linear search that stops at the match. For example, with RoundList {3,5,7} and
        // a room value of 5, IndexScore ends at 1.
        foreach (int _score in BetSetup.Instance.RoundList)
        {
            if (_score == curScore)
            {
                break;
            }
            IndexScore++;
        }

        int curGold = (int)PhotonNetwork.room.CustomProperties["Gold"];

        foreach (int _gold in BetSetup.Instance.GOldList)
        {
            if (_gold == curGold)
            {
                break;
            }
            IndexGold++;
        }

        string curGun = (string)PhotonNetwork.room.CustomProperties["WeaponName"];
        foreach (string gun in DataManager.Instance.GunListPvPMode)
        {
            if (gun == curGun)
            {
                break;
            }
            IndexGun++;
        }

        TxtScore.text = BetSetup.Instance.RoundList[IndexScore].ToString();
        TxtGold.text = BetSetup.Instance.GOldList[IndexGold].ToString();
        TxtGun.text = DataManager.Instance.GunListPvPMode[IndexGun];
    }

    public void Close()
    {
        MainTrans.TriggerFadeOut();
    }

    public void NextScore()
    {
        IndexScore++;
        // At the last entry a click leaves the index in place and sends the same value again.
        if (IndexScore >= BetSetup.Instance.RoundList.Length)
        {
            IndexScore = BetSetup.Instance.RoundList.Length - 1;
        }

        TxtScore.text = BetSetup.Instance.RoundList[IndexScore].ToString();
        // Only this key is sent, so Photon leaves the other room properties unchanged.
        Hashtable props = new Hashtable();
        props.Add("Rounds", BetSetup.Instance.RoundList[IndexScore]);
        PhotonNetwork.room.SetCustomProperties(props);
        SoundManagerDemo.Instance.PlaySound(5);
    }

    public void BackScore()
    {
        IndexScore--;

        if (IndexScore < 0)
        {
            IndexScore = 0;
        }

        TxtScore.text = BetSetup.Instance.RoundList[IndexScore].ToString();
        Hashtable props = new Hashtable();
        props.Add("Rounds", BetSetup.Instance.RoundList[IndexScore]);
        PhotonNetwork.room.SetCustomProperties(props);
        SoundManagerDemo.Instance.PlaySound(5);
    }

    public void NextGold()
    {
        // The old index is kept so a bet the player cannot afford can be undone.
        int backindex = IndexGold;
        IndexGold++;
        if (IndexGold >= BetSetup.Instance.GOldList.Length)
        {
            IndexGold = BetSetup.Instance.GOldList.Length - 1;
        }
        // For example, with GOldList {100,500,1000}, 300 gold and index 0, the step to 500 is
        // reverted to 0, a message is shown and nothing is sent.
        if (BetSetup.Instance.GOldList[IndexGold] > DataManager.Instance.User.Base.Gold)
        {
            IndexGold = backindex;
            ResoureManager.Instance.ShowMsgTextFLy("You are not enoguht Gold!", transform);
        }
        else
        {
            TxtGold.text = BetSetup.Instance.GOldList[IndexGold].ToString();
            Hashtable props = new Hashtable();
            props.Add("Gold", BetSetup.Instance.GOldList[IndexGold]);
            PhotonNetwork.room.SetCustomProperties(props);
            SoundManagerDemo.Instance.PlaySound(5);
        }
    }

    public void BackGold()
    {
        // Lowering the bet skips the gold check and clamps at the first entry.
        IndexGold--;

        if (IndexGold < 0)
        {
            IndexGold = 0;
        }

        TxtGold.text = BetSetup.Instance.GOldList[IndexGold].ToString();
        Hashtable props = new Hashtable();
        props.Add("Gold", BetSetup.Instance.GOldList[IndexGold]);
        PhotonNetwork.room.SetCustomProperties(props);
        SoundManagerDemo.Instance.PlaySound(5);
    }

    public void BackWeapon()
    {
        IndexGun--;

        if (IndexGun < 0)
        {
            IndexGun = 0;
        }
        // Weapons are stored by name rather than by index.
        Hashtable props = new Hashtable();
        props.Add("WeaponName", DataManager.Instance.GunListPvPMode[IndexGun]);
        PhotonNetwork.room.SetCustomProperties(props);
        TxtGun.text = DataManager.Instance.GunListPvPMode[IndexGun];
        SoundManagerDemo.Instance.PlaySound(5);
    }

    public void NextWeapon()
    {
        IndexGun++;
        if (IndexGun >= DataManager.Instance.GunListPvPMode.Length)
        {
            IndexGun = DataManager.Instance.GunListPvPMode.Length - 1;
        }
        Hashtable props = new Hashtable();
        props.Add("WeaponName", DataManager.Instance.GunListPvPMode[IndexGun]);
        PhotonNetwork.room.SetCustomProperties(props);
        TxtGun.text = DataManager.Instance.GunListPvPMode[IndexGun];
        SoundManagerDemo.Instance.PlaySound(5);
    }
}
