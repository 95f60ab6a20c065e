using UnityEngine;
using UnityEngine.UI;

/// <summary> メニューのフェード処理 </summary>
public class MenuScreenFader : FaderBase<MenuScreenFader>
{
    /// <summary> メニューのキャンバスグループ </summary>
    private CanvasGroup menuCanvasGroup_;

    /// <summary> 初期化 </summary>
    protected override void Initialize()
    {
        // The CanvasGroup is registered before base.Initialize, which calls ApplyColor and
        // SetCanvasActive and needs it.
        RegisterFadeObjects();
        base.Initialize();
    }

    /// <summary> 色を適用する </summary>
    protected override void ApplyColor()
    {
        // 透見度を適用
        menuCanvasGroup_.alpha = GetFaderAlpha();
    }

    /// <summary> キャンバスのオンオフを切り替える </summary>
    protected override void SetCanvasActive(bool flag)
    {
        // メニューのインタラクティブ状態を切り替え
        menuCanvasGroup_.interactable = flag;
    }

    /// <summary> 初期アルファ値を取得 </summary>
    protected override float GetInitialAlpha()
    {
        return 0f;
    }

    /// <summary> 初期キャンバスのアクティブ状態を取得 </summary>
    protected override bool GetInitialCanvasActiveFlag()
    {
        return false;
    }

    /// <summary> フェードオブジェクト登録 </summary>
    protected override void RegisterFadeObjects()
    {
        base.RegisterFadeObjects();
        // The menu canvas is looked up only in this fader's own scene.
        menuCanvasGroup_ = GetCanvasGroup(Define.TagId.TAG_MENU_CANVAS, this.gameObject.scene.name);
    }
}
