// Stand-in for the Unity engine's Animator and legacy Animation (not Unity): parameters, states and play timing, no posing.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		internal string state;
		internal float normalizedTime, length;
		public bool IsTag(string tag) => state != null && Animator.StateTags.TryGetValue(state, out string t) && t == tag;
	}

	public class Animator : Behaviour
	{
		// Host side (not Unity API): state name -> tag, and parameter change -> state entered.
		// Keys of ParameterStates: a trigger name ("death"), or "name=value" for ints/bools ("Anim=2", "run=true").
		public static readonly Dictionary<string, string> StateTags = new Dictionary<string, string>();
		public static readonly Dictionary<string, string> ParameterStates = new Dictionary<string, string>();
		internal static readonly Dictionary<string, float> StateLengths = new Dictionary<string, float>();

		public float speed = 1f;
		readonly Dictionary<string, float> parameters = new Dictionary<string, float>();
		string state;
		float stateTime;

		float Get(string name) => parameters.TryGetValue(name, out float v) ? v : 0f;
		bool Enter(string key) { if (!ParameterStates.TryGetValue(key, out string s)) return false; if (s != state) Play(s); return true; }

		public void SetInteger(string name, int value) { parameters[name] = value; Enter(name + "=" + value); }
		// A trigger stays set until a transition consumes it.
		public void SetTrigger(string name) { parameters[name] = Enter(name) ? 0 : 1; }

		/// <summary>
		/// The layer argument is ignored here; Unity plays the state on the given layer.
		/// </summary>
		public void Play(string stateName, int layer = -1, float normalizedTime = 0f) { state = stateName; stateTime = normalizedTime * Length(stateName); }
		static float Length(string s) => s != null && StateLengths.TryGetValue(s, out float l) ? l : 1f;

		/// <summary>
		/// The layer index is ignored here, so every layer reports the same single state.
		/// </summary>
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			float len = Length(state);
			return new AnimatorStateInfo { state = state, length = len, normalizedTime = stateTime / len };
		}

		void Update() { if (state != null) stateTime += Time.deltaTime * speed; }
	}

	public class AnimationClip : Object
	{
		internal float length = 1f;
	}

	[Serializable]
	public class AnimationState
	{
		public string name;
		public AnimationClip clip;
		public float speed = 1f, time, weight;
		public bool enabled;
		internal float length => clip != null ? clip.length : 1f;
	}

	public class Animation : Behaviour, IEnumerable
	{
		public AnimationClip clip;
		internal bool playAutomatically = true;
		[SerializeField] List<AnimationState> states = new List<AnimationState>();

		AnimationState Find(string name) => states.Find(s => s.name == name);
		/// <summary>
		/// An unknown name adds a new empty state here, where Unity's indexer gives null for a name
		/// it does not hold.
		/// </summary>
		public AnimationState this[string name]
		{
			get
			{
				AnimationState s = Find(name);
				if (s == null) states.Add(s = new AnimationState { name = name });
				return s;
			}
		}

		public bool Play() => clip != null && Play(clip.name);
		/// <summary>
		/// This always returns true, even when no clip exists for the name, where Unity's Play
		/// returns false for an animation that can't be played.
		/// </summary>
		public bool Play(string animation)
		{
			AnimationState s = this[animation];
			if (s.clip == null && clip != null && clip.name == animation) s.clip = clip;
			foreach (AnimationState o in states) if (o != s) { o.enabled = false; o.weight = 0; }
			s.enabled = true;
			s.weight = 1;
			return true;
		}
		public bool IsPlaying(string name) { AnimationState s = Find(name); return s != null && s.enabled; }
		public void Rewind() { foreach (AnimationState s in states) s.time = 0; }
		public IEnumerator GetEnumerator() => states.GetEnumerator();

		void Start() { if (playAutomatically && clip != null) Play(); }

		void Update()
		{
			foreach (AnimationState s in states)
			{
				if (!s.enabled) continue;
				s.time += Time.deltaTime * s.speed;
				if (s.time >= s.length) { s.enabled = false; s.time = 0; }
			}
		}
	}
}
