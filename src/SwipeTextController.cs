/*
 * Shows one text per swipe page. SetupPageText sets the page count to the number of IDs and
 * resolves each ID through the text database in order. It then writes text i into the first Text
 * component under page i.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

//-------------------------------------------------------------
// Description : メニュー用スワイプオブジェクトクラス（テキスト表示用）
//-------------------------------------------------------------
public class SwipeTextController : SwipeObjectBase
{
    //--------------------------------
    // メンバ変数
    //--------------------------------
    // 表示するテキストのリスト
    private List<string> pageTextList_;

    //--------------------------------
    // publicメンバ関数
    //--------------------------------
    // ページ別のテキストをセットアップ
    public void SetupPageText(ref List<string> textIdList)
    {
        // トータルページ数をセット
        SetTotalPageNum(textIdList.Count);

        // テキストリストの作成
        SetPageTextList(ref textIdList);

        // ページに合わせて表示テキストを変更
        SetAllPageText();
    }

    //--------------------------------
    // privateメンバ関数
    //--------------------------------
    // テキストリストの作成
    void SetPageTextList(ref List<string> textIdList)
    {
        // Rebuilt on each setup, so earlier texts are discarded.
        pageTextList_ = new List<string>();
        for (int i = 0; i < textIdList.Count; ++i)
        {
            pageTextList_.Add(TextDatabaseSystem.Instance.GetText(textIdList[i]));
        }
    }

    // ページ別テキストの設定
    void SetAllPageText()
    {
        // Each page object needs a Text somewhere beneath it, or GetComponentInChildren returns
        // null and the assignment throws.
        List<GameObject> objectList = GetPageObjectList();
        for (int i = 0; i < objectList.Count; ++i)
        {
            objectList[i].GetComponentInChildren<Text>().text = GetPageText(i);
        }
    }

    // ページテキスト取得
    string GetPageText(int pageIndex)
    {
        // A page with no matching text logs an error and shows an empty string instead of
        // throwing.
        if (0 <= pageIndex && pageIndex < pageTextList_.Count)
        {
            return pageTextList_[pageIndex];
        }
        else
        {
            Debug.LogError("[" + GetType().ToString() + "] Error: invalid page index " + pageIndex);
            return string.Empty;
        }
    }
}
