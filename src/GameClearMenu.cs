/*
 * Adds the game-clear title to the base prefab requests. After base initialization it puts the
 * database text for SYS_MENU_9_title_00 into the first Text under that title. The request in
 * LoadPrefab must exist before Initialize looks the child up.
 */
using UnityEngine;
using UnityEngine.UI;

// ゲームクリアメニュークラス
public class GameClearMenu : GameEndMenuBase
{
    private readonly string GAME_CLEAR_TEXT_ID = "SYS_MENU_9_title_00";

    // プレハブのリクエストを追加し、読み込みを開始
    protected override void LoadPrefab()
    {
        base.LoadPrefab();
        AddPrefabLoadRequest(MenuCommonData.ChildObjectType.GAME_CLEAR_TITLE);
    }

    // 初期化
    protected override void Initialize()
    {
        base.Initialize();

        // テキストデータベースからタイトルテキストをセット
        GameObject gameClearTitleObject = GetChildObject(MenuCommonData.ChildObjectType.GAME_CLEAR_TITLE);
        gameClearTitleObject.GetComponentInChildren<Text>().text = TextDatabaseSystem.Instance.GetText(GAME_CLEAR_TEXT_ID);
    }
}
