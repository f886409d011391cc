// Stand-in for the Unity engine's Animator and legacy Animation (not Unity): parameters, states and play timing, no posing.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public struct AnimatorStateInfo
	{
		internal string state;
		public float normalizedTime, length;
		public bool IsName(string name) => state != null && (name == state || name.EndsWith("." + state));
		public bool IsTag(string tag) => state != null && Animator.StateTags.TryGetValue(state, out string t) && t == tag;
	}

	public class Animator : Behaviour
	{
		// Host side (not Unity API): state name -> tag, and parameter change -> state entered.
		// Keys of ParameterStates: a trigger name ("death"), or "name=value" for ints/bools ("Anim=2", "run=true").
		public static readonly Dictionary<string, string> StateTags = new Dictionary<string, string>();
		public static readonly Dictionary<string, string> ParameterStates = new Dictionary<string, string>();
		public static readonly Dictionary<string, float> StateLengths = new Dictionary<string, float>();

		public float speed = 1f;
		readonly Dictionary<string, float> parameters = new Dictionary<string, float>();
		string state;
		float stateTime;

		float Get(string name) => parameters.TryGetValue(name, out float v) ? v : 0f;
		bool Enter(string key) { if (!ParameterStates.TryGetValue(key, out string s)) return false; if (s != state) Play(s); return true; }

		public void SetFloat(string name, float value) { parameters[name] = value; }
		public float GetFloat(string name) => Get(name);
		public void SetInteger(string name, int value) { parameters[name] = value; Enter(name + "=" + value); }
		public int GetInteger(string name) => (int)Get(name);
		public void SetBool(string name, bool value) { parameters[name] = value ? 1 : 0; Enter(name + "=" + (value ? "true" : "false")); }
		public bool GetBool(string name) => Get(name) != 0;
		// A trigger stays set until a transition consumes it.
		public void SetTrigger(string name) { parameters[name] = Enter(name) ? 0 : 1; }
		public void ResetTrigger(string name) { parameters[name] = 0; }

		public void Play(string stateName, int layer = -1, float normalizedTime = 0f) { state = stateName; stateTime = normalizedTime * Length(stateName); }
		public void CrossFade(string stateName, float normalizedTransitionDuration, int layer = -1) => Play(stateName, layer);
		static float Length(string s) => s != null && StateLengths.TryGetValue(s, out float l) ? l : 1f;

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			float len = Length(state);
			return new AnimatorStateInfo { state = state, length = len, normalizedTime = stateTime / len };
		}

		void Update() { if (state != null) stateTime += Time.deltaTime * speed; }
	}

	public class AnimationClip : Object
	{
		public float length = 1f;
		public WrapMode wrapMode;
		public bool legacy = true;
	}

	[Serializable]
	public class AnimationState
	{
		public string name;
		public AnimationClip clip;
		public float speed = 1f, time, weight;
		public bool enabled;
		public WrapMode wrapMode;
		public float length => clip != null ? clip.length : 1f;
		public float normalizedTime { get => time / length; set => time = value * length; }
	}

	public class Animation : Behaviour, IEnumerable
	{
		public AnimationClip clip;
		public bool playAutomatically = true;
		public WrapMode wrapMode;
		[SerializeField] List<AnimationState> states = new List<AnimationState>();

		AnimationState Find(string name) => states.Find(s => s.name == name);
		public AnimationState this[string name]
		{
			get
			{
				AnimationState s = Find(name);
				if (s == null) states.Add(s = new AnimationState { name = name, wrapMode = wrapMode });
				return s;
			}
		}
		public int GetClipCount() => states.Count;
		public void AddClip(AnimationClip clip, string newName) { AnimationState s = this[newName]; s.clip = clip; s.wrapMode = clip.wrapMode; }
		public void RemoveClip(string clipName) { states.RemoveAll(s => s.name == clipName); }

		public bool Play() => clip != null && Play(clip.name);
		public bool Play(string animation)
		{
			AnimationState s = this[animation];
			if (s.clip == null && clip != null && clip.name == animation) s.clip = clip;
			foreach (AnimationState o in states) if (o != s) { o.enabled = false; o.weight = 0; }
			s.enabled = true;
			s.weight = 1;
			return true;
		}
		public bool CrossFade(string animation, float fadeLength = 0.3f) => Play(animation);
		public bool IsPlaying(string name) { AnimationState s = Find(name); return s != null && s.enabled; }
		public bool isPlaying => states.Exists(s => s.enabled);
		public void Stop() { foreach (AnimationState s in states) { s.enabled = false; s.time = 0; } }
		public void Stop(string name) { AnimationState s = Find(name); if (s != null) { s.enabled = false; s.time = 0; } }
		public void Rewind() { foreach (AnimationState s in states) s.time = 0; }
		public void Rewind(string name) { AnimationState s = Find(name); if (s != null) s.time = 0; }
		public IEnumerator GetEnumerator() => states.GetEnumerator();

		void Start() { if (playAutomatically && clip != null) Play(); }

		void Update()
		{
			foreach (AnimationState s in states)
			{
				if (!s.enabled) continue;
				s.time += Time.deltaTime * s.speed;
				WrapMode m = s.wrapMode != WrapMode.Default ? s.wrapMode : wrapMode;
				if (m == WrapMode.Loop || m == WrapMode.PingPong) continue;
				if (m == WrapMode.ClampForever) s.time = Mathf.Min(s.time, s.length);
				else if (s.time >= s.length) { s.enabled = false; s.time = 0; }
			}
		}
	}
}
