/*
 * Runs a scene change as a single coroutine. It sends fade messages to tagged canvases and to the
 * loading fader, then loads the next scene additively with activation held back. Once the fader
 * allows it, the coroutine activates the new scene, makes it active and unloads the previous one.
 * It then sends the fade-back messages. isTransiting_ blocks overlapping requests, and
 * currentSceneId_ and prevSceneId_ record the last two scenes for GetPrevSceneId.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneController : SingletonMonoBehaviour<SceneController>
{
	/// <summary>
	/// Number of frames waited after starting the old scene's unload before fading back.
	/// </summary>
	private const int RELEASE_WAIT_DELAY = 5; 
	private Define.SceneId currentSceneId_ = Define.SceneId.SCENE_NONE;
	private Define.SceneId prevSceneId_ = Define.SceneId.SCENE_NONE;
	private bool isTransiting_ = false;

	private void Awake()
	{
		if (this != Instance)
		{
			Destroy(this.gameObject);
			return;
		}

		// The current id comes from the scene active at startup, so the first transition knows
		// which canvases to fade and which scene to unload.
		currentSceneId_ = Define.GetSceneId(SceneManager.GetActiveScene().name);
	}

	public Define.SceneId GetPrevSceneId()
	{
		return prevSceneId_;
	}

	private void ChangeScene(Define.SceneId nextSceneType)
	{
		// A request that arrives while a transition runs is dropped, so no scene loads twice.
		if (isTransiting_)
		{
			return;
		}
		// ClearMenuType is sent even when ControlTransition then rejects a request for the same
		// scene.
		MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_MENU_CONTROLLER), "ClearMenuType");
		StartCoroutine(ControlTransition(nextSceneType));
	}

	private IEnumerator ControlTransition(Define.SceneId nextSceneId)
	{
		// This check comes before isTransiting_ is set, so a rejected request leaves the flag
		// false.
		if (nextSceneId == currentSceneId_)
		{
			Debug.LogWarning("[" + GetType() + "] Warning: cannot transfer the same scene " + nextSceneId);
			yield break;
		}
		isTransiting_ = true;

		//フェード処理
		MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_FADE_CONTROLLER), "StartFadeIn", LoadingFader.LoadMessageType.LOADING);
		MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_MENU_CANVAS), "StartFadeOut");
		MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_MAIN_CANVAS), "StartFadeOut", (uint)MainScreenFader.AreaType.ALL);
		switch (currentSceneId_)
		{
			case Define.SceneId.SCENE_TITLE:
				MessageSender.SendWithTagMulti(Define.GetTagName(Define.TagId.TAG_TITLE_BG_CANVAS), "StartFadeOut");
				break;
			case Define.SceneId.SCENE_MAIN:
				MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_PLAYER_CANVAS), "StartFadeOut");
				MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_PLAYER_BG_CANVAS), "StartFadeOut");
				break;
		}

		//シーンを非同期ロード
		AsyncOperation nextSceneAsync = SceneManager.LoadSceneAsync(Define.GetSceneName(nextSceneId), LoadSceneMode.Additive);
		// While activation is held back, load progress stops at 0.9, which the wait loop below
		// relies on.
		nextSceneAsync.allowSceneActivation = false;

		GameObject fader = GameObject.FindWithTag(Define.GetTagName(Define.TagId.TAG_FADE_CONTROLLER));
		LoadingFader fadeController = fader.GetComponent<LoadingFader>();
		// The new scene is not activated until LoadingFader reports EnablesFadeOut.
		while (!fadeController.EnablesFadeOut())
			yield return null;

		//非アクティブを解放
		Resources.UnloadUnusedAssets();

		//シーンの読み込み終了を待つ
		while (nextSceneAsync.progress < 0.9f)
			yield return null;

		//シーン読み込み完了
		nextSceneAsync.allowSceneActivation = true;
		// Activation must complete here before GetSceneByName can find the scene to make it
		// active.
		yield return nextSceneAsync;

		// アクティブなシーンにセットする
		SceneManager.SetActiveScene(SceneManager.GetSceneByName(Define.GetSceneName(nextSceneId)));

		Debug.Log("change scene " + currentSceneId_ + " -> " + nextSceneId);

		prevSceneId_ = currentSceneId_;
		currentSceneId_ = nextSceneId;

		//必要に応じてアセット破棄
		if (prevSceneId_ != Define.SceneId.SCENE_NONE)
		{
			// The unload is not awaited; the frame wait below gives it time before the fade back.
			SceneManager.UnloadSceneAsync(Define.GetSceneName(prevSceneId_));
			Debug.Log("unload scene " + prevSceneId_);
		}

		//リリースを待つ
		for (int i = 0; i < RELEASE_WAIT_DELAY; i++)
			yield return null;

		//フェードイン
		MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_FADE_CONTROLLER), "StartFadeOut");
		// The ALL argument matches the one sent with StartFadeOut above.
		MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_MAIN_CANVAS), "StartFadeIn", (uint)MainScreenFader.AreaType.ALL);
		switch (currentSceneId_)
		{
			case Define.SceneId.SCENE_TITLE:
				MessageSender.SendWithTagMulti(Define.GetTagName(Define.TagId.TAG_TITLE_BG_CANVAS), "StartFadeIn");
				break;
			case Define.SceneId.SCENE_MAIN:
				// The costume is set from the equipped character id before the player canvases
				// fade in.
				MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_PLAYER), "ChangeCostume", PlayerStatusManager.Instance.GetEquipedCharaID());
				MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_PLAYER_CANVAS), "StartFadeIn");
				MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_PLAYER_BG_CANVAS), "StartFadeIn");
				break;
		}
		// Clearing the flag only after the fade-back messages lets the next ChangeScene proceed.
		isTransiting_ = false;
	}
}
