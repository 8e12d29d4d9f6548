/*
 * Controls a hunt level scene and exposes itself through a static field set in Awake. Start frees
 * unused memory, labels the ribbons with the current hunt level and starts the music.
 * CompleteLevel disables touch input, plays the victory, and increments God's huntLevel before
 * showing the completion screen. NextScene, Retry and HomeScreen then load scenes. The scene name
 * comes from levelsData[huntLevel - 1], so the result depends on whether the increment has already
 * happened.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;

public class ChalengeLevelManager : MonoBehaviour
{
    public static ChalengeLevelManager _chalengeLevelManager;
    public GameObject touchCanvas;
    public GameObject touchStart;
    public GameObject cenario;
    public GameObject blood;
    public GameObject llamaCanvas;
    public GameObject challengeLevelScreen;
    public GameObject dieScreen;
    public GameObject huntRibbon;
    public Text huntRibbonText;
    public Text huntRibbonCompleteText;
    public Text huntRibbonFailedText;
    public Animator screenLight;

    void Awake() {
        _chalengeLevelManager = this;
    }
    void Start() {
        // Frees the previous scene's unused assets and forces a collection before play starts.
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
        huntRibbonText.text = LocalizationManager.Localize("[HUNT]") + " " + God._god.huntLevel;
        huntRibbonCompleteText.text = LocalizationManager.Localize("[HUNT]") + " " + God._god.huntLevel;
        SoundManager._soundManager.PlayHuntInGameMusic();
    }
    public void StartRun(){
        touchStart.SetActive(false);
        huntRibbon.SetActive(false);
    }

    public void CompleteLevel() {
        StartCoroutine(CompletScreen());
    }

    IEnumerator CompletScreen() {
        ToucInput._touchInput.enabled = false;
        screenLight.gameObject.SetActive(true);
        SoundManager._soundManager.PlayHuntVictoryMusic();
        yield return new WaitForSeconds(0.6f);
        // huntLevel rises 0.6 s into the coroutine, so NextScene called before then would reload
        // the current level.
        God._god.huntLevel++;
        challengeLevelScreen.SetActive(true);
        yield return new WaitForSeconds(0.3f);
        llamaCanvas.SetActive(true);
    }

    /// <summary>
    /// A public IEnumerator, so callers must run it with StartCoroutine. It places blood at v and
    /// shows the death screen 0.8 s later.
    /// </summary>
    public IEnumerator DeathRestart(Vector3 v){
        touchCanvas.SetActive(false);
        blood.transform.position = v;
        blood.SetActive(true);
        yield return new WaitForSeconds(0.8f);
        dieScreen.SetActive(true);
    }

    public void DisableCenario() {
        cenario.SetActive(false);
    }

    public void LevelCompleted() {
        touchCanvas.SetActive(false);
    }

    public void NextScene() {
        // huntLevel is 1-based. After finishing level 3 the count is 4, so index 3, the next
        // level, is loaded.
        string levelToLoadName = God._god._wordsData[God._god.currentWorld].levelsData[God._god.huntLevel - 1].levelName;
        SceneManager.LoadScene(levelToLoadName);
    }


    public void Retry() {
        // Same lookup as NextScene. After a death the count is unchanged, so level 3 reloads index
        // 2, itself.
        string levelToLoadName = God._god._wordsData[God._god.currentWorld].levelsData[God._god.huntLevel - 1].levelName;
        SceneManager.LoadScene(levelToLoadName);
    }
    /// <summary>
    /// Stores the target scene name and wait time on God, then loads the Loading scene.
    /// </summary>
    public void HomeScreen(){
        God._god.levelToBeLoaded = "Inicial";
        God._god.loadingWaitTime = 1f;
        SceneManager.LoadScene("Loading");
    }
}
