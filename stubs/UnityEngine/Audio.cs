// Stand-in for the Unity engine's audio (not Unity): nothing is heard; a source tracks play time and prints which clip started.
using System;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		internal float length = 1f;
		// Host side (not Unity API): the start makes placeholder clips by name.
		public AudioClip(string name, float length = 1f) { this.name = name; this.length = length; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float pitch = 1f, time;
		public bool loop, playOnAwake = true;
		internal bool isPlaying { get; private set; }

		public void Play()
		{
			if (clip == null) return;
			time = 0;
			isPlaying = true;
			Console.WriteLine("Audio: " + clip.name + " started");
		}
		public void Stop() { isPlaying = false; time = 0; }

		void Awake() { if (playOnAwake) Play(); }

		void Update()
		{
			if (!isPlaying || clip == null) return;
			time += Time.deltaTime * pitch;
			if (time < clip.length) return;
			if (loop && clip.length > 0) time %= clip.length;
			else Stop();
		}
	}
}
