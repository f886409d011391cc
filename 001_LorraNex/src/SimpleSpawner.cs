/*
 * Pressing Return spawns a copy of the prefab here, targets the object named "target", and gives
 * it an int speed from 5 to 14.
 */
using UnityEngine;

public class SimpleSpawner : MonoBehaviour {

    public GameObject prefab;

	// Use this for initialization
	void Start ()
    {
	
    }
	
	// Update is called once per frame
	void Update ()
    {
	    if(Input.GetKeyDown(KeyCode.Return))
        {
            GameObject inst = Instantiate(prefab, transform.position, transform.rotation);
            inst.GetComponent<ClimberAI>().target = GameObject.Find("target").transform;
            inst.GetComponent<ClimberAI>().speed = Random.Range(5, 15);
        }
	}
}
