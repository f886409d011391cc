using UnityEngine;

/// <summary>
/// Lobby store row component with no behaviour of its own.
/// </summary>
public class ItemStoreEntry : MonoBehaviour {

	// Use this for initialization
	void Start () {
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
