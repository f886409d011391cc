/*
 * Bobs the object's local height on a sine wave around midpoint while the controller reports
 * forward input above 0.8 and movement. The phase advances a fixed amount each frame rather than
 * by elapsed time.
 */
using UnityEngine;

public class Headbobber : MonoBehaviour
{
    private float timer = 0.0f;
    public FPSController controller;
    public float bobbingSpeed = 0.18f;
    private float bobbingAmount = 0.2f;
    public float midpoint = 2f;

    void Update()
    {
        float waveslice = 0.0f;
        // 1+1 gives 2, which the clamp turns into 1, so scaling by total leaves the offset
        // unchanged.
        float total = (Mathf.Abs(1)) + (Mathf.Abs(1));
        total = Mathf.Clamp(total, 0.0f, 1.0f);
        Vector3 localPos = transform.localPosition;
        int bobbingSpeedMulti = 1;
        if (controller.inputYSet > 0.8f)
        {
            bobbingSpeedMulti = 3;
        }
        else
        {
            // Without strong forward input the position is left where it was, not reset to
            // midpoint.
            return;
        }

        if (!controller.isMoving)
        {
            timer = 0.0f;
        }
        else
        {
            waveslice = Mathf.Sin(timer);
            // Each frame adds 0.18×3 = 0.54 rad, so a full cycle takes about 12 frames and the
            // height swings within midpoint±0.2.
            timer = timer + bobbingSpeed * bobbingSpeedMulti;
            if (timer > Mathf.PI * 2)
            {
                timer = timer - (Mathf.PI * 2);
            }
        }
        if (waveslice != 0)
        {
            float translateChange = waveslice * bobbingAmount;
            total = Mathf.Clamp(total, 0.0f, 1.0f);
            translateChange = total * translateChange;
            localPos.y = midpoint + translateChange;
        }
        else
        {
            localPos.y = midpoint;
        }
        transform.localPosition = localPos;
    }
}
