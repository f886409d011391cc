/*
 * Holds shared sprites, prefabs and reward items that other scripts reach through the static
 * Instance. It also fixes the screen resolution and spawns floating text messages. Instance is
 * assigned in Start, so it is not available before this object's Start runs.
 */
using UnityEngine;
using System.Collections.Generic;
public class ResoureManager : MonoBehaviour
{

    public Sprite GoldSprite;
    public Sprite GemSprite;
    public Sprite MedalSprite;
    public List<Sprite> ItemList;
    public static ResoureManager Instance;
    public GameObject MsgTextPrefab;
    public GameObject UIParent;
    public GameObject RocketPrefab;
    public GameObject PlayerData;
    public Sprite BgRoundTime;
    public Sprite BgRound;
    public Sprite[] Avatar;
    public GameSlyce.RewardItem ItemGold;
    public GameSlyce.RewardItem ItemGem;
    public Dictionary<string, Sprite> DictItemSprite = new Dictionary<string, Sprite>();
    public List<GameObject> Players;
    // Use this for initialization
    void Start()
    {
        Instance = this;
        Debug.Log("sprite name " + ItemList[0].name);
        // The longer side is fixed at 1000 and the shorter side is scaled by the aspect ratio. For
        // example, 1920x1080 gives a ratio of 0.5625 and a resolution of 1000x562 after int
        // truncation.
        int width = 1000;
        if (Screen.width == Screen.height)
        {
            Screen.SetResolution(width, width, true);
        }
        else if (Screen.width > Screen.height)
        { // landscape
            float screenratio = (float)Screen.height / (float)Screen.width;
            Screen.SetResolution(width, (int)(width * screenratio), true);
        }
        else
        {
            float screenratio = (float)Screen.width / (float)Screen.height;
            Screen.SetResolution((int)(width * screenratio), width, true);
        }

        Application.targetFrameRate = 60;
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Creates a message that is parented, placed 150 local units above the parent's origin and
    /// given unit scale. A fontSize of -1 keeps the prefab's font size, and the object is returned
    /// to the caller.
    /// </summary>
    public GameObject ShowMsgTextFLy(string msgText, Transform parent, int fontSize = -1)
    {
        GameObject msgObj = GameObject.Instantiate(MsgTextPrefab);
        msgObj.transform.parent = parent;
        msgObj.transform.localPosition = new Vector3(0, 150, 0);
        msgObj.transform.localScale = Vector3.one;
        msgObj.GetComponent<msgFly>().ShowText(msgText);
        if (fontSize != -1)
        {
            msgObj.GetComponent<msgFly>().SetSizeFont(fontSize);
        }
        return msgObj;
    }
}
