/*
 * Objects tagged Counter or Teror are retagged "Null" after 7.5 seconds; AllClear restarts the
 * countdown.
 */
using UnityEngine;

public class TagFire : MonoBehaviour {
	private float timer = 7.5f;

	private bool tagOn;

	public void AllClear(){
		timer = 7.5f;
		tagOn = false;
	}

	// Update is called once per frame
	void Update () {
		if ((gameObject.tag == "Counter" || gameObject.tag == "Teror") && !tagOn)
		{
			timer -= Time.deltaTime;
			if (timer < 0) {
				
				gameObject.tag = "Null";
				// tagOn stops further counting until AllClear.
				tagOn = true;
				timer = 7.5f;
			}
		}
	}


}
