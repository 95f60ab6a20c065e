/*
 * Controls the letter object. A click plays its "open" Animator trigger and disables all main
 * canvas buttons, and a private setter changes the alpha of its own sprite.
 */
using UnityEngine;

public class LetterController : MonoBehaviour
{
    void Start()
    {
        
    }
    
    void Update()
    {
    }
    
    /// <summary>
    /// プレイヤーの透明度を設定する
    /// </summary>
    /// <param name="alpha">Alpha.</param>
    private void SetPlayerAlpha(float alpha)
    {
        SpriteRenderer spriteRenderer = gameObject.GetComponent <SpriteRenderer>();
        Color color = spriteRenderer.color;
        // Only alpha changes, and RGB stays as it was. The object needs a SpriteRenderer.
        color.a = alpha;
        spriteRenderer.color = color;
    }
    
    /// <summary>
    /// 手紙をクリックしたときの挙動
    /// </summary>
    public void OnClick()
    {
        // 開く演出をする
        Animator anime = GetComponent<Animator>();
        anime.SetTrigger("open");

        // ボタンを押せないようにする
        MessageSender.SendWithTag<bool>(Define.GetTagName(Define.TagId.TAG_MAIN_CANVAS), "SetAllButtonInteractive", false);
    }
}
