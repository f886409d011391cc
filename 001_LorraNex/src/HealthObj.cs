using UnityEngine;

/// <summary>
/// Holds a health value; DamageMe only logs the gun type it is given.
/// </summary>
public class HealthObj : MonoBehaviour {
    public float Health;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void DamageMe(int GunType) {
        Debug.Log("damame me " + GunType);
    }
}
