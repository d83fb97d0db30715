/*
 * Wraps an AudioSource that it adds to the given script's object and that loops its clip. Its
 * volume is eased toward a target volume, so sounds fade in and out. The owner must call Update
 * every frame for the fade to happen.
 */
using UnityEngine;


namespace DigitalRuby.RainMaker
{
	public class LoopingAudioSource
	{
		public AudioSource AudioSource { get; private set; }
		public float TargetVolume { get; private set; }

		public LoopingAudioSource(MonoBehaviour script, AudioClip clip)
		{
			AudioSource = script.gameObject.AddComponent<AudioSource>();
			AudioSource.loop = true;
			AudioSource.clip = clip;
			AudioSource.playOnAwake = false;
			AudioSource.volume = 0.0f;
			AudioSource.Stop();
			TargetVolume = 1.0f;
		}

		public void Play(float targetVolume)
		{
			if (!AudioSource.isPlaying)
			{
				AudioSource.volume = 0.0f;
				AudioSource.Play();
			}
			TargetVolume = targetVolume;
		}

		public void Stop()
		{
			// Only lowers the target; Update stops playback once the volume reaches exactly zero.
			TargetVolume = 0.0f;
		}

		public void Update()
		{
			if (AudioSource.isPlaying)
			{
				// Each frame closes a deltaTime share of the gap to the target: at 60 fps, about
				// 1/60 of the remaining difference.
				float newVolume = Mathf.Lerp(AudioSource.volume, TargetVolume, Time.deltaTime);
				AudioSource.volume = newVolume;
				if (newVolume == 0.0f)
				{
					AudioSource.Stop();
				}
			}
		}
	}
}
