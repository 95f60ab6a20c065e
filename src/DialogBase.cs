/*
 * Base behaviour for one dialog instance. Awake caches the body Text child, the tagged
 * sound-effect controller and the dialog canvas of this object's own scene, and the later methods
 * write through those cached references. Body text is set from a text ID through the text
 * database, or set directly, and tags can then be replaced in the shown string. Closing clears the
 * shared open/close animator flag, waits frame by frame until the animator reaches its closed
 * state, disables the canvas and destroys this object. Tap-outside-to-close needs
 * InitializeTouchEventController to be called in Awake before MonitorOutsideTouchEvent is used.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class DialogBase : MonoBehaviour
{
	//================================================//
	// 変数
	//================================================//
	private GameObject		bodyTextObject_;
	private GameObject		seController_;
	private GameObject		dialogCanvas_;
	private Text			bodyTextComponent_;

	// 外部をタッチを検知するスクリプト
	private DetectTouchEvent touchEvent_;

	// Textオブジェクトを取得するためのオブジェクト名
	private readonly string TEXT_OBJECT_NAME = "AreaVertical/AreaLabel/LabelBox";

	//================================================//
	// 関数
	//================================================//
	protected virtual void Start()
	{}

	// Update is called once per frame
	protected virtual void Update()
	{}

	protected virtual void Awake()
	{
		// Virtual so subclasses can add their own lookups; running it in Awake means the
		// references are ready before any Start, including the subclass Start methods that write
		// body text.
		RegisterGameObjects();
	}

	protected virtual void RegisterGameObjects()
	{
		bodyTextObject_		= GetChildObject(TEXT_OBJECT_NAME);
		seController_		= GameObject.FindWithTag("SeController");
		// The canvas is matched by scene name, so a dialog always uses the canvas of the scene it
		// was created in, even when several scenes are loaded.
		dialogCanvas_		= DialogCommonData.GetDialogCanvas(this.gameObject.scene.name);

		// Textオブジェクトが見つかった時だけコンポーネントを取得する
		if (bodyTextObject_ != null)
		{
			bodyTextComponent_	= bodyTextObject_.GetComponent<Text>();
		}
	}

	// 子オブジェクトを「名前」で検索する関数
	protected GameObject GetChildObject(string objectName)
	{
		var transform = this.transform.Find(objectName);

		return transform != null
			? transform.gameObject
			: null;
	}

	// ダイアログに表示する内容を更新
	protected virtual void UpdateCurrentPageContents() { }

	// ダイアログに表示する本文テキストを書き換え
	protected void SetBodyText(string textId)
	{
		// A null or empty ID leaves the current text as it is.
		if (!string.IsNullOrEmpty(textId))
		{
			bodyTextComponent_.text = SingletonMonoBehaviour<TextDatabaseSystem>.Instance.GetText(textId);
		}
	}

	// ダイアログに表示する本文テキストを直接指定して書き換え
	protected void SetBodyTextDirectly(string text)
	{
		bodyTextComponent_.text = text;
	}

	// ダイアログに表示する本文テキストを置き換え
	protected void ReplaceBodyTextTag(string tagText, string replaceText)
	{
		// Works on the text already shown, so the body must be set first; every occurrence of the
		// tag is replaced.
		bodyTextComponent_.text = bodyTextComponent_.text.Replace(tagText, replaceText);
	}

	// ダイアログに表示する本文テキストを置き換え(int版)
	protected void ReplaceBodyTextTag<T>(string tagText, T replaceNum)
	{
		// Any value is turned into text with ToString, so 3 becomes "3".
		ReplaceBodyTextTag(tagText, replaceNum.ToString());
	}

	// ダイアログを閉じる関数
	protected virtual void CloseDialog()
	{
		// Closing runs as a coroutine on this object because it has to wait across frames for the
		// close animation.
		this.StartCoroutine(ControlCloseDialog());
	}

	// ダイアログを閉じる処理をディレイさせるコルーチン関数
	private IEnumerator ControlCloseDialog()
	{
		// Setting the flag to false starts the close animation and also turns off the background
		// collider.
		DialogCommonData.SetAnimeTriggerFlag(this.gameObject.scene.name, false);

		// ダイアログが閉じるまで待つ
		while (DialogCommonData.IsDialogActive(this.gameObject.scene.name))
		{
			yield return null;
		}

		// The canvas is disabled only once the animator reports the closed state.
		dialogCanvas_.GetComponent<Canvas>().enabled = false;

		// このオブジェクトを削除する
		Destroy(this.gameObject);
	}

	// アニメーションが終わったかどうか判定する関数
	private bool IsEndDialogCloseAnime(ref Animator animator, int closeAnimeNameHash, int openStateNameHash)
	{
		// Returns true only when layer 0 is in neither the given closing state nor the given open
		// state.
		AnimatorStateInfo info = animator.GetCurrentAnimatorStateInfo(0);

		// 閉じるアニメ再生中の時
		if (info.fullPathHash == closeAnimeNameHash)
		{
			return false;
		}
		// アニメが開いている時
		else if (info.fullPathHash == openStateNameHash)
		{
			return false;
		}

		return true;
	}

	// ボタンタッチ時のSEを再生する関数
	protected void PlaySelectSE()
	{
		// The sound is requested by method name through SendMessage, passing the button-select
		// type.
		seController_.SendMessage("PlaySE", SeController.SeType.SE_SELECT_BUTTON);
	}

	// 外部タッチを検知し、何かのボタンにタッチしたらダイアログを閉じる
	protected void MonitorOutsideTouchEvent()
	{
		// タッチイベント処理されていなかったらエラー
		if (touchEvent_ == null)
		{
			Debug.LogError("[" + this.GetType().ToString() + "] Error: please call InitializeTouchEventController() at Awake()");
			return;
		}

		// A tap on space with no collider closes the dialog, but only while no open or close
		// animation is playing.
		if (touchEvent_.IsTouchedNoColliderSpace())
		{
			// 開く・閉じるアニメ再生中はここをタップしても閉じない
			if (!DialogCommonData.IsPlayingDialogOpenCloseAnime(this.gameObject.scene.name))
			{
				CloseDialog();
			}
		}
	}

	// オブジェクトの外部タッチを検知するスクリプトをアタッチし初期化する関数
	protected void InitializeTouchEventController()
	{
		// Adds a new DetectTouchEvent component on each call.
		touchEvent_ = this.gameObject.AddComponent<DetectTouchEvent>();
	}

	// クリア状態からダイアログを呼ぶ関数
	protected void CheckClearState()
	{
		// コスチュームゲットダイアログ or ゲームクリアダイアログを開く処理
		if (SingletonMonoBehaviour<GameController>.Instance.CheckGameFlag(GameController.GameFlag.FLAG_GET_COSTUME))
		{
			// 新規に獲得したコスチュームリストを得る
			var costumeList = SingletonMonoBehaviour<GrowthDatabase>.Instance.CollectGetableCostume();

			// リストをメニューコントローラに送る
			MessageSender.SendWithTag<System.Collections.Generic.List<Define.CharaId>>(
				Define.GetTagName(Define.TagId.TAG_MENU_CONTROLLER),
				"OpenCostumeGetMenu",
				costumeList
				);
		}
		else if (SingletonMonoBehaviour<GameController>.Instance.IsGameClear())
		{
			// Reached only when the costume flag is not set, so the costume menu takes precedence
			// over the game-clear message.
			MessageSender.SendWithTag(
				Define.GetTagName(Define.TagId.TAG_PLAYER),
				"GameClearJoy"
				);
		}
	}
}
