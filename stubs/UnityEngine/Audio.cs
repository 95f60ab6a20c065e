// Stand-in for Unity's AudioSource. There is no sound output: the source keeps its settings,
// tells whether it is playing (by the clip's length in game time; a looping Play until Stop) and
// records what it played (Played) and prints a line for each clip started. Written from the
// callers; not Unity.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool mute;
		public bool loop;
		bool playing_;
		float playEnd_, oneShotEnd_;

		/// <summary>Stand-in only: the names of the clips played (Play and PlayOneShot), in order.</summary>
		public List<string> Played { get; } = new List<string>();

		public bool isPlaying
		{
			get { return playing_ && (loop || Time.time < playEnd_) || Time.time < oneShotEnd_; }
		}

		public void Play()
		{
			if (!CanPlay(clip)) return;
			playing_ = true;
			playEnd_ = Time.time + clip.length;
			Started(clip);
		}

		public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			if (clip == null)
			{
				Debug.LogWarning("PlayOneShot was called with a null AudioClip.");
				return;
			}
			if (!CanPlay(clip)) return;
			oneShotEnd_ = Mathf.Max(oneShotEnd_, Time.time + clip.length);
			Started(clip);
		}

		/// <summary>Stops the clip and the one-shots.</summary>
		public void Stop() { playing_ = false; oneShotEnd_ = 0f; }
		public void Pause() { playing_ = false; }

		/// <summary>Sound output is the device's: the stand-in prints each clip started.</summary>
		void Started(AudioClip c)
		{
			Played.Add(c.name);
			Debug.Log("[Sound] " + c.name + (mute ? " (muted)" : ""));
		}

		bool CanPlay(AudioClip c)
		{
			if (c == null) return false;
			if (isActiveAndEnabled) return true;
			Debug.LogWarning("Can not play a disabled audio source");
			return false;
		}
	}
}
