using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// 主人公選択ダイアログ表示クラス.
/// </summary>
public class MasterSelectDialog : MessageDialogBase
{
	/// <summary>
	/// 本文テキストID.
	/// </summary>
	private readonly string BODY_TEXT_ID = "SYS_MENU_0-2_dialog_00";

	/// <summary>
	/// メッセージの[gender]部分のタグ.
	/// </summary>
	private readonly string GENDER_TAG = "[gender]";

	/// <summary>
	/// 性別のテキストID.
	/// </summary>
	private Dictionary<PlayerStatusManager.Gender, string> GENDER_TEXT_ID = new Dictionary<PlayerStatusManager.Gender, string>()
	{
		{ PlayerStatusManager.Gender.GENDER_MALE,	"SYS_master_male"	},
		{ PlayerStatusManager.Gender.GENDER_FEMALE,	"SYS_master_female"	}
	};

	/// <summary>
	/// 主人公の性別データ.
	/// </summary>
	private PlayerStatusManager.Gender gender_;

	/// <summary>
	/// Start処理.
	/// </summary>
	protected override void Start()
	{
		base.Start();

		SetAllButtonsText();
		SetOnClickFunctions();

		// gender_ must be set through SetMasterGender before Start. Otherwise the enum's default
		// value is used.
		ReplaceBodyTextTag(GENDER_TAG, GetGenderText(gender_));

		SetDisplaytCharaId(Define.GetMasterCharaId(gender_));
	}

	/// <summary>
	/// Update処理.
	/// </summary>
	protected override void Update()
	{
		base.Update();
	}

	/// <summary>
	/// 本文テキストIDを取得する.
	/// </summary>
	/// <returns>本文テキストID</returns>
	protected override string GetBodyTextId()
	{
		return BODY_TEXT_ID;
	}

	/// <summary>
	/// 主人公性別を設定する.
	/// </summary>
	/// <param name="gender">設定したい性別</param>
	public void SetMasterGender(PlayerStatusManager.Gender gender)
	{
		gender_ = gender;
	}

	/// <summary>
	/// 左ボタンクリック時の処理.
	/// </summary>
	protected override void OnLeftButtonClick()
	{
		base.OnLeftButtonClick();

		// 主人公性別を設定するプレイヤー性別変更メッセージを送信
		MessageSender.SendWithTag<PlayerStatusManager.Gender>(Define.GetTagName(Define.TagId.TAG_GAME_CONTROLLER), "SetPlayerGender", gender_);

		// メイン画面に遷移するシーン遷移メッセージを送信
		MessageSender.SendWithTag<Define.SceneId>("SceneController", "ChangeScene", Define.SceneId.SCENE_MAIN);

		// ここで、ゲーム状態が初期値になるように呼ぶ
		MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_GAME_CONTROLLER), "InitializeGame");
	}

	/// <summary>
	/// 立ち絵を表示可能かどうかのフラグを取得する.
	/// </summary>
	/// <returns>立ち絵を表示可能かどうかのフラグ(表示可能 : true, 表示不可能 : false)</returns>
	protected override bool IsCharaImageActive()
	{
		return true;
	}

	/// <summary>
	/// 性別情報のテキストを取得する.
	/// </summary>
	private string GetGenderText(PlayerStatusManager.Gender gender)
	{
		// Only the male and female keys exist. Any other gender value throws KeyNotFoundException.
		return SingletonMonoBehaviour<TextDatabaseSystem>.Instance.GetText(GENDER_TEXT_ID[gender]);
	}
}
