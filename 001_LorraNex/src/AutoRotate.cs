/*
 * Spins its object about the vertical axis at twenty degrees per second, regardless of frame rate.
 */
using UnityEngine;

public class AutoRotate : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        transform.Rotate(0, 20 * Time.deltaTime, 0);
    }
}
