/*
 * Keeps the first instance of this object alive across scene loads and destroys later duplicates.
 * In debug builds, it also loads the DebugMenu scene additively on top of the current one.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class StaticObjectsManager : SingletonMonoBehaviour<StaticObjectsManager>
{
	private void Awake()
	{
		if(this != Instance)
		{
			Destroy(gameObject);
			return;
		}

		DontDestroyOnLoad(gameObject); // 他のシーンから参照されるため、今のシーンを破棄しても残す

		// デバッグビルドならば、デバッグメニューを表示
		if(Debug.isDebugBuild)
		{
			SceneManager.LoadScene("DebugMenu", LoadSceneMode.Additive);
		}
	}
}
