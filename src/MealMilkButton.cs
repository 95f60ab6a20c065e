/// <summary>
/// Care command button with the milk icon and first meal label; a click asks the Player-tagged
/// object to play the milk-drinking action.
/// </summary>
public class MealMilkButton : CareCommandButtonBase
{
    protected MealMilkButton()
        : base(MenuCommonData.ButtonIconType.MEAL_MILK, "SYS_MENU_1-1_meal_00") { }

    protected override void OnClick()
    {
        base.OnClick();

        MessageSender.SendWithTag("Player", "PlayAction", PlayerController.PlayerActionType.ACT_DRINK_MILK);
    }
}
