/*
 * Drives a vehicle that carries a driver object. After one second the driver is parented to
 * ParentDriver and placed at PosSpawn. Every five seconds, starting ten seconds in, AIDriver sets
 * the RCC_AICarController's maximumSpeed from the turret's current target. When the attached
 * driver is destroyed, Update stops the car and throws it with an explosion impulse. Two seconds
 * later it enables ExplosionObj, and the vehicle is destroyed ten seconds after that.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DriverAttach : MonoBehaviour {

	[SerializeField]
	public GameObject DriverObj;
	[SerializeField]
	public GameObject ParentDriver;

	public GameObject PosSpawn ;
	public List<GameObject> ListObjAttach;
	bool Attach;
	public WSP_TurretController TurretControl ;
    bool TargetIsFront;

    public bool CanFlee ;
   public bool CanFollowToDestroy;

	void Start () {
		if (DriverObj) {
			StartCoroutine (AttachDriver());
		}

		foreach (var item in ListObjAttach) {
			item.transform.SetParent (ParentDriver.transform);
		}

        InvokeRepeating("AIDriver", 10, 5);

        // Stores the controller's starting maximum speed as the base for every later speed, so the
        // percentage changes never compound.
        MaxSpeed = GetComponent<RCC_AICarController>().maximumSpeed;
	}
	
	 IEnumerator AttachDriver()
	{
		yield return new WaitForSeconds (1);
		DriverObj.transform.SetParent (ParentDriver.transform);
		DriverObj.transform.localPosition = PosSpawn.transform.localPosition;
		DriverObj.transform.rotation = PosSpawn.transform.rotation;
        Attach = true;

    }

    float MaxSpeed;
    /// <summary>
    /// First decides whether the target lies within 90 degrees of forward, and keeps the previous
    /// answer when there is no target. When chasing is allowed, a target ahead and farther than 10
    /// units raises speed to 180 percent of base. A target behind and farther than 10 units lowers
    /// it to 70 percent, and a close target restores base. With base 100 that gives 180 and 70.
    /// </summary>
    void AIDriver()
    {
        if (DriverObj) {
      
            if (TurretControl.CurrentTargetTransform)
            {
                Vector3 dirPlayer = TurretControl.CurrentTargetTransform.position - transform.position;
                
                float angle = Vector3.Angle( transform.forward, dirPlayer);

                if (Mathf.Abs(angle)<90)
                {
                    Debug.Log("target is in front of me");
                    TargetIsFront = true;
                }
                else
                {
                    Debug.Log("target is in behind of me");
                    TargetIsFront = false;
                }
            }
            if (CanFollowToDestroy && TurretControl.CurrentTargetTransform)
            {
                Vector3 dirPlayer = TurretControl.CurrentTargetTransform.position - transform.position;
                
               
                float distance = dirPlayer.magnitude;

                if (TargetIsFront)
                {
                    
                    if (distance >10)
                    {
                        GetComponent<RCC_AICarController>().maximumSpeed = MaxSpeed + MaxSpeed * 80 / 100;
                    }
                    else
                        GetComponent<RCC_AICarController>().maximumSpeed = MaxSpeed;
                }
                else
                {
                    if (distance > 10)
                    {
                        GetComponent<RCC_AICarController>().maximumSpeed = MaxSpeed-MaxSpeed*30/100;
                    }

                    else
                        GetComponent<RCC_AICarController>().maximumSpeed = MaxSpeed;
                }

           

            }
         
                // Runs after the chase step, so when CanFlee is on it overrides the chase speed
                // while the driver's zombieAI health is under 30. Within 10 units speed rises to
                // 180 percent with the target ahead or 130 percent with it behind. The cap of 200
                // applies only in the behind case.
                if (DriverObj.GetComponent<zombieAI>() && DriverObj.GetComponent<zombieAI>().Health < 30 && TurretControl.CurrentTargetTransform)
                {
                    Vector3 dirPlayer = TurretControl.CurrentTargetTransform.position - transform.position;
                    float distance = dirPlayer.magnitude;
                    if (CanFlee)
                    {
                        if (TargetIsFront)
                        {
                            if (distance < 10)
                            {
                                GetComponent<RCC_AICarController>().maximumSpeed = MaxSpeed+ MaxSpeed * 80 / 100;
                            }
                            else
                                GetComponent<RCC_AICarController>().maximumSpeed = MaxSpeed;
                        }
                        else
                        {
                            if (distance < 10)
                            {
                                GetComponent<RCC_AICarController>().maximumSpeed = MaxSpeed + MaxSpeed * 30 / 100;
                            }
                            else
                                GetComponent<RCC_AICarController>().maximumSpeed = MaxSpeed;

                            if(GetComponent<RCC_AICarController>().maximumSpeed>200)
                            {
                                GetComponent<RCC_AICarController>().maximumSpeed = 200;
                            }

                        }

                    }


           

           
        }

        }
    }

    public float explosionRadius = 5;
    public float explosionPower = 10;
    public float upwardsPower = 10;
    // Update is called once per frame
    void Update () {
		// Fires once, because Attach is set only after the delayed attach and is cleared here. A
		// driver missing before the one-second attach therefore never triggers the explosion.
		if(Attach && DriverObj==null)
		{
            Attach = false;
            GetComponent<RCC_AICarController>().maximumSpeed = 0;
            GetComponent<Rigidbody>().AddExplosionForce(explosionPower, transform.position, explosionRadius, upwardsPower, ForceMode.Impulse);
            StartCoroutine(Explosion(2));


        }


      
    }
     /// <summary>
     /// Waits the given seconds, then enables ExplosionObj and schedules the vehicle's destruction
     /// ten seconds later.
     /// </summary>
     IEnumerator  Explosion(float time)
    {
        yield return new WaitForSeconds(time);
        GetComponent<ExplosionObj>().enabled=true;
        Destroy(gameObject, 10);
    }
    public void DamageMe(int dmg)
    {
  
    }
}
