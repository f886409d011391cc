/*
 * Drives a create-room panel where the player steps through player limit, game mode, visibility,
 * map and gun using pairs of Next/Back buttons. Each choice is held as a 1-based index into a
 * parallel array, and every step clamps at the ends rather than wrapping, then refreshes its
 * label. Changing the game mode through ResetInfo swaps the shared map list on RoomListSearch and
 * resets the map and player limit. Confirming either starts room creation directly or, for
 * Gunfight, hands off to BetSetup before CreateGunFight sends the bet values.
 */
using UnityEngine;
using UnityEngine.UI;
using DigitalRuby.SoundManagerNamespace;

public class CreateRoom : MonoBehaviour
{
    public InputField TxtNameRoom;
    public Text TxtMaxPlayer;
    public Text TxtGameMode;
    public Text TxtPrivateRoom;
    public Image Map;
    public GameObject GunSelect;
    public Text TxtGunName;
    public Text TxtMapName;
    public Button BtnNextPlayer;
    public Button BtnBackPlayer;

    public static CreateRoom Instance;
    public TransitionGroup mainTransition;
    public TransitionalObject rightWindowTransition;

    private string[] GunName;

    /// <summary>
    /// Every index below is 1-based, so reads use index - 1 and valid values run from 1 to the
    /// array length.
    /// </summary>
    private int[] playerLimits = new int[] { 2, 4, 6, 8, 10 };
    private int indexPlayerLimit;
    /// <summary>
    /// gameModes holds the values passed to room creation, and gameModesShow holds the labels shown
    /// for the same positions.
    /// </summary>
    private string[] gameModes = new string[] { "NORMAL", "TDM", "Gunfight", "FFA" };
    private string[] gameModesShow = new string[] { "Bomb", "DeathMatch", "Gunfight", "Kill50" };
    private int indexGameModes;

    private string[] specRoom = new string[] { "CLOSE", "OPEN" }; 
    private int indexSpecRoom;

    private int indexMap;
    private int indexGun;

    // Use this for initialization
    void Start()
    {
        Instance = this;
        rightWindowTransition.InitialiseAlphaTransition();
        gameObject.SetActive(false);
        // These starting values are set one above the wanted choice because the Back calls below
        // decrement them. For example, 6 becomes 5, which shows playerLimits[4] = 10.
        indexPlayerLimit = 6;
        indexGameModes = 1;
        indexSpecRoom = 1;
        indexMap = 1;

        GunName = DataManager.Instance.GunListPvPMode;

        BackPlayerLimit();
        // BackGameMode clamps 0 up to 1 and calls ResetInfo, which points the map list at the Bomb
        // maps. That has to happen before BackMap reads availableMaps.
        BackGameMode();
        BackSpecRoom();
        BackMap();


        // indexGun starts at 0, so this call clamps it to 1 and shows the first PvP gun.
        BackGunClick();

        // Random.Range with int arguments excludes the upper bound, so the suffix runs from 1 to
        // 99999.
        var roomId = UnityEngine.Random.Range(1, 100000);
        TxtNameRoom.text = "Room" + roomId;

    }

    public void Show()
    {
        Debug.Log("show");
        mainTransition.JumpToStart();
        mainTransition.TriggerGroupTransition(true);
        // Gunfight (mode 3) fixes the player limit, so the buttons are disabled again each time
        // the panel opens, matching ResetInfo.
        if (indexGameModes == 3)
        {
            BtnBackPlayer.interactable = false;
            BtnNextPlayer.interactable = false;
        }
        else
        {
            BtnBackPlayer.interactable = true;
            BtnNextPlayer.interactable = true;
        }
        SoundManagerDemo.Instance.PlaySound(4);
    }

    public void Close()
    {
        mainTransition.TriggerGroupFadeOut();
        SoundManagerDemo.Instance.PlaySound(3);
    }
    // Update is called once per frame
    void Update()
    {
    }

    public void NextPlayerLimit()
    {
        indexPlayerLimit++;
        if (indexPlayerLimit > playerLimits.Length)
        {
            indexPlayerLimit = playerLimits.Length;
        }

        TxtMaxPlayer.text = playerLimits[indexPlayerLimit - 1].ToString();
        SoundManagerDemo.Instance.PlaySound(5);
    }

    public void BackPlayerLimit()
    {
        indexPlayerLimit--;
        if (indexPlayerLimit < 1)
        {
            indexPlayerLimit = 1;
        }

        TxtMaxPlayer.text = playerLimits[indexPlayerLimit - 1].ToString();
        SoundManagerDemo.Instance.PlaySound(5);
    }

    public void NextGameMode()
    {
        indexGameModes++;
        // The cap is 3, so these buttons never reach the fourth entry of gameModes and
        // gameModesShow.
        if (indexGameModes > 3)
        {
            indexGameModes = 3;
        }

        TxtGameMode.text = gameModesShow[indexGameModes - 1];
        ResetInfo();
        SoundManagerDemo.Instance.PlaySound(5);
    }

