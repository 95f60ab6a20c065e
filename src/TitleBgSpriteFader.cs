/*
 * Fades one background sprite, found by path under this object, by writing the fade alpha into its
 * color, and switches this object's Canvas component on and off.
 */
using UnityEngine;

/// <summary> タイトル背景スプライトのフェード処理 </summary>
public class TitleBgSpriteFader : TitleBgFaderBase<TitleBgSpriteFader>
{
    /// <summary>
    /// Set in RegisterFadeObjects, which runs during Initialize before the first ApplyColor.
    /// </summary>
    private SpriteRenderer spriteRenderer_;

    /// <summary>
    /// Path relative to this object's transform.
    /// </summary>
    private readonly string SPRITE_RENDERER_OBJECT_NAME = "ScreenBgBack/ImgBack";

    /// <summary> 色を適用する </summary>
    protected override void ApplyColor()
    {
        // 色の変更
        SetSpriteRendererAlpha(ref spriteRenderer_, GetFaderAlpha());
    }

    /// <summary> キャンバスのオンオフを切り替える </summary>
    protected override void SetCanvasActive(bool flag)
    {
        GetComponent<Canvas>().enabled = flag;
    }

    /// <summary> フェード対象のオブジェクトの登録を行う </summary>
    protected override void RegisterFadeObjects()
    {
        base.RegisterFadeObjects();
        // The result of Find is dereferenced directly, so this line needs that child to exist.
        var BackObject = this.transform.Find(SPRITE_RENDERER_OBJECT_NAME).gameObject;
        // The SpriteRenderer found on that child becomes the only target of ApplyColor.
        spriteRenderer_ = BackObject.GetComponent<SpriteRenderer>();
    }
}
