/*
 * Turns a horizontal ScrollRect into a page snapper. Page k sits at anchoredPosition.x = -k *
 * pageWidth_. OnEndDrag chooses a page and reports a change to the grandparent object by
 * SendMessage. SetCurrentPageIndex, which has no caller in this class, sets the target position
 * and starts the easing that Update runs.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ScrollRectExpansion : ScrollRect {
	private readonly float FORCE_VALUE = 6.0f;

	private float	pageWidth_;
	private float	destPositionX_;
	private bool	isMovingToDestPosition_;
	private int		currentPageIndex_;

	protected override void Awake()
	{
		base.Awake();

		GridLayoutGroup gridLayoutGroup = content.GetComponent<GridLayoutGroup>();
		// One page step is a cell width plus the horizontal gap between cells.
		pageWidth_ = gridLayoutGroup.cellSize.x + gridLayoutGroup.spacing.x;
	}

	protected void Update()
	{
		if (isMovingToDestPosition_) {
			// Because destPositionX_ is -pageWidth_ * currentPageIndex_, this value is the offset
			// from the target. Each frame moves distance * deltaTime * 6 back toward it; 200 px at
			// 16 ms gives a 19.2 px step, so motion slows near the end. The clamps below stop a
			// long frame from overshooting.
			float distance = pageWidth_ * currentPageIndex_ + content.anchoredPosition.x;
			float absDistance = Mathf.Abs(distance);
			if (absDistance < 0.1f) {
				content.anchoredPosition = new Vector2(destPositionX_, content.anchoredPosition.y);
				isMovingToDestPosition_ = false;
			} else {
				float addPositionValue = -(distance * Time.deltaTime * FORCE_VALUE);
				float nextPosition = content.anchoredPosition.x + addPositionValue;
				if (content.anchoredPosition.x > destPositionX_) {
					if (nextPosition <= destPositionX_) {
						nextPosition = destPositionX_;
					}
				} else {
					if (nextPosition >= destPositionX_) {
						nextPosition = destPositionX_;
					}
				}
				content.anchoredPosition = new Vector2(nextPosition, content.anchoredPosition.y);
			}
		}
	}

	public override void OnBeginDrag(PointerEventData eventData)
	{
		base.OnBeginDrag(eventData);

		isMovingToDestPosition_ = false;
	}

	public override void OnEndDrag(PointerEventData eventData)
	{
		base.OnEndDrag(eventData);

		StopMovement();

		int currentPageIndex = currentPageIndex_;
		float currentPagePosition = pageWidth_ * currentPageIndex_;
		// Dragging more than a quarter page past the current page turns one page. With width 400
		// on page 1 (position 400), a scroll of 290 picks page 0, 510 picks page 2, and anything
		// in between stays.
		float decisionModestValue = pageWidth_ / 4;

		if (-content.anchoredPosition.x < currentPagePosition - decisionModestValue) {
			currentPageIndex--;
		} else if (currentPagePosition + decisionModestValue < -content.anchoredPosition.x) {
			currentPageIndex++;
		}

		// ページのインデックスを補正する
		if (currentPageIndex < 0) {
			currentPageIndex = 0;
		} else if (currentPageIndex >= content.childCount) {
			currentPageIndex = content.childCount - 1;
		}

		if (currentPageIndex_ != currentPageIndex) {
			transform.parent.parent.SendMessage("SetCurrentPageIndex", currentPageIndex);
		} else {
			isMovingToDestPosition_ = true;
		}
	}

	private void SetCurrentPageIndex(int pageIndex)
	{
		isMovingToDestPosition_ = true;
		destPositionX_ = -(pageWidth_ * pageIndex);

		currentPageIndex_ = pageIndex;
	}
}
