using UnityEngine;

/// <summary>
/// Weapon preview in the lobby; ID is matched against the shop item's ID.
/// </summary>
public class ItemWeapon : MonoBehaviour {
    public int ID;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
