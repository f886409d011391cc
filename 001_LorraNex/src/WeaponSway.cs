/*
 * Makes the object it is attached to sway and tilt against mouse movement, easing it each frame
 * toward an offset from the local position recorded in Start.
 */
using UnityEngine;

public class WeaponSway : MonoBehaviour
{

    Vector3 def;
    public float amount = 0.02f;
    public float maxAmount = 0.03f;
    public float Smooth = 3f;
    public float SmoothRotation = 2f;

    public float tiltAngle = 25f;

    // Use this for initialization
    void Start()
    {
        // The rest position is captured once; every sway offset is measured from it.
        def = transform.localPosition;
    }

    // Update is called once per frame
    void Update()
    {

        //Calc. inputs
        float inputX = -Input.GetAxis("Mouse X") * amount;
        // The axes are negated so the object lags opposite to the mouse. With amount 0.02, a Mouse
        // X of 2 gives -0.04, which the checks below clamp to -0.03.
        float inputY = -Input.GetAxis("Mouse Y") * amount;

        if (inputX > maxAmount)
        {
            inputX = maxAmount;
        }

        if (inputX < -maxAmount)
        {
            inputX = -maxAmount;
        }

        if (inputY > maxAmount)
        {
            inputY = maxAmount;
        }

        if (inputY < -maxAmount)
        {
            inputY = -maxAmount;
        }

        Vector3 targetPosition = new Vector3(def.x + inputX, def.y + inputY, def.z);

        // The lerp factor is deltaTime times Smooth, so at 60 fps with Smooth 3 it closes about 5%
        // of the remaining gap each frame.
        transform.localPosition = Vector3.Lerp(transform.localPosition, targetPosition, Time.deltaTime * Smooth);

        //Rotation
        float tiltAroundZ = Input.GetAxis("Mouse X") * tiltAngle;
        // Tilt is neither clamped nor negated; with tiltAngle 25, a Mouse Y of 1 targets 25
        // degrees around X.
        float tiltAroundX = Input.GetAxis("Mouse Y") * tiltAngle;

        //ターゲットの回転
        Quaternion target = Quaternion.Euler(tiltAroundX, 0, tiltAroundZ);

        //ターゲットへ回転
        transform.localRotation = Quaternion.Slerp(transform.localRotation, target, Time.deltaTime * SmoothRotation);
    }
}
