/*
 * Static helpers shared by all dialogs. They find a scene's dialog canvas by tag, its screen,
 * parent and background children by path, and the Animator on the screen object, searching again
 * on every call. One bool animator parameter drives opening and closing. SetAnimeTriggerFlag sets
 * it and switches the background BoxCollider2D to match. IsPlayingDialogOpenCloseAnime and
 * IsDialogActive read the layer-0 state hash to tell whether an open/close animation is running or
 * the closed state has been reached. Prefabs are picked by dialog type and created under the
 * parent object, and ExistsDialogObject checks that parent for children.
 */
using UnityEngine;
using System.Collections.Generic;

// ダイアログ共通のデータを管理するクラス
public class DialogCommonData : MonoBehaviour
{
	//==========================================//
	// 変数
	//==========================================//

	// ダイアログ種類の列挙体
	public enum DialogType
	{
		DIALOG_NONE = 0,
		DIALOG_MESSAGE = 1,
		DIALOG_BUTTON = 2,
		DIALOG_CHARA_SELECT = 3,
	}

	// ダイアログ種類に対するプレハブ名を記録するパーツリスト
	private static readonly Dictionary<DialogType, string> DIALOG_PREFAB_NAME_LIST = new Dictionary<DialogType, string> {
		{ DialogType.DIALOG_MESSAGE,		"MessageDialog" },
		{ DialogType.DIALOG_BUTTON,			"ChoiceDialog" },
		{ DialogType.DIALOG_CHARA_SELECT,	"CharaSelectDialogTmp" },
	};

	// 全シーンに存在するダイアログのキャンバスを検索するためのタグ名
	private static readonly string DIALOG_CANVAS_TAG_NAME = "DialogCanvas";

	// 画面演出を制御するオブジェクトの名前
	private static readonly string DIALOG_SCREEN_OBJECT_NAME = "ScreenDialog";

	// 背景オブジェクトの名前
	private static readonly string DIALOG_BG_OBJECT_NAME = "ScreenDialog/AreaObject/BgDialog";

	// 親となるオブジェクトの名前
	private static readonly string DIALOG_PARENT_OBJECT_NAME = "ScreenDialog/AreaObject/AreaDialog";
	
	// アニメを制御するトリガー名
	private static readonly string DIALOG_ANIME_TRIGGER_NAME = "DialogOpenClose";

	// ダイアログがアニメ遷移するアニメ状態名
	private static readonly string DIALOG_OPENING_ANIME_NAME = "Base Layer.DialogOpenAnim";
	/// <summary>
	/// The closing animation state; while the animator is in it, IsPlayingDialogOpenCloseAnime
	/// returns true.
	/// </summary>
	private static readonly string DIALOG_CLOSING_ANIME_NAME = "Base Layer.DialogCloseAnim";
	/// <summary>
	/// The resting closed state; IsDialogActive returns false only while the animator is in this
	/// state.
	/// </summary>
	private static readonly string DIALOG_CLOSED_ANIME_NAME	 = "Base Layer.DialogClose";

	//==========================================//
	// 関数
	//==========================================//

	// 引数で渡された値に対応するプレハブの名前を返す
	public static string GetDialogPrefabName(DialogType dialogType)
	{
		// DIALOG_NONE has no entry, so passing it makes the dictionary indexer throw
		// KeyNotFoundException.
		return DIALOG_PREFAB_NAME_LIST[dialogType];
	}

	// ダイアログ演出オブジェクトの名前を返す
	public static string GetDialogScreenObjectName()
	{
		return DIALOG_SCREEN_OBJECT_NAME;
	}

	// 親オブジェクトの名前を返す
	public static string GetDialogParentObjectName()
	{
		return DIALOG_PARENT_OBJECT_NAME;
	}

	// アニメを制御するトリガー名を返す
	public static string GetDialogAnimeTriggerName()
	{
		return DIALOG_ANIME_TRIGGER_NAME;
	}

