/*
 * Sets up the main menu: it resets the world to 0, starts the menu music, shows the coin and medal
 * totals, and may open the daily reward screen. SelectLevel starts a level of the current world
 * through the Loading scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class InitialSceneManager : MonoBehaviour {

    public static InitialSceneManager _initialSceneManager;

    public Text coins;
    public Text badges;
    public GameObject dailyRewardScreen;

    private void Awake() {
        _initialSceneManager = this;
    }

    // Use this for initialization
    public void Start() {
        God._god.currentWorld = 0;

        God._god.lastScene = "Inicial";

        SoundManager._soundManager.PlayMainMenuMusic();

        SetCoins();

        // The reward needs server time from God's GetServerTime, more than 65000 seconds since
        // lastDaily, and an existing RemoveAds key, which Save writes and which therefore marks an
        // existing save.
        if (God._god.gotTime) {
            double secondsSinceDaily = God._god.NewDailyReward(God._god.lastDaily);
            if (secondsSinceDaily > 65000) {
                if (PlayerPrefs.HasKey("RemoveAds")) {              //only give the reward after checking if is not the first time
                    dailyRewardScreen.SetActive(true);
                }
            }
        }

        God._god.firtsOpening = false;
    }

    public void SelectLevel(int id) {
        God._god.currentLevel = id;
        God._god.levelToBeLoaded = God._god._wordsData[God._god.currentWorld].levelsData[id].levelName;
        SceneManager.LoadScene("Loading");
    }

    public void SetCoins() {
        badges.text = God._god.totalMedals.ToString();
        coins.text = God._god.totalCoins.ToString();
    }
}
