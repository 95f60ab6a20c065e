/*
 * Fades the player's sprites and switches their clickability. Each direct child of this object is
 * collected into a list. ApplyColor writes the fade alpha onto the SpriteRenderers, and
 * SetCanvasActive switches each child's BoxCollider2D. The list is rebuilt when the child count
 * changes and before every collider switch, so children added at runtime are included.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// プレイヤー処理のフェード処理
/// </summary>
public class PlayerFader : FaderBase<PlayerFader>
{
    /// <summary>
    /// キャラみの画像を持つオブジェクトリスト
    /// </summary>
    private List<GameObject> playerObjectList_;

    /// <summary>
    /// 初期化処理
    /// </summary>
    protected override void Initialize()
    {
        // Registering before base.Initialize gives ApplyColor a list to read when the base class
        // calls it.
        RegisterFadeObjects();
        base.Initialize();
    }

    /// <summary>
    /// 色の適用
    /// </summary>
    protected override void ApplyColor()
    {
        // リストの数がおかしかったら、再登録
        if (playerObjectList_.Count != transform.childCount)
        {
            // Detects only a change in count; swapping in different children with the same count
            // keeps the old list.
            RegisterFadeObjects();
        }

        for (int i = 0; i < playerObjectList_.Count; i++)
        {
            // 色の変更
            // キャラのレンダラ
            SpriteRenderer spriteRenderer = playerObjectList_[i].GetComponent<SpriteRenderer>();
            // Sets the alpha on the child's own renderer, if it has one.
            base.SetSpriteRendererAlpha(ref spriteRenderer, GetFaderAlpha());

            // プレイヤーの子用意しているオブジェクトもつけなおす
            SpriteRenderer[] spriteRenderes = GetComponentsInChildren<SpriteRenderer>(true);
            // The true argument includes inactive objects, so every renderer under this object,
            // hidden ones included, gets the current alpha.
            for (int objectIndex = 0; objectIndex < spriteRenderes.Length; objectIndex++)
            {
                base.SetSpriteRendererAlpha(ref spriteRenderes[objectIndex], GetFaderAlpha());
            }
        }
    }

    /// <summary>
    /// フェード対象のオブジェクトを登録
    /// </summary>
    protected override void RegisterFadeObjects()
    {
        base.RegisterFadeObjects();
        // A new list each time, so removed children drop out.
        playerObjectList_ = new List<GameObject>();

        for (int i = 0; i < transform.childCount; i++)
        {
            playerObjectList_.Add(transform.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// キャンバスの有効・無効切替
    /// </summary>
    protected override void SetCanvasActive(bool flag)
    {
        // Refreshed on each switch so colliders on newly added children are included.
        RegisterFadeObjects();

        // プレイヤーのボックスコライダーのオンオフを切り替え
        for (int i = 0; i < playerObjectList_.Count; i++)
        {
            BoxCollider2D boxCollider2D = playerObjectList_[i].GetComponent<BoxCollider2D>();
            if (boxCollider2D != null)
            {
                // Children without a BoxCollider2D are skipped.
                boxCollider2D.enabled = flag;
            }
        }
    }

    /// <summary>
    /// フェードの初期アルファ値を取得
    /// </summary>
    protected override float GetInitialAlpha()
    {
        return 0f;
    }

    /// <summary>
    /// 初期の有効・無効フラグ取得
    /// </summary>
    protected override bool GetInitialCanvasActiveFlag()
    {
        // メインシーンにいるときだけは最初からプレイヤーを表示状態にする。(１フレームに表示されるのを回避)
        if (Define.IsActiveScene(Define.SceneId.SCENE_MAIN))
        {
            // In the main scene the player is clickable from the start; in other scenes it starts
            // off until a fade turns it on.
            return true;
        }
        return false;
    }
}
