/*
 * Shows the user policy as scrolling text in one of two modes, fixed by the agreement flag read in
 * Awake. Once agreed, only the text is shown and the bottom button keeps its base label and
 * returns to MENU_OPTION_TOP. Before agreement, an extra sub button prefab is requested and a
 * check box with a caution text appears. The bottom button is then labelled disagree and closes
 * the menu. The sub button, labelled agree, is enabled by ticking the box and on click saves
 * IsAgreedUserPolicy as 1 and closes the menu.
 */
using UnityEngine;

//-------------------------------------------------------------
// Description : ユーザーポリシーメニュー
//-------------------------------------------------------------
public class UserPolicyMenu : ScrollTextMenuBase
{
    // テキストのファイル名
    private readonly string TEXT_FILENAME = "obrora_user_policy";

    // チェックボックスの注意書き
    private readonly string CHECK_BOX_TEXT_ID = "SYS_MENU_0-5_check_message";
    // 同意するボタンの表記
    private readonly string AGREE_BUTTON_TEXT_ID = "SYS_MENU_0-5_button_agree";

    // 同意しないボタンの表記
    private readonly string DISAGREE_BUTTON_TEXT_ID = "SYS_MENU_0-5_button_disagree";

    private ScrollAreaController textController_;
    private MenuCommonButton subButton_;

    /// <summary>
    /// Set once in Awake and read by LoadPrefab, Initialize, GetButtonTextId and OnButtonClick, so
    /// all of them agree on the mode.
    /// </summary>
    private bool isAgreedUserPolicy_;

    //---------------------------
    // privateメンバ関数
    //---------------------------
    // 起きた時
    protected override void Awake()
    {
        // ユーザーポリシーに同意しているか（Initializeだとボタンの再生成がかかる場合があるのでこれでいい）
        isAgreedUserPolicy_ = MenuCommonData.IsAgreedUserPolicy();

        // Comes after the flag is read, so anything the base Awake triggers already sees it.
        base.Awake();
    }

    // プレハブ読み込み
    protected override void LoadPrefab()
    {
        base.LoadPrefab();
        // ユーザーポリシーに同意していない場合もう一つ読み込み
        if (!isAgreedUserPolicy_)
        {
            // 同意しないボタン
            AddPrefabLoadRequest(MenuCommonData.ChildObjectType.BOTTOM_BUTTON_SUB);
        }
    }

    // 初期化
    protected override void Initialize()
    {
        base.Initialize();

        // テキスト領域コントローラのセットアップ
        textController_ = GetChildObject(MenuCommonData.ChildObjectType.SCROLL_TEXT_CONTROLLER).GetComponent<ScrollAreaController>();
        textController_.SetScrollText(GetTextAsset().text);
        // The text has already been handed to the controller, so the asset is released right away.
        UnloadTextAsset();

        if (isAgreedUserPolicy_)
        {
            // ユーザーポリシーに同意している場合はテキストのみ
            textController_.SetChildObjectActive(ScrollAreaController.ChildObjectType.SCROLL_TEXT, true);
            textController_.SetChildObjectActive(ScrollAreaController.ChildObjectType.CHECK_BOX, false);
            textController_.SetChildObjectActive(ScrollAreaController.ChildObjectType.SCROLL_BUTTON, false);
        }
        else
        {
            // ユーザーポリシーに未同意の場合は確認用のチェックボックスも追加
            textController_.SetChildObjectActive(ScrollAreaController.ChildObjectType.SCROLL_TEXT, true);
            textController_.SetChildObjectActive(ScrollAreaController.ChildObjectType.CHECK_BOX, true);
            textController_.SetChildObjectActive(ScrollAreaController.ChildObjectType.SCROLL_BUTTON, false);
            textController_.SetCheckBoxText(TextDatabaseSystem.Instance.GetText(CHECK_BOX_TEXT_ID));
            // The callback and the sub button are set up only in this branch, matching the extra
            // prefab requested in LoadPrefab.
            textController_.SetOnCheckChangedFunction(OnCheckChanged);

            // 同意ボタンのセットアップ
            SetupSubButton();
        }
    }

    // ボタンテキストを取得
    protected override string GetButtonTextId()
    {
        // Before agreement the main button reads as disagree, since agreeing is done with the sub
        // button.
        return (isAgreedUserPolicy_) ? base.GetButtonTextId() : DISAGREE_BUTTON_TEXT_ID;
    }

    // ボタンクリック時（戻る・同意しない）
    protected override void OnButtonClick()
    {
        base.OnButtonClick();
        if (isAgreedUserPolicy_)
        {
            // オプションメニューへ戻る
            GoToNextMenu(MenuCommonData.MenuType.MENU_OPTION_TOP);
        }
        else
        {
            // 自分を閉じる
            CloseMenu();
        }
    }

    // 同意ボタンをクリックした時
    void OnSubButtonClick()
    {
        // 操作禁止状態なら処理を行わない
        if (!MenuCommonData.CanExecuteButtonOnClick(gameObject.scene.name))
        {
            // Leaves the agreement unsaved while buttons may not run.
            return;
        }

        // SE再生
        subButton_.PlaySelectSE();

        // セーブしてユーザーポリシーに同意したことにする
        SaveData.SetInt("IsAgreedUserPolicy", 1);
        // 自分を閉じる
        CloseMenu();
    }

    // テキストのファイル名を取得
    protected override string GetTextFilename()
    {
        return TEXT_FILENAME;
    }

    // チェックボックスの状態が変化した時の処理
    void OnCheckChanged(bool flag)
    {
        // 選択時の効果音を再生（ボタンクリック時の効果音が鳴らず、違和感が出るため追加）
        MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_SE_CONTROLLER), "PlaySE", SeController.SeType.SE_SELECT_BUTTON);
        // 未同意用のボタンの操作可能フラグを更新
        subButton_.SetInteractable(flag);
    }

    // サブボタンのセットアップ
    void SetupSubButton()
    {
        // コンポーネント取得
        subButton_ = GetChildObject(MenuCommonData.ChildObjectType.BOTTOM_BUTTON_SUB).AddComponent<MenuCommonButton>();

        // 各種情報をセット
        subButton_.SetButtonMainText(AGREE_BUTTON_TEXT_ID);
        // 最初は操作不能にしておく
        subButton_.SetInteractable(false);
        // Starts disabled so the policy cannot be accepted until OnCheckChanged receives true;
        // unticking the box disables it again.
        subButton_.SetOnClickFunction(OnSubButtonClick);
    }
}