	// ダイアログのCanvasオブジェクトを返す
	public static GameObject GetDialogCanvas(string sceneName)
	{
		// 全ダイアログを検索
		var canvasObjects = GameObject.FindGameObjectsWithTag(DIALOG_CANVAS_TAG_NAME);

		// Returns the first tagged canvas whose scene name matches, or null when none does.
		foreach (var canvasObject in canvasObjects)
		{
			// 現在のシーンと一致していたらそのオブジェクトを返す
			if (canvasObject.scene.name == sceneName)
			{
				return canvasObject;
			}
		}

		return null;
	}
	// ダイアログの画面演出オブジェクトを返す
	public static GameObject GetDialogScreenObject(string sceneName)
	{
		var dialogCanvas = GetDialogCanvas(sceneName);
		// Unity's bool conversion treats both null and destroyed objects as false here.
		if (!dialogCanvas)
		{
			Debug.LogError("[DialogCommonData] Error: cannot find DialogCanvas");
			return null;
		}

		// DialogCanvasオブジェクトの子オブジェクト検索
		var transform = dialogCanvas.transform.Find(DIALOG_SCREEN_OBJECT_NAME);

		return transform != null
			? transform.gameObject
			: null;
	}
	// ダイアログ親オブジェクトを返す
	public static GameObject GetDialogParentObject(string sceneName)
	{
		var dialogCanvas = GetDialogCanvas(sceneName);
		if (!dialogCanvas)
		{
			Debug.LogError("[DialogCommonData] Error: cannot find DialogCanvas");
			return null;
		}

		// DialogCanvasオブジェクトの子オブジェクト検索
		var transform = dialogCanvas.transform.Find(DIALOG_PARENT_OBJECT_NAME);

		return transform != null
			? transform.gameObject
			: null;
	}

	// ダイアログが開閉アニメを再生中かどうか判定する関数
	public static bool IsPlayingDialogOpenCloseAnime(string sceneName)
	{
		// These are compared with fullPathHash, so the names carry the "Base Layer." prefix.
		int openAnimeHash	= Animator.StringToHash(DIALOG_OPENING_ANIME_NAME);
		int closeAnimeHash	= Animator.StringToHash(DIALOG_CLOSING_ANIME_NAME);

		// ステートの取得
		var animeState = GetAnimator(sceneName).GetCurrentAnimatorStateInfo(0);

		// 開閉アニメ中ならTrue
		if (animeState.fullPathHash == openAnimeHash)
		{
			return true;
		}
		else if (animeState.fullPathHash == closeAnimeHash)
		{
			return true;
		}

		return false;

	}

	// ダイアログが閉じているかチェックを行うことで起動状態を判定する
	public static bool IsDialogActive(string sceneName)
	{
		// Any state other than the closed resting state counts as active, including opening and
		// closing.
		int closeAnimeHash = Animator.StringToHash(DIALOG_CLOSED_ANIME_NAME);

		// ステートの取得
		var animeState = GetAnimator(sceneName).GetCurrentAnimatorStateInfo(0);

		// 閉じるアニメじゃなかったらアクティブ
		if (animeState.fullPathHash == closeAnimeHash)
		{
			return false;
		}

		return true;
	}

	// 生成済みのダイアログが存在しているか
	public static bool ExistsDialogObject(string sceneName)
	{
		var parent = GetDialogParentObject(sceneName);

		// Any child under the parent counts as an existing dialog.
		return parent.transform.childCount != 0 ? true : false;
	}

	// キャンバスコンポーネントのアクティブ化・非アクティブ化
	public static void SetCanvasComponentActive(string sceneName, bool flag)
	{
		GetDialogCanvas(sceneName).GetComponent<Canvas>().enabled = flag;
	}

	// アニメォトロ用のトリガーをセットする関数
	public static void SetAnimeTriggerFlag(string sceneName, bool flag)
	{
		// A bool parameter rather than a real trigger; true keeps the dialog open and false starts
		// the close.
		GetAnimator(sceneName).SetBool(GetDialogAnimeTriggerName(), flag);
		// The background collider follows the flag, so it takes touches only while the dialog is
		// meant to be open.
		SetColliderActive(sceneName, flag);
	}

	// アニメーターを返す関数
	public static Animator GetAnimator(string sceneName)
	{
		return GetDialogScreenObject(sceneName).GetComponent<Animator>();
	}

	// インスタンス化を編集した共通関数
	public static GameObject InstantiateDialog(ResourceRequest prefabRequest, string sceneName)
	{
		// The new instance is parented under the scene's AreaDialog object, which is where
		// ExistsDialogObject looks for children.
		return Instantiate(prefabRequest.asset as GameObject, GetDialogParentObject(sceneName).transform);
	}

	// 背景ダイアログと当たり判定のアクティブを変更する関数
	private static void SetColliderActive(string sceneName, bool flag)
	{
		// 当たり判定が設定されているオブジェクトを取得する
		var colliderObject = GetDialogCanvas(sceneName).transform.Find(DIALOG_BG_OBJECT_NAME).gameObject;

		// 当たり判定の有効・無効を切り替える
		colliderObject.GetComponent<BoxCollider2D>().enabled = flag;
	}
}
