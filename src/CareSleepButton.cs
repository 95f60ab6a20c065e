/// <summary>
/// Care command button with the sleep icon and no label text ID; a click tells the Player-tagged
/// object to play the sleep action.
/// </summary>
public class CareSleepButton : CareCommandButtonBase
{
    protected CareSleepButton()
        : base(MenuCommonData.ButtonIconType.SLEEP, string.Empty) { }

    protected override void OnClick()
    {
        base.OnClick();

        MessageSender.SendWithTag("Player", "PlayAction", PlayerController.PlayerActionType.ACT_SLEEP);
    }
}
