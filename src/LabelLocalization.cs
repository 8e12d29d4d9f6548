/*
 * Sets the attached Text to the localized form of its stored text, skipping an empty string.
 */
using UnityEngine;
using UnityEngine.UI;

public class LabelLocalization : MonoBehaviour {

	public string text;

	public void Localize(){
        
        if (text == string.Empty)
        {
            return;
        }

        GetComponent<Text> ().text = LocalizationManager.Localize (text);
	}
}
