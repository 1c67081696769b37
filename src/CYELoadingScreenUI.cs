/*
 * Keeps the last awoken instance for Get(); FadeToScene loads the scene directly and ignores
 * fadeIn.
 */
using UnityEngine;

public class CYELoadingScreenUI : MonoBehaviour {

	static CYELoadingScreenUI Instance;

	public static CYELoadingScreenUI Get() {
		return Instance;
	}

	void Awake() {
		Instance = this;
	}

	public void FadeToScene(string sceneName, bool fadeIn) {
		Application.LoadLevel(sceneName);
	}
}
