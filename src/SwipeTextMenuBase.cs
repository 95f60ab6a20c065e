/*
 * Base for menus whose body is swipeable text pages: it adds the page-controller prefab to the
 * load requests, then on Initialize collects page text IDs and hands them to that controller. IDs
 * are gathered upward from the start index and stop at the first index without text, so with texts
 * at 0, 1, 2 and 4 only three pages appear.
 */
using UnityEngine;
using System.Collections.Generic;

public class SwipeTextMenuBase : MenuBase
{
    protected override void LoadPrefab()
    {
        base.LoadPrefab();
        AddPrefabLoadRequest(MenuCommonData.ChildObjectType.TEXT_PAGE_CONTROLLER);
    }

    protected override void Initialize()
    {
        base.Initialize();
        //操作用オブジェクトの代入
        pageController_ = GetChildObject(MenuCommonData.ChildObjectType.TEXT_PAGE_CONTROLLER).GetComponent<SwipeTextController>();
        //テキストIDリストの取得
        SetupTextIdList();
        //スワイプコントローラに設定
        pageController_.SetupPageText(ref textIdList_);
    }

    //テキストIDリストの取得
    protected void SetupTextIdList()
    {
        //テキスト取得開始インデックスを読み込む
        int startIndex = GetTextStartIndex();

        //テキストIDリストを初期化
        textIdList_ = new List<string>();

        //先頭のテキストIDを作成
        string mainTextId = GetMainTextId(startIndex);

        //次のテキストIDが存在しなくなるまでループ
        while (SingletonMonoBehaviour<TextDatabaseSystem>.Instance.ExistsText(mainTextId))
        {
            //テキストIDを追加する
            textIdList_.Add(mainTextId);

            //テキスト取得開始インデックスを増やして
            startIndex++;

            //次のテキストIDを調べる
            mainTextId = GetMainTextId(startIndex);
        }
    }

    /// <summary>
    /// Subclasses override this to skip leading pages; the default starts at index 0.
    /// </summary>
    protected virtual int GetTextStartIndex()
    {
        return 0;
    }

    private List<string> textIdList_;

    private SwipeTextController pageController_;

}
