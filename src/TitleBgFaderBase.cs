using UnityEngine;
using UnityEngine.UI;

/// <summary> タイトル背景のフェード処理 </summary>
public abstract class TitleBgFaderBase<T> : FaderBase<T> where T : MonoBehaviour
{
    /// <summary> 初期化 </summary>
    protected override void Initialize()
    {
        // The fade targets are registered before base.Initialize applies the color.
        RegisterFadeObjects();
        base.Initialize();
    }

    /// <summary> キャンバスのオンオフを切り替える </summary>
    protected override void SetCanvasActive(bool flag)
    {
        GetComponent<Canvas>().enabled = flag;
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
}