    private void ResetInfo()
    {
        if (indexGameModes == 1)
        {
            RoomListSearch.Instance.availableMaps = RoomListSearch.Instance.availableMapsBomb;
        }
        else if (indexGameModes == 2)
        {
            RoomListSearch.Instance.availableMaps = RoomListSearch.Instance.availableMapsDM;
        }
        else if (indexGameModes == 3)
        {
            RoomListSearch.Instance.availableMaps = RoomListSearch.Instance.availableMapsGF;
        }

        // Each mode has its own map list, so the map choice goes back to the first entry of the
        // newly selected list.
        indexMap = 1;

        Map.sprite = RoomListSearch.Instance.availableMaps[indexMap - 1].mapPreview;

        TxtMapName.text = RoomListSearch.Instance.availableMaps[indexMap - 1].mapNameView;

        if (indexGameModes == 3)
        {
            GunSelect.SetActive(true);
            // In Gunfight the limit is pinned to playerLimits[0] = 2. Other modes jump to the last
            // entry, 10.
            indexPlayerLimit = 1;
            TxtMaxPlayer.text = playerLimits[indexPlayerLimit - 1].ToString();
            BtnBackPlayer.interactable = false;
            BtnNextPlayer.interactable = false;
        }
        else
        {
            GunSelect.SetActive(false);
            indexPlayerLimit = playerLimits.Length;
            TxtMaxPlayer.text = playerLimits[indexPlayerLimit - 1].ToString();
            BtnBackPlayer.interactable = true;
            BtnNextPlayer.interactable = true;
        }
    }

    public void NextGunClick()
    {
        indexGun++;
        // This assumes GunName is not empty. With zero guns, the clamp gives 0 and the read at
        // index -1 throws.
        if (indexGun > GunName.Length)
        {
            indexGun = GunName.Length;
        }

        TxtGunName.text = GunName[indexGun - 1];
        SoundManagerDemo.Instance.PlaySound(5);
    }


    public void BackGunClick()
    {
        indexGun--;
        if (indexGun < 1)
        {
            indexGun = 1;
        }

        TxtGunName.text = GunName[indexGun - 1];
        SoundManagerDemo.Instance.PlaySound(5);
    }

    public void BackGameMode()
    {
        indexGameModes--;
        if (indexGameModes < 1)
        {
            indexGameModes = 1;
        }

        TxtGameMode.text = gameModesShow[indexGameModes - 1];
        ResetInfo();
        SoundManagerDemo.Instance.PlaySound(5);
    }

    public void NextSpecRoom()
    {
        indexSpecRoom++;
        if (indexSpecRoom > specRoom.Length)
        {
            indexSpecRoom = specRoom.Length;
        }

        TxtPrivateRoom.text = specRoom[indexSpecRoom - 1];
        SoundManagerDemo.Instance.PlaySound(5);
    }

    public void BackSpecRoom()
    {
        indexSpecRoom--;
        if (indexSpecRoom < 1)
        {
            indexSpecRoom = 1;
        }

        TxtPrivateRoom.text = specRoom[indexSpecRoom - 1];
        SoundManagerDemo.Instance.PlaySound(5);
    }

    public void NextMap()
    {
        indexMap++;
        // The upper bound comes from whichever list ResetInfo last assigned, so it changes with
        // the game mode.
        if (indexMap > RoomListSearch.Instance.availableMaps.Length)
        {
            indexMap = RoomListSearch.Instance.availableMaps.Length;
        }

        Map.sprite = RoomListSearch.Instance.availableMaps[indexMap - 1].mapPreview;

        TxtMapName.text = RoomListSearch.Instance.availableMaps[indexMap - 1].mapNameView;
        SoundManagerDemo.Instance.PlaySound(5);
    }

    public void BackMap()
    {
        indexMap--;
        if (indexMap < 1)
        {
            indexMap = 1;
        }

        Map.sprite = RoomListSearch.Instance.availableMaps[indexMap - 1].mapPreview;

        TxtMapName.text = RoomListSearch.Instance.availableMaps[indexMap - 1].mapNameView;
        SoundManagerDemo.Instance.PlaySound(5);
    }

    public void CreateRoomOk()
    {
        // Only modes 1 and 2 reach this branch, where the gun argument works out to "No". 600 and
        // both -1 values are passed through unchanged.
        if (indexGameModes != 3)
        {
            StartCoroutine(RoomListSearch.Instance.JoinCreateRoom(TxtNameRoom.text, RoomListSearch.Instance.availableMaps[indexMap - 1].mapName,
                playerLimits[indexPlayerLimit - 1], gameModes[indexGameModes - 1],
                specRoom[indexSpecRoom - 1], 600, gameModes[indexGameModes - 1] == "Gunfight" ? TxtGunName.text : "No", -1, -1
            ));
        }
        else
        {
            // Gunfight needs bet details first, so this panel closes and BetSetup takes over.
            BetSetup.Instance.Show();
            this.Close();
        }
    }

    public void CreateGunFight() {
        Debug.Log("CreateGunFight");
        // int.Parse throws a FormatException if the BetSetup round or gold text is not a plain
        // integer. Here gameModes[2] is "Gunfight", so the selected gun name is sent.
        RoomListSearch.Instance.CallJoinCreateRoom(TxtNameRoom.text, RoomListSearch.Instance.availableMaps[indexMap - 1].mapName,
            playerLimits[indexPlayerLimit - 1], gameModes[indexGameModes - 1],
            specRoom[indexSpecRoom - 1], 600, gameModes[indexGameModes - 1] == "Gunfight" ? TxtGunName.text : "No", int.Parse(BetSetup.Instance.TxtRound.text), int.Parse(BetSetup.Instance.TxtGoldReward.text)
        );
    }
}
