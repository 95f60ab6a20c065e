using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using System.Linq;


/// <summary>
/// 定数定義用クラス.
/// </summary>
public class Define {
  /// <summary>
  /// キャラクターID.
  /// </summary>
  public enum CharaId {
    /// <summary>
    /// なし.
    /// </summary>
    CHID_NONE   = -1,

    /// <summary>
    /// ネロ.
    /// </summary>
    CHID_NERO,

    /// <summary>
    /// タマモちゃん.
    /// </summary>
    CHID_TAMAMO,

    /// <summary>
    /// アッティラ.
    /// </summary>
    CHID_ATTILA,

    /// <summary>
    /// エリザ.
    /// </summary>
    CHID_ELIZA,

    /// <summary>
    /// 無銘.
    /// </summary>
    CHID_MUMEI,

    /// <summary>
    /// カルナ.
    /// </summary>
    CHID_KARNA,

    /// <summary>
    /// ギル.
    /// </summary>
    CHID_GILGAMESH,

    /// <summary>
    /// クーフー.
    /// </summary>
    CHID_CUCHULAIN,

    /// <summary>
    /// アルトリア.
    /// </summary>
    CHID_ALTORIA,

    /// <summary>
    /// シャルルマーニュ.
    /// </summary>
    CHID_CHARLE,

    /// <summary>
    /// The two master ids are the player character, chosen by gender in GetMasterCharaId.
    /// IsMasterId matches only these two.
    /// </summary>
    CHID_MASTER_M,

    CHID_MASTER_F,

    /// <summary>
    /// Keep this member last. GetCharaName uses it as the exclusive upper bound for valid ids.
    /// </summary>
    CHID_MAX,
  }

  /// <summary>
  /// タグIDリスト.
  /// </summary>
  public enum TagId {
    /// <summary>
    /// 無し.
    /// </summary>
    TAG_NONE = -1,

    /// <summary>
    /// ゲームコントローラー.
    /// </summary>
    TAG_GAME_CONTROLLER,

    /// <summary>
    /// プレイヤー.
    /// </summary>
    TAG_PLAYER,

    /// <summary>
    /// フェードコントローラー.
    /// </summary>
    TAG_FADE_CONTROLLER,

    /// <summary>
    /// シーンコントローラー.
    /// </summary>
    TAG_SCENE_CONTROLLER,

    /// <summary>
    /// メニューコントローラー.
    /// </summary>
    TAG_MENU_CONTROLLER,

    /// <summary>
    /// BGMコントローラー.
    /// </summary>
    TAG_BGM_CONTROLLER,

    /// <summary>
    /// SEコントローラー.
    /// </summary>
    TAG_SE_CONTROLLER,

    /// <summary>
    /// メニューキャンバス.
    /// </summary>
    TAG_MENU_CANVAS,

    /// <summary>
    /// ステータスUI.
    /// </summary>
    TAG_STATUS_UI,

    /// <summary>
    /// ダイアログキャンバス.
    /// </summary>
    TAG_DIALOG_CANVAS,

    /// <summary>
    /// プレイヤー状態チェッカー.
    /// </summary>
    TAG_PLAYABLE_STATE_CHECKER,

    /// <summary>
    /// 日時監視.
    /// </summary>
    TAG_DATE_TIME_OBSERBER,

    /// <summary>
    /// メインキャンバス.
    /// </summary>
    TAG_MAIN_CANVAS,

    /// <summary>
    /// キャラクターバックグラウンド.
    /// </summary>
    TAG_CHARACTER_BACKGROUND,

    /// <summary>
    /// 手紙.
    /// </summary>
    TAG_LETTER,

    /// <summary>
    /// ローカルプッシュ.
    /// </summary>
    TAG_LOCAL_PUSH,

    /// <summary>
    /// Each tag between TAG_NONE and TAG_MAX needs a string in TAGID_LIST. GetTagName only checks
    /// the range, so a missing entry throws KeyNotFoundException.
    /// </summary>
    TAG_PLAYER_CANVAS,

    TAG_PLAYER_BG_CANVAS,

    TAG_TOUCH_SCREEN,

    TAG_TITLE_BG_CANVAS,

