/*
 * Parameter check screen. After the base prefabs it requests a parameter area and a gender objects
 * controller, then shows the current gender from GetCurrentGender on the latter. SetParameterValue
 * maps a player status to a ParameterAreaController type and asks that controller to update it.
 * Statuses that map to NONE are ignored. The bottom button moves to MENU_NONE.
 */
using UnityEngine;

public class ParameterCheckMenu : MenuBase
{
    protected override void LoadPrefab()
    {
        base.LoadPrefab();
        AddPrefabLoadRequest(MenuCommonData.ChildObjectType.PARAMETER_CONTROLLER);
        AddPrefabLoadRequest(MenuCommonData.ChildObjectType.GENDER_OBJECTS_CONTROLLER);
    }

    // 初期化
    protected override void Initialize()
    {
        base.Initialize();

        // Only three switch objects are set here; COSTUME_GET_MESSAGE is left untouched.
        GenderSwitchObjectsController controller = GetChildObject(MenuCommonData.ChildObjectType.GENDER_OBJECTS_CONTROLLER).GetComponent<GenderSwitchObjectsController>();
        controller.SetObjectActive(GenderSwitchObjectsController.SwitchObjectType.COSTUME_COUNT, false);
        controller.SetObjectActive(GenderSwitchObjectsController.SwitchObjectType.CURRENT_GENDER, true);
        controller.SetObjectActive(GenderSwitchObjectsController.SwitchObjectType.GENDER_SELECT_MESSAGE, false);
        controller.SetCurrentGender(GetCurrentGender());
    }

    // ボタンクリック時の処理
    protected override void OnButtonClick()
    {
        base.OnButtonClick();
        GoToNextMenu(MenuCommonData.MenuType.MENU_NONE);
    }

    // パラメータの変更処理
    void SetParameterValue(PlayerStatusManager.PlayerStatusType status)
    {
        // Looked up on every call rather than cached.
        var controller = GetChildObject(MenuCommonData.ChildObjectType.PARAMETER_CONTROLLER).GetComponent<ParameterAreaController>();

        ParameterAreaController.ParameterType parameterType = GetParemterType(status);
        // NONE marks a status with no display slot, and such statuses are skipped.
        if (parameterType != ParameterAreaController.ParameterType.NONE)
        {
            controller.SetParameterValue(parameterType);
        }
    }

    // パラメータ種別を、表示するプレイヤーステータスから取得
    ParameterAreaController.ParameterType GetParemterType(PlayerStatusManager.PlayerStatusType status)
    {
        switch (status)
        {
            case PlayerStatusManager.PlayerStatusType.TYPE_WEIGHT:
                return ParameterAreaController.ParameterType.WEIGHT;
            case PlayerStatusManager.PlayerStatusType.TYPE_STRENGTH:
                return ParameterAreaController.ParameterType.STRENGTH;
            case PlayerStatusManager.PlayerStatusType.TYPE_INTELLIGENCE:
                return ParameterAreaController.ParameterType.INTELLIGENCE;
            case PlayerStatusManager.PlayerStatusType.TYPE_MAGIC:
                return ParameterAreaController.ParameterType.MAGIC;
            // Only weight, strength, intelligence and magic have slots; every other status maps to
            // NONE.
            default:
                return ParameterAreaController.ParameterType.NONE;
        }
    }
}
