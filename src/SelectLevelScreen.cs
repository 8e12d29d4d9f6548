/*
 * Level-select panel for God's current world: SetScreen totals level stats into a completion
 * percent, total time and trophy colour, sets localized titles, then a coroutine reveals up to 12
 * level buttons. SetScreenOff undoes this and restores the main buttons and world canvas.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class SelectLevelScreen : MonoBehaviour {
	public Text tittle;
	public Text subtittle;
	public Text percentCompleted;
	public Image trofy;
	public Text totalTimeTxt;
	public LevelButton[] _buttons;
	public GameObject mainScreenBts;
	public Color[] trofyColors;
    public GameObject worldCanvas;
    public static SelectLevelScreen _selectLevelScreen;

    void Awake(){
        _selectLevelScreen = this;
    }

	/// <summary>
	/// Awake has already set the static instance, so other code reaches it after Start hides the
	/// panel.
	/// </summary>
	void Start () {
		gameObject.SetActive (false);
	}

    void Update()
    {

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            SetScreenOff();
        }
    }


    public void SetScreen(){
		gameObject.SetActive (true);
		float totalTime = 0;
		float trofyPoints = 0;
		int levelsPlayed = 0;
		int llamasWon = 0;
		for (int i = 0; i < God._god._wordsData[God._god.currentWorld].levelsData.Length; i++) {
			if(God._god._wordsData[God._god.currentWorld].levelsData[i].llama){
				llamasWon ++;
			}
			// A bestTime above 0 marks a played level, and each adds 4 minus its trophy index, so
			// lower indexes score more.
			if(God._god._wordsData[God._god.currentWorld].levelsData[i].bestTime>0){
				levelsPlayed ++;
				totalTime +=God._god._wordsData[God._god.currentWorld].levelsData[i].bestTime;
				trofyPoints+= 4 - God._god._wordsData[God._god.currentWorld].levelsData[i].currentTrofy;
			}
		}

		// Total time and trophy colour are set only once every level has a time; e.g. 61.5 seconds
		// shows 01:01:50.
		if (levelsPlayed == God._god._wordsData [God._god.currentWorld].levelsData.Length) {
			int wholeSeconds =(int)totalTime;
			int minutes = wholeSeconds / 60; 
			int seconds = wholeSeconds % 60; 
			float hundredths = (totalTime - wholeSeconds) * 100;

			// Clamped so rounding in the format cannot show 100.
			if(hundredths>99){
				hundredths = 99;
			}

			totalTimeTxt.text = string.Format("{0:00}:{1:00}:{2:00}",minutes,seconds,hundredths);
			// 36 divided by the points picks the colour index; e.g. 12 points gives index 3.
			trofy.color = trofyColors[(int)( 36/trofyPoints )];
		}

		// Each llama adds 5.3 points to the trophy points; 99 or more shows as 100 in trophy
		// colour 1.
		int percent = (int)(llamasWon*5.3f+trofyPoints);
		if (percent >= 99) {
			percent = 100;
			percentCompleted.color = trofyColors[1];
		} else {
			percentCompleted.color =Color.white;
		}
		percentCompleted.text = percent+ "% "+LocalizationManager.Localize("[COMPLETED]");

		tittle.text =LocalizationManager.Localize("[TEMPLE]") +" "+ God._god._wordsData [God._god.currentWorld].worldID;
		subtittle.text =LocalizationManager.Localize("[WORLD_1_SUB]");
		SoundManager._soundManager.ButtonOk ();

		StartCoroutine (SetButtons ());
	}
	IEnumerator SetButtons(){
		// Waits half a second before hiding the world canvas, then staggers buttons 0.05 seconds
		// apart.
		yield return new WaitForSeconds (0.5f);
        worldCanvas.SetActive(false);
        for (int i = 0; i < 12; i++) {
			if(i<God._god._wordsData [God._god.currentWorld].levelsData.Length){
				_buttons[i].SetButtons();
			} else {
				_buttons[i].gameObject.SetActive (false);
			}
			yield return new WaitForSeconds(0.05f);

		}

		mainScreenBts.SetActive (false);
	}
	public void SetScreenOff(){
		for (int i = 0; i < _buttons.Length; i++) {
			_buttons[i].gameObject.SetActive (false);
		}

		SoundManager._soundManager.ButtonBack ();
		mainScreenBts.SetActive (true);
        worldCanvas.SetActive(true);
		gameObject.SetActive (false);
	}
}