    /// <summary>
    /// Keep this member last. GetTagName uses it as the exclusive upper bound.
    /// </summary>
    TAG_MAX,
  }

  /// <summary>
  /// シーンIDリスト.
  /// </summary>
  public enum SceneId {
    /// <summary>
    /// 無しシーン.
    /// </summary>
    SCENE_NONE = -1,

    /// <summary>
    /// タイトルシーン.
    /// </summary>
    SCENE_TITLE,

    /// <summary>
    /// メインシーン.
    /// </summary>
    SCENE_MAIN,

    /// <summary>
    /// デバッグシーン.
    /// </summary>
    SCENE_DEBUG,

    /// <summary>
    /// Keep this member last. GetSceneName rejects it and every value at or above it.
    /// </summary>
    SCENE_MAX,
  }

  /// <summary>
  /// セーブキー.
  /// </summary>
  public enum SaveKey {
    /// <summary>
    /// The first and last keys are the bounds checked in GetSaveKey. A key added before this one or
    /// after KEY_LAST_PLAY_DATE needs that check changed as well.
    /// </summary>
    KEY_PLAYER_STATUS,

    /// <summary>
    /// 満腹度.
    /// </summary>
    KEY_SATIETY_TIME,

    /// <summary>
    /// 愛情度.
    /// </summary>
    KEY_FEEL_TIME,

    /// <summary>
    /// 満腹度の上限.
    /// </summary>
    KEY_SATIETY_LIMIT,

    /// <summary>
    /// 愛情度の上限.
    /// </summary>
    KEY_FEEL_LIMIT,

    /// <summary>
    /// 病気の上限.
    /// </summary>
    KEY_SICK_LIMIT,

    /// <summary>
    /// フェーズ情報.
    /// </summary>
    KEY_PHASE_INFO,

    /// <summary>
    /// ゲーム状態.
    /// </summary>
    KEY_GAME_STATE,

    /// <summary>
    /// プレイヤーの性別.
    /// </summary>
    KEY_PLAYER_GENDER,

    /// <summary>
    /// ゲーム開始日.
    /// </summary>
    KEY_GAME_START_DATE,

    /// <summary>
    /// 前回のデータ保存日時.
    /// </summary>
    KEY_LAST_PLAY_DATE,
  }

  /// <summary>
  /// キャラクターIDとキャラクターの名前のリスト.
  /// </summary>
  public static readonly Dictionary<CharaId, string> CHARAID_LIST = new Dictionary<CharaId,string> {
    {CharaId.CHID_NERO,     "CH001"},
    {CharaId.CHID_TAMAMO,   "CH002"},
    {CharaId.CHID_ATTILA,   "CH003"},
    {CharaId.CHID_ELIZA,    "CH004"},
    {CharaId.CHID_MUMEI,    "CH006"},
    {CharaId.CHID_KARNA,    "CH007"},
    {CharaId.CHID_GILGAMESH, "CH008"},
    {CharaId.CHID_CUCHULAIN, "CH009"},
    {CharaId.CHID_ALTORIA,   "CH016"},
    {CharaId.CHID_CHARLE,   "CH024"},
    {CharaId.CHID_MASTER_M, "CH301"},
    {CharaId.CHID_MASTER_F, "CH302"}
  };

  /// <summary>
  /// 指定のキャラクターIDからキャラクターの名前を取得する.
  /// </summary>
  /// <returns>キャラクターの名前.</returns>
  /// <param name="id">キャラクターID.</param>
  public static string GetCharaName(CharaId id) {
    // Every id from 0 up to CHID_MAX - 1 has an entry in CHARAID_LIST, so the lookup below cannot
    // throw while that holds. A new character must get an entry there too, or the indexer throws
    // KeyNotFoundException.
    if (id < 0 || id >= CharaId.CHID_MAX) {
      Debug.LogError("invalid charaid. -> " + id);
      return "DUMMY_CHID";
    }

    return CHARAID_LIST[id];
  }

  public static CharaId GetCharaIdFromName(string name)
  {
    // An unknown or null name comes back as CHID_NONE.
    return CHARAID_LIST.Where(x => x.Value.Equals(name)).Select(x => x.Key).DefaultIfEmpty(CharaId.CHID_NONE).First();
  }

