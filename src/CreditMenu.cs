/*
 * Shows the credits as scrolling text. After base setup it takes the scroll area controller from
 * the child objects and centres the text. It shows only the text area, fills it from the text
 * asset named by GetTextFilename and sets the font size to 40. The bottom button returns to
 * MENU_OPTION_TOP.
 */
using UnityEngine;

// クレジット画面クラス
public class CreditMenu : ScrollTextMenuBase
{
    // テキストのファイル名
    private readonly string TEXT_FILENAME = "obrora_credit";

    // テキストのフォントサイズ
    private readonly int fontSize = 40;

    /// <summary>
    /// Cached in Initialize and null until it runs.
    /// </summary>
    private ScrollAreaController textController_;

    //---------------------------
    // publicメンバ関数
    //---------------------------

    // 初期化
    protected override void Initialize()
    {
        base.Initialize();

        // テキスト領域コントローラのセットアップ
        textController_ = GetChildObject(MenuCommonData.ChildObjectType.SCROLL_TEXT_CONTROLLER).GetComponent<ScrollAreaController>();
        textController_.SetAlignment(TextAnchor.MiddleCenter);
        textController_.SetChildObjectActive(ScrollAreaController.ChildObjectType.SCROLL_TEXT, true);
        textController_.SetChildObjectActive(ScrollAreaController.ChildObjectType.CHECK_BOX, false);
        textController_.SetChildObjectActive(ScrollAreaController.ChildObjectType.SCROLL_BUTTON, false);
        textController_.SetScrollText(GetTextAsset().text);
        textController_.SetScrollTextFontSize(fontSize);
    }

    // ボタンクリック時
    protected override void OnButtonClick()
    {
        base.OnButtonClick();
        // オプションメニューへ戻る
        GoToNextMenu(MenuCommonData.MenuType.MENU_OPTION_TOP);
    }

    // テキストのファイル名を取得
    protected override string GetTextFilename()
    {
        // Overridden so the base class receives this menu's own file name.
        return TEXT_FILENAME;
    }
}
