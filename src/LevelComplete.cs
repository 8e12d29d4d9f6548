/*
 * Runs the normal-mode level-complete screen. It shows the coin and medal totals and a level
 * ribbon, animates coin gains, and offers time attack, the next level or home through
 * InGameSceneManager. A rewarded video, offered only if one is ready when the screen is enabled,
 * adds 100 coins.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelComplete : MonoBehaviour {

    public Text coins;
    public GameObject coinsFX;
    public GameObject videoBt;

    public Text ribonText;
    public Text badgeTxt;

    bool canBack;

    private void Update() {
        if (Input.GetKeyDown(KeyCode.Escape)) {
            // canBack turns true only one second after a video reward in AddCoins, so Escape goes
            // home only after that.
            if(canBack)
            InGameSceneManager._inGameSceneManager.HomeScreen();
        }
    }

    public void TimeAtackMode() {
        SoundManager._soundManager.ButtonOk();
       InGameSceneManager._inGameSceneManager.ChangeTimeAtackMode();
    }

    public void NextScene() {
        SoundManager._soundManager.ButtonConfirm();
        InGameSceneManager._inGameSceneManager.NextScene();
    }

    public void HomeSceen() {
        SoundManager._soundManager.ButtonOk();
        InGameSceneManager._inGameSceneManager.HomeScreen();
    }

    public void LlamaScreen() {
        
    }

    public void DisableCenario() {
        InGameSceneManager._inGameSceneManager.DisableCenario();
    }

    public void SetCoins() {
        coins.text = God._god.totalCoins.ToString();
    }

    public void EnableVideoButton() {
        videoBt.SetActive(true);
    }

    public void OnEnable() {
        SetCoins();
        badgeTxt.text = God._god.totalMedals.ToString();

        // Shows the level 1-based, then the world: level index 0 in world 2 reads 1-2 after the
        // localized word.
        ribonText.text = LocalizationManager.Localize("[LEVEL]") + " " + (God._god.currentLevel + 1) + "-" + God._god.currentWorld;

        StartCoroutine(GetCoins());

        if (AdsManager._adsManager.VideoIsReady()) {
            EnableVideoButton();
        }
    }

    public void ShowRewardedVideo() {
        videoBt.SetActive(false);
        AdsManager._adsManager.rewardPlayer = false;                      //reset flag
        AdsManager._adsManager.ShowRewardBasedVideo();
        StartCoroutine(GetReward());
    }

    /// <summary>
    /// Waits 0.3 s, then polls each frame until the ads manager raises rewardPlayer. It then adds
    /// the coins, restarts the coin effect by disabling and re-enabling it, and clears the flag for
    /// the next video.
    /// </summary>
    IEnumerator GetReward() {
        yield return new WaitForSeconds(0.3f);          //esperar um pouco pro flag rewardVideo ser att
        
        while (!AdsManager._adsManager.rewardPlayer) {          //wait until watched all video
            yield return null;
        }
       
        StartCoroutine(AddCoins());
        coinsFX.SetActive(false);
        coinsFX.SetActive(true);

        AdsManager._adsManager.rewardPlayer = false;
    }

    public IEnumerator AddCoins() {
        SoundManager._soundManager.PlayCoinsTotem();
        God._god.totalCoins += 100;
        SoundManager._soundManager.PlayCoinSplash();
        yield return new WaitForSeconds(1);
        canBack = true;
    }
        
    /// <summary>
    /// Polls every 0.1 s until the total rises, then counts up by 5 every 0.03 s and snaps to the
    /// exact total; the 100 reward coins take 20 steps.
    /// </summary>
    IEnumerator GetCoins() {
        int shownCoins = God._god.totalCoins;
        while (true) {
            while (shownCoins >= God._god.totalCoins) {
                yield return new WaitForSeconds(0.1f);
            }

            while (shownCoins < God._god.totalCoins) {
                shownCoins += 5;
                coins.text = shownCoins.ToString();
                yield return new WaitForSeconds(0.03f);
            }

            shownCoins = God._god.totalCoins;
            coins.text = shownCoins.ToString();
        }
    }
    
}
