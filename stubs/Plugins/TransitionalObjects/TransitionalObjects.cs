// Stand-in for the Transitional Objects UI asset (not the vendor's): transitions show or hide their object over game time; nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TransitionalObjects
{
	[Serializable]
	public class BaseTransition
	{
		public enum TransitionState { Waiting, TransitioningIn, Finished, TransitioningOut }

		public TransitionState state = TransitionState.Waiting;
		public float transitionInTime = 0.5f;
		internal float fadeOutTime = 0.5f;
		float elapsed;

		public void JumpToStart() { state = TransitionState.Waiting; elapsed = 0; }
		// A negative delay starts the transition already that far in.
		public void Begin(float delay) { state = TransitionState.TransitioningIn; elapsed = -delay; }
		public void FadeOut() { state = TransitionState.TransitioningOut; elapsed = 0; }

		internal void Advance(float deltaTime)
		{
			if (state == TransitionState.TransitioningIn)
			{
				elapsed += deltaTime;
				if (elapsed >= transitionInTime) state = TransitionState.Finished;
			}
			else if (state == TransitionState.TransitioningOut)
			{
				elapsed += deltaTime;
				if (elapsed >= fadeOutTime) JumpToStart();
			}
		}
	}
}

public class TransitionalObject : MonoBehaviour
{
	public List<TransitionalObjects.BaseTransition> transitions = new List<TransitionalObjects.BaseTransition> { new TransitionalObjects.BaseTransition() };
	public float Delay;

	internal bool IsFadingOut { get { return transitions.Exists(t => t.state == TransitionalObjects.BaseTransition.TransitionState.TransitioningOut); } }
	internal bool IsIn
	{
		get
		{
			return gameObject.activeSelf && transitions.TrueForAll(t => t.state == TransitionalObjects.BaseTransition.TransitionState.TransitioningIn
				|| t.state == TransitionalObjects.BaseTransition.TransitionState.Finished);
		}
	}

	public void TriggerTransition()
	{
		gameObject.SetActive(true);
		foreach (var t in transitions) t.Begin(Delay);
	}

	// Hides the object once its transitions have faded out (at once when it is not running).
	public void TriggerFadeOut()
	{
		if (!gameObject.activeInHierarchy || transitions.Count == 0)
		{
			JumpToStart();
			gameObject.SetActive(false);
			return;
		}
		foreach (var t in transitions) t.FadeOut();
	}

	public void JumpToStart()
	{
		foreach (var t in transitions) t.JumpToStart();
	}

	// Puts the alpha of every transition at its start value.
	public void InitialiseAlphaTransition() { JumpToStart(); }

	void Update()
	{
		bool wasFading = IsFadingOut;
		foreach (var t in transitions) t.Advance(Time.deltaTime);
		if (wasFading && !IsFadingOut) gameObject.SetActive(false);
	}
}

public class TransitionGroup : MonoBehaviour
{
	public List<TransitionalObject> transitionalObjects = new List<TransitionalObject>();
	bool fadingOut;

	public void JumpToStart()
	{
		foreach (var m in transitionalObjects) m.JumpToStart();
	}

	// Shows the group's object and brings in the members not already in.
	public void TriggerGroupTransition() { TriggerGroupTransition(false); }

	// restart: every member transitions in again from its start, even one already in.
	public void TriggerGroupTransition(bool restart)
	{
		fadingOut = false;
		gameObject.SetActive(true);
		foreach (var m in transitionalObjects)
			if (restart || !m.IsIn) m.TriggerTransition();
	}

	// Fades the members out, then hides the group's object.
	public void TriggerGroupFadeOut()
	{
		foreach (var m in transitionalObjects) m.TriggerFadeOut();
		fadingOut = true;
		if (!gameObject.activeInHierarchy) Update();
	}

	void Update()
	{
		if (fadingOut && transitionalObjects.TrueForAll(m => !m.IsFadingOut))
		{
			fadingOut = false;
			gameObject.SetActive(false);
		}
	}
}

public class StateBasedTransition : MonoBehaviour
{
	public enum State { Opening, Closing }

	internal State CurrentState { get; private set; } = State.Closing;

	public void SwitchState(State state)
	{
		CurrentState = state;
		gameObject.SetActive(state == State.Opening);
	}
}
