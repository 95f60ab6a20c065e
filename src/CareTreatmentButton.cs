/// <summary>
/// Care command button with the treatment icon and no label text ID; a click sends the cure action
/// to the object tagged Player.
/// </summary>
public class CareTreatmentButton : CareCommandButtonBase
{
    protected CareTreatmentButton()
        : base(MenuCommonData.ButtonIconType.TREATMENT, string.Empty) { }

    protected override void OnClick()
    {
        base.OnClick();

        MessageSender.SendWithTag("Player", "PlayAction", PlayerController.PlayerActionType.ACT_CURE);
    }
}
