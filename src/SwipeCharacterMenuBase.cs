using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;


/// <summary>
/// キャラページ左右スワイプ基底クラス.
/// </summary>
public abstract class SwipeCharacterMenuBase : MenuBase
{
	/// <summary>
	/// キャラページコントローラー.
	/// </summary>
	private SwipeCharacterController pageController_;

	/// <summary>
	/// 性別ごとに配置を変えるオブジェクト制御クラス.
	/// </summary>
	private GenderSwitchObjectsController genderObjectsController_;

	/// <summary>
	/// ダイアログにスクリプトを追加する.
	/// </summary>
	/// <param name="dialogObject">ダイアログオブジェクト</param>
	/// <param name="charaId">キャラID</param>
	protected abstract void AddScriptToDialog(ref GameObject dialogObject, Define.CharaId charaId);

	/// <summary>
	/// プレハブのロード.
	/// </summary>
	protected override void LoadPrefab()
	{
		base.LoadPrefab();

		AddPrefabLoadRequest(MenuCommonData.ChildObjectType.CHARA_PAGE_CONTROLLER);
		AddPrefabLoadRequest(MenuCommonData.ChildObjectType.GENDER_OBJECTS_CONTROLLER);
	}

	/// <summary>
	/// 初期化処理.
	/// </summary>
	protected override void Initialize()
	{
		// 基底クラスの初期化
		base.Initialize();

		// ページコントローラー制御コンポーネント取得
		pageController_ = GetChildObject(MenuCommonData.ChildObjectType.CHARA_PAGE_CONTROLLER).GetComponent<SwipeCharacterController>();

		// 性別でオブジェクトの配置を切り替えるコントローラー取得
		genderObjectsController_ = GetChildObject(MenuCommonData.ChildObjectType.GENDER_OBJECTS_CONTROLLER).GetComponent<GenderSwitchObjectsController>();
	}

	/// <summary>
	/// キャラページの設定.
	/// </summary>
	/// <param name="charaIdList">キャラIDリスト</param>
	protected virtual void SetupCharacter(List<Define.CharaId> charaIdList)
	{
		// The total is set before any character is added, so the page controller can size its
		// pages.
		pageController_.SetTotalCharacterNum(charaIdList.Count);
		for (int i = 0; i < charaIdList.Count; i++)
		{
			// 個数分キャラクター追加
			pageController_.AddCharacter(charaIdList[i], OnCharaClickFunction);
		}
	}

	/// <summary>
	/// キャラがクリックされたときの処理.
	/// </summary>
	/// <param name="charaId">キャラID</param>
	protected virtual void OnCharaClickFunction(Define.CharaId charaId)
	{
		// 押せない状態だったら処理しない
		if (!MenuCommonData.CanExecuteButtonOnClick(gameObject.scene.name))
		{
			// Clicks are ignored while buttons are locked for this scene, so no SE plays and no
			// dialog opens.
			return;
		}

		// SE再生のメッセージ送信
		MessageSender.SendWithTag<SeController.SeType>(
			Define.GetTagName(Define.TagId.TAG_SE_CONTROLLER),
			"PlaySE",
			SeController.SeType.SE_SELECT_BUTTON);

		// ダイアログをオープン
		StartCoroutine(ControlOpenDialog(charaId));
	}

	/// <summary>
	/// ダイアログを開く.
	/// </summary>
	/// <param name="charaId">キャラID</param>
	private IEnumerator ControlOpenDialog(Define.CharaId charaId)
	{
		// ダイアログ用Canvasをアクティブ状態にしておく
		DialogCommonData.SetCanvasComponentActive(gameObject.scene.name, true);

		// ダイアログのプレハブをロード
		ResourceRequest prefabAsync = Resources.LoadAsync(DialogCommonData.GetDialogPrefabName(DialogCommonData.DialogType.DIALOG_MESSAGE));

		// ロードが終わるまで待機
		while (!prefabAsync.isDone)
		{
			yield return null;
		}

		// ダイアログをインスタンス化
		GameObject dialogObject = DialogCommonData.InstantiateDialog(prefabAsync, gameObject.scene.name);
		dialogObject.SetActive(true);

		// ここでスクリプトの付け替え
		AddScriptToDialog(ref dialogObject, charaId);

		// アニメトリガーフラグをON(ダイアログを開くアニメーションのSE再生させたい時にトリガーフラグをONにする)
		DialogCommonData.SetAnimeTriggerFlag(gameObject.scene.name, true);
	}

