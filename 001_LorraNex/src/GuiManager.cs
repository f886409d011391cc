using UnityEngine;

/// <summary>
/// Holds the gold, gem and medal sprites for other scripts to read.
/// </summary>
public class GuiManager : MonoBehaviour {

    public Sprite GoldSprite, GemSprite, MedalSprite;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
