/*
 * Turns a mobile UI button's press state into an input value from 0 to 1, updated each physics
 * step. Pointer events or OnPress set the pressing flag, and FixedUpdate ramps input up while it
 * is set. After release, a gas button eases down for three seconds instead of decaying.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Mobile UI button controller that turns presses into a smoothed input value.
/// </summary>
[AddComponentMenu("BoneCracker Games/Realistic Car Controller/UI/Mobile/Button")]
public class RCC_UIController : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {
    //"internal" keyword hides variables at the inspector, but they can still be accessed via other scripts.
    internal float input = 0f;

    public bool pressing = false;

    public RCC_CarControllerV3 controllerMobile;

    public bool IsGas;

    /// <summary>
    /// Release time of the gas button; zero means no easing window is running.
    /// </summary>
    private float TimeDownGas=0;

    private float sensitivity {
        get { return RCC_Settings.Instance.UIButtonSensitivity; }
    }
    private float gravity {
        get { return RCC_Settings.Instance.UIButtonGravity; }
    }

    public void Start() {
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        pressing = true;
        Debug.Log("press Pointer" + this.gameObject.name);

    }

    public void OnPointerUp(PointerEventData eventData)
    {
        pressing = false;
        if (IsGas)
        {
            TimeDownGas = Time.time;
        }
    }

 
    public void OnPress(bool isPressed)
    {
        if (isPressed)
        {
            pressing = true;
            Debug.Log("press " + this.gameObject.name);

        } else
        {
            pressing = false;
            if (IsGas)
            {
                TimeDownGas = Time.time;
            }
        }
    }

   

    private void FixedUpdate() {

        if (pressing) {
            // With sensitivity 1 and a fixedDeltaTime of 0.02, input rises by 0.02 per step and
            // reaches 1 after 50 steps.
            input += Time.fixedDeltaTime * sensitivity;
        } else {
            // The gas button skips gravity, so its value holds once the window ends.
            if (!IsGas)
                input -= Time.fixedDeltaTime * gravity;
            if (TimeDownGas>0) //纠正 
            {
                // Inside the window the value falls at sensitivity rate but is kept at no less
                // than 0.2.
                if (Time.time - TimeDownGas < 3)
                {
                    input -= Time.fixedDeltaTime * sensitivity;
                    if (input < 0.2)
                        input = 0.2f;
                } else
                {
                    TimeDownGas = 0;
                }
            }
        }

        if (input < 0f)
            input = 0f;
        if (input > 1f)
            input = 1f;

    }


    private void OnDisable() {

        // A re-enabled button starts from rest.
        input = 0f;
        pressing = false;

    }

}
