/*
 * Drives the hunt-mode death screen. It shows the saved coin and medal totals and the hunt level,
 * and offers three ways on: going home, spending one medal to retry, or watching a rewarded video
 * to retry for free. Retries and going home go through ChalengeLevelManager, while a missing medal
 * or video is reported through LlamaWarningHunt.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HuntDieScreen : MonoBehaviour {
    public Text badgeTxt;
    public Text coins;

    public Text huntRibbonText;

    public GameObject medalGroup;
    public GameObject llamaGroup;


    // Use this for initialization
    void Start() {
        coins.text = God._god.totalCoins.ToString();
        badgeTxt.text = God._god.totalMedals.ToString();

        huntRibbonText.text = LocalizationManager.Localize("[HUNT]") + " " + God._god.huntLevel;
    }

    // Update is called once per frame
    void Update() {
        // Escape is ignored while the warning popup is open, so the Back key does not leave the
        // screen behind it.
        if (Input.GetKeyDown(KeyCode.Escape)) {
            if (LlamaWarningHunt._llamaWarning.gameObject.activeSelf)
                return;

            ChalengeLevelManager._chalengeLevelManager.HomeScreen();
        }
    }

    public void HomeSceen() {
        SoundManager._soundManager.ButtonOk();
        ChalengeLevelManager._chalengeLevelManager.HomeScreen();
    }

    public void UseMedal() {
        if(God._god.totalMedals <= 0) {
            LlamaWarningHunt._llamaWarning.NoMedal();
        }
        else {
            God._god.totalMedals--;
            ChalengeLevelManager._chalengeLevelManager.Retry();
        }
    }

    public void ShowRewardedVideo() {
        if (AdsManager._adsManager.VideoIsReady()) {
            AdsManager._adsManager.rewardPlayer = false;
            AdsManager._adsManager.ShowRewardBasedVideo();
            StartCoroutine(GetReward());
        }
        else {
            LlamaWarningHunt._llamaWarning.NoVideo();
        }
    }

    /// <summary>
    /// Waits 0.3 s, then polls every frame until the ads manager raises rewardPlayer. The flag is
    /// cleared again so a later wait does not pass at once, and only then is the level retried.
    /// </summary>
    IEnumerator GetReward() {
        yield return new WaitForSeconds(0.3f);          //esperar um pouco pro flag rewardVideo ser att

        while (!AdsManager._adsManager.rewardPlayer) {          //wait until watched all video
            yield return null;
        }

        AdsManager._adsManager.rewardPlayer = false;
        ChalengeLevelManager._chalengeLevelManager.Retry();
    }

}
