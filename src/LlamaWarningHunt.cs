/*
 * Challenge-scene popup that hides the llama and bau objects while open and restores them on
 * close. NoVideo shows only an OK button, NoMedal shows yes and no; YesStore sets God's openStore
 * flag and returns home, where LlamaWarning opens the store on arrival.
 */
using UnityEngine;
using UnityEngine.UI;

public class LlamaWarningHunt : MonoBehaviour {
	public static LlamaWarningHunt _llamaWarning;

	Animator _anim;
	public GameObject yesBt;
	public GameObject noBt;
	public Text questionText;
	public GameObject okBt;


    public GameObject llama;
    public GameObject bau;

    public string currentScreen;

	void Awake () {
		_llamaWarning =this;
		_anim = GetComponent<Animator> ();	


        		// Deactivates right after caching the Animator so the popup starts hidden; Awake
        		// has already set the static instance, so callers can still reach it.
        		gameObject.SetActive (false);
		

	}

	void Update () {
		if (Input.GetKeyDown(KeyCode.Escape)) {
			Cancel();
		}


	}


	public void NoVideo(){
		SetActiveTrue ();
        okBt.SetActive(true);
		noBt.SetActive (false);
		yesBt.SetActive (false);
		questionText.text = LocalizationManager.Localize("[NO_VIDEO]");
	}

	public void YesStore(){
		SoundManager._soundManager.ButtonConfirm ();
		God._god.openStore = true;
		ChalengeLevelManager._chalengeLevelManager.HomeScreen ();

	}



	public void NoMedal(){
		currentScreen = "Medal";
        okBt.SetActive(false);
		noBt.SetActive (true);
		yesBt.SetActive (true);
		SetActiveTrue ();
		questionText.text = LocalizationManager.Localize("[NO_FOUNDS_MEDAL]");
	}

	public void SetActiveFalse(){
        bau.SetActive(true);
        llama.SetActive(true);
        gameObject.SetActive (false);
	}

	public void SetActiveTrue(){
        gameObject.SetActive (true);
        bau.SetActive(false);
        llama.SetActive(false);

		SoundManager._soundManager.ButtonBack ();
		_anim.Play ("LlamaWarningEnter");
	}

	public void Cancel(){
		SoundManager._soundManager.ButtonBack ();
		_anim.Play ("LlamaWarningExit");
	}

    
}
