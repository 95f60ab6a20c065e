/*
 * Base for short-lived sprite objects attached to the player. Awake adds a SpriteMask built from
 * this object's sprite and the player's sorting layer. Start parents the object under the
 * Player-tagged object and schedules OnEnd when lifeTime_ is positive, and LateUpdate keeps the
 * mask sprite matching the renderer. OnEnd runs OnEndAnimationCallback, whose default destroys the
 * object, while DestroyObjectDirect runs OnEndStatusFlucCallback once before destroying it.
 */
using UnityEngine;
using System.Collections;

//-------------------------------------
// OneShotObjectの基底クラス
// 生成されてlifeTime秒後に消えます
//-------------------------------------
public abstract class OneshotObjectBase : MonoBehaviour
{
    /// <summary>
    /// Seconds until OnEnd, measured in scaled game time. Zero or less makes the object persistent,
    /// so no end is scheduled and there is no countdown.
    /// </summary>
    public float lifeTime_ = 5.0f;

    /// <summary>
    /// Counted down each frame but never read.
    /// </summary>
    private float currentLife_;

    protected string  identify_;                 // 呼ばれたオブジェクトの識別名

    private SpriteMask  spriteMask_;             // スプライトマスク
    private string      maskSpriteName_;         // マスクするスプライトの名前

    /// <summary>
    /// Set by both destroy paths. It stops DestroyObjectDirect from running the status callback
    /// twice, and it also suppresses that callback after DestroyObject has run.
    /// </summary>
    private bool isDestroyed = false;            // すでに破棄されているか

    protected virtual void Start()
    {
        // lifeTime_ is read when InvokeLife runs here, so a change made after Start needs
        // SetLifeTime to take effect.
        RegisterChild();
        InvokeLife();
        currentLife_ = lifeTime_;
    }

    protected virtual void Update()
    {
        // ワンショットならライフタイムを減らす
        if (IsOneShot ()) {
            currentLife_ -= Time.deltaTime;
        }
    }

    protected void LateUpdate()
    {
        // スプライトが変更されたか
        if (IsSpriteChanged ()) {
            UpdateMaskSprite ();
        }
    }

    protected void Awake()
    {
        // マスクを構成する
        SetupSpriteMask ();
    }

    /// <summary>
    /// ライフタイムを開始する
    /// </summary>
    public void InvokeLife()
    {
        if (IsOneShot ()) {
            // Invoke calls OnEnd by name. With lifeTime_ = 5, OnEnd runs five seconds after Start.
            Invoke ("OnEnd", lifeTime_);
        }
    }

    /// <summary>
    /// 識別名を上書きする
    /// </summary>
    /// <param name="identify">Identify.</param>
    private void OverWriteIdentify(string identify)
    {
        identify_ = identify;
    }

    // ステータス変動時の挙動を定義
    protected virtual void OnEndStatusFlucCallback()
    {
        // オブジェクトが消えたときに何もしない
    }

    // アニメーション終了時に分岐する
    protected virtual void OnEndAnimationCallback()
    {
        // アニメーションが終了していただけなら削除のみ行う
        DestroyObject ();
    }

    // ライフタイムが0になった時の挙動
    public virtual void OnEnd()
    {
        OnEndAnimationCallback ();
    }

    /// <summary>
    /// オブジェクトを破棄する
    /// </summary>
    protected virtual void DestroyObject()
    {
        isDestroyed = true;

        Destroy (this.gameObject);
    }

    /// <summary>
    /// オブジェクトを遷移なしで破棄する
    /// </summary>
    protected virtual void DestroyObjectDirect()
    {
        if (!isDestroyed) {

            // コールバックを呼ぶ
            OnEndStatusFlucCallback ();
            isDestroyed = true;
        }

        Destroy (this.gameObject);
    }

