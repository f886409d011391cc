/*
 * Drives a room-setup panel where the player steps through round counts and gold stakes before
 * creating a gun-fight room. indexRound and indexGold are one-based cursors into RoundList and
 * GOldList. Show resets both cursors to the first entry, the Next and Back methods clamp them to
 * the list bounds, and every change is written to its text field. Instance is set in Start, so
 * other code can reach the panel only after that has run.
 */
using DigitalRuby.SoundManagerNamespace;
using UnityEngine;
using UnityEngine.UI;
public class BetSetup : MonoBehaviour
{
    public Text TxtRound;
    public Text TxtGoldReward;
    public static BetSetup Instance;
    private int indexRound;
    private int indexGold;
    [HideInInspector]
    public int[] RoundList = new int[5] { 3
       , 5
        , 7
        , 9
        ,11};
    [HideInInspector]
    public int[] GOldList = new int[10] { 2000
    , 4000
    ,6000
    ,8000
    ,10000
    ,12000
    ,14000
    ,16000
    ,18000
    ,20000};

    public TransitionalObject mainTransition;
    // Start is called before the first frame update
    void Start()
    {
        Instance = this;
    }

    public void Show()
    {
        mainTransition.TriggerTransition();
        indexGold = 1;
        indexRound = 1;
        // The cursors are one-based, so one is subtracted to index the list: indexGold 1 shows
        // 2000 and indexRound 1 shows 3.
        TxtGoldReward.text = GOldList[indexGold - 1].ToString();
        TxtRound.text = RoundList[indexRound - 1].ToString();
        SoundManagerDemo.Instance.PlaySound(0);
    }

    public void Close()
    {
        mainTransition.TriggerFadeOut();
        SoundManagerDemo.Instance.PlaySound(3);
    }

    public void NextRound()
    {
        indexRound++;
        // Clamping at the end means repeated presses stay on the last entry, 11 rounds, and never
        // index past the array.
        if (indexRound > RoundList.Length)
        {
            indexRound = RoundList.Length;
        }
        TxtRound.text = RoundList[indexRound - 1].ToString();
        SoundManagerDemo.Instance.PlaySound(5);
    }

    public void BackRound()
    {
        indexRound--;
        if (indexRound < 1)
        {
            indexRound = 1;
        }
        TxtRound.text = RoundList[indexRound - 1].ToString();
        SoundManagerDemo.Instance.PlaySound(5);
    }

    public void NextGold()
    {
        int previousIndexGold = indexGold;
        indexGold++;
        if (indexGold > GOldList.Length)
        {
            indexGold = GOldList.Length;
        }
        Debug.Log("gold set " + GOldList[indexGold - 1]);
        Debug.Log("gold  " + DataManager.Instance.User.Base.Gold);
        // A step up is refused when the new stake is more than the user's gold, and the old index
        // is restored. For example, with 5000 gold the stake stops at 4000.
        if (GOldList[indexGold - 1] > DataManager.Instance.User.Base.Gold)
        {
            indexGold = previousIndexGold;
            ResoureManager.Instance.ShowMsgTextFLy("You are not enoguht Gold!", transform, -1);
            return;
        }
        TxtGoldReward.text = GOldList[indexGold - 1].ToString();
        SoundManagerDemo.Instance.PlaySound(5);
    }

    public void BackGold()
    {
        indexGold--;
        if (indexGold < 1)
        {
            indexGold = 1;
        }
        TxtGoldReward.text = GOldList[indexGold - 1].ToString();
        SoundManagerDemo.Instance.PlaySound(5);
    }

    public void CreateWaitingRoom()
    {
        // Creating the room needs strictly more gold than the selected stake, so 4000 gold with a
        // 4000 stake is refused here.
        if (DataManager.Instance.User.Base.Gold <= GOldList[indexGold - 1])
        {
            ResoureManager.Instance.ShowMsgTextFLy("You are not enought Gold!", transform, -1);
            return;
        }
        CreateRoom.Instance.CreateGunFight();
        Close();
    }

    // Update is called once per frame
    void Update()
    {

    }
}
