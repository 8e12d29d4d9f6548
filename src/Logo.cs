/*
 * Splash screen: waits 5 seconds, enables the fade overlay, waits 1.2 seconds, then loads the
 * Loading scene asynchronously.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class Logo : MonoBehaviour {
	public GameObject fade;

	void Start () {
		StartCoroutine (LoadNextScene ());
	}
	
	IEnumerator LoadNextScene(){
		
		yield return new WaitForSeconds (5f);
		fade.SetActive (true);
		yield return new WaitForSeconds (1.2f);
		AsyncOperation async = SceneManager.LoadSceneAsync("Loading");
		yield return async;
	}
}
