/*
 * Fills the hunt panel of the world-select screen with the hunt number and the hunt level of the
 * next balloon. A hunt starts by spending one medal and loading, through the Loading scene, the
 * world 0 level for the current huntLevel.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class HuntWorld : MonoBehaviour {

    public Text title;
    public Text nextPrize;

    int nextBalloonLevel;
    
    public GameObject goHuntBt;

    // Use this for initialization
    void Start() {
        // At or past the last hunt level, the title shows huntLevel - 1.
        if (God._god.huntLevel < God._god._wordsData[0].levelsData.Length) {
            title.text = LocalizationManager.Localize("[HUNT]") + " " + God._god.huntLevel;
        }
        else {
            title.text = LocalizationManager.Localize("[HUNT]") + " " + (God._god.huntLevel - 1);
        }
    }

    private void OnEnable() {
        SetScreen();
    }

    public void SetScreen() {
        // Takes the first balloon from index 1 whose unlockLevel is above huntLevel; huntLevel 4
        // with unlock levels 6 and 10 picks 6 and shows 5. If none matches, the field keeps its
        // earlier value, which starts at 0 and hides the hunt button.
        for (int i = 1; i < God._god._balloons.Length; i++) {
            if (God._god.huntLevel < God._god._balloons[i].unlockLevel) {
                nextBalloonLevel = God._god._balloons[i].unlockLevel;
                break;
            }
        }

        if (nextBalloonLevel == 0) {
            nextPrize.text = LocalizationManager.Localize("[MORE_SOON]");
            goHuntBt.SetActive(false);
        }
        else {
            nextPrize.text = LocalizationManager.Localize("[NEXT_BALLOON]") + " " + (nextBalloonLevel - 1);
        }
    }

    public void GoHunt() {
        if (SelectWorldScreen._selectWorldscreen.currentZoomed != 0)    //to prevent clicking if you just zoomed out
            return;

        if (God._god.totalMedals > 0) {
            God._god.currentWorld = 0;
            // huntLevel is 1-based, so hunt 1 loads entry 0.
            God._god.levelToBeLoaded = God._god._wordsData[God._god.currentWorld].levelsData[God._god.huntLevel - 1].levelName;

            God._god.totalMedals--;
            SoundManager._soundManager.ButtonConfirm();
            SceneManager.LoadScene("Loading");
        }
        else {
            LlamaWarning._llamaWarning.NoMedal();
        }
    }

}
