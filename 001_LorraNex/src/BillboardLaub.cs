using UnityEngine;

public class BillboardLaub : MonoBehaviour {
    private Transform mainCamTransform;
    Transform cachedTransform;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
    }
}
