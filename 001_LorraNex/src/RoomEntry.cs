/*
 * One row of the room browser. Init fills the texts, the highlight is played through ObjTrans, and
 * Select_click keeps a single selected row in RoomListSearch.Instance.RoomEntrySelect.
 */
using UnityEngine;
using UnityEngine.UI;
using ExitGames.Client.Photon;

public class RoomEntry : MonoBehaviour
{
    public Sprite Selected;
    public Sprite Normal;
    public Image BgFrame;
    public Text index;
    public Text RoomName;
    public Text MapName;
    public Text Mode;
    public Text Players;
    public TransitionalObject ObjTrans;
    // Use this for initialization
    void Start()
    {

    }

    public void Init(int stt, string _roomName, string _mapName, string _mode, int _currentPlayers, int _maxPlayer)
    {
        RoomSelected(false);
        // A zero-based position is shown one-based, so 0 shows as "1".
        index.text = (stt + 1).ToString();
        RoomName.text = _roomName;
        // The mode "NORMAL" is shown as "Bomb", so "Dust" and "NORMAL" give
        // "Dust<color=yellow>(Bomb</color>)" in rich text.
        if (_mode == "NORMAL")
        {
            _mode = "Bomb";
        }
        MapName.text = string.Format("{0}<color=yellow>({1}</color>)", _mapName, _mode);
        Players.text = _currentPlayers + "/" + _maxPlayer;
    }

    public void RoomSelected(bool _selected)
    {
        if (_selected == true)
        {
            ObjTrans.TriggerTransition();
        }
        else
        {
            ObjTrans.TriggerFadeOut();
        }
    }

    public void Select_click()
    {
        // The previously selected row is faded out first so only one row stays highlighted.
        if (RoomListSearch.Instance.RoomEntrySelect)
        {
            RoomListSearch.Instance.RoomEntrySelect.RoomSelected(false);
        }
        RoomSelected(true);
        RoomListSearch.Instance.RoomEntrySelect = this;
    }
}
