/*
 * Game-over screen that requests the game-over title prefab and fills its Text from the database.
 * It chooses where the main text starts from the game state: index 0 for satiety, 10 for feel and
 * 20 for sickness. Every main text ID gets the suffix _f when the player is not male.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// ゲームオーバーメニュークラス
public class GameOverMenu : GameEndMenuBase
{
    // 表示メインテキストの初期インデックス
    private readonly Dictionary<GameController.GameState, int> TEXT_START_INDEX_LIST = new Dictionary<GameController.GameState, int>()
    {
        { GameController.GameState.GAME_STATE_GAMEOVER_BY_SATIETY, 0 },
        { GameController.GameState.GAME_STATE_GAMEOVER_BY_FEEL, 10 },
        { GameController.GameState.GAME_STATE_GAMEOVER_BY_SICK, 20 }
    };

    private readonly string GAME_OVER_TEXT_ID = "SYS_MENU_8_title_00";

    // プレハブのリクエストを追加し、読み込みを開始
    protected override void LoadPrefab()
    {
        base.LoadPrefab();
        AddPrefabLoadRequest(MenuCommonData.ChildObjectType.GAME_OVER_TITLE);
    }

    // 初期化
    protected override void Initialize()
    {
        base.Initialize();

        // テキストデータベースからタイトルテキストをセット
        GameObject gameOverTitleObject = GetChildObject(MenuCommonData.ChildObjectType.GAME_OVER_TITLE);
        gameOverTitleObject.GetComponentInChildren<Text>().text = TextDatabaseSystem.Instance.GetText(GAME_OVER_TEXT_ID);
    }

    // 表示メインテキストの初期インデックスを取得（各派生クラスで変える用）
    protected override int GetTextStartIndex()
    {
        // Outside debug builds, a state missing from the table goes straight to the indexer, which
        // throws KeyNotFoundException.
        var gameState = GameController.Instance.GetGameState();

        // Only debug builds replace an unknown state with a random one. Random.Range with ints
        // excludes the max, so the bound is one past GAME_STATE_GAMEOVER_BY_SICK.
        if (Debug.isDebugBuild && !TEXT_START_INDEX_LIST.ContainsKey(gameState))
        {
            // 基本的には有り得ない
            Debug.LogWarning("[" + GetType().ToString() + "] Error: invalid game over state " + gameState);
            // The random fallback assumes the three game-over states are consecutive enum values;
            // otherwise it could pick a state with no table entry.
            gameState = (GameController.GameState)(Random.Range((int)GameController.GameState.GAME_STATE_GAMEOVER_BY_SATIETY, (int)GameController.GameState.GAME_STATE_GAMEOVER_BY_SICK + 1));
        }
        return TEXT_START_INDEX_LIST[gameState];
    }

    // メインテキストのIDを取得
    protected override string GetMainTextId(int index = 0)
    {
        // Example: if the base returns ABC_03, a female player gets ABC_03_f and a male player
        // gets ABC_03 unchanged.
        return base.GetMainTextId(index) + (GameController.Instance.IsMale() ? string.Empty : "_f");
    }
}
