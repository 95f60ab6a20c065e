/*
 * Loads a background music clip from Resources asynchronously, plays it on the AudioSource
 * attached to this object, and fades its volume using a TimeMeasurer that Awake adds.
 * StartFadeInBgm and StartFadeOutBgm set fadeState_ and start the timer. While the timer runs,
 * Update advances it each frame and recomputes the volume. When the timer ends, Update stops
 * playback after a fade-out and returns to the no-fade state. Start applies the mute state read
 * from SaveData, using the AudioSource that Awake fetched.
 */
using System.Collections;
using UnityEngine;

public class BgmController : SingletonMonoBehaviour<BgmController>
{
	private enum FadeState
	{
		STATE_FADE_NONE,
		STATE_FADE_IN,
		STATE_FADE_OUT,
	};

	public float maxVolume_ = 1.0f;
	public float fadeTime_;

	private TimeMeasurer timer_;
	private AudioSource audioSource_;
	private FadeState fadeState_;

	private readonly string BGM_FILENAME = "FixlTitleBgm";
	private readonly string BGM_MUTE_STATE_SAVE_KEY = "IsMuteBGM";

	private void Start()
	{
		// A stored 1 mutes the music; any other value, including the default 0 for a missing key,
		// leaves it audible.
		bool isMute = SaveData.GetInt(BGM_MUTE_STATE_SAVE_KEY, 0) == 1;			//0 is "false"	1 is "true"
		SetMuteBgm(isMute);
	}

	private void Update()
	{
		if(timer_.IsMeasuring())
		{
			timer_.UpdateTime();
			UpdateVolume();
			// IsEnd is checked after UpdateVolume, so the last frame's volume is set before the
			// state resets.
			if(timer_.IsEnd())
			{
				if(fadeState_ == FadeState.STATE_FADE_OUT)
				{
					// Only a fade-out stops playback; a finished fade-in keeps playing at the
					// volume last computed.
					StopBgm();
				}
				timer_.ResetTimer();
				fadeState_ = FadeState.STATE_FADE_NONE;
			}
		}
	}

	private void Awake()
	{
		// A second instance destroys its object and returns before adding a TimeMeasurer, so only
		// the Instance object owns the components.
		if(this != Instance)
		{
			Destroy(this.gameObject);
			return;
		}

		//使用するコンポーネントの初期化
		timer_ = gameObject.AddComponent<TimeMeasurer>();
		audioSource_ = GetComponent<AudioSource>();
	}

	private void StartBgm()
	{
		//再生中なら停止して再度生成
		if(audioSource_.isPlaying)
		{
			StopBgm();
		}

		StartCoroutine(ControlStartBgm(BGM_FILENAME));
	}

	private void RequestStartBgm(string fileName)
	{
		//再生中なら停止して再度生成
		if(audioSource_.isPlaying)
		{
			StopBgm();
		}

		StartCoroutine(ControlStartBgm(fileName));
	}

	private IEnumerator ControlStartBgm(string filePath)
	{
		ResourceRequest request = Resources.LoadAsync(filePath);
		yield return request;
		audioSource_.clip = request.asset as AudioClip;

		if (audioSource_.clip == null)
		{
			Debug.LogWarning("[BgmController] Error: cannot find BGM file '" + filePath + "'");
		}
		else
		{
			Debug.Log("start BGM '" + filePath + "'");
			audioSource_.Play();
		}
		// With no fade running, the volume jumps to maxVolume_; during a fade, UpdateVolume sets
		// it instead.
		if(fadeState_ == FadeState.STATE_FADE_NONE)	audioSource_.volume = maxVolume_;
	}

	private void StopBgm()
	{
		audioSource_.Stop();
		// The clip asset is unloaded after stopping, so a later start reloads it from Resources.
		Resources.UnloadAsset(audioSource_.clip);
	}

	private void StartFadeInBgm()
	{
		fadeState_ = FadeState.STATE_FADE_IN;
		// The timer starts before StartBgm, so the fade-in clock also covers the asynchronous load
		// time.
		timer_.StartMesuaring(fadeTime_);

		StartBgm();
	}

	private void StartFadeOutBgm()
	{
		fadeState_ = FadeState.STATE_FADE_OUT;
		timer_.StartMesuaring(fadeTime_);
	}

	private void SetMuteBgm(bool flag)
	{
		audioSource_.mute = flag;
		Debug.Log("change BGM mute state " + (audioSource_.mute ? "true" : "false"));
	}

	private void UpdateVolume()
	{
		if (fadeState_ == FadeState.STATE_FADE_NONE)
		{
			audioSource_.volume = maxVolume_;
		}
		else if (fadeTime_ > 0.0f)
		{
			bool isFadeIn = fadeState_ == FadeState.STATE_FADE_IN;
			// This gives the fraction of the fade done. With fadeTime_ 2 and a timer count of 0.5,
			// a fade-in gives 0.25 and a fade-out gives 0.75, and that fraction is scaled by
			// maxVolume_. When fadeTime_ is 0 or less, this branch is skipped and the volume stays
			// unchanged.
			float a = (isFadeIn ? timer_.GetTimerCount() : fadeTime_ - timer_.GetTimerCount()) / fadeTime_;
			a = Mathf.Clamp01(a);
			audioSource_.volume = a * maxVolume_;
		}
	}
}
