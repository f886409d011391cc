/*
 * Panel for joining a room by typed name. Show fades in and plays sound 0. Search_click starts
 * RoomListSearch's JoinByName coroutine with the input text, then closes the panel. Close fades
 * out and plays sound 3.
 */
using DigitalRuby.SoundManagerNamespace;
using UnityEngine;
using UnityEngine.UI;

public class JoinByName : MonoBehaviour
{
    public TransitionalObject mainTransition;
    public InputField RoomName;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void Show()
    {
        mainTransition.TriggerTransition();
        SoundManagerDemo.Instance.PlaySound(0);
    }

    public void Search_click()
    {
        StartCoroutine(RoomListSearch.Instance.JoinByName(RoomName.text));
        Close();
    }
    

    public void Close()
    {
        mainTransition.TriggerFadeOut();
        SoundManagerDemo.Instance.PlaySound(3);
    }
}
