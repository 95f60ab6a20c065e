/// <summary>
/// Care command button with the book icon and its play label; a click asks the Player-tagged object
/// to play the book-reading action.
/// </summary>
public class PlayBookButton : CareCommandButtonBase
{
    protected PlayBookButton()
        : base(MenuCommonData.ButtonIconType.PLAY_BOOK, "SYS_MENU_1-2_play_01") { }

    protected override void OnClick()
    {
        base.OnClick();

        MessageSender.SendWithTag("Player", "PlayAction", PlayerController.PlayerActionType.ACT_READ_BOOK);
    }
}
