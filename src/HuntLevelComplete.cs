/*
 * Runs the hunt-mode victory screen. On enable it shows the coin and medal totals and starts a
 * counter that animates coin gains. It also unlocks the balloon whose unlock level equals the
 * current hunt level. EndLevel then either shows that balloon or goes straight to the navigation
 * buttons, and CloseBalloonGroup brings the buttons back after a balloon is shown. Escape returns
 * home only once either path has set canBack.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HuntLevelComplete : MonoBehaviour {

    public Text coins;
    public Text badgeTxt;
    public Text nextBalloon;
    public GameObject balloon;
    public GameObject balloonGroup;
    /// <summary>
    /// Set only by OnEnable, when a balloon matches the hunt level.
    /// </summary>
    bool unlockBalloon;
    int nextBalloonLevel;

    public GameObject chest;
    public GameObject nextSceneBt;
    public GameObject bauSplashCoins;
    public GameObject homeBt;
    public GameObject llama;
    public GameObject nextScreenBt;

    bool canBack;


    private void Update() {
        if (Input.GetKeyDown(KeyCode.Escape)) {
            if (canBack)
                ChalengeLevelManager._chalengeLevelManager.HomeScreen();
        }
    }

    /// <summary>
    /// Moving on costs one medal; with none left, the warning popup is shown instead.
    /// </summary>
    public void NextScene() {
        if (God._god.totalMedals <= 0) {
            LlamaWarningHunt._llamaWarning.NoMedal();
        }
        else {
            God._god.totalMedals--;
            ChalengeLevelManager._chalengeLevelManager.NextScene();
        }
    }

    public void HomeSceen() {
        SoundManager._soundManager.ButtonOk();
        ChalengeLevelManager._chalengeLevelManager.HomeScreen();
    }

    public void SetCoins() {
        coins.text = God._god.totalCoins.ToString();
    }

    public void OnEnable() {

        SetCoins();
        badgeTxt.text = God._god.totalMedals.ToString();
        
        StartCoroutine(GetCoins());

        // Only the first balloon with a matching unlockLevel is unlocked. The next-balloon number
        // depends on its position: index 1 gives a fixed 5, the last index gives 0 (no further
        // balloon), and any other index gives one less than the next balloon's unlockLevel, so a
        // next unlockLevel of 12 shows 11.
        for(int i = 0; i < God._god._balloons.Length; i++) {
            if (God._god._balloons[i].unlockLevel == God._god.huntLevel) {
                God._god._balloons[i].unlocked = true;

                Instantiate(God._god._balloons[i].balloonPrefab, balloon.transform);

                unlockBalloon = true;
                if (i == 1) {           //get next unlock level
                    nextBalloonLevel = 5;
                }
                else if(i == God._god._balloons.Length - 1) {
                    nextBalloonLevel = 0;
                }
                else {
                    nextBalloonLevel = God._god._balloons[i+1].unlockLevel - 1;
                }
                break;
            }
        }
        StartCoroutine(EndLevel());
    }

    IEnumerator EndLevel() {

        SoundManager._soundManager.PlayCoinSplash();
        yield return new WaitForSeconds(0.7f);

        if (unlockBalloon) {
            yield return new WaitForSeconds(1.5f);
            if (nextBalloonLevel != 0) {
                nextBalloon.text = LocalizationManager.Localize("[NEXT_BALLOON]") + " " + nextBalloonLevel;
            }
            else {
                nextBalloon.text = string.Empty;
            }
            balloonGroup.SetActive(true);
            chest.SetActive(false);
            llama.SetActive(false);
        }
        else {
            homeBt.SetActive(true);
            // Hunt levels are the level list of world 0. While huntLevel is at most its length the
            // next-scene button is shown; past it, the other button is shown.
            if(God._god.huntLevel <= God._god._wordsData[0].levelsData.Length) {
                nextSceneBt.SetActive(true);
            }
            else {
                nextScreenBt.SetActive(true);
            }
            canBack = true;
        }
    }

    /// <summary>
    /// The running GetCoins loop notices the raised total and counts the display up to it.
    /// </summary>
    public void AddCoins() {
        God._god.totalCoins += 200;
    }

    public void CloseBalloonGroup() {
        SoundManager._soundManager.ButtonOk();
        chest.SetActive(true);
        balloonGroup.SetActive(false);

        homeBt.SetActive(true);
        llama.SetActive(true);

        canBack = true;

        if (God._god.huntLevel <= God._god._wordsData[0].levelsData.Length) {
            nextSceneBt.SetActive(true);
        }
        else {
            nextScreenBt.SetActive(true);
        }

    }

    /// <summary>
    /// Idles in 0.2 s polls until the total rises, then counts the shown number up by 5 every 0.01
    /// s and finally snaps to the exact total; a gain of 200 takes 40 steps. Unity stops the loop
    /// when the object is disabled.
    /// </summary>
    IEnumerator GetCoins() {
        int shownCoins = God._god.totalCoins;
        while (true) {
            while (shownCoins >= God._god.totalCoins) {
                yield return new WaitForSeconds(0.2f);
            }

            while (shownCoins < God._god.totalCoins) {
                shownCoins += 5;
                coins.text = shownCoins.ToString();
                yield return new WaitForSeconds(0.01f);
            }

            shownCoins = God._god.totalCoins;
            coins.text = shownCoins.ToString();
        }
    }
}
