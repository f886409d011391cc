/*
 * Drives the PvP in-match HUD. It shows the round result banner and win sound, runs a one-use item
 * menu for shield, fly-cam and stealth items, and offers a viewer button that triggers a respawn.
 * Match state is read and written through GameSettings.rc, and inventory through
 * DataManager.Instance. OpenItemMenu must run before the item click handlers, because it is the
 * only place that looks up the owned items those handlers need. Each handler then spends one unit
 * of its item through DataManager and sets a used flag that this class never clears.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using DEngine.Common.GameLogic;

public class UIPvP : MonoBehaviour
{
    public GameObject MenuItemPanel;

    public Image ItemShield, ItemFlyCam, ItemStealth;
    public Text roundTimeText;
    public Text roundCounterScoreText;
    public Text roundTerorScoreText;
    public Text roundCounterText;
    public Text roundTerorText;
    public GameObject RoundHowParent;
    public Camera CameraInit;
    /// <summary>
    /// Never set in this class; Update draws the result banner only while it is true.
    /// </summary>
    [HideInInspector]
    public bool showResult;

    public Image ImageWin;
    public Sprite TerriotWinSprite,CTWinSprite;
    
    /// <summary>
    /// Assigned in Start, so it stays null until this component's first frame, and a copy that
    /// starts later replaces it.
    /// </summary>
    public static UIPvP Instance;

    public GameObject ViewerBtn;

    public RoomUI.ActionButton fireButton = new RoomUI.ActionButton();

    public RoomUI.ActionButton reloadButton = new RoomUI.ActionButton();

    public RoomUI.ActionButton aimButton = new RoomUI.ActionButton();

    public RoomUI.ActionButton jumpButton = new RoomUI.ActionButton();

    public RoomUI.ActionButton crouchButton = new RoomUI.ActionButton();

    public RoomUI.ActionButton c4Button = new RoomUI.ActionButton();

    public RoomUI.ActionButton DiffuseButton = new RoomUI.ActionButton();

    public RoomUI.ActionButton GrenadeButton = new RoomUI.ActionButton();

    public RoomUI.ActionButton FlashButton = new RoomUI.ActionButton();

    public RoomUI.ActionButton switchWeaponButton = new RoomUI.ActionButton();

    public Text hptext;
    public Text bullets;

    /// <summary>
    /// Used flags per item. Once a click handler sets one, it stays true for this component's
    /// lifetime, which limits each item to one use and keeps its icon dimmed when the menu is
    /// reopened.
    /// </summary>
    public bool bActiveShieldItem = false;
    public bool bActiveStealthItem = false;
    public bool bActiveFlyCamItem = false;
    void Start()
    {
        Instance = this;
        // Only non-master clients keep the viewer button visible.
        if (PhotonNetwork.isMasterClient)
        {
            ViewerBtn.SetActive(false);
        }
    }
    public void Viewer_click()
    {
        // Hiding the button right away means the respawn is requested from it only once.
        ViewerBtn.SetActive(false);
        GameSettings.rc.showScoreBoard = false;
        GameSettings.rc.PrepareRespawn(0, true, false);
    }
    // Update is called once per frame
    void Update()
    {
        // The banner logic runs only for these three mode strings; any other mode skips straight
        // to the death check.
        if (GameSettings.rc.currentGameMode == "TDM" || GameSettings.rc.currentGameMode == "NORMAL" || GameSettings.rc.currentGameMode == "Gunfight")
        {
            if (showResult)
            {
                // Win code 1 maps to the CT sprite and code 2 to the terrorist sprite, taken from
                // either the round status or the gunfight result. The checks are separate ifs, so
                // if one field reads 1 and the other reads 2, both blocks run and the second
                // block's sprite stays.
                if (GameSettings.rc.currentGameStatus == 1 || GameSettings.rc.TeamWinGunFight == 1)
                {
                    Debug.Log("show result icon");
                    // SoundBas works as a latch. The first frame that sees a result plays the clip
                    // and sets it to 1, so later frames only reassign the sprite and do not
                    // restart the sound.
                    if (GameSettings.rc.SoundBas == 0)
                    {
                        GameSettings.rc.ZeroStrikeX.clip = GameSettings.rc.ctWin;
                        GameSettings.rc.ZeroStrikeX.Play();
                        GameSettings.rc.SoundBas = 1;
                    }

                    ImageWin.sprite = CTWinSprite;
                    ImageWin.gameObject.SetActive(true);
                }
                if (GameSettings.rc.currentGameStatus == 2 || GameSettings.rc.TeamWinGunFight == 2)
                {

                    Debug.Log("show result icon");
                    if (GameSettings.rc.SoundBas == 0)
                    {
                        GameSettings.rc.ZeroStrikeX.clip = GameSettings.rc.tWin;
                        GameSettings.rc.ZeroStrikeX.Play();
                        GameSettings.rc.SoundBas = 1;
                    }

                    ImageWin.sprite = TerriotWinSprite;
                    ImageWin.gameObject.SetActive(true);
                }
                // Code 3 shows no banner; only the log line runs.
                if (GameSettings.rc.currentGameStatus == 3 || GameSettings.rc.TeamWinGunFight == 3)
                {
                    Debug.Log("show result icon");
                }
            }
        }
        

        // Unity's object truth test skips this when there is no local player; on death the item
        // menu is forced shut.
        if (GameSettings.rc.ourPlayer && GameSettings.rc.ourPlayer.playerKilled)
        {
            MenuItemPanel.SetActive(false);
        }
    }

    /// <summary>
    /// Cached item records, filled only by OpenItemMenu and read by the three click handlers.
    /// </summary>
    UserRoleCL itemShield, itemFlyCam, itemStealth;

    public void OpenItemMenu()
    {
        if (GameSettings.rc.ourPlayer == null)
        {
            return;
        }
        if (GameSettings.rc.ourPlayer.HealthGet <= 0)
        {
            return;
        }

        // These are cleared on every call, including when the menu closes, so item buttons do
        // nothing after closing until the menu is opened again.
        itemShield = null;
        itemFlyCam = null;
        itemStealth = null;

        if (MenuItemPanel.activeSelf)
        {
            MenuItemPanel.SetActive(false);
        }
        else
        {
            #region Init Item

            // An item counts as owned only if ThirdWeaponsSet holds an entry with role id 20 and
            // at least one Attrib; otherwise FirstOrDefault yields null. Full alpha marks the item
            // usable, while 0.35 marks it as not owned or already used.
            itemShield = DataManager.Instance.ThirdWeaponsSet.Where(p => p.Base.RoleId == 20 && p.Attrib.Count > 0).FirstOrDefault();
            if (itemShield != null)
            {
                if (!bActiveShieldItem)
                {
                    ItemShield.color = new Color(1f, 1f, 1f, 1f);
                }
                else
                {
                    ItemShield.color = new Color(1f, 1f, 1f, 0.35f);
                }

            }
            else
            {
                ItemShield.color = new Color(1f, 1f, 1f, 0.35f);
            }
            // Same lookup and dimming as the shield, using role id 23.
            itemFlyCam = DataManager.Instance.ThirdWeaponsSet.Where(p => p.Base.RoleId == 23 && p.Attrib.Count > 0).FirstOrDefault();
            if (itemFlyCam != null)
            {
                if (!bActiveFlyCamItem)
                {
                    ItemFlyCam.color = new Color(1f, 1f, 1f, 1f);
                }
                else
                {
                    ItemFlyCam.color = new Color(1f, 1f, 1f, 0.35f);
                }
            }
            else
            {
                ItemFlyCam.color = new Color(1f, 1f, 1f, 0.35f);
            }
            // Same lookup and dimming again, using role id 24.
            itemStealth = DataManager.Instance.ThirdWeaponsSet.Where(p => p.Base.RoleId == 24 && p.Attrib.Count > 0).FirstOrDefault();
            if (itemStealth != null)
            {
                if (!bActiveStealthItem)
                {
                    ItemStealth.color = new Color(1f, 1f, 1f, 1f);
                }
                else
                {
                    ItemStealth.color = new Color(1f, 1f, 1f, 0.35f);
                }
            }
            else
            {
                ItemStealth.color = new Color(1f, 1f, 1f, 0.35f);
            }

            #endregion

            MenuItemPanel.SetActive(true);
        }
    }
    public void OpenChat_click()
    {
        GameSettings.rc.mc.Chat_OpenClick();
    }
    public void Shield_click()
    {
        if (GameSettings.rc.ourPlayer == null)
        {
            return;
        }
        if (GameSettings.rc.ourPlayer.HealthGet <= 0)
        {
            return;
        }

        // The flag is set and the icon dimmed before the inventory and shield calls, so any later
        // click is refused whatever those calls do.
        if (itemShield != null && !bActiveShieldItem)
        {
            bActiveShieldItem = true;
            ItemShield.color = new Color(1f, 1f, 1f, 0.35f);
            DataManager.Instance.UseItem(itemShield.Base.RoleId, 1);
            GameSettings.rc.ourPlayer.ActiveShield(true, 10);
        }

    }

    public void FlyCam_click()
    {
        if (GameSettings.rc.ourPlayer == null)
        {
            return;
        }
        if (GameSettings.rc.ourPlayer.HealthGet <= 0)
        {
            return;
        }

        if (itemFlyCam != null && !bActiveFlyCamItem)
        {
            bActiveFlyCamItem = true;
            ItemFlyCam.color = new Color(1f, 1f, 1f, 0.35f);
            DataManager.Instance.UseItem(itemFlyCam.Base.RoleId, 1);

            // The launch velocity is 100 times the camera's forward vector, so it follows where
            // the player is looking.
            var velocity = GameSettings.rc.ourPlayer.playerWeapons.playerCamera.forward * 100;

            object[] instantiationData = new object[]
                { GameSettings.rc.ourPlayer.playerTeam, PhotonNetwork.playerName, velocity, "no", 50  };

            // The instance is spawned through Photon so it exists on every client. The data array
            // passes team, player name and velocity first, followed by the two fixed values.
            PhotonNetwork.Instantiate(ResoureManager.Instance.RocketPrefab.name, GameSettings.rc.ourPlayer.posSkill.transform.position, GameSettings.rc.ourPlayer.transform.rotation, 0, instantiationData);
        }
    }

    public void Stealth_click()
    {
        if (GameSettings.rc.ourPlayer == null)
        {
            return;
        }
        if (GameSettings.rc.ourPlayer.HealthGet <= 0)
        {
            return;
        }

        if (itemStealth != null && !bActiveStealthItem)
        {
            bActiveStealthItem = true;
            ItemStealth.color = new Color(1f, 1f, 1f, 0.35f);
            // Like the other handlers, this spends one unit of the item through DataManager and
            // marks it used.
            DataManager.Instance.UseItem(itemStealth.Base.RoleId, 1);
        }
    }
}