  public static CharaId GetMasterCharaId(PlayerStatusManager.Gender gender)
  {
    // Any gender other than MALE selects the female master.
    return (gender == PlayerStatusManager.Gender.GENDER_MALE) ? CharaId.CHID_MASTER_M : CharaId.CHID_MASTER_F;
  }

  public static bool IsMaleCharacter(CharaId id)
  {
    switch (id)
    {
      case CharaId.CHID_NERO:
      case CharaId.CHID_TAMAMO:
      case CharaId.CHID_ATTILA:
      case CharaId.CHID_ELIZA:
      case CharaId.CHID_ALTORIA:
      // The female master counts as not male, so a player id can go through the same gender check
      // as the other characters.
      case CharaId.CHID_MASTER_F:
        return false;


      case CharaId.CHID_MUMEI:
      case CharaId.CHID_KARNA:
      case CharaId.CHID_GILGAMESH:
      case CharaId.CHID_CUCHULAIN:
      case CharaId.CHID_CHARLE:
      case CharaId.CHID_MASTER_M:
        return true;

      // CHID_NONE, CHID_MAX and any unlisted id land here and count as male after a warning.
      default:
        Debug.LogWarning("unknown gender charaId. -> " + id);
        return true;
    }
  }

  public static bool IsMasterId(CharaId id)
  {
    return (id == CharaId.CHID_MASTER_M || id == CharaId.CHID_MASTER_F);
  }


  /// <summary>
  /// タグと文字列のリスト..
  /// </summary>
  public static readonly Dictionary<TagId, string> TAGID_LIST = new Dictionary<TagId, string> {
    {TagId.TAG_GAME_CONTROLLER,         "GameController"},
    {TagId.TAG_PLAYER,                  "Player"},
    {TagId.TAG_FADE_CONTROLLER,         "Fader"},
    {TagId.TAG_SCENE_CONTROLLER,        "SceneController"},
    {TagId.TAG_MENU_CONTROLLER,         "MenuController"},
    {TagId.TAG_BGM_CONTROLLER,          "BgmController"},
    {TagId.TAG_SE_CONTROLLER,           "SeController"},
    {TagId.TAG_MENU_CANVAS,             "MenuCanvas"},
    {TagId.TAG_STATUS_UI,               "StatusUI"},
    {TagId.TAG_DIALOG_CANVAS,           "DialogCanvas"},
    {TagId.TAG_PLAYABLE_STATE_CHECKER,  "PlayableStateChecker"},
    {TagId.TAG_DATE_TIME_OBSERBER,      "DateTimeObserber"},
    {TagId.TAG_MAIN_CANVAS,             "MainCanvas"},
    {TagId.TAG_CHARACTER_BACKGROUND,    "CharacterBackground"},
    {TagId.TAG_LETTER,                  "Letter"},
    {TagId.TAG_LOCAL_PUSH,              "LocalPush"},
    {TagId.TAG_PLAYER_CANVAS,           "PlayerCanvas"},
    {TagId.TAG_PLAYER_BG_CANVAS,        "PlayerBGCanvas"},
    {TagId.TAG_TOUCH_SCREEN,            "TouchScreen"},
    {TagId.TAG_TITLE_BG_CANVAS,         "TitleBgCanvas"}
  };

  /// <summary>
  /// シーンとシーンの名前のリスト.
  /// </summary>
  private static readonly Dictionary<SceneId, string> SCENE_NAME_LIST = new Dictionary<SceneId, string> {
    {SceneId.SCENE_TITLE, "Title"},
    {SceneId.SCENE_MAIN, "Main"},
    {SceneId.SCENE_DEBUG, "Debug"}
  };

