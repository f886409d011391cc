using UnityEngine;

public class BillboardLaub : MonoBehaviour {
    private Transform mainCamTransform;
    /// <summary>
    /// Without an access modifier this field is private, like mainCamTransform.
    /// </summary>
    Transform cachedTransform;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
    }
}
