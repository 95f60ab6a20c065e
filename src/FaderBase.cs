/*
 * Drives a timed alpha fade for a singleton component through a small state machine that
 * subclasses specialise. Awake adds a TimeMeasurer component. Start runs Initialize, which must
 * come after Awake because it and Update use that timer. StartFadeIn and StartFadeOut set the
 * state and the starting alpha, then start the timer through SetFadeStartParam, which also turns
 * the canvas on. While the timer runs, Update recomputes the alpha, pushes it out through the
 * subclass's ApplyColor, and on the last frame calls the end handler for the current state.
 * Subclasses supply how the alpha is shown, how the canvas is switched, and the initial alpha and
 * canvas flag.
 */
using UnityEngine;

/// <summary>
/// 初期ロード時のフェードイン（暗転）処理
/// </summary>
public abstract class FaderBase<T> : SingletonMonoBehaviour<T> where T : MonoBehaviour
{
    /// <summary>
    /// フェード処理の態様
    /// </summary>
    public enum FadeState
    {
        /// <summary>
        /// フェード終了時
        /// </summary>
        NONE,
        /// <summary>
        /// フェードイン中
        /// </summary>
        FADE_IN,
        /// <summary>
        /// 継続中
        /// </summary>
        KEEPING,
        /// <summary>
        /// 継続中で、フェードアウトが可能
        /// </summary>
        WAITING_FADE_OUT,
        /// <summary>
        /// フェードアウト中
        /// </summary>
        FADE_OUT,
    }

    /// <summary>
    /// フェード時間
    /// </summary>
    public float fadeTime_ = 0f;

    /// <summary>
    /// Stays null until Awake runs; Update, IsFading and every end handler dereference it.
    /// </summary>
    private TimeMeasurer timer_;
    /// <summary>
    /// Kept between 0 and 1 by the fade formulas; only FADE_IN and FADE_OUT change it per frame, so
    /// it holds still in KEEPING and WAITING_FADE_OUT.
    /// </summary>
    private float faderAlpha_;
    /// <summary>
    /// Decides both how UpdateFadeAlpha computes the alpha and which end handler Update calls.
    /// </summary>
    private FadeState fadeState_;

    /// <summary> スタート時処理 </summary>
    protected void Start()
    {
        Initialize();
    }

