/*
 * Drives the out-of-funds popup: each NoCoins or NoMedal entry records which screen asked, shows
 * the popup with an enter animation and a localized question, and YesStore opens the buy screen.
 * Start registers the static instance and hides the popup, unless God's openStore flag asks it to
 * jump straight to the store, in which case it clears that flag.
 */
using UnityEngine;
using UnityEngine.UI;
public class LlamaWarning : MonoBehaviour {
	public static LlamaWarning _llamaWarning;

	Animator _anim;
	public GameObject yesBt;
	public GameObject noBt;
	public GameObject storeGroup;
    public GameObject cusomizeLlama;
	public Text questionText;

	public string currentScreen;

	void Start () {
        
        _llamaWarning =this;
		_anim = GetComponent<Animator> ();

		if (God._god.openStore) {
			
			YesStore ();
			God._god.openStore =false;
            
        }else{
			gameObject.SetActive (false);
		}

	}

	void Update () {
		if (Input.GetKeyDown(KeyCode.Escape)) {
			Cancel();
		}


	}


	public void NoCoinsLlama(){
		SetActiveTrue ();
		currentScreen = "Llama";
		questionText.text = LocalizationManager.Localize("[NO_FOUNDS_LLAMA]");
	}

	public void YesStore(){
		// Coming from the llama screen, the customize panel is closed before the store opens.
		if (currentScreen == "Llama") {
            cusomizeLlama.SetActive(false);
        }
		SoundManager._soundManager.ButtonConfirm ();
		storeGroup.GetComponent<BuyScreen> ().OpenScreen ();

        _anim.Play("LlamaWarningExit");

    }

	public void NoCoinsTemple(){
        currentScreen = "Temple";
        SetActiveTrue ();
		questionText.text = LocalizationManager.Localize("[NO_FOUNDS_TEMPLE]");
	}

	public void NoMedal(){
		currentScreen = "Medal";
		SetActiveTrue ();
		questionText.text = LocalizationManager.Localize("[NO_FOUNDS_MEDAL]");
	}

	public void SetActiveFalse(){

		gameObject.SetActive (false);
	}

	public void SetActiveTrue(){
		gameObject.SetActive (true);

		SoundManager._soundManager.ButtonBack ();
		_anim.Play ("LlamaWarningEnter");
	}

	public void Cancel(){
		SoundManager._soundManager.ButtonBack ();
		_anim.Play ("LlamaWarningExit");
	}

    
}
