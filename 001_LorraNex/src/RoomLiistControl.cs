/*
 * Drives the opening of the room-list screen. Start calls ResetUI, which closes every state
 * transition and then has Show reopen them. Show then either plays the fade-in or fades out the
 * minimised view, depending on their first transitions' states.
 */
using UnityEngine;
using System.Collections;
using LorraNex;

public class RoomLiistControl : MonoBehaviour
{
    public StateBasedTransition[] transitions;
    public TransitionalObject fadeTransition;
    public TransitionalObject minimiseTransition;
    // Use this for initialization
    void Start()
    {
        ResetUI();
        int rnd = UnityEngine.Random.Range(1, 2);
        Debug.Log("room " + rnd);
    }

    public void ResetUI()
    {
        // Every transition is closed first so each one restarts its opening in Show.
        for (int i = 0; i < transitions.Length; i++)
        {
            transitions[i].SwitchState(StateBasedTransition.State.Closing);
        }

        Show();
    }

    public void Show()
    {
        for (int i = 0; i < transitions.Length; i++)
        {
            transitions[i].SwitchState(StateBasedTransition.State.Opening);
        }

        // Only the first transition of each object is checked.
        if (fadeTransition.transitions[0].state == TransitionalObjects.BaseTransition.TransitionState.Finished)
        {
            fadeTransition.TriggerTransition();
        }
        else if (minimiseTransition.transitions[0].state == TransitionalObjects.BaseTransition.TransitionState.Waiting)
        {
            minimiseTransition.TriggerFadeOut();
        }
    }


    /// <summary>
    /// Waits for the fade's in-time before the news ticker starts broadcasting.
    /// </summary>
    IEnumerator Initialise()
    {
        yield return new WaitForSeconds(fadeTransition.transitions[0].transitionInTime);
        NewsTicker.Instance.StartBroadcast();
    }

    public void Back()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
