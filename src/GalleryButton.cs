/*
 * Button that plays the select sound effect on click and then opens the gallery menu.
 */
using UnityEngine;

public class GalleryButton : ButtonBase
{
    protected override void Start()
    {
        base.Start();

        SetupOnClickFunction();
    }

    protected override void OnClick()
    {
        base.OnClick();

        PlaySelectSE();

        OpenMenu(MenuCommonData.MenuType.MENU_GALLERY);
    }
}
