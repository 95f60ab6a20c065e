/// <summary>
/// Configures a menu-transition button with its target menu, and shows the icon derived from that
/// menu type only when the icon is enabled.
/// </summary>
public class HowToPlayCommonButton : MenuTransitionButtonController
{
    public void SetButtonParam( MenuCommonData.MenuType menuType, bool isIconActive )
    {
        nextMenuType_ = menuType;

        // アイコン有効可否設定
        SetIconActive( isIconActive );

        // アイコンを表示する場合は表示設定
        if ( isIconActive )
        {
            SetIcon( MenuCommonData.GetButtonIconType( menuType ) );
        }
    }
}
