// Stand-in for DigitalRuby's SoundManager demo component (not the vendor's): plays the indexed clip through the AudioSource the scene wired.
using UnityEngine;

namespace DigitalRuby.SoundManagerNamespace
{
	// Named indices of SoundManagerDemo.SoundAudioSources (0 panel open, 2 panel close, 3 close, 4 screen open, 5 click, 7 start mission).
	public enum SoundFxList { ePickStage = 4 }

	// Indices of SoundManagerDemo.EffectAudioSources.
	public enum eSoundEffect { Laser, Chink }

	public class SoundManagerDemo : MonoBehaviour
	{
		public static SoundManagerDemo Instance;

		public AudioSource[] SoundAudioSources;
		public AudioSource[] EffectAudioSources;
		public AudioSource[] MusicAudioSources;
		AudioSource currentMusic;

		void Awake()
		{
			Instance = this;
		}

		public void PlaySound(int index)
		{
			PlayOnce(SoundAudioSources[index]);
		}

		public void PlaySound(eSoundEffect effect)
		{
			PlayOnce(EffectAudioSources[(int)effect]);
		}

		public void PlayMusic(int index)
		{
			if (currentMusic != null) currentMusic.Stop();
			currentMusic = MusicAudioSources[index];
			currentMusic.loop = true;
			currentMusic.Play();
		}

		static void PlayOnce(AudioSource source)
		{
			source.loop = false;
			source.Play();
		}
	}
}
