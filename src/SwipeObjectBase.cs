using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


/// <summary>
/// 左右にスワイプできるページのゲームオブジェクト基底クラス.
/// </summary>
public class SwipeObjectBase : MonoBehaviour
{
	/// <summary>
	/// ページプレハブ.
	/// </summary>
	public GameObject pagePrefab_;

	/// <summary>
	/// ページャーコントローラー.
	/// </summary>
	private PagerController pagerController_;

	/// <summary>
	/// スクロールレクトクラス.
	/// </summary>
	private ScrollRectExpansion scrollRect_;

	/// <summary>
	/// ページの親オブジェクト.
	/// </summary>
	private GameObject pageParentObject_;

	/// <summary>
	/// このオブジェクトで管理しているページオブジェクトリスト.
	/// </summary>
	private List<GameObject> pageObjectList_;

	/// <summary>
	/// スクロールビューのゲームオブジェクト名.
	/// </summary>
	private readonly string SCROLL_VIEW_OBJECT_NAME = "AreaSwipe/ScrollView";

	/// <summary>
	/// 現在のページインデックスをセットする関数名.
	/// </summary>
	private readonly string CURRENT_PAGE_SET_FUNCTION_NAME = "SetCurrentPageIndex";

	/// <summary>
	/// 全ページ数をセットする関数名.
	/// </summary>
	private readonly string TOTAL_PAGE_SET_FUNCTION_NAME = "SetTotalPageNum";

	/// <summary>
	/// ページを生成する際の親のゲームオブジェクト名.
	/// </summary>
	private readonly string PAGE_PARENT_OBJECT_NAME = "AreaSwipe/ScrollView/Viewport/Content";

	/// <summary>
	/// Awake処理.
	/// </summary>
	protected virtual void Awake()
	{
		pagerController_ = GetComponentInChildren<PagerController>();
		scrollRect_ = transform.Find(SCROLL_VIEW_OBJECT_NAME).GetComponent<ScrollRectExpansion>();
		pageParentObject_ = transform.Find(PAGE_PARENT_OBJECT_NAME).gameObject;
	}

	/// <summary>
	/// ページ数を設定する.
	/// </summary>
	/// <param name="num">ページ数</param>
	protected void SetTotalPageNum(int num)
	{
		// Each call builds a new list. Pages created by an earlier call are not destroyed here.
		pageObjectList_ = new List<GameObject>();

		// 設定したページ数分のページを生成する
		for (int i = 0; i < num; i++)
		{
			// ページの生成
			pageObjectList_.Add(Instantiate(pagePrefab_, pageParentObject_.transform));
			pageObjectList_[i].SetActive(true);
		}

		// A single page hides the pager and clamps the scroll. Several pages get elastic scrolling
		// and start at page 0.
		if (num == 1)
		{
			// ページ数が1ページなら、インジケーターの非表示
			pagerController_.gameObject.SetActive(false);
			SetScrollMovementType(ScrollRect.MovementType.Clamped);
		}
		else
		{
			// 全ページ数の設定
			pagerController_.SendMessage(TOTAL_PAGE_SET_FUNCTION_NAME, num);
			SetScrollMovementType(ScrollRect.MovementType.Elastic);
			SetCurrentPageIndex(0);
		}

	}

	/// <summary>
	/// 現在のページインデックスを設定する.
	/// </summary>
	/// <param name="pageIndex">設定するページインデックス</param>
	protected void SetCurrentPageIndex(int pageIndex)
	{
		// ページャーとスクロールビューにページインデックスを設定する
		pagerController_.SendMessage(CURRENT_PAGE_SET_FUNCTION_NAME, pageIndex);
		// The pager and the scroll view both receive the same index, which keeps them in step.
		scrollRect_.SendMessage(CURRENT_PAGE_SET_FUNCTION_NAME, pageIndex);
	}

	/// <summary>
	/// ページオブジェクトのリストを取得する.
	/// </summary>
	/// <returns>ページオブジェクトリスト</returns>
	protected List<GameObject> GetPageObjectList()
	{
		return pageObjectList_;
	}

	/// <summary>
	/// スクロールの移動のタイプを設定する.
	/// </summary>
	/// <param name="movementType">移動タイプ</param>
	protected void SetScrollMovementType(ScrollRect.MovementType movementType)
	{
		scrollRect_.movementType = movementType;
	}
}
