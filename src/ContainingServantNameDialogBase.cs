/*
 * A message dialog whose body text names a chosen servant. Start first runs the MessageDialogBase
 * setup, which loads the body text and shows the character image. It then sets the button labels
 * and click handlers, replaces each "[servant_name]" tag in the shown text with the servant's
 * name, and loads that servant's sprite. SetCharaId has to be called before Start runs, because
 * Start reads the stored ID.
 */
using UnityEngine;

public abstract class ContainingServantNameDialogBase : MessageDialogBase
{
	//===============================================//
	// 変数
	//===============================================//

	// 表示する文字列に含まれる召使い名を置き換えるためのタグ
	private readonly string SERVANT_NAME_TAG = "[servant_name]";

	// 選んだ召使いのキャラID
	private Define.CharaId charaId_;

	//===============================================//
	// 関数
	//===============================================//

	// Use this for initialization
	protected override void Start()
	{

		// 親クラスのStart関数を使用
		base.Start();

		// ボタンの文字設定
		SetAllButtonsText();

		// ボタンのボタンタッチ時の処理を設定
		SetOnClickFunctions();

		// 文章中の召使い名を書き換え
		ReplaceBodyTextTag(SERVANT_NAME_TAG, GetServantNameReplaceText());

		// 召使いの画像を設定
		SetDisplaytCharaId(GetCharaId());
	}

	// 選んだ召使いのキャラIDを設定
	public void SetCharaId(Define.CharaId charaId)
	{
		charaId_ = charaId;
	}

	// 選んだ召使いのキャラIDを返す
	protected Define.CharaId GetCharaId()
	{
		return charaId_;
	}

	/// <summary>
	/// Virtual so a subclass can put different text in place of the tag; by default it looks up the
	/// stored character's name in the text database.
	/// </summary>
	protected virtual string GetServantNameReplaceText()
	{
		return SingletonMonoBehaviour<TextDatabaseSystem>.Instance.GetServantNameText(GetCharaId());
	}

	// 召使いの画像を表示
	protected override bool IsCharaImageActive()
	{
		return true;
	}
}
