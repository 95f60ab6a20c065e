/*
 * Holds the game-wide state: the player's gender, the game state and a bit set of special flags.
 * Start loads them from SaveData, and WriteSaveData writes them back when the application quits.
 * Awake removes any copy that is not the singleton instance. Other objects read the state through
 * the public queries and report results through OnGameClear and OnGameEnd, which message the
 * player before storing the new state. FinalizeGame resets everything for a new round,
 * InitializeGame starts one, and the Android back key in the title scene opens a quit dialog.
 */
using UnityEngine;
using System;
using System.Collections;
using System.IO;
using System.Text;

public class GameController : SingletonMonoBehaviour<GameController>
{
    // ゲームの特殊フラグ
    [System.Flags]
    public enum GameFlag
    {
        /// <summary>
        /// Bit value 2. The whole set is saved as an int, so changing this value would misread
        /// existing saves.
        /// </summary>
        FLAG_GET_COSTUME    = 0x0002,       // 魔女のコスチューム
    }

    // ゲームの状態
    public enum GameState
    {
        /// <summary>
        /// Saved by ordinal under the GameState key, so reordering or inserting members changes
        /// what stored numbers mean. 0 is NORMAL, which is also what a fresh save loads.
        /// </summary>
        GAME_STATE_NORMAL,                  // 通常
        GAME_STATE_CLEAR,                   // クリア！
        GAME_STATE_GAMEOVER_BY_SATIETY,     // ゲームオーバー(満腹度が足りない・・・)
        GAME_STATE_GAMEOVER_BY_FEEL,        // ゲームオーバー(愛情が足りない・・・)
        GAME_STATE_GAMEOVER_BY_SICK,        // ゲームオーバー(もっと病気を気にして・・・)
    }

    /// <summary>プレイヤー</summary>
    private GameObject playerHandle_      = null;

    /// <summary>料理ができるか</summary>
    private bool canCook_;
    /// <summary>
    /// canCook_ and canSing_ start false, are cleared by FinalizeGame and are never written to
    /// SaveData.
    /// </summary>
    private bool canSing_;
    /// <summary>
    /// Keeps Update from starting a second open while the dialog prefab loads over several frames.
    /// </summary>
    private bool isDialogLoading_;                  // ゲーム終了ダイアログの読み込み中か

    private PlayerStatusManager.Gender playerGender_;   // プレイヤー映像の性別
    private GameState gameState_;                       // ゲームの状態
    private GameFlag gameFlag_;                         // ゲーム中のフラグ

    /// <summary>
    /// ランタイム初期化時に呼ばれる
    /// </summary>
    [RuntimeInitializeOnLoadMethod]
    static void OnRuntimeMethodLoad()
    {
    }