	/// <summary>
	/// 性別によるオブジェクトのアクティブ状態を設定する.
	/// </summary>
	/// <param name="objectType">オブジェクトタイプ</param>
	/// <param name="flag">アクティブフラグ</param>
	protected void SetGenderObjectActive(GenderSwitchObjectsController.SwitchObjectType objectType, bool flag)
	{
		genderObjectsController_.SetObjectActive(objectType, flag);
	}

	/// <summary>
	/// 性別によるオブジェクト状態の取得元の現在の性別を設定する.
	/// </summary>
	protected void SetCurrentGender()
	{
		genderObjectsController_.SetCurrentGender(GetCurrentGender());
	}

	/// <summary>
	/// 性別を選んでくださいメッセージの設定.
	/// </summary>
	/// <param name="text">テキスト</param>
	protected void SetGenderSelectMessage(string text)
	{
		genderObjectsController_.SetGenderSelectMessage(text);
	}

	/// <summary>
	/// 衣装獲得メッセージの設定.
	/// </summary>
	/// <param name="text">テキスト</param>
	protected void SetCostumeGetMessage(string text)
	{
		genderObjectsController_.SetCostumeGetMessage(text);
	}

	/// <summary>
	/// 衣装保有数の設定.
	/// </summary>
	/// <param name="havingNum">保有数</param>
	/// <param name="maxNum">最大数</param>
	protected void SetCostumeNum(int havingNum, int maxNum)
	{
		genderObjectsController_.SetHavingCostumeNum(havingNum);
		genderObjectsController_.SetMaxCostumeNum(maxNum);
	}

	/// <summary>
	/// 1ページの最大キャラ数を取得する.
	/// </summary>
	/// <returns>最大キャラ数</returns>
	protected int GetPageMaxCharacterNum()
	{
		return pageController_.GetPageMaxCharacterNum();
	}

	/// <summary>
	/// CharaId同士を比較して、並び順の大小を取得する.
	/// </summary>
	/// <param name="charaId0">比較対象のキャラクターID</param>
	/// <param name="charaId1">比較対象のキャラクターID</param>
	/// <returns>戻り値(0の時は等しい。負の時はcharaId0が前。正の時はcharaId1が前)</returns>
	protected int Compare(Define.CharaId charaId0, Define.CharaId charaId1)
	{
		// For example, a master (-1) against a character with sort index 4 gives -5, so the master
		// comes first.
		return GetSortIndex(charaId0) - GetSortIndex(charaId1);
	}

	/// <summary>
	/// 対象キャラクターの並び順取得.
	/// </summary>
	/// <param name="charaId">ソート順を知りたいキャラクター</param>
	/// <returns>キャラクターIDの並び順</returns>
	protected int GetSortIndex(Define.CharaId charaId)
	{
		// 主人公は先頭に並べるため-1
		return (Define.IsMasterId(charaId))
			? -1
			: SingletonMonoBehaviour<GrowthDatabase>.Instance.GetSortIndex(charaId);
	}

	/// <summary>
	/// フレームの設定.
	/// </summary>
	/// <param name="charaId">キャラID</param>
	protected void SetFrame(Define.CharaId charaId)
	{
		pageController_.SetFrame(charaId);
	}

	/// <summary>
	/// キャラページ表示パラメータ設定.
	/// </summary>
	/// <param name="isHiddenLockedChara">表示会話選択不可キャラクターを隠すかのフラグ</param>
	/// <param name="isShownSelectingFrame">表示会話選択フレームを表示するかのフラグ</param>
	/// <param name="isShownNewIcon">表示Newアイコンを表示するかのフラグ</param>
	/// <param name="isSelectableLockedChara">表示会話選択可能キャラクターのフラグ</param>
	protected void SetCharacterShowParam(bool isHiddenLockedChara, bool isShownSelectingFrame, bool isShownNewIcon, bool isSelectableLockedChara)
	{
		// 表示会話選択不可キャラクターを隠すかを設定する
		pageController_.SetHideLockedCharaFlag(isHiddenLockedChara);

		// 表示会話選択フレームは表示するかを設定する
		pageController_.SetShowSelectingFrameFlag(isShownSelectingFrame);

		// 表示Newアイコンは表示するかを設定する
		pageController_.SetShowNewIconFlag(isShownNewIcon);

		// 表示会話選択可能キャラクターのフラグが設定する
		pageController_.SetLockedCharaSelectableFlag(isSelectableLockedChara);
	}
}
