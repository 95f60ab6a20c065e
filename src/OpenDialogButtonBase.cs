/*
 * Extends ButtonBase so a click plays the select sound. It then opens a dialog of the type set
 * through SetDialogType, or calls OnClickException when ShouldOpenDialog returns false. Opening
 * enables the scene's dialog canvas, loads the prefab asynchronously, then instantiates and
 * activates it. A subclass can attach scripts next, and the animation trigger flag is raised last.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

public abstract class OpenDialogButtonBase : ButtonBase
{
	private DialogCommonData.DialogType dialogType_;

	protected override void Start()
	{
		base.Start();
		SetupOnClickFunction();
	}
	
	public void OpenDialog()
	{
		// A type of DIALOG_NONE only logs a warning and opens nothing, so subclasses must call
		// SetDialogType first.
		if (dialogType_ == DialogCommonData.DialogType.DIALOG_NONE)
		{
			Debug.LogWarning("[" + GetType() + "] Warning: at OpenDialog(), dialogType_ is " + dialogType_);
			return;
		}

		StartCoroutine(ControlOpenDialog());
	}

	private IEnumerator ControlOpenDialog()
	{
		DialogCommonData.SetCanvasComponentActive(gameObject.scene.name, true);

		ResourceRequest prefabAsync = Resources.LoadAsync(DialogCommonData.GetDialogPrefabName(dialogType_));
		while (!prefabAsync.isDone)
		{
			yield return null;
		}

		GameObject dialogObject = DialogCommonData.InstantiateDialog(prefabAsync, gameObject.scene.name);
		dialogObject.SetActive(true);
		// Subclass scripts are attached after activation and before the animation flag is raised.
		AddScriptToDialog(ref dialogObject);
		DialogCommonData.SetAnimeTriggerFlag(gameObject.scene.name, true);
	}

	protected virtual void AddScriptToDialog(ref GameObject dialogObject)
	{
	}

	protected virtual void OnClickException()
	{
	}

	protected virtual bool ShouldOpenDialog()
	{
		return true;
	}

	protected void SetDialogType(DialogCommonData.DialogType dialogType)
	{
		dialogType_ = dialogType;
	}

	protected override void OnClick()
	{
		base.OnClick();

		if(ShouldOpenDialog())
		{
			OpenDialog();
		}
		else
		{
			OnClickException();
		}
	}
}
