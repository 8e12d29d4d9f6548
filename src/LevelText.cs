/*
 * Writes the localized level label as 'level+1 - world', e.g. index 0 in world 2 gives '1-2', and
 * hides the time-attack marker when that mode is off.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelText : MonoBehaviour {
	public Text levelTxt;
	public GameObject timeAtack;

	void Start () {
		

        if (God._god.timeAtack==false)
        {
            timeAtack.SetActive(false);
        }

		levelTxt.text = LocalizationManager.Localize("[LEVEL]") + " "+ (God._god.currentLevel+1) +"-"+(God._god.currentWorld);
	}

	void SetActiveFalse()
	{
		gameObject.SetActive (false);
	}

}
