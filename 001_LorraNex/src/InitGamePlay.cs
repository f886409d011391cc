/*
 * Builds the match scene from marker transforms under _ReferencePoints and then removes itself.
 * Awake spawns the room controller at the WelcomeCamera pose, places a grenade spot at each
 * Hegrenades child wired to that controller, and sorts spawn markers into the controller's team
 * lists by name prefix before destroying its own GameObject.
 */
using UnityEngine;

public class InitGamePlay : MonoBehaviour {

	// reference to spawnable roomController prefab
	public GameObject roomControllerPrefab;
	
	public GameObject GrenadeSpotPrefab;
	// Use this for initialization
	void Awake () {
		
		// GameObject.Find only sees active objects, so the reference root must be active when this
		// Awake runs.
		Transform referencePoints = GameObject.Find("_ReferencePoints").transform;
		
		// instantiate room controller
		Transform welcomeCamera = referencePoints.Find("WelcomeCamera");

		GameObject rcObject = Instantiate(roomControllerPrefab, welcomeCamera.position, welcomeCamera.rotation);
		// RoomController must sit on the prefab root; this one instance is handed to every grenade
		// spot and receives all spawn lists.
		RoomController rc = rcObject.GetComponent<RoomController>();
		
		Transform hegrenadesParent = referencePoints.Find("Hegrenades");
		foreach(Transform grenadeRef in hegrenadesParent)
		{
			GameObject gsObj = Instantiate(GrenadeSpotPrefab, grenadeRef.position, grenadeRef.rotation);
			GrenadeSpot gs = gsObj.GetComponent<GrenadeSpot>();
			gs.rc = rc;
			gs.thisT = gsObj.transform;
		}
		
		// set spawn points
		Transform spawnsParent = referencePoints.Find("SpawnPoints");
		// Children are added in hierarchy order, and a name matching neither prefix is skipped.
		foreach(Transform tf in spawnsParent)
		{
			if(tf.name.StartsWith("TeamASpawn"))
			{
				rc.teamASpawnPoints.Add(tf);
			}
			if(tf.name.StartsWith("TeamBSpawn"))
			{
				rc.teamBSpawnPoints.Add(tf);
				
			}
			
		}
		Transform spawnsNormal = referencePoints.Find("SpawnPointsNormal");
		// StartsWith means TeamANormal1 also catches names like TeamANormal10; a name without a
		// digit 1 to 8 after TeamANormal or TeamBNormal is skipped.
		foreach(Transform tf in spawnsNormal)
		{
			if(tf.name.StartsWith("TeamANormal1"))
			{
				
				rc.teamANormalPoints.Add(tf);
			}
			if(tf.name.StartsWith("TeamANormal2"))
			{
				rc.teamANormalPoints.Add(tf);
				
			}
			if(tf.name.StartsWith("TeamANormal3"))
			{
				rc.teamANormalPoints.Add(tf);
				
			}
			if(tf.name.StartsWith("TeamANormal4"))
			{
				
				rc.teamANormalPoints.Add(tf);
			}
			if(tf.name.StartsWith("TeamANormal5"))
			{
				rc.teamANormalPoints.Add(tf);
				
			}
			if(tf.name.StartsWith("TeamANormal6"))
			{
				
				rc.teamANormalPoints.Add(tf);
			}
			if(tf.name.StartsWith("TeamANormal7"))
			{
				rc.teamANormalPoints.Add(tf);
				
			}
			if(tf.name.StartsWith("TeamANormal8"))
			{
				
				rc.teamANormalPoints.Add(tf);
			}

			if(tf.name.StartsWith("TeamBNormal1"))
			{
				rc.teamBNormalPoints.Add(tf);
				
			}
			if(tf.name.StartsWith("TeamBNormal2"))
			{
				
				rc.teamBNormalPoints.Add(tf);
			}
			if(tf.name.StartsWith("TeamBNormal3"))
			{
				rc.teamBNormalPoints.Add(tf);
				
			}
			if(tf.name.StartsWith("TeamBNormal4"))
			{
				
				rc.teamBNormalPoints.Add(tf);
			}
			if(tf.name.StartsWith("TeamBNormal5"))
			{
				rc.teamBNormalPoints.Add(tf);
				
			}
			if(tf.name.StartsWith("TeamBNormal6"))
			{
				
				rc.teamBNormalPoints.Add(tf);
			}
			if(tf.name.StartsWith("TeamBNormal7"))
			{
				rc.teamBNormalPoints.Add(tf);
				
			}
			if(tf.name.StartsWith("TeamBNormal8"))
			{
				
				rc.teamBNormalPoints.Add(tf);
			}
		}
		
		// destroy this gameObject
		Destroy (gameObject);
		
	}
	
	void Start () {
		
	}
	
	void Update () {
		
	}
	
	
	void OnLevelWasLoaded(int index)
	{

	}
}
