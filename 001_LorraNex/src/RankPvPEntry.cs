/*
 * A row of the PvP ranking that can send a friend request to the player it shows.
 */
using UnityEngine;

public class RankPvPEntry : MonoBehaviour
{
    public UnityEngine.UI.Text PosTxt;
    public UnityEngine.UI.Text NickTxt;
    public UnityEngine.UI.Text ScoreTxt;
    public UnityEngine.UI.Image MainWeaponImg;
    public UnityEngine.UI.Image AvatarImg;
    public GameObject FriendBtn;
    // Use this for initialization
    void Start()
    {

    }

    public void AddFriend_click()
    {
        // The request uses the nickname shown in the row, and the button is hidden before a
        // floating message appears under RankPvPMatch's parent.
        DataManager.Instance.NetworkObj.AddFriendByNick(NickTxt.text, 1);
        FriendBtn.SetActive(false);
        ResoureManager.Instance.ShowMsgTextFLy("Add friend success !", RankPvPMatch.Instance.transform.parent);
    }
}