    /// <summary>
    /// Start this instance.
    /// </summary>
    void Start()
    {
        // タイトル画面のみ
        if (Define.IsActiveScene (Define.SceneId.SCENE_TITLE)) {
            // ゲーム可能どうかをチェックする
            MessageSender.SendWithTag("PlayableStateChecker", "StartPlayableStateCheck");
        }
        
        // プレイヤーの情報をロードする
        playerGender_ = (PlayerStatusManager.Gender)SaveData.GetInt ("PlayerGender", 0);

        // ゲームの状態・特殊フラグをロードする
        gameState_    = (GameState)SaveData.GetInt ("GameState", 0);
        // A missing key reads as 0, which gives the NORMAL state and no flags.
        gameFlag_     = (GameFlag)SaveData.GetInt ("GameFlag", 0);

        // BGMをスタートする
        MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_BGM_CONTROLLER), "StartBgm");

        // DEBUGビルドだったらメインのときフェードインする
        if (Debug.isDebugBuild && Define.IsActiveScene(Define.SceneId.SCENE_MAIN)) {
            StartCoroutine (DebugFadeIn ());
        }
    }

    /// <summary>
    /// Update this instance.
    /// </summary>
    void Update()
    {
        // 下はタイトル画面のみ
        if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown (KeyCode.Escape) && Define.IsActiveScene (Define.SceneId.SCENE_TITLE)) {
            // ノーマルのメニューの時のみ
            if (SingletonMonoBehaviour<MenuController>.Instance.GetCurrentMenuType () == MenuCommonData.MenuType.MENU_NONE && !isDialogLoading_ && !DialogCommonData.ExistsDialogObject (Define.GetSceneName (Define.SceneId.SCENE_TITLE))) {
                // The dialog opens only when no menu is open, no dialog exists in the title scene
                // and no earlier open is still loading.
                StartCoroutine (OpenGameQuitDialog ());
            }
        }
    }

    void Awake()
    {
        Input.multiTouchEnabled = false;
        // These settings are applied before the duplicate check, so a duplicate applies them too
        // before it goes away.
        Application.targetFrameRate = Define.GetFrameRate ();
        
        if (this != GameController.Instance) {
            // The whole GameObject of the extra copy is destroyed, including any other components
            // on it, and the first instance keeps its state.
            Destroy (this.gameObject);
            return;
        }
    }

    void OnApplicationQuit()
    {
        // 終了時の処理
        WriteSaveData();
    }

    /// <summary>
    /// セーブデータを書き込む
    /// </summary>
    private void WriteSaveData()
    {
        // These must be the same keys that Start reads, or the value is lost on the next launch.
        SaveData.SetInt("GameState", (int)gameState_);
        SaveData.SetInt("GameFlag", (int)gameFlag_);
        SaveData.SetInt("PlayerGender", (int)playerGender_);

        SaveData.Save();
    }

    /// <summary>
    /// プレイヤーのオブジェクトを登録する
    /// </summary>
    /// <param name="obj">Object.</param>
    public void registerPlayer(GameObject obj)
    {
        playerHandle_ = obj;
    }

    /// <summary>
    /// キャラクタの性別を設定する
    /// </summary>
    /// <param name="gender">Gender.</param>
    private void SetPlayerGender(PlayerStatusManager.Gender gender)
    {
        playerGender_ = gender;
    }

    /// <summary>
    /// キャラクタの性別を取得する
    /// </summary>
    /// <returns>The player gender.</returns>
    public PlayerStatusManager.Gender GetPlayerGender()
    {
        return playerGender_;
    }

    /// <summary>
    /// キャラクタが男の子か
    /// </summary>
    /// <returns><c>true</c>, if male was ised, <c>false</c> otherwise.</returns>
    public bool IsMale()
    {
        return playerGender_ == PlayerStatusManager.Gender.GENDER_MALE;
    }

    /// <summary>
    /// ゲームフラグをたてる
    /// </summary>
    /// <param name="flag">Flag.</param>
    private void RaiseGameFlag(GameFlag flag)
    {
        // OR sets the bit, so raising a flag that is already set changes nothing.
        gameFlag_ |= flag;
    }

    /// <summary>
    /// ゲームフラグを落とす
    /// </summary>
    /// <param name="flag">Flag.</param>
    private void DropGameFlag(GameFlag flag)
    {
        // Clears only the given bits. For example, 0x0002 & ~0x0002 leaves 0.
        gameFlag_ = (GameFlag)((int)gameFlag_ & ~((int)flag));
    }

    /// <summary>
    /// ゲームフラグを調べる
    /// </summary>
    /// <returns><c>true</c>, if game flag was checked, <c>false</c> otherwise.</returns>
    /// <param name="flag">Flag.</param>
    public bool CheckGameFlag(GameFlag flag)
    {
        // True if any bit of flag is set. With gameFlag_ = 0x0002, FLAG_GET_COSTUME gives 2 & 2 =
        // 2, so the result is true.
        return !((gameFlag_ & flag) == 0);
    }

    /// <summary>
    /// 料理できるかのフラグをたてる
    /// </summary>
    /// <param name="flag">If set to <c>true</c> flag.</param>
    private void SetCookable(bool flag)
    {
        canCook_ = flag;
    }

    /// <summary>
    /// 歌えるかのフラグをたてる
    /// </summary>
    /// <param name="flag">If set to <c>true</c> flag.</param>
    private void SetSingable(bool flag)
    {
        canSing_ = flag;
    }

    /// <summary>
    /// 料理できるか
    /// </summary>
    /// <returns><c>true</c>, if cook was cana, <c>false</c> otherwise.</returns>
    public bool CanCook()
    {
        return canCook_;
    }

    /// <summary>
    /// 歌えるか
    /// </summary>
    /// <returns><c>true</c>, if sing was cana, <c>false</c> otherwise.</returns>
    public bool CanSing()
    {
        return canSing_;
    }

    /// <summary>
    /// ゲームの状態を設定する
    /// </summary>
    /// <param name="state">State.</param>
    private void SetGameState(GameState state)
    {
        gameState_ = state;
    }

    /// <summary>
    /// ゲームの状態をリセットする
    /// </summary>
    private void ResetGameState()
    {
        gameState_ = GameState.GAME_STATE_NORMAL;
    }

    /// <summary>
    /// ゲームの状態を取得する
    /// </summary>
    /// <returns>The game state.</returns>
    public GameState GetGameState()
    {
        return gameState_;
    }

    /// <summary>
    /// ゲームクリアか
    /// </summary>
    /// <returns><c>true</c>, if game clear was ised, <c>false</c> otherwise.</returns>
    public bool IsGameClear()
    {
        return gameState_ == GameState.GAME_STATE_CLEAR;
    }

    /// <summary>
    /// ゲームオーバーか
    /// </summary>
    /// <returns><c>true</c>, if game over was ised, <c>false</c> otherwise.</returns>
    public bool IsGameOver()
    {
        // NORMAL and CLEAR both count as not over.
        return gameState_ == GameState.GAME_STATE_GAMEOVER_BY_SATIETY
            || gameState_ == GameState.GAME_STATE_GAMEOVER_BY_FEEL
                || gameState_ == GameState.GAME_STATE_GAMEOVER_BY_SICK;
    }

    /// <summary>
    /// ゲームクリア時
    /// </summary>
    public void OnGameClear()
    {
        // 終了したメッセージを投げる
        MessageSender.SendWithTag (Define.GetTagName (Define.TagId.TAG_PLAYER), "GameCreared");
        
        // ステートをセットする
        SetGameState (GameState.GAME_STATE_CLEAR);
    }

    /// <summary>
    /// ゲーム終了時
    /// </summary>
    /// <param name="state">State.</param>
    public void OnGameEnd(GameState state)
    {
        // 終了したメッセージを投げる
        MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_PLAYER), "GameOvered");
        
        // ステートをセットする
        SetGameState(state);

        // ゲームオーバー時はボタンの状態を切り替えるメッセージを投げる
        if (Define.IsActiveScene (Define.SceneId.SCENE_MAIN) && SingletonMonoBehaviour<MenuController>.Instance.GetCurrentMenuType () == MenuCommonData.MenuType.MENU_NONE) {
            // Skipped outside the main scene and while any menu is open.
            MessageSender.SendWithTag (Define.GetTagName (Define.TagId.TAG_MAIN_CANVAS), "SetButtonsGameOverState");
        }
    }

    /// <summary>
    /// プレイヤーステータスとゲームの状態を終了永続化する
    /// </summary>
    private void FinalizeGame()
    {
        // DEBUGのとき
        if (Debug.isDebugBuild) {
            // Debug builds append the per-phase log and zero its SaveData keys before the round is
            // reset.
            SavePlayLog();
        }

        // ゲームステートを初期化する
        ResetGameState ();
        // The reset state is written to SaveData immediately. The cleared flags reach SaveData
        // only when WriteSaveData runs at quit.
        SaveData.SetInt("GameState", (int)gameState_);
        
        // 特殊フラグを初期化する
        gameFlag_ = (GameFlag)0;

        // カフェの更新フラグを初期化する
        SetCookable(false);
        SetSingable(false);
        
        // プレイヤーのステートも初期化する
        if (playerHandle_ != null) {
            // The player is active only while ResetGame is sent and is left inactive afterwards.
            // If no player was registered, this reset is skipped.
            playerHandle_.SetActive (true);
            MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_PLAYER), "ResetGame");
            playerHandle_.SetActive(false);
        }

        // プレイヤー性別も初期化する
        SetPlayerGender(PlayerStatusManager.Gender.GENDER_MALE);
        SaveData.SetInt("PlayerGender", (int)playerGender_);

        // 手紙オブジェクト初期化する
        GameObject letterObj = GameObject.FindWithTag("Letter");
        if (letterObj != null) {
            // FindWithTag returns at most one active object, so each call removes at most one
            // letter.
            Destroy (letterObj);
        }

        // イベントスケジュールをゲーム終了時に設定する
        EventScheduler eventScheduler = GetComponent<EventScheduler>();
        if (eventScheduler != null) {
            // Component.SendMessage calls ResetGame on every script attached to this GameObject,
            // not only EventScheduler.
            eventScheduler.SendMessage("ResetGame");
        }

        // 日時データを初期化する
        MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_DATE_TIME_OBSERBER), "ResetGame");
    }

    /// <summary>
    /// プレイヤーステータスとゲームの状態を初期化する
    /// </summary>
    private void InitializeGame()
    {
        // プレイヤーのステートを初期化する
        playerHandle_.SetActive(true);
        // Requires a registered player, because there is no null check. The player is activated
        // before its status is initialized.
        MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_PLAYER), "InitializeStatus");
        
        // フェーズを初期化する
        MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_GAME_CONTROLLER), "InitializePhase");
        
        // ゲーム開始時刻を設定する
        MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_DATE_TIME_OBSERBER), "SetGameStartTime", DateTime.Now);
    }

    /// <summary>
    /// デバッグの場合フェードインする
    /// </summary>
    /// <returns>The fade in.</returns>
    private IEnumerator DebugFadeIn()
    {
        // Waits one frame, so the fade messages arrive after the scene's objects have started.
        yield return null;

        // フェード系メッセージをセンドする
        MessageSender.SendWithTag<uint>(Define.GetTagName(Define.TagId.TAG_MAIN_CANVAS), "StartFadeIn", (uint)MainScreenFader.AreaType.ALL);
        MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_PLAYER_CANVAS), "StartFadeIn");
        MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_PLAYER_BG_CANVAS), "StartFadeIn");
    }

    /// <summary>
    /// プレイログを保存する
    /// </summary>
    private void SavePlayLog()
    {
        // DEBUGビルドだったらログを出力する
        if (Debug.isDebugBuild == false) {
            return;
        }
        
        // 保存するテキストファイルのパスを作る
        string filePath = Application.temporaryCachePath + "\\" + "parameter_log.txt";
        
        // StreamWriter を作成 (追加書き込みモード)
        using(StreamWriter sw = new StreamWriter(System.IO.File.Open (filePath, FileMode.Append), Encoding.GetEncoding("utf-8"))) {
            // ファイルへ書き込み
            sw.Write ("フェーズ" + "\t" + "体重" + "\t" + "経過時間" + "\t" + "体力" + "\t" + "知力" + "\t" + "魔力" + "\r\n");

            // GrowthDatabase must exist here, and the phase count is read again on each pass.
            for (int phaseIndex = 0; phaseIndex < SingletonMonoBehaviour<GrowthDatabase>.Instance.GetTotalPhaseNum (); phaseIndex++) {
                string phaseAppend = "Phase" + phaseIndex;

                // 各パラメータを出力する
                sw.Write (phaseIndex + "\t" + SaveData.GetFloat (phaseAppend + "Weight", 0.0f) + "\t" + SaveData.GetInt (phaseAppend + "Hour", 0) + ":" + SaveData.GetInt (phaseAppend + "Minute", 0) + ":" + SaveData.GetInt (phaseAppend + "Second", 0) + "\t" + SaveData.GetFloat (phaseAppend + "Strength", 0.0f) + "\t" + SaveData.GetFloat (phaseAppend + "Intelligence", 0.0f) + "\t" + SaveData.GetFloat (phaseAppend + "Magic", 0.0f) + "\r\n");
                    
                // 各パラメータを初期化する
                SaveData.SetFloat (phaseAppend + "Weight", 0.0f);
                SaveData.SetInt (phaseAppend + "Hour", 0);
                SaveData.SetInt (phaseAppend + "Minute", 0);
                SaveData.SetInt (phaseAppend + "Second", 0);
                SaveData.SetFloat (phaseAppend + "Strength", 0.0f);
                SaveData.SetFloat (phaseAppend + "Intelligence", 0.0f);
                SaveData.SetFloat (phaseAppend + "Magic", 0.0f);
            }

            sw.Close ();

            // ログを出力する
            Debug.Log ("Save Play Log.");
        }
    }

    /// <summary>
    /// ゲーム終了ダイアログを開く
    /// </summary>
    private IEnumerator OpenGameQuitDialog()
    {
        // Set first so Update cannot start another open during the async load.
        isDialogLoading_ = true;

        string titleSceneName = Define.GetSceneName (Define.SceneId.SCENE_TITLE);

        // ダイアログを表示するキャンバスを表示する
        DialogCommonData.SetCanvasComponentActive (titleSceneName, true);

        // ダイアログのプレハブを読み込む
        ResourceRequest prefabAsync = Resources.LoadAsync (DialogCommonData.GetDialogPrefabName (DialogCommonData.DialogType.DIALOG_MESSAGE));
        // Checks the request once per frame until the prefab has loaded.
        while (!prefabAsync.isDone) {
            yield return null;
        }

        // ダイアログのプレハブを作る
        GameObject dialogObject = DialogCommonData.InstantiateDialog (prefabAsync, titleSceneName);

        // アクティブにする
        dialogObject.SetActive (true);
        
        // ゲーム終了ダイアログの処理を追加する
        dialogObject.AddComponent<GameQuitDialog>();

        // アニメをスタートする
        DialogCommonData.SetAnimeTriggerFlag (titleSceneName, true);

        isDialogLoading_ = false;

        yield break;
    }
}
