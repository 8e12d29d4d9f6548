/*
 * Controls one played level: it sets up normal or time-attack mode, runs the time-attack clock,
 * collects totem parts, and handles death, retry, completion and leaving. State lives in God._god:
 * the current world and level pick level names, timeAtack picks the mode, and progress flags are
 * written back on completion. Leaving goes through the Loading scene with levelToBeLoaded and
 * loadingWaitTime set first, while Retry reloads the level scene directly.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class InGameSceneManager : MonoBehaviour {

    public static InGameSceneManager _inGameSceneManager;
    public GameObject touchCanvas;          //empty is mine
    public GameObject touchStart;           //jogo rodando
    public GameObject cenario;              //disable cenario

    #region particleEffects
    [Header("ParticleEffects")]
    public GameObject[] collectParticles;           //use array to always call particle until it reaches it's length
    /// <summary>
    /// Index of the next pooled collect particle to reuse; it wraps to 0 at the end of the array.
    /// </summary>
    int currentCollectParticles;
    public GameObject blood;
    #endregion

    #region miniTotemDesign
    [Header("MiniTotemOnCanvas")]
    public GameObject totemGroup;
    public GameObject[] totemParts;
    public Material[] totemMaterials;
    public GameObject totemParticle;
    public int totalParts = 0;
    #endregion

    #region Canvas

    [Header("CompleteLevelCanvas")]
    public GameObject llamaCanvas;
    public GameObject levelCompletedGroup;
    public GameObject timeAtackCanvasGroup;

    #endregion

    #region TimeAtack
    [Header("TimeAtack")]
    public Text timeAtackTimer;
    public bool timeIsRunnig;
    public float finishTime;
    public GameObject goldenTime;
    public Animator screenLightAnimtion;

    #endregion

    private void Awake() {
        _inGameSceneManager = this;
    }

    void Start() {
        // In time attack the totem is hidden and the level's gold time is shown as minutes,
        // seconds and hundredths. A gold time of 75.4 gives 1 minute, 15 seconds and about 40
        // hundredths, shown as 01:15:40.
        if (God._god.timeAtack) {
            timeAtackTimer.gameObject.SetActive(true);
            totemGroup.SetActive(false);
            goldenTime.SetActive(true);

            int level = God._god.currentLevel;
            int world = God._god.currentWorld;

            float gold = God._god._wordsData[world].levelsData[level].gold;

            int wholeSeconds = (int)God._god._wordsData[world].levelsData[level].gold;

            int minutes = wholeSeconds / 60;
            int seconds = wholeSeconds % 60;

            float hundredths = (gold - wholeSeconds) * 100;

            // Values such as 99.7 would round to 100 in the 00 format, so they are held at 99 to
            // keep two digits.
            if (hundredths > 99) {
                hundredths = 99;
            }

            goldenTime.GetComponent<Text>().text = string.Format("{0:00}:{1:00}:{2:00}", minutes, seconds, hundredths);

            God._god.timeAttackTimes++;
            God._god.wasTimeAttack = true;
        }
        else {
            God._god.wasTimeAttack = false;
            God._god.timesPlayed++;
        }
        SoundManager._soundManager.PlayInGameMusic();
    }

    public void StartRun() {
        touchStart.SetActive(false);
        if (God._god.timeAtack) {
            StartCoroutine(TimeAtackCoroutine());
        }
    }

    public void StopTimer() {
        timeIsRunnig = false;
    }

    /// <summary>
    /// Ticks about once a frame and measures from the Time.time at start. finishTime always equals
    /// the last shown value. StopTimer only clears the flag, so the loop ends at its next check.
    /// </summary>
    IEnumerator TimeAtackCoroutine() {

        timeIsRunnig = true;
        float startTime = Time.time;

        while (timeIsRunnig) {
            yield return new WaitForSeconds(Time.deltaTime);

            float elapsed = Time.time - startTime;

            int wholeSeconds = (int)elapsed;

            int minutes = wholeSeconds / 60;
            int seconds = wholeSeconds % 60;

            float hundredths = (elapsed - wholeSeconds) * 100;

            if (hundredths > 99) {
                hundredths = 99;
            }

            timeAtackTimer.text = string.Format("{0:00}:{1:00}:{2:00}", minutes, seconds, hundredths);

            finishTime = elapsed;


        }
    }
  
    /// <summary>
    /// Shows blood at the death point, blocks touch input, waits 0.9 s, then reloads through Retry.
    /// </summary>
    public IEnumerator DeathRestart(Vector3 v) {
        touchCanvas.SetActive(false);
        blood.transform.position = v;
        blood.SetActive(true);
        yield return new WaitForSeconds(0.9f);
        Retry();
    }

    /// <summary>
    /// p picks both the canvas part and its material, so the two arrays must match in order. The
    /// third collected part ends the level through Character.
    /// </summary>
    public void GetTotemPart(int p, Vector3 v) {
        totalParts++;

        totemParts[p].GetComponent<MeshRenderer>().material = totemMaterials[p];     //change totem material on canvas

        collectParticles[currentCollectParticles].transform.position = v;
        collectParticles[currentCollectParticles].SetActive(true);
        currentCollectParticles++;
      
        if (currentCollectParticles >= collectParticles.Length) {
            currentCollectParticles = 0;
        }

        if(totalParts == 3) {
            Character._character.LevelComleted(v);
            screenLightAnimtion.gameObject.SetActive(true);
        }
    }

    public void DisableCenario() {
        cenario.SetActive(false);
    }

    public void LevelCompleted() {
        touchCanvas.SetActive(false);
        if (God._god.timeAtack) {
            StopTimer();
        }
    }

    public void ShowFinishCanvas() {
        llamaCanvas.SetActive(true);
        if (God._god.timeAtack) {
            StopTimer();
            timeAtackCanvasGroup.SetActive(true);
            timeAtackTimer.gameObject.SetActive(false);
            goldenTime.SetActive(false);
        }
        else {
            levelCompletedGroup.SetActive(true);
            totemGroup.SetActive(false);

            // In normal mode, finishing marks this level's llama as taken and unlocks the next
            // level unless this is the last one.
            God._god._wordsData[God._god.currentWorld].levelsData[God._god.currentLevel].llama = true;
            if(God._god.currentLevel < God._god._wordsData[God._god.currentWorld].levelsData.Length - 1)
            God._god._wordsData[God._god.currentWorld].levelsData[God._god.currentLevel + 1].unlocked = true;
        }
        SoundManager._soundManager.PlayVictoryMusic();
    }

    public void ChangeTimeAtackMode() {             //reload level on timeAtack
        God._god.timeAtack = true;

        God._god.levelToBeLoaded = God._god._wordsData[God._god.currentWorld].levelsData[God._god.currentLevel].levelName;
        God._god.loadingWaitTime = 0.1f;
        SceneManager.LoadScene("Loading");
    }

    public void Retry() {
        God._god.deaths++;
        // Stopping every coroutine here also ends the time-attack clock and, when called from
        // DeathRestart, that coroutine itself.
        StopAllCoroutines();
        StartCoroutine(StartRetry());
        
    }

    /// <summary>
    /// Frees unused assets and forces a garbage collection before reloading the current level
    /// asynchronously.
    /// </summary>
    IEnumerator StartRetry() {
        SoundManager._soundManager.StopAllCoroutinesFunc();             //especified on IData, this method must prevent other functions laucnher
        Resources.UnloadUnusedAssets();
        System.GC.Collect();

        AsyncOperation async = SceneManager.LoadSceneAsync(God._god._wordsData[God._god.currentWorld].levelsData[God._god.currentLevel].levelName);
        yield return async;     
    }

    /// <summary>
    /// Moves to the next level of the world. After the last one it goes to Inicial and currentLevel
    /// stays, so with 12 levels, level 11 leads home. The new mode comes from the llama flag of the
    /// level now current.
    /// </summary>
    public void NextScene() {
        God._god.timeAtack = false;

        God._god.lastLevel = God._god.currentLevel;
        God._god.lastWorld = God._god.currentWorld;
        God._god.lastScene = "Templo_" + God._god.currentWorld + "_Level_" + God._god.currentLevel;

        string nextLevelString;
        if (God._god.currentLevel < God._god._wordsData[God._god.currentWorld].levelsData.Length - 1) {
            God._god.currentLevel++;
            nextLevelString = God._god._wordsData[God._god.currentWorld].levelsData[God._god.currentLevel].levelName;
        }
        else {
            nextLevelString = "Inicial";
        }

        if (God._god._wordsData[God._god.currentWorld].levelsData[God._god.currentLevel].llama) {
            God._god.timeAtack = true;
        }
        else {
            God._god.timeAtack = false;
        }

        God._god.levelToBeLoaded = nextLevelString;
        God._god.loadingWaitTime = 0.5f;
        SceneManager.LoadScene("Loading");
    }

    public void HomeScreen() {
        God._god.levelToBeLoaded = "Inicial";
        God._god.loadingWaitTime = 1;

        SceneManager.LoadScene("Loading");
    }

    private void OnDestroy() {
        _inGameSceneManager = null;
    }
}
