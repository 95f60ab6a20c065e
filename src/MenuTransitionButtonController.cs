/// <summary>
/// 	メニュー画面へ遷移するボタンの表示を管理するクラス
/// </summary>
public class MenuTransitionButtonController : ButtonBase {

	/// <summary>
	/// Set in the inspector; both the button label and the menu opened on click come from it.
	/// </summary>
	public MenuCommonData.MenuType nextMenuType_;

	/// <summary>
	/// ボタンの初期表示用処理
	/// </summary>
	protected override void Start()	{
		base.Start();
		// The label is the title text for this menu, with 0 as the second argument.
		SetButtonMainText(MenuCommonData.GetMenuTitleTextId(nextMenuType_, 0));
		SetupOnClickFunction();
	}

	/// <summary>
	/// ボタン押下用処理
	/// </summary>
	protected override void OnClick() {
		base.OnClick();
		OpenMenu(nextMenuType_);
	}
}
