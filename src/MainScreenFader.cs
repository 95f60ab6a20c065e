/*
 * Fades the main or title screen UI either as a whole or by area, chosen with a bitmask.
 * canvasGroupList_ maps the whole screen (ALL) to the root CanvasGroup. In the main scene it also
 * maps the top, middle and bottom areas. StartFadeIn and StartFadeOut set fadeAreaFlag_ and remove
 * areas whose current alpha makes fading pointless. That mask then decides which groups ApplyColor
 * changes and which button messages SetCanvasActive sends through tag-based MessageSender calls.
 * When a fade-in ends, a follow-up runs that depends on the scene and on the game state.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// メイン画面のフェード処理
/// </summary>
public class MainScreenFader : FaderBase<MainScreenFader>
{
    /// <summary>
    /// フェード処理の対象エリア
    /// </summary>
    public enum AreaType
    {
        /// <summary>
        /// Single bits that can be combined. ALL is 1 | 2 | 4 = 7, so it means every area bit is
        /// set.
        /// </summary>
        TOP = 1,
        MIDDLE = 2,
        BOTTOM = 4,
        ALL = 7,
    }

    /// <summary>
    /// Holds only the three areas; the root group is added under ALL separately in
    /// RegisterFadeObjects.
    /// </summary>
    private readonly Dictionary<AreaType, string> AREA_OBJECT_NAME_LIST = new Dictionary<AreaType, string>
    {
        { AreaType.TOP, "AreaObject/AreaTop" },
        { AreaType.MIDDLE, "AreaObject/AreaMid" },
        { AreaType.BOTTOM, "AreaObject/AreaBottom" },
    };

    private readonly string MAIN_SCREEN_OBJECT_NAME = "ScreenMain";

    /// <summary>
    /// Rebuilt on every RegisterFadeObjects. In the title scene it holds only ALL.
    /// </summary>
    private Dictionary<AreaType, CanvasGroup> canvasGroupList_;
    /// <summary>
    /// Mask of AreaType bits tested with GetAreaTypeFlag.
    /// </summary>
    private uint fadeAreaFlag_;

    public MainScreenFader()
    {
        fadeAreaFlag_ = (uint)AreaType.ALL;
    }

    /// <summary> 初期化 </summary>
    protected override void Initialize()
    {
        // Reset and registration come before base.Initialize, because the base calls
        // SetCanvasActive and ApplyColor, and both read this mask and the group list.
        fadeAreaFlag_ = (uint)AreaType.ALL;
        RegisterFadeObjects();
        base.Initialize();

        if (Define.IsActiveScene(Define.SceneId.SCENE_TITLE))
        {
            // Base Initialize turned the canvas on (the initial flag is true). In the title scene
            // it is turned off again, which sends SetAllButtonActive false while the mask is ALL.
            SetCanvasActive(false);
        }
    }

    /// <summary> 色の適用 </summary>
    protected override void ApplyColor()
    {
        // 全て
        if (GetAreaTypeFlag(fadeAreaFlag_, AreaType.ALL))
        {
            // 各エリアに対して一括でアルファ値設定
            foreach (var areaType in canvasGroupList_.Keys)
            {
                // In full mode every registered group gets the same alpha, including the root and
                // each area.
                canvasGroupList_[areaType].alpha = GetFaderAlpha();
            }
        }
        // 一部のエリア
        else
        {
            foreach (var areaType in canvasGroupList_.Keys)
            {
                // In partial mode the root group keeps its alpha and only the masked areas change.
                if (areaType == AreaType.ALL) continue;

                // 指定のエリアのみ設定
                if (GetAreaTypeFlag(fadeAreaFlag_, areaType))
                {
                    // For example, a mask of 5 (TOP | BOTTOM) updates the top and bottom areas and
                    // leaves the middle one alone.
                    canvasGroupList_[areaType].alpha = GetFaderAlpha();
                }
            }
        }
    }

    /// <summary> キャンバスのオンオフ状態を切り替え </summary>
    protected override void SetCanvasActive(bool flag)
    {
        //　全て
        if(GetAreaTypeFlag(fadeAreaFlag_, AreaType.ALL))
        {
            // Full mode sends one broadcast to every object tagged as the main canvas.
            MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_MAIN_CANVAS), "SetAllButtonActive", flag);
        }
        else if (Define.IsActiveScene(Define.SceneId.SCENE_MAIN))
        {
            // 上部エリア
            if (GetAreaTypeFlag(fadeAreaFlag_, AreaType.TOP))
            {
                // The top area is switched through the TITLE button index only.
                MessageSender.SendWithTag(
                    Define.GetTagName(Define.TagId.TAG_MAIN_CANVAS),
                    "SetButtonActive",
                    new object[] { (int)MainButtonsController.MainButtonType.TITLE, flag });
            }

            // 下部エリア
            if (GetAreaTypeFlag(fadeAreaFlag_, AreaType.BOTTOM))
            {
                // Sends one message for each index from 0 up to and including COSTUME's numeric
                // value.
                for (int buttonIndex = 0; buttonIndex <= (int)MainButtonsController.MainButtonType.COSTUME; buttonIndex++)
                {
                    MessageSender.SendWithTag(
                        Define.GetTagName(Define.TagId.TAG_MAIN_CANVAS),
                        "SetButtonActive",
                        new object[] { buttonIndex, flag });
                }
            }
        }
    }

    /// <summary> フェードの初期アルファ値を取得 </summary>
    protected override float GetInitialAlpha()
    {
        return 0;
    }

    /// <summary> 初期のアクティブ状態を取得 </summary>
    protected override bool GetInitialCanvasActiveFlag()
    {
        return true;
    }

    /// <summary> フェードオブジェクトの登録 </summary>
    protected override void RegisterFadeObjects()
    {
        base.RegisterFadeObjects();

        // キャンバスグループのリスト生成
        canvasGroupList_ = new Dictionary<AreaType, CanvasGroup>();

        // 全体
        GameObject mainObject = transform.Find(MAIN_SCREEN_OBJECT_NAME).gameObject;
        // GetComponent can yield null here if ScreenMain has no CanvasGroup.
        canvasGroupList_.Add(AreaType.ALL, mainObject.GetComponent<CanvasGroup>());

        // メインシーンなら（タイトルにはTOP,BOTTOMのエリアは存在しない）
        if (Define.IsActiveScene(Define.SceneId.SCENE_MAIN))
        {
            // 各エリア
            foreach (var areaNameElement in AREA_OBJECT_NAME_LIST)
            {
                // Each area path is resolved under ScreenMain. The dictionary is new, so Add never
                // meets an existing key.
                canvasGroupList_.Add(areaNameElement.Key, mainObject.transform.Find(areaNameElement.Value).gameObject.GetComponent<CanvasGroup>());
            }
        }
    }

    /// <summary> フェードインが必要かどうか </summary>
    protected override bool NeedsFadeIn()
    {
        // Checks every registered group, root included, whatever the mask. For example, a root at
        // 1 with a top area at 0 still returns true.
        foreach (var areaType in canvasGroupList_.Keys)
        {
            // 最大値でないなら、フェードインが必要
            if (canvasGroupList_[areaType].alpha < 1.0f)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary> フェードアウトが必要かどうか </summary>
    protected override bool NeedsFadeOut()
    {
        // Any group above 0, the root included, means a fade-out is needed, whatever the mask.
        foreach (var areaType in canvasGroupList_.Keys)
        {
            // 最小値でないなら、フェードアウトが必要
            if (canvasGroupList_[areaType].alpha > 0f)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary> フェードイン終了時処理 </summary>
    protected override void OnFadeInEnd()
    {
        // The base class sets NONE and stops the timer before the scene-specific follow-up.
        base.OnFadeInEnd();

        if (Define.IsActiveScene(Define.SceneId.SCENE_TITLE))
        {
            // 画面フェードインを待ってからタッチスクリーン有効化
            MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_TOUCH_SCREEN), "SetActive", true);
        }
        else if (Define.IsActiveScene(Define.SceneId.SCENE_MAIN))
        {
            // 新しいキャラゲット時のフェードが終わったらメニューコード
            if (SingletonMonoBehaviour<GameController>.Instance.CheckGameFlag(GameController.GameFlag.FLAG_GET_COSTUME))
            {
                // The costume menu takes precedence, so when the costume flag is set the
                // game-clear joy message is not sent.
                List<Define.CharaId> charaIdList = SingletonMonoBehaviour<GrowthDatabase>.Instance.CollectGetableCostume();
                MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_MENU_CONTROLLER), "OpenCostumeGetMenu", charaIdList);
            }
            else if (SingletonMonoBehaviour<GameController>.Instance.IsGameClear() && !SingletonMonoBehaviour<PlayerController>.Instance.IsPlayingAchieve())
            {
                // ゲームクリアの喜びだけの場合は、メニュー出す前に喜びモーションに切り替え。
                MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_PLAYER), "GameClearJoy");
            }
        }
    }

    #region AreaFlag関連

    /// <summary>
    /// フェードしたいエリアのフラグを持っているかどうか
    /// </summary>
    private bool GetAreaTypeFlag(uint flag, AreaType areaType)
    {
        // Every bit of areaType must be present. For example, 5 & 7 = 5, which is not 7, so ALL is
        // false; 7 & 1 = 1, so TOP is true.
        return (flag & (uint)areaType) == (uint)areaType;
    }

    #endregion

    #region フェードイン・アウト関連
    /// <summary>
    /// フェードインの開始
    /// </summary>
    private void StartFadeIn(uint fadeAreaFlag)
    {
        // The requested mask is stored first and then pruned in place.
        fadeAreaFlag_ = fadeAreaFlag;

        // 個別エリアの場合のみ、処理を行う。
        // フェードするエリアタイプ以外は取り除く
        if(!GetAreaTypeFlag(fadeAreaFlag_, AreaType.ALL))
        {
            foreach (var areaType in canvasGroupList_.Keys)
            {
                if (areaType == AreaType.ALL) continue;

                // 既に表示されているメニューバーはフェードしない
                if (canvasGroupList_[areaType].alpha > 0f)
                {
                    // For example, a request of 6 (MIDDLE | BOTTOM) with the middle area already
                    // at alpha 1 leaves 4, and only the bottom area fades.
                    fadeAreaFlag_ &= ~(uint)areaType;
                }
            }
        }

        // The base call checks NeedsFadeIn across all groups, but ApplyColor uses the pruned mask.
        base.StartFadeIn();
        // Button states are set after the fade has started, whether or not the base call returned
        // early.
        SetAllButtonsState();
    }

    /// <summary>
    /// フェードアウトの開始
    /// </summary>
    private void StartFadeOut(uint fadeAreaFlag)
    {
        // This pruning also runs on a full request. For example, 7 with the top area below 1
        // becomes 6, which switches ApplyColor to partial mode.
        fadeAreaFlag_ = fadeAreaFlag;

        // フェードアウトの場合は、常にALLはなくて問題ない
        foreach (var areaType in canvasGroupList_.Keys)
        {
            if (areaType == AreaType.ALL) continue;

            // 表示されていないメニューバーはフェードしない
            if (canvasGroupList_[areaType].alpha < 1f)
            {
                // Areas that are not fully shown are cleared from the flag, so only the areas
                // still shown fade.
                fadeAreaFlag_ &= ~(uint)areaType;
            }
        }

        // The touch screen is disabled in the title scene even when the base call finds nothing to
        // fade.
        base.StartFadeOut();

        if (Define.IsActiveScene(Define.SceneId.SCENE_TITLE))
        {
            // フェードアウトはボタン押下でしか発生しないので、先にタッチスクリーンを無効化する
            MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_TOUCH_SCREEN), "SetActive", false);
        }
    }

    /// <summary>
    /// すべてのボタンに対し、初期状態設定
    /// </summary>
    private void SetAllButtonsState()
    {
        // Button animations go back to normal before the scene decides which buttons stay
        // interactive.
        ResetAllButtonsAnimeState();

        if (Define.IsActiveScene(Define.SceneId.SCENE_TITLE))
        {
            // The option button on the title screen can only be pressed once the user policy has been
            // agreed.
            if (MenuCommonData.IsAgreedUserPolicy())
            {
                // On the title screen, the option button follows the user-policy agreement flag.
                SetMainButtonInteractive((int)MainButtonsController.TitleButtonType.OPTION, true);
            }
            else
            {
                SetMainButtonInteractive((int)MainButtonsController.TitleButtonType.OPTION, false);
            }
        }
        else if (Define.IsActiveScene(Define.SceneId.SCENE_MAIN))
        {
            // ゲームオーバー状態
            if (GameController.Instance.IsGameOver())
            {
                // Game over is checked before game clear, so game over wins if both are true.
                MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_MAIN_CANVAS), "SetButtonsGameOverState");
            }
            // ゲームクリア状態
            else if (GameController.Instance.IsGameClear())
            {
                // 全ボタンを非活性
                MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_MAIN_CANVAS), "SetAllButtonInteractive", false);
            }
        }
    }

    /// <summary> メインボタンのインタラクティブ状態を切り替え </summary>
    private void SetMainButtonInteractive(int buttonIndex, bool flag)
    {
        MessageSender.SendWithTag(
                        Define.GetTagName(Define.TagId.TAG_MAIN_CANVAS),
                        "SetButtonInteractive",
                        new object[] { buttonIndex, flag });
    }

    /// <summary> 全てのボタンのアニメーション状態を初期に戻す </summary>
    private void ResetAllButtonsAnimeState()
    {
        MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_MAIN_CANVAS), "SetAllButtonAnimeNormal");
    }
    #endregion
}
