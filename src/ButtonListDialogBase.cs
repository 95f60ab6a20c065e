/*
 * Sets the per-page slot count of ButtonDialogBase to three buttons.
 */
using UnityEngine;

// スワイプ操作でページが切り替わり、ページごとに特有のボタンが3つあるダイアログ
public abstract class ButtonListDialogBase : ButtonDialogBase {
	private readonly int PAGE_MAX_BUTTON_NUM = 3;

	protected override int GetPageMaxButtonNum()
	{
		return PAGE_MAX_BUTTON_NUM;
	}
}
