/// <summary>
/// Opens a message-style dialog for costume changes; SetServant must be called before the dialog is
/// built, because AddScriptToDialog hands the stored character ID to the CostumeChangeDialog it
/// attaches.
/// </summary>
public class GalleryCostumeSelectButton : OpenDialogButtonBase
{
    private Define.CharaId charaId_;

    protected override void Start()
    {
        base.Start();
        SetDialogType(DialogCommonData.DialogType.DIALOG_MESSAGE);
    }

    public void SetServant(Define.CharaId charaId)
    {
        charaId_ = charaId;
    }

    protected override void AddScriptToDialog(ref UnityEngine.GameObject dialogObject)
    {
        base.AddScriptToDialog(ref dialogObject);

        CostumeChangeDialog dialog = dialogObject.AddComponent<CostumeChangeDialog>();
        dialog.SetCharaId(charaId_);
    }
}
