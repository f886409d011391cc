/*
 * Holds a CarControl object reference; Start and Update do nothing.
 */
using UnityEngine;

public class ControlDriveCar : MonoBehaviour
{
    public GameObject CarControl;
    void Start()
    {

    }

    void Update()
    {

    }
}
