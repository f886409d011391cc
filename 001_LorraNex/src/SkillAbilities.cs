/*
 * Base behaviour for a networked skill effect. Awake unpacks the PhotonView's instantiation data
 * into team, originator, floor position, destination and ad, finds the two objects by name, then
 * runs the OnStart and DestroyMyselfAfterSomeTime hooks that subclasses override.
 */
using UnityEngine;
using System.Collections;

public class SkillAbilities : Photon.MonoBehaviour {

	[System.Serializable]
	public class BuffDebuff{
		public bool isBuff;
		public float BuffTime;
		public float BuffValue;
		public GameObject BuffPrefab;
		public bool isStun;
		public float StunTime;
		public GameObject StunPrefab;
		public bool isSlow;
		public float SlowTime;
		public float SlowValue;
		public GameObject SlowPrefab;
		public bool isDot;
		public float DotTime;
		public float DotValue;
		public GameObject DotPrefab;
	}
	public GameObject explotionObj;

	[HideInInspector]
	public string myOriginator;
	[HideInInspector]
	public string team;
	[HideInInspector]
	public int ad;
	[HideInInspector]
	public GameObject originatorGameObj;
	[HideInInspector]
	public GameObject destinationGameObj;
	[HideInInspector]
	public Vector3 initialPos;
	[HideInInspector]
	public Vector3 floorPos;
	[HideInInspector]
	public bool expended = false;

	public float expireTime;
	public float ShakeCameraTime;
	public float ShakeCameraAmount;

	public BuffDebuff buffDebuff;
	// Use this for initialization
	void Awake () {

		// Without a PhotonView there is no instantiation data, so setup and both hooks are
		// skipped.
		if (!photonView) {
			return;
		}

		// Expected order: [0] team, [1] originator name, [2] floor Vector3, [3] destination name,
		// [4] int ad. A different type at index 2 or 4 makes its cast throw.
		object[] objdata = photonView.instantiationData;
		team = objdata[0].ToString();
		myOriginator = objdata[1].ToString();
		floorPos = (Vector3) objdata[2];
		destinationGameObj = GameObject.Find(objdata[3].ToString());
		ad = (int) objdata[4];
		initialPos = transform.position;
		originatorGameObj = GameObject.Find(myOriginator);

		OnStart ();
		StartCoroutine (DestroyMyselfAfterSomeTime());
	}

	protected virtual void OnStart()
	{
		

	}

	protected virtual IEnumerator DestroyMyselfAfterSomeTime()
	{
		yield return new WaitForSeconds (0f);
	}
	

	void Start () 
	{
		
	}
	
	void Update () {
	
	}

	public void DealDamage(GameObject obj)
	{
		Debug.Log ("skillAbilitiesDealDamage " + obj.name);
	}
}