    /// <summary>
    /// ライフタイムを設定する
    /// </summary>
    /// <param name="life">Life.</param>
    private void SetLifeTime(float life)
    {
        lifeTime_ = life;
        // Schedules another OnEnd with the new value. An end already scheduled in Start is not
        // cancelled, so both can fire.
        InvokeLife ();
    }

    /// <summary>
    /// プレイヤーの透明度を設定する
    /// </summary>
    /// <param name="alpha">Alpha.</param>
    private void SetPlayerAlpha(float alpha)
    {
        SpriteRenderer[] spriteRendererArray;
        // true includes inactive children, so every SpriteRenderer under this object, this one
        // included, gets the new alpha.
        spriteRendererArray = this.gameObject.GetComponentsInChildren<SpriteRenderer>(true);
        foreach (SpriteRenderer spriteRenderer in spriteRendererArray) {
            Color color = spriteRenderer.color;
            color.a = alpha;
            spriteRenderer.color = color;
        }
    }

    /// <summary>
    /// スプライトマスクを設定する
    /// </summary>
    private void SetupSpriteMask()
    {
        // The mask is added before the checks below, so it exists without a sprite if they return
        // early. An active player-tagged object must exist at Awake.
        spriteMask_ = this.gameObject.AddComponent<SpriteMask>();

        SpriteRenderer spriteRenderer = this.GetComponent<SpriteRenderer>();
        SpriteRenderer playerRenderer = GameObject.FindWithTag (Define.GetTagName (Define.TagId.TAG_PLAYER)).GetComponent<SpriteRenderer> ();

        if (spriteRenderer == null || playerRenderer == null) {
            return;
        }
        // Restricts the mask to renderers on the player's sorting layer whose order lies between 0
        // and the player's own order.
        spriteMask_.isCustomRangeActive = true;

        spriteMask_.sprite = spriteRenderer.sprite;
        maskSpriteName_ = spriteMask_.sprite.name;
        spriteMask_.frontSortingLayerID = playerRenderer.sortingLayerID;
        spriteMask_.backSortingLayerID = playerRenderer.sortingLayerID;
        spriteMask_.frontSortingOrder = playerRenderer.sortingOrder;
        spriteMask_.backSortingOrder = 0;
    }

    /// <summary>
    /// マスクスプライトを更新する
    /// </summary>
    private void UpdateMaskSprite()
    {
        SpriteRenderer spriteRenderer = this.GetComponent<SpriteRenderer>();
        if (spriteRenderer == null) {
            return;
        }

        spriteMask_.sprite = spriteRenderer.sprite;
        maskSpriteName_ = spriteMask_.sprite.name;
    }

    /// <summary>
    /// 親オブジェクトを適用する
    /// </summary>
    private void RegisterChild()
    {
        GameObject obj = GameObject.FindWithTag ("Player");
        // false keeps the local position values, so the prefab's offsets become offsets from the
        // player.
        this.gameObject.transform.SetParent (obj.transform, false);
    }

    /// <summary>
    /// Coroutine alternative to Invoke; nothing starts it.
    /// </summary>
    private IEnumerator InvokeWithDelay(float time)
    {
        yield return new WaitForSeconds (time);

        OnEnd ();
    }

    /// <summary>
    /// ワンショット形式か
    /// </summary>
    /// <returns><c>true</c>, if shot was ised, <c>false</c> otherwise.</returns>
    private bool IsOneShot()
    {
        return (lifeTime_ > 0.0f);
    }

    /// <summary>
    /// スプライトが更新されたか
    /// </summary>
    /// <returns><c>true</c>, if sprite changed was ised, <c>false</c> otherwise.</returns>
    private bool IsSpriteChanged()
    {
        SpriteRenderer spriteRenderer = this.GetComponent<SpriteRenderer>();
        if (spriteRenderer == null) {
            return false;
        }
        // Compared by name, so a new sprite with the cached name does not count as a change.
        return spriteRenderer.sprite.name != maskSpriteName_;
    }

    private void OnGUI()
    {
    }
}
