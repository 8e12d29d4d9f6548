/*
 * Pause menu that freezes gameplay by setting timeScale to 0 and restores 1 before resuming,
 * retrying or going home. Retry and home go to the in-game manager when present, otherwise to the
 * challenge manager.
 */
using UnityEngine;

public class PauseScreen : MonoBehaviour {
	public static PauseScreen _pauseScreen;

	void Awake () {
		_pauseScreen = this;
		gameObject.SetActive (false);
	}

	public void PauseGame (){
        SoundManager._soundManager.PlayDefaultButton();
		gameObject.SetActive (true);
		Time.timeScale = 0;
		SoundManager._soundManager.WalkOff ();
	}

	public void UnPause(){
		SoundManager._soundManager.PlayDefaultButton ();
		Time.timeScale = 1;
		gameObject.SetActive (false);
		// The walking sound resumes only if the character is still Moving.
		if (Character._character._state == Character.State.Moving) {
			SoundManager._soundManager.WalkOn ();
		}
	}

	public void Retry(){
		Time.timeScale = 1;
		
		SoundManager._soundManager.ButtonConfirm ();
		if (InGameSceneManager._inGameSceneManager != null) {
			InGameSceneManager._inGameSceneManager.Retry ();
		} else {
			ChalengeLevelManager._chalengeLevelManager.Retry ();
		}
		
	}
	void Update () {
	
		// Update runs only while the menu is active, so Escape here only resumes.
		if (Input.GetKeyDown(KeyCode.Escape)) {

			UnPause();
		}
	}

	public void HomeScren(){
		SoundManager._soundManager.ButtonOk ();
		Time.timeScale =1;
		if (InGameSceneManager._inGameSceneManager != null) {
			InGameSceneManager._inGameSceneManager.HomeScreen ();
		} else {
			ChalengeLevelManager._chalengeLevelManager.HomeScreen ();
		}
	}


}
