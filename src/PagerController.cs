/*
 * Page indicator with left and right arrows and one animated dot per page. Awake maps the arrow
 * children by name, and SetTotalPageNum creates the dots. Start and SetCurrentPageIndex touch the
 * dots and arrows only when there is more than one page. Arrow clicks play a sound and send the
 * requested index to the parent object; the pager's own index changes only when
 * SetCurrentPageIndex is called on it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PagerController : MonoBehaviour
{
	public enum ArrowType
	{
		LEFT,
		RIGHT,
		MAX
	}

	public GameObject dotPrefab_ = null;

	readonly Dictionary<ArrowType, string> ARROW_NAME_LIST = new Dictionary<ArrowType, string>
	{
		{ ArrowType.LEFT,	"BtnPagerLeft"		},
		{ ArrowType.RIGHT,	"BtnPagerRight"		}
	};

	readonly string DOT_PARENT_NAME = "AreaArrowDot/AreaDot/AreaHorizontal";
	readonly string DOT_ANIMATOR_NAME = "PagerDot";
	readonly string ARROW_PARENT_NAME = "AreaArrowDot/AreaArrow";

	int totalPageNum_;
	int currentPageIndex_;
	Dictionary<ArrowType, GameObject> arrowObjectList_;
	List<GameObject> pageDotList_;

	void Start()
	{
		// Listeners are added in Start, after Awake has filled arrowObjectList_.
		arrowObjectList_[ArrowType.LEFT].GetComponent<Button>().onClick.AddListener(OnClickLeftArrow);
		arrowObjectList_[ArrowType.RIGHT].GetComponent<Button>().onClick.AddListener(OnClickRightArrow);

		if (totalPageNum_ > 1)
		{
			// Highlights the dot at whatever index was set before Start, or 0 if none was set.
			SetDotAnimeActive(currentPageIndex_, true);
		}
	}

	void Awake()
	{
		arrowObjectList_ = new Dictionary<ArrowType, GameObject>();

		GameObject arrowParent = transform.Find(ARROW_PARENT_NAME).gameObject;

		foreach (var prefabName in ARROW_NAME_LIST)
		{
			arrowObjectList_.Add(prefabName.Key, arrowParent.transform.Find(prefabName.Value).gameObject);
		}
	}

	void SetTotalPageNum(int num)
	{
		totalPageNum_ = num;

		// ドット生成
		if (totalPageNum_ > 1)
		{
			pageDotList_ = new List<GameObject>();
			Transform dotParentTransform = transform.Find(DOT_PARENT_NAME);
			// Example: num 3 instantiates three dots under the dot parent. A num of 1 or less
			// makes no dots and disables both arrows.
			for (int i = 0; i < totalPageNum_; ++i)
			{
				pageDotList_.Add(Instantiate(dotPrefab_, dotParentTransform));
			}
		}
		else
		{
			SetArrowActive(ArrowType.LEFT, false);
			SetArrowActive(ArrowType.RIGHT, false);
		}
	}

	void SetCurrentPageIndex(int index)
	{
		bool hasMultiplePage = totalPageNum_ > 1;
		if (hasMultiplePage)
		{
			SetDotAnimeActive(currentPageIndex_, false);
		}

		currentPageIndex_ = index;

		if (hasMultiplePage)
		{
			SetDotAnimeActive(currentPageIndex_, true);
			// Example with 3 pages: index 0 disables only the left arrow, index 1 enables both,
			// and index 2 disables only the right arrow.
			bool leftFlag = !(currentPageIndex_ == 0);
			SetArrowActive(ArrowType.LEFT, leftFlag);
			bool rightFlag = !(currentPageIndex_ + 1 == totalPageNum_);
			SetArrowActive(ArrowType.RIGHT, rightFlag);
		}
	}

	void SetDotAnimeActive(int index, bool flag)
	{
		Animator animator = pageDotList_[index].GetComponent<Animator>();
		animator.SetBool(DOT_ANIMATOR_NAME, flag);
	}

	void SetArrowActive(ArrowType arrowType, bool flag)
	{
		// Disables the CommonButton component and the first child Image rather than deactivating
		// the arrow object.
		arrowObjectList_[arrowType].GetComponent<CommonButton>().enabled = flag;
		arrowObjectList_[arrowType].GetComponentInChildren<Image>().enabled = flag;
	}

	void OnClickLeftArrow()
	{
		int targetIndex = currentPageIndex_ - 1;
		OnClickCommon(targetIndex);
	}

	void OnClickRightArrow()
	{
		int targetIndex = currentPageIndex_ + 1;
		OnClickCommon(targetIndex);
	}

	void OnClickCommon(int nextPageIndex)
	{
		MessageSender.SendWithTag(
			Define.GetTagName(Define.TagId.TAG_SE_CONTROLLER),
			"PlaySE",
			SeController.SeType.SE_SELECT_BUTTON
		);

		// Does not change currentPageIndex_ itself; the parent receives the target index by
		// message name.
		transform.parent.SendMessage("SetCurrentPageIndex", nextPageIndex);
	}
}
