/*
 * Fades the title background image through its own CanvasGroup. The start of each fade-in is
 * delayed by fadeInWaitTime_ seconds using a coroutine. Switching the canvas turns this object's
 * Canvas component on and off.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary> タイトル背景画像のフェード処理 </summary>
public class TitleBgImageFader : TitleBgFaderBase<TitleBgImageFader>
{
    /// <summary>
    /// Delay in seconds before the fade-in starts, settable in the Inspector.
    /// </summary>
    [SerializeField]
    private float fadeInWaitTime_ = 1f;

    /// <summary>
    /// Set by RegisterFadeObjects, which the base Initialize calls before anything reads it.
    /// </summary>
    private CanvasGroup canvasGroup_;

    /// <summary> 色を適用する </summary>
    protected override void ApplyColor()
    {
        // 透見度を適用
        canvasGroup_.alpha = GetFaderAlpha();
    }

    /// <summary> キャンバスのオンオフを切り替える </summary>
    protected override void SetCanvasActive(bool flag)
    {
        // Switches only the Canvas component on this object.
        GetComponent<Canvas>().enabled = flag;
    }

     /// <summary> フェード対象のオブジェクトの登録を行う </summary>
    protected override void RegisterFadeObjects()
    {
        base.RegisterFadeObjects();
        // Uses the CanvasGroup on this object itself, not one on a child.
        canvasGroup_ = GetComponent<CanvasGroup>();
    }

    /// <summary> フェードインを遅らせてスタートする </summary>
    protected override void StartFadeIn()
    {
        // Returns immediately. IsFading stays false during the wait because the timer has not
        // started.
        StartCoroutine(ControlStartFadeIn());
    }

    /// <summary> フェードインを遅らせるコルーチン </summary>
    IEnumerator ControlStartFadeIn()
    {
        // WaitForSeconds uses scaled time, so a time scale of 0 stalls the wait.
        yield return new WaitForSeconds(fadeInWaitTime_);

        // NeedsFadeIn is checked only after the wait, against whatever alpha the fader has by
        // then.
        base.StartFadeIn();
    }
}
