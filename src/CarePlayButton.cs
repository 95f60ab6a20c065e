/// <summary>
/// Button that always opens a button-style dialog and attaches a PlaySelectDialog component to the
/// dialog object after the base setup.
/// </summary>
public class CarePlayButton : OpenDialogButtonBase
{
    protected override void Start()
    {
        base.Start();
        SetDialogType(DialogCommonData.DialogType.DIALOG_BUTTON);
    }

    protected override void AddScriptToDialog(ref UnityEngine.GameObject dialogObject)
    {
        base.AddScriptToDialog(ref dialogObject);

        dialogObject.AddComponent<PlaySelectDialog>();
    }

    protected override bool ShouldOpenDialog()
    {
        return true;
    }
}
