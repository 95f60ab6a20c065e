/*
 * Loads a CSV text asset from Resources into a dictionary that maps text ids to strings. It then
 * serves lookups by id, including servant names whose ids are built from a prefix and a character
 * name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TextDatabaseSystem : SingletonMonoBehaviour<TextDatabaseSystem>
{
	private Dictionary<string, string> textDataList_;
	private readonly string TEXT_FILE_NAME = "ixtella_system_textlist";
	private readonly string SERVANT_NAME_TEXT_ID_COMMON = "SYS_servant_name_";

	private void Awake()
	{
		if(this != Instance)
		{
			Destroy(this.gameObject);
		}
		LoadTextDatabase();
	}

	private void LoadTextDatabase()
	{
		TextAsset csv = Resources.Load(TEXT_FILE_NAME) as TextAsset;
		if (csv == null)
		{
			Debug.LogError("[" + GetType() + "] cannot load " + TEXT_FILE_NAME);
			return;
		}

		// Empty lines are dropped, so blank lines in the file add no entries.
		string[] entryList = csv.text.Split(new string[] { "\r\n", "\n" }, System.StringSplitOptions.RemoveEmptyEntries);			//テキスト項目
		textDataList_ = new Dictionary<string, string>();
		for (int i = 0; i < entryList.Length; i++)
		{
			// The first field is the id and the rest are joined with no separator, so commas
			// inside the text disappear: "A,Hello, world" stores "Hello world" under "A". Each
			// <br> then becomes a newline.
			string[] lineList = entryList[i].Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);					// ,<br>で改行 IDで列を分割してから改行

			string text = string.Empty;
			for(int j=1; j<lineList.Length; j++)		//1個目の要素がID
			{
				text += lineList[j];
			}
			text = text.Replace("<br>", "\n");
			
			// Add throws on a repeated id, so each id may appear only once in the file.
			textDataList_.Add(lineList[0], text);
		}

		Resources.UnloadAsset(csv);
	}

	public string GetText(string textId)
	{
		if(textDataList_.ContainsKey(textId))
		{
			return textDataList_[textId];
		}
		Debug.LogError("textId = " + textId + " does not exist");
		// An unknown id logs an error and returns null; ExistsText checks for an id without
		// logging.
		return null;
	}

	public bool ExistsText(string textId)
	{
		return textDataList_.ContainsKey(textId);
	}

	public string GetServantNameText(Define.CharaId charaId)
	{
		// For example, a character name X gives the id SYS_servant_name_X.
		string textId = SERVANT_NAME_TEXT_ID_COMMON + Define.GetCharaName(charaId);
		return GetText(textId);
	}
}
