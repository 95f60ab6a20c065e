/*
 * Shows a loading screen that persists across scene loads. It fades in, holds for a set time, and
 * then waits for an outside fade-out. A fade-in instantiates the screen prefab under this object,
 * picks one icon at random and sets a message text. When the fade-in ends, the same timer restarts
 * as KEEPING for fadeKeepTime_. When that ends, the base class moves to WAITING_FADE_OUT. After
 * the fade-out, the instantiated screen is destroyed and the message type returns to LOADING. In
 * the title scene, Initialize skips the fade-in and starts directly in KEEPING at full alpha.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary> ロード時のフェード処理 </summary>
public class LoadingFader : FaderBase<LoadingFader>
{
    /// <summary> ページ遷移メッセージの種類 </summary>
    public enum LoadMessageType
    {
        LOADING, // 通常のローディング時基本
        CONNECTING, // ネットワーク経由でのページ遷移
    }

    /// <summary> ロード時のメッセージ一覧 </summary>
    private Dictionary<LoadMessageType, string> LOAD_MESSAGE_TEXT_ID_LIST = new Dictionary<LoadMessageType, string>
    {
        {LoadMessageType.LOADING, "SYS_LOADING_loading"},
        {LoadMessageType.CONNECTING, "SYS_LOADING_connecting"},
    };

    /// <summary> フェードをキープする時間 </summary>
    public float fadeKeepTime_ = 0f;

    /// <summary> ロード画面用プレハブ </summary>
    public GameObject loadingScreenPrefab_ = null;

    /// <summary> メッセージテキストのオブジェクトパス </summary>
    private readonly string MESSAGE_TEXT_OBJECT_NAME = "ScreenLoading/AreaObject/AreaLabelLoading/LabelLoading";

    /// <summary> ローディングアイコン取得用 </summary>
    private readonly string ICON_PARENT_OBJECT_NAME = "ScreenLoading/AreaObject/AreaIcon";

    /// <summary>
    /// Exists only from CreateFadeObjects until OnFadeOutEnd destroys it.
    /// </summary>
    private GameObject loadingScreenObject_ = null;
    /// <summary>
    /// Assigned at the start of Initialize, before anything calls SetCanvasActive.
    /// </summary>
    private Canvas faderCanvas_ = null;
    /// <summary>
    /// Stays null until RegisterFadeObjects, which is why ApplyColor checks it.
    /// </summary>
    private CanvasGroup messageCanvasGroup_ = null;
    /// <summary>
    /// Keeps its value across fades until OnFadeOutEnd sets it back to LOADING.
    /// </summary>
    private LoadMessageType messageType_ = LoadMessageType.LOADING;

    protected override void Awake()
    {
        // A second instance destroys its whole GameObject and skips base.Awake, so it never gets a
        // timer.
        if (this != Instance)
        {
            Destroy(this.gameObject);
            return;
        }

        // Keeps the fader and its child screen alive across scene loads, so one fade can span a
        // transition.
        DontDestroyOnLoad(gameObject);

        base.Awake();
    }

    /// <summary> 初期化関数 </summary>
    protected override void Initialize()
    {
        // Fetched before either branch, because both end up calling SetCanvasActive.
        faderCanvas_ = GetComponent<Canvas>();
        // 初期ロードだとフェードインとフェードインアウトのメソッドを司る親であるこのクラスのAwakeやStartメソッドが動かないため、
        // 強制的に実行させている。
        if (Define.IsActiveScene(Define.SceneId.SCENE_TITLE))
        {
            // Title path: opaque from the start and in KEEPING for fadeTime_ seconds.
            // base.Initialize is skipped, so the state is not reset to NONE. When the timer ends,
            // OnKeepingEnd moves the state to WAITING_FADE_OUT.
            CreateFadeObjects();
            RegisterFadeObjects();
            SetFaderAlpha(1f);
            SetFadeState(FadeState.KEEPING);
            SetFadeStartParam(fadeTime_);

            ApplyColor();
        }
        // それ以外の時は通常通り、処理をそのまま始めさせる
        else base.Initialize();
    }
    #region "フェードクラスの抽象関数"

    /// <summary> 色を適用 </summary>
    protected override void ApplyColor()
    {
        // On the non-title path, base.Initialize calls this before any screen exists, so the group
        // can still be null.
        if (messageCanvasGroup_ != null)
        {
            messageCanvasGroup_.alpha = GetFaderAlpha();
        }
    }

    /// <summary> キャンバスのオンオフ切り替え </summary>
    protected override void SetCanvasActive(bool flag)
    {
        // Only the Canvas component is switched; the GameObject stays active, so Update keeps
        // running.
        faderCanvas_.enabled = flag;
    }

    /// <summary> フェードの初期アルファ値を取得 </summary>
    protected override float GetInitialAlpha()
    {
        return 0f;
    }

    /// <summary> 初期キャンバスのアクティブ状態を取得 </summary>
    protected override bool GetInitialCanvasActiveFlag()
    {
        // 最初からアクティブな時は、最初から勝手にロード画面フェードインを発動させる。
        if (Define.IsActiveScene(Define.SceneId.SCENE_TITLE))
        {
            return true;
        }
        // In other scenes the canvas starts off until a fade-in turns it on through
        // SetFadeStartParam.
        return false;
    }
    
    /// <summary> フェードオブジェクト生成 </summary>
    protected override void CreateFadeObjects()
    {
        base.CreateFadeObjects();
        // The screen is parented to this object, so the transform.Find paths below resolve into it
        // and it persists with the root.
        loadingScreenObject_ = Instantiate(loadingScreenPrefab_, transform);
        // こっちの方が管理しやすいので、名前の(Clone)を削除
        loadingScreenObject_.name = loadingScreenPrefab_.name;
    }

    /// <summary> フェードオブジェクト登録 </summary>
    protected override void RegisterFadeObjects()
    {
        base.RegisterFadeObjects();
        // Takes the first CanvasGroup on this object or its children, which after creation
        // includes the instantiated screen.
        messageCanvasGroup_ = GetComponentInChildren<CanvasGroup>();
        // Writes the text for the stored type, so the screen never shows the prefab's own text.
        SetMessageText(messageType_);
        SetActiveIconRandomly();
    }

    /// <summary> フェードインの終了処理 </summary>
    protected override void OnFadeInEnd()
    {
        // The base class sets NONE and resets the timer; the keep phase then restarts it at once.
        // The alpha stays 1 because KEEPING does not change it. For example, fadeKeepTime_ 2 holds
        // the screen for 2 seconds.
        base.OnFadeInEnd();
        SetFadeState(FadeState.KEEPING);
        SetFadeStartParam(fadeKeepTime_);
    }

    /// <summary> フェードアウトの終了処理 </summary>
    protected override void OnFadeOutEnd()
    {
        base.OnFadeOutEnd();
        // Runs after the base class has disabled the canvas. The next fade-in instantiates a fresh
        // screen.
        Destroy(loadingScreenObject_.gameObject);
        // Without this, the next fade would repeat the last message type.
        messageType_ = LoadMessageType.LOADING;
    }

    #endregion

    #region "メッセージ処理関数"

    /// <summary> フェードイン開始 </summary>
    private void StartFadeIn(LoadMessageType messageType)
    {
        // The base call registers the objects and writes the old type's text first. The text is
        // then overwritten for the requested type, even when the base returned early.
        base.StartFadeIn();
        SetMessageType(messageType);
    }

    /// <summary> ロード時のメッセージタイプを変更する </summary>
    private void SetMessageType(LoadMessageType messageType)
    {
        messageType_ = messageType;
        SetMessageText(messageType_);
    }

    /// <summary> ロード時のメッセージを設定する </summary>
    private void SetMessageText(LoadMessageType messageType)
    {
        // The path is relative to this object and passes through the instantiated screen, so it
        // finds nothing before CreateFadeObjects.
        Transform messageTextTransform = transform.Find(MESSAGE_TEXT_OBJECT_NAME);

        // オブジェクトが見つからない時は処理しない
        if (messageTextTransform != null)
        {
            // The text ID comes from the dictionary keyed by the stored messageType_, and its
            // display text from the text database.
            messageTextTransform.gameObject.GetComponent<Text>().text = TextDatabaseSystem.Instance.GetText(LOAD_MESSAGE_TEXT_ID_LIST[messageType_]);
        }
    }

    #endregion

    #region "ローディングアイコン処理関数"

    /// <summary> ローディングアイコンをランダムにアクティブにする </summary>
    private void SetActiveIconRandomly()
    {
        // The integer overload of Random.Range excludes its upper bound. For 3 icons it yields 0,
        // 1 or 2.
        Transform iconParentTransform = transform.Find(ICON_PARENT_OBJECT_NAME).transform;
        int randomValue = Random.Range(0, iconParentTransform.childCount);

        for(int iconIndex = 0; iconIndex < iconParentTransform.childCount; iconIndex++)
        {
            // Exactly one child ends up active. With no children the loop does not run.
            iconParentTransform.GetChild(iconIndex).gameObject.SetActive(iconIndex == randomValue);
        }
    }

    #endregion
}