    /// <summary> フレーム毎処理 </summary>
    protected void Update()
    {
        // Each end handler resets the timer, so Update does nothing between fades until a new
        // SetFadeStartParam call.
        if (timer_.IsMeasuring())
        {
            timer_.UpdateTime();
            // Read once so the alpha update and the end dispatch agree about the same frame.
            bool isFadeEnd = timer_.IsEnd();

            // Alpha is computed and applied before the end handler runs, so the exact final 1 or 0
            // is shown before the state changes.
            UpdateFadeAlpha(isFadeEnd);
            ApplyColor();

            if (isFadeEnd)
            {
                // KEEPING has a handler here. NONE and WAITING_FADE_OUT have none, so a timer
                // ending in those states only resets nothing and keeps measuring state as the
                // timer reports.
                switch (fadeState_)
                {
                    case FadeState.FADE_IN:
                        OnFadeInEnd();
                        break;
                    case FadeState.KEEPING:
                        OnKeepingEnd();
                        break;
                    case FadeState.FADE_OUT:
                        OnFadeOutEnd();
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Virtual so a subclass can first decide whether this instance survives. LoadingFader returns
    /// before this line on duplicates, so no timer is added to an object being destroyed.
    /// </summary>
    protected virtual void Awake()
    {
        timer_ = gameObject.AddComponent<TimeMeasurer>();
    }

    /// <summary>
    /// 初期化
    /// </summary>
    protected virtual void Initialize()
    {
        // Alpha and state are set before the canvas flag, and ApplyColor runs last, so subclasses
        // see the initial alpha when they apply it.
        SetFaderAlpha(GetInitialAlpha());
        SetFadeState(FadeState.NONE);
        SetCanvasActive(GetInitialCanvasActiveFlag());

        ApplyColor();
    }

    /// <summary>
    /// フェードイン終了時処理
    /// </summary>
    protected virtual void OnFadeInEnd()
    {
        // Resetting the timer stops Update's per-frame work; a subclass may start it again right
        // away, as LoadingFader does.
        SetFadeState(FadeState.NONE);
        timer_.ResetTimer();
    }

    /// <summary>
    /// フェード継続終了時処理
    /// </summary>
    protected virtual void OnKeepingEnd()
    {
        // From here EnablesFadeOut returns true until another state is set.
        SetFadeState(FadeState.WAITING_FADE_OUT);
        timer_.ResetTimer();
    }

    /// <summary>
    /// フェードアウト終了時処理
    /// </summary>
    protected virtual void OnFadeOutEnd()
    {
        SetFadeState(FadeState.NONE);
        timer_.ResetTimer();
        // The canvas is switched off only after the alpha has reached 0, so the content stays
        // visible for the whole fade-out.
        SetCanvasActive(false);
    }

    /// <summary>
    /// フェードのアルファ値更新
    /// </summary>
    private void UpdateFadeAlpha(bool isFadeEnd)
    {
        // With a zero or negative fade time the division is skipped; only the end frame sets the
        // alpha.
        if (fadeTime_ <= 0f && !isFadeEnd)
        {
            return;
        }

        switch (fadeState_)
        {
            case FadeState.FADE_IN:
                // Linear ramp, for example fadeTime_ 0.5 and a count of 0.2 gives 0.4. The end
                // frame forces exactly 1, whatever the timer overshoot.
                faderAlpha_ = isFadeEnd ? 1f : timer_.GetTimerCount() / fadeTime_;
                break;
            case FadeState.FADE_OUT:
                // Reverse ramp, for example fadeTime_ 0.5 and a count of 0.2 gives (0.5 - 0.2) /
                // 0.5 = 0.6. The end frame forces exactly 0.
                faderAlpha_ = isFadeEnd ? (0f) : (fadeTime_ - timer_.GetTimerCount()) / fadeTime_;
                break;
        }
    }

    /// <summary>
    /// フェードイン開始
    /// </summary>
    protected virtual void StartFadeIn()
    {
        // When the fader is already fully opaque, nothing changes: not the state, the canvas or
        // the timer.
        if (!NeedsFadeIn())
        {
            return;
        }

        // Objects are created before they are registered, because registration looks up what
        // creation produced.
        CreateFadeObjects();
        RegisterFadeObjects();
        SetFadeState(FadeState.FADE_IN);
        // The fade restarts from 0 even if the alpha was part way up, since NeedsFadeIn only
        // checks for less than 1.
        SetFaderAlpha(0);
        SetFadeStartParam(fadeTime_);

        ApplyColor();
    }

    /// <summary>
    /// フェードアウト開始
    /// </summary>
    protected virtual void StartFadeOut()
    {
        if (!NeedsFadeOut())
        {
            return;
        }

        // Fade-out reuses the objects already created and registers them again, without creating
        // new ones.
        RegisterFadeObjects();
        SetFadeState(FadeState.FADE_OUT);
        SetFaderAlpha(1f);
        SetFadeStartParam(fadeTime_);

        ApplyColor();
    }

    /// <summary>
    /// フェード用オブジェクト生成
    /// </summary>
    protected virtual void CreateFadeObjects()
    {
        // 処理なし
    }

    /// <summary>
    /// フェード用オブジェクト登録
    /// </summary>
    protected virtual void RegisterFadeObjects()
    {
        // 処理なし
    }

    /// <summary>
    /// フェード開始時のパラメータを設定
    /// </summary>
    protected void SetFadeStartParam(float time)
    {
        // The canvas is turned on before timing starts, so the first fade frame is visible. On
        // fade-out it stays on until OnFadeOutEnd.
        SetCanvasActive(true);
        timer_.StartMesuaring(time);
    }

    /// <summary>
    /// フェードの透明度を設定
    /// </summary>
    protected void SetFaderAlpha(float alpha)
    {
        faderAlpha_ = alpha;
    }

    /// <summary>
    /// フェードの透明度を取得
    /// </summary>
    protected float GetFaderAlpha()
    {
        return faderAlpha_;
    }

    /// <summary>
    /// フェードの状態を設定
    /// </summary>
    protected void SetFadeState(FadeState fadeState)
    {
        fadeState_ = fadeState;
    }

    /// <summary>
    /// フェードインが必要かどうか
    /// </summary>
    protected virtual bool NeedsFadeIn()
    {
        // 最大値ではない
        return faderAlpha_ < 1.0f;
    }

    /// <summary>
    /// フェードアウトが必要かどうか
    /// </summary>
    protected virtual bool NeedsFadeOut()
    {
        // 最小値ではない
        return faderAlpha_ > 0f;
    }

    /// <summary>
    /// シーン上の対象タグを持つオブジェクトからCanvasGroupを取得
    /// </summary>
    protected CanvasGroup GetCanvasGroup(Define.TagId tagId, string canvasSceneName)
    {
        // FindGameObjectsWithTag returns only active objects. The first one that belongs to the
        // named scene is used.
        var canvases = GameObject.FindGameObjectsWithTag(Define.GetTagName(tagId));
        foreach (var canvas in canvases)
        {
            // 同じシーン内にあるCanvas
            if (canvas.scene.name == canvasSceneName)
            {
                // Takes the first CanvasGroup on that object or its children, which can be null if
                // there is none.
                return canvas.GetComponentInChildren<CanvasGroup>();
            }
        }

        // Returned when no tagged object lives in that scene.
        return null;
    }

    /// <summary>
    /// プレイヤーとその背景に使用しているスプライトレンダラに対して透明度を設定
    /// </summary>
    protected void SetSpriteRendererAlpha(ref SpriteRenderer spriteRenderer, float alpha)
    {
        // フェード処理のために色を一時保存
        Color tempColor = spriteRenderer.color;
        // Color is a value type, so the copy is changed and then written back through the setter.
        tempColor.a = alpha;

        // スプライトレンダラに設定
        spriteRenderer.color = tempColor;
    }

    /// <summary>
    /// フェードしているかどうか
    /// </summary>
    public bool IsFading()
    {
        // フェード処理用のタイマーが計測中なら、フェード中とする
        return timer_.IsMeasuring();
    }

    /// <summary>
    /// フェードアウトが許可されているか
    /// </summary>
    public bool EnablesFadeOut()
    {
        // True only from the end of the KEEPING phase until another state is set, for example by
        // StartFadeOut.
        return fadeState_ == FadeState.WAITING_FADE_OUT;
    }

    #region 抽象メソッド
    /// <summary>
    /// 透明度の適用
    /// </summary>
    protected abstract void ApplyColor();

    /// <summary>
    /// キャンバスの有効・無効切り替え
    /// </summary>
    protected abstract void SetCanvasActive(bool flag);

    /// <summary>
    /// 初期の透明度を取得
    /// </summary>
    protected abstract float GetInitialAlpha();

    /// <summary>
    /// 初期状態の有効・無効フラグ取得
    /// </summary>
    protected abstract bool GetInitialCanvasActiveFlag();
    #endregion
}
