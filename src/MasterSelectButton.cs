/*
 * Opens a message-style dialog and attaches a MasterSelectDialog carrying the gender stored by
 * SetMasterGender, which must be called before the dialog is built for the choice to reach it.
 */
using UnityEngine;

public class MasterSelectButton : OpenDialogButtonBase
{
    private PlayerStatusManager.Gender gender_;

    protected override void Start()
    {
        base.Start();

        SetDialogType( DialogCommonData.DialogType.DIALOG_MESSAGE );
    }

    public void SetMasterGender( PlayerStatusManager.Gender gender )
    {
        gender_ = gender;
    }

    protected override void AddScriptToDialog(ref GameObject dialogObject)
    {
        base.AddScriptToDialog(ref dialogObject);

        MasterSelectDialog dialog = dialogObject.AddComponent<MasterSelectDialog>();
        dialog.SetMasterGender( gender_ );
    }
}
