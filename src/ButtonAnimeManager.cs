/*
 * Singleton that holds an inspector-assigned list of button animator controllers and hands one out
 * by index; an index outside the list logs an error and returns null.
 */
using UnityEngine;

public class ButtonAnimeManager : SingletonMonoBehaviour<ButtonAnimeManager> {

	public RuntimeAnimatorController[] buttonAnimeList_;

	public RuntimeAnimatorController GetButtonAnime(int animeIndex) {
		if (0 <= animeIndex && animeIndex < buttonAnimeList_.Length) return buttonAnimeList_[animeIndex];
		Debug.LogError("[" + GetType() + "] Error: invalid animeIndex = " + animeIndex);
		return null;
	}

	//------------------------------------------------------
	// Privates
	//------------------------------------------------------

	void Awake() {
		// Any copy that is not the shared Instance destroys its whole GameObject.
		if (this != Instance) {
			Destroy(this.gameObject);
		}
	}
}
