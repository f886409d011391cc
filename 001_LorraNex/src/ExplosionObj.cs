/*
 * After Time seconds, pushes every rigidbody within radius r away from this object with an impulse
 * explosion force. It then gives each ExploGos object without a rigidbody a 500-mass Rigidbody and
 * a BoxCollider and throws it the same way, disables any RCC_CarControllerV3 on those objects, and
 * deactivates everything in DisableGO. Start launches the sequence once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ExplosionObj : MonoBehaviour
{
    public List<GameObject> Obj;
    public float Power;
    public float Time;
    public List<GameObject> ExploGos;
    public List<GameObject> DisableGO;
    public float r = 5f;
    // Use this for initialization
    void Start()
    {
        StartCoroutine(Bump());

    }

    IEnumerator Bump()
    {
        yield return new WaitForSeconds(Time);
        Collider[] cols = Physics.OverlapSphere(transform.position, r);

        // One body can own several colliders inside the sphere, so bodies are collected without
        // repeats; otherwise such a body would be pushed once per collider.
        List<Rigidbody> rigidbodies = new List<Rigidbody>();
        foreach (var c in cols)
        {
            if (c.attachedRigidbody != null && !rigidbodies.Contains(c.attachedRigidbody))
            {
                rigidbodies.Add(c.attachedRigidbody);
            }
        }

        foreach (var rb in rigidbodies)
        {
            rb.AddExplosionForce(Power, transform.position, r, 1.0F, ForceMode.Impulse);
        }
        foreach (var go in ExploGos)
        {
            // Objects that already have a Rigidbody are not pushed here; they are only pushed by
            // the sphere pass above if one of their colliders is within r.
            if (go.GetComponent<Rigidbody>() == null)
            {
                go.AddComponent<Rigidbody>();
                go.AddComponent<BoxCollider>();
                go.GetComponent<Rigidbody>().mass = 500;
                go.GetComponent<Rigidbody>().AddExplosionForce(Power, transform.position, r, 1.0F, ForceMode.Impulse);


            }
            if (go.GetComponent<RCC_CarControllerV3>())
            {
                go.GetComponent<RCC_CarControllerV3>().enabled = false;
            }

        }
        foreach (var go in DisableGO)
        {
            go.SetActive(false);
        }


    }
    void Update()
    {

    }
}
