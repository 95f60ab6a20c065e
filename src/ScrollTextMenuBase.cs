using UnityEngine;


/// <summary>
/// ヘルプ系スクロールページ基底クラス.
/// </summary>
public abstract class ScrollTextMenuBase : MenuBase 
{
	/// <summary>
	/// テキスト用のリソース.
	/// </summary>
	private ResourceRequest textRequest_;

	/// <summary>
	/// テキスト.
	/// </summary>
	private TextAsset textAsset_;

	/// <summary>
	/// テキストファイル名を取得する.
	/// 継承先で取得したいテキストファイルがある場合に使用.
	/// </summary>
	protected abstract string GetTextFilename();

	/// <summary>
	/// プレハブのロード.
	/// </summary>
	protected override void LoadPrefab()
	{
		base.LoadPrefab();

		// The text is loaded together with the prefabs, so IsCompletedLoading waits for both.
		AddPrefabLoadRequest(MenuCommonData.ChildObjectType.SCROLL_TEXT_CONTROLLER);

		// テキストをロード
		textRequest_ = Resources.LoadAsync(GetTextFilename());
	}

	/// <summary>
	/// プレハブのロードが完了しているどうか.
	/// </summary>
	protected override bool IsCompletedLoading()
	{
		if(!base.IsCompletedLoading())
		{
			return false;
		}

		// The base loads are checked first, then the text request.
		return textRequest_.isDone;
	}

	/// <summary>
	/// テキストアセットを取得する.
	/// </summary>
	protected TextAsset GetTextAsset()
	{
		// This returns null if the file is missing or is not a TextAsset.
		return textRequest_.asset as TextAsset;
	}

	/// <summary>
	/// テキストアセットのアンロード処理.
	/// </summary>
	protected void UnloadTextAsset()
	{
		// After unloading, GetTextAsset must not be used.
		Resources.UnloadAsset(textRequest_.asset);
	}
}