  /// <summary>
  /// セーブキーリスト.
  /// </summary>
  private static readonly Dictionary<SaveKey, string> SAVE_KEY_LIST = new Dictionary<SaveKey, string> {
    {SaveKey.KEY_PLAYER_STATUS, "PlayerStatus"},
    {SaveKey.KEY_SATIETY_TIME,  "SatietyTimer"},
    {SaveKey.KEY_FEEL_TIME,     "FeelTimer"},
    {SaveKey.KEY_SATIETY_LIMIT, "SatietyLimit"},
    {SaveKey.KEY_FEEL_LIMIT,    "FeelLimit"},
    {SaveKey.KEY_SICK_LIMIT,    "SickLimit"},
    {SaveKey.KEY_PHASE_INFO,    "CurrentPhase"},
    {SaveKey.KEY_GAME_STATE,    "GameState"},
    {SaveKey.KEY_PLAYER_GENDER, "PlayerGender"},
    {SaveKey.KEY_GAME_START_DATE, "StartGameTime"},
    {SaveKey.KEY_LAST_PLAY_DATE,  "LastTime"}
  };

  /// <summary>
  /// 想定のフレームレート.
  /// </summary>
  private static readonly int FRAME_RATE = 30;


  /// <summary>
  /// 定数定義クラスの初期化を行います.
  /// </summary>
  public static void Initialize() {
  }

  /// <summary>
  /// コンストラクタ.
  /// </summary>
  private Define() {
  }

  /// <summary>
  /// 指定のシーンIDからシーンの名前を取得する.
  /// </summary>
  /// <returns>シーンの名前.</returns>
  /// <param name="id">シーンID.</param>
  public static string GetSceneName(SceneId id) {
    // SCENE_NONE is rejected here as well, so only TITLE, MAIN and DEBUG reach the lookup.
    if (id <= SceneId.SCENE_NONE || id >= SceneId.SCENE_MAX) {
      Debug.LogError("invalid sceneid. -> " + id);
      return "DUMMY_SCENEID";
    }

    return SCENE_NAME_LIST[id];
  }

  /// <summary>
  /// 指定のシーン名からシーンIDを取得する.
  /// </summary>
  /// <returns>シーンID.</returns>
  /// <param name="sceneName">文字列のシーン名.</param>
  public static SceneId GetSceneId(string sceneName) {
    // This is a linear scan with an exact, case-sensitive match. The first entry whose name
    // matches wins.
    foreach (KeyValuePair<SceneId, string> kvp in SCENE_NAME_LIST) {
      if (kvp.Value == sceneName) {
        return kvp.Key;
      }
    }

    // An unknown name, including null, gives SCENE_NONE, and passing that to GetSceneName logs an
    // error.
    return SceneId.SCENE_NONE;
  }

  /// <summary>
  /// 指定のシーンが現在アクティブなシーンかを判定する.
  /// </summary>
  /// <returns><c>true</c>, if the scene is active, <c>false</c> otherwise.</returns>
  /// <param name="sceneId">シーンID.</param>
  public static bool IsActiveScene(SceneId sceneId) {
    // An invalid id compares the active scene name with "DUMMY_SCENEID" and logs an error. The
    // names must match the scene asset names exactly, since the comparison is case-sensitive.
    return (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == GetSceneName(sceneId));
  }

  /// <summary>
  /// 指定のタグIDからタグの名前を取得する.
  /// </summary>
  /// <returns>タグの名前.</returns>
  /// <param name="id">タグID.</param>
  public static string GetTagName(TagId id) {
    // Comparing against 0 also rejects TAG_NONE, which is -1.
    if (id < 0 || id >= TagId.TAG_MAX) {
      Debug.LogError("invalid tagid. -> " + id);
      return "DUMMY_TAGID";
    }
   
    return TAGID_LIST[id];
  }
  
  public static string GetSaveKey(SaveKey key) {
    // The range test uses the first and last members rather than a MAX sentinel. Each value inside
    // it must still have an entry in SAVE_KEY_LIST.
    if (key < SaveKey.KEY_PLAYER_STATUS || key > SaveKey.KEY_LAST_PLAY_DATE) {
      Debug.LogError("invalid key. -> " + key);
      return "DUMMY_KEY";
    }

    return SAVE_KEY_LIST[key];
  }

  /// <summary>
  /// 想定のフレームレートを取得する.
  /// </summary>
  /// <returns>想定のフレームレート.</returns>
  public static int GetFrameRate() {
    // The value is fixed at 30 frames per second. A timer kept in frames therefore counts 30 per
    // second, for example 1800 frames for one minute.
    return FRAME_RATE;
  }
}
