/*
 * Tracks one left-button press across frames. MonitorTouchEvent records where the press started
 * and flags a drag once it moves far enough. MonitorReleaseEvent clears that state on release, so
 * in the release frame callers must check IsDragging before calling it.
 */
using UnityEngine;

public class DetectTouchEvent : MonoBehaviour {
	private readonly int DRAG_THRESHOLD = 160;

	private bool isTouching_;
	private bool isDragging_;
	private Vector3 touchedPosition_;

	public void MonitorTouchEvent()
	{
		if (isTouching_) {
			// Once set, the drag flag stays until reset. Each axis is checked on its own: a press
			// at (100, 100) moved to (270, 120) differs by 170 pixels on x, which is over 160.
			if (!isDragging_ && IsDraggedOverThreshold()) {
				isDragging_ = true;
			}
		} else {
			if (IsTouched()) {
				isTouching_ = true;
				touchedPosition_ = Input.mousePosition;
			}
		}
	}

	public void MonitorReleaseEvent()
	{
		if (IsReleased()) {
			ResetTouchParam();
		}
	}

	public void ResetTouchParam()
	{
		isTouching_ = false;
		isDragging_ = false;
		touchedPosition_ = new Vector3();
	}

	public bool IsTouched()
	{
		return Input.GetMouseButtonDown(0);
	}

	public bool IsReleased()
	{
		return Input.GetMouseButtonUp(0);
	}

	public bool IsDragging()
	{
		return isDragging_;
	}

	public bool IsTouchedNoColliderSpace()
	{
		if (!IsTouched()) {
			return false;
		}

		if (IsTouchedCollider()) {
			return false;
		}

		return true;
	}

	public bool IsReleasedNoColliderSpace()
	{
		if (!IsReleased()) {
			return false;
		}
		
		if (IsTouchedCollider()) {
			return false;
		}

		return true;
	}

	private bool IsTouchedCollider()
	{
		// Casts from the main camera through the pointer into 2D physics; any collider hit counts.
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction);

		if (hit.collider != null) {
			return true;
		}

		return false;
	}

	private bool IsDraggedOverThreshold()
	{
		if (Mathf.Abs(Input.mousePosition.x - touchedPosition_.x) > DRAG_THRESHOLD) {
			return true;
		}
		if (Mathf.Abs(Input.mousePosition.y - touchedPosition_.y) > DRAG_THRESHOLD) {
			return true;
		}
		return false;
	}
}
