using UnityEngine;

/// <summary>
/// Moves a UI element so that it stays over Target on the screen.
/// </summary>
public class CrossHairSearch : MonoBehaviour
{
    public Transform Target;

    public RectTransform CanvasTranform;
    public RectTransform RectTranform;

    public Camera Cam;


    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        Vector2 screenPoint = RectTransformUtility.WorldToScreenPoint(Cam, Target.position);
        // Subtracting half the canvas size turns a screen point into an offset from the canvas
        // centre. This assumes the canvas fills the screen at a scale of 1 and the anchor is
        // centred.
        RectTranform.anchoredPosition = screenPoint - CanvasTranform.sizeDelta / 2;
    }
}
