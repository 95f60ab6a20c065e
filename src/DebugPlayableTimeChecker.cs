/*
 * Keeps a UI Toggle in step with an int flag in SaveData, and when the flag is switched on it
 * overwrites a cache file with reset values.
 */
using UnityEngine;
using System.Text;
using System.IO;

public class DebugPlayableTimeChecker : MonoBehaviour {
	bool isCompletedInitialize_;

	/// <summary>
	/// セーブデータのキー
	/// </summary>
	readonly string SAVE_KEY = "DebugPlayableTimeCheckFlag";

	/// <summary>
	/// キャッシュファイルの名称
	/// </summary>
	readonly string CACHE_FILE_NAME = "playable_data.bin";

    /// <summary>
    /// 文字列のエンコード設定
    /// </summary>
    readonly string ENCODE_UTF_8 = "utf-8";

	/// <summary>
	/// Use this for initialization
	/// </summary>
	void Start () {
		GetComponent<UnityEngine.UI.Toggle> ().isOn = SaveData.GetInt (SAVE_KEY, 0) == 1 ? true : false;
		// Set only after loading, so a SaveTimeCheckFlag call triggered while Start assigns isOn
		// returns early instead of saving again.
		isCompletedInitialize_ = true;
	}

	/// <summary>
	/// 現在のフラグの値をセーブデータに書き込む
	/// </summary>
	public void SaveTimeCheckFlag()
	{
		if (!isCompletedInitialize_) {
			return;
		}

		bool flag = GetComponent<UnityEngine.UI.Toggle> ().isOn;
		SaveData.SetInt (SAVE_KEY, flag ? 1 : 0);

		// フラグが立った場合は行動キャッシュを空のデータで上書き
		if (flag)
		{
			ClearCacheData ();
		}
	}

	/// <summary>
	/// キャッシュデータを削除する
	/// </summary>
	void ClearCacheData()
	{
		string dstpath = Application.temporaryCachePath + "\\" + CACHE_FILE_NAME;

        // Writes the 8-byte binary form of DateTime.MinValue followed by a one-byte false.
        using (BinaryWriter bw = new BinaryWriter(File.OpenWrite(dstpath), System.Text.Encoding.GetEncoding(ENCODE_UTF_8))) {
			bw.Write(System.DateTime.MinValue.ToBinary());
			bw.Write(false);

			Debug.Log("Clear Cache Data");

			bw.Close();
        }
    }
}
