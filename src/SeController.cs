/*
 * Plays sound effects as one-shots on a single AudioSource, picking clips from seClipList_ by the
 * integer value of SeType. Start applies the mute state saved in SaveData. Playing a new effect
 * first stops whatever the source is playing.
 */
using UnityEngine;

public class SeController : SingletonMonoBehaviour<SeController>
{
	public enum SeType
	{
		SE_SELECT_BUTTON,
		SE_WARNING,
		SE_TOUCH_CHARACTER,
		SE_BABY_VOICE_JOY,
		SE_BABY_VOICE_REFUSE,
	};
	/// <summary>
	/// Indexed by (int)SeType, so the array order must follow the enum, with one clip per member.
	/// </summary>
	[SerializeField, EnumLabel(typeof(SeType))] public AudioClip[] seClipList_;
	
	private AudioSource audioSource_;

	private readonly string SE_MUTE_STATE_SAVE_KEY = "IsMuteSE";

	private void Start()
	{
		bool isMute = SaveData.GetInt(SE_MUTE_STATE_SAVE_KEY, 0) == 1;         //0 is "false"	1 is "true"
		SetMuteSE(isMute);
	}

	private void Awake()
	{
		if (this != Instance)
		{
			Destroy(this.gameObject);
			return;
		}

		audioSource_ = GetComponent<AudioSource>();
	}

	public void PlaySE(SeType seType)
	{
		// Stopping first means a new effect cuts off the previous one instead of overlapping it.
		if (IsPlaying())
		{
			StopSE();
		}

		audioSource_.PlayOneShot(GetAudioClip(seType));
	}

	public void StopSE()
	{
		audioSource_.Stop();
	}

	private void SetMuteSE(bool flag)
	{
		audioSource_.mute = flag;
		Debug.Log("change SE mute state " + (audioSource_.mute ? "true" : "false"));
	}

	public bool IsPlaying()
	{
		return audioSource_.isPlaying;
	}

	private AudioClip GetAudioClip(SeType seType)
	{
		return seClipList_[(int)seType];
	}

	private void PlayMasterVoiceSe(SeType seType)
	{
		// These effects play only while the main scene is active; otherwise the call does nothing.
		if(Define.IsActiveScene(Define.SceneId.SCENE_MAIN))
		{
			PlaySE(seType);
		}
	}
}
