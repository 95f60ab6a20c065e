/*
 * Handles the game reset dialog. Start begins loading the message dialog prefab asynchronously. A
 * left click sends FinalizeGame right away, then a coroutine waits for that load before running
 * the base left-click handling. When the dialog is destroyed with the left button selected,
 * OnDestroy creates a second dialog from the loaded prefab in the same scene and attaches
 * GameResetComfirmDialog to it, so the confirmation follows the reset.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// ゲーム初期化ダイアログ表示クラス.
/// </summary>
public class GameResetDialog : MessageDialogBase
{
	/// <summary>
	/// ダイアログプレハブリソースデータ.
	/// </summary>
	ResourceRequest dialogPrefabResource_;

	/// <summary>
	/// 本文テキストID.
	/// </summary>
	private readonly string bodyTextId_ = "SYS_MENU_0-1-2_dialog_00";

	/// <summary>
	/// Start処理.
	/// </summary>
	protected override void Start() 
	{
		base.Start();

		SetAllButtonsText();
		SetOnClickFunctions();

		// ダイアログプレハブを読み込む開始
		dialogPrefabResource_ = Resources.LoadAsync(DialogCommonData.GetDialogPrefabName(DialogCommonData.DialogType.DIALOG_MESSAGE));
	}

	/// <summary>
	/// 削除.
	/// </summary>
	private void OnDestroy()
	{
		// The instantiation below relies on the load started in Start. The left-click coroutine
		// lets the base handling run only once that load reports isDone.
		if (GetButtonSelectState() == ButtonSelectState.LEFT_SELECTED)
		{
			// 確認ダイアログ生成
			GameObject confirmDialogObject = DialogCommonData.InstantiateDialog(dialogPrefabResource_, gameObject.scene.name);
			confirmDialogObject.SetActive(true);
			// The added component gives the new dialog its confirm text and its single left
			// button.
			confirmDialogObject.AddComponent<GameResetComfirmDialog>();

			// 連続でSE再生をするので、シーン上のアニメーショントリガーのフラグはtrue、シーン上ダイアログ用Canvas有効フラグはtrueにしておく
			DialogCommonData.SetAnimeTriggerFlag(gameObject.scene.name, true);
			DialogCommonData.SetCanvasComponentActive(gameObject.scene.name, true);
		}
	}

	/// <summary>
	/// 左ボタンクリック時の処理.
	/// </summary>
	protected override void OnLeftButtonClick() 
	{
		// ゲーム終了処理を呼んでゲーム状態を初期化
		MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_GAME_CONTROLLER), "FinalizeGame");

		// ゲーム状態を初期化した後、ダイアログプレハブの読み込み待ちをして、確認ダイアログを生成
		StartCoroutine(LoadDialogController());
	}

	/// <summary>
	/// 本文テキストIDを取得する.
	/// </summary>
	protected override string GetBodyTextId() 
	{
		return bodyTextId_;
	}

	/// <summary>
	/// ダイアログコントローラー呼び出し.
	/// </summary>
	/// <returns>待ち</returns>
	private IEnumerator LoadDialogController()
	{
		// ダイアログプレハブを読み込み終わるまで待つ
		while (!dialogPrefabResource_.isDone) 
		{
			// Waits one frame between checks until the prefab request finishes.
			yield return null;
		}

		// 左が選択されたときの処理
		base.OnLeftButtonClick();
	}
}
