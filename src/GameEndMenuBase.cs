/*
 * Game-end menu that loads a message background, a bottom button and a text page controller. Its
 * single button is labelled as a return to the title; pressing it finalizes the game and changes
 * to the title scene.
 */
using UnityEngine;


/// <summary>
/// ゲーム終了メニュー制御クラス.
/// </summary>
public class GameEndMenuBase : SwipeTextMenuBase
{
	/// <summary>
	/// プレハブロード.
	/// </summary>
	protected override void LoadPrefab()
	{
		// This replaces MenuBase.LoadPrefab instead of extending it, so no PAGE_TITLE is loaded
		// and MenuBase.Initialize skips the title text.
		AddPrefabLoadRequest(MenuCommonData.ChildObjectType.MESSAGE_BG);
		AddPrefabLoadRequest(MenuCommonData.ChildObjectType.BOTTOM_BUTTON);
		AddPrefabLoadRequest(MenuCommonData.ChildObjectType.TEXT_PAGE_CONTROLLER);
	}

	/// <summary>
	/// ボタン押した際に呼ばれる処理.
	/// </summary>
	protected override void OnButtonClick()
	{
		// The base plays the select sound before the game is finalized.
		base.OnButtonClick();

		// ゲーム終了
		MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_GAME_CONTROLLER), "FinalizeGame");

		// タイトルへ遷移
		GoToNextScene(Define.SceneId.SCENE_TITLE);
	}

	/// <summary>
	/// ボタンテキストIDを取得する.
	/// </summary>
	/// <returns>ボタンテキストID</returns>
	protected override string GetButtonTextId()
	{
		// タイトルボタン表示
		return GetGoToTitleTextId();
	}
}
