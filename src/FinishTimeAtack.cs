/*
 * Time-attack results screen: enabling it starts SetScreen, which reads the run's finishTime and
 * the current world and level record from God. It grades the run gold, silver or bronze against
 * the level thresholds, shows the current, best and gold times as mm:ss:hh, and saves a new best
 * with its trophy rank. A first gold adds a medal and plays a timed unlock sequence before the
 * Home, Next and Retry buttons appear and Escape starts to work. The button handlers forward to
 * InGameSceneManager.
 */
using UnityEngine.UI;
using UnityEngine;
using System.Collections;

public class FinishTimeAtack : MonoBehaviour
{

    public GameObject _particles;
    public Material[] _materials;
    public GameObject trofeu;
    public Text currentTime;
    public Text bestTime;
    public Text coins;
    public Text ribonText;
    public GameObject newBest;
    public Text goldenTime;
    public Image[] trofeus;
    public Color[] corestrofeus;

    public GameObject cadeado;
    public GameObject cadeadoQuebrando;
    public GameObject fogos;

    public Transform trofeuGoldTime;
    public GameObject goldenTimeGroup;

    public Transform medals;

    public GameObject btHome;
    public GameObject btRetry;
    public GameObject btNextScene;
    public GameObject btLlama;
    /// <summary>
    /// Stays false until SetScreen ends, so Escape cannot leave during the sequence.
    /// </summary>
    bool canBack;

    public Text badges;
    public GameObject medalUnlockedTxt;

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (canBack == true)
                InGameSceneManager._inGameSceneManager.HomeScreen();
        }
    }

    private void OnEnable()
    {
        // Runs again each time the panel is enabled.
        StartCoroutine(SetScreen());
    }

    public void Retry()
    {
        InGameSceneManager._inGameSceneManager.Retry();
    }

    public void NextScene()
    {

        InGameSceneManager._inGameSceneManager.NextScene();
    }

    public void HomeSceen()
    {
        InGameSceneManager._inGameSceneManager.HomeScreen();
    }

    public void LlamaScreen()
    {
    }

    public void DisableCenario()
    {
        InGameSceneManager._inGameSceneManager.DisableCenario();
    }

    public void SetCoins()
    {
        coins.text = God._god.totalCoins.ToString();
    }


    IEnumerator SetScreen()
    {

        float t = InGameSceneManager._inGameSceneManager.finishTime;
        int level = God._god.currentLevel;
        int world = God._god.currentWorld;
        bool firstGold = false;
        badges.text = God._god.totalMedals.ToString();
        // The level index is shown plus 1 and the world number as stored, e.g. level 0 of world 2
        // reads "1-2".
        ribonText.text = LocalizationManager.Localize("[LEVEL]")+ " " + (God._god.currentLevel + 1) + "-" + God._god.currentWorld;


        SetCoins();

        int place;

        // A time strictly below gold gives place 1, below silver gives 2, otherwise 3; place
        // indexes _materials directly, so the array needs at least four entries.
        if (t < God._god._wordsData[world].levelsData[level].gold)
        {
            _particles.SetActive(true);
            place = 1;
            // A bestTime of 0 means the level has no record yet; fireworks play for any new gold
            // record, and firstGold is set only if the stored trophy was not already 1.
            if (God._god._wordsData[world].levelsData[level].bestTime > t || God._god._wordsData[world].levelsData[level].bestTime == 0)
            {
                fogos.SetActive(true);
                if (God._god._wordsData[world].levelsData[level].currentTrofy != 1)
                {
                    firstGold = true;
                }

            }


        }
        else if (t < God._god._wordsData[world].levelsData[level].silver)
        {
            place = 2;
        }
        else //bronze
        {
            place = 3;
        }


        trofeu.GetComponent<MeshRenderer>().material = _materials[place];

        float time = t;
        // Example: t = 75.678 gives whole 75, minutes 1, seconds 15 and hundredths 67.8, shown as
        // "01:15:68"; the cap at 99 stops values like 99.7 from rounding to three digits.
        int wholeSeconds = (int)t;
        int minutes = wholeSeconds / 60;
        int seconds = wholeSeconds % 60;
        float hundredths = (time - wholeSeconds) * 100;
        if (hundredths > 99)
            hundredths = 99;

        currentTime.text = string.Format("{0:00}:{1:00}:{2:00}", minutes, seconds, hundredths);
        // A new best stores the time and its place; otherwise the stored best is reformatted into
        // the same variables, so the bestTime line prints whichever applies.
        if (God._god._wordsData[world].levelsData[level].bestTime > t || God._god._wordsData[world].levelsData[level].bestTime == 0)
        {
            God._god._wordsData[world].levelsData[level].bestTime = t;
            God._god._wordsData[world].levelsData[level].currentTrofy = place;
            newBest.SetActive(true);
            SoundManager._soundManager.PlayBestScore();
        }
        else
        {
            time = God._god._wordsData[world].levelsData[level].bestTime;
            wholeSeconds = (int)God._god._wordsData[world].levelsData[level].bestTime;
            minutes = wholeSeconds / 60;
            seconds = wholeSeconds % 60;
            hundredths = (time - wholeSeconds) * 100;
            if (hundredths > 99)
                hundredths = 99;
        }




        bestTime.text = string.Format("{0:00}:{1:00}:{2:00}", minutes, seconds, hundredths);



        time = God._god._wordsData[world].levelsData[level].gold;
        wholeSeconds = (int)God._god._wordsData[world].levelsData[level].gold;
        minutes = wholeSeconds / 60;
        seconds = wholeSeconds % 60;
        hundredths = (time - wholeSeconds) * 100;
        if (hundredths > 99)
            hundredths = 99;

        goldenTime.text = string.Format("{0:00}:{1:00}:{2:00}", minutes, seconds, hundredths);

        // Trophy icon a-1 gets its colour when the stored trophy is a or better, e.g. trophy 2
        // colours icons 1 and 2 and leaves icon 0 as it was.
        for (int a = 3; a > 0; a--)
        {
            if (God._god._wordsData[world].levelsData[level].currentTrofy <= a)
                trofeus[a - 1].color = corestrofeus[a - 1];
        }
        // The medal is counted at once but shown only after the lock-break animation; this path
        // waits 3.6 s in total before the buttons appear, against 1 s on the other path.
        if (firstGold)
        {
            God._god.totalMedals++;
            yield return new WaitForSeconds(2);
            cadeado.GetComponent<Animator>().Play("Cadeado");
            yield return new WaitForSeconds(0.6f);
            SoundManager._soundManager.PlayUnlockLevel();
            cadeado.SetActive(false);
            cadeadoQuebrando.SetActive(true);
            yield return new WaitForSeconds(0.5f);
            badges.text = God._god.totalMedals.ToString();
            trofeuGoldTime.GetComponent<Animator>().Play("Medalha");
            medalUnlockedTxt.SetActive(true);
            yield return new WaitForSeconds(0.5f);

        }
        else
        {
            // The gold target is hidden once gold is held.
            if (God._god._wordsData[world].levelsData[level].currentTrofy == 1)
            {
                goldenTimeGroup.SetActive(false);
            }
            yield return new WaitForSeconds(1);
        }
        btHome.SetActive(true);
        btNextScene.SetActive(true);
        btRetry.SetActive(true);
        canBack = true;

    }


    /// <summary>
    /// Slides the gold trophy to the medals counter's x and y, keeping its own z, at 10 units/s,
    /// then hides it and shows the navigation buttons.
    /// </summary>
    IEnumerator MoveGoldMedal()
    {
        Vector3 target = new Vector3(medals.position.x, medals.position.y, trofeuGoldTime.position.z);
        while (Vector3.Distance(trofeuGoldTime.position, target) > 0.1f)
        {
            trofeuGoldTime.position = Vector3.MoveTowards(trofeuGoldTime.position, target, Time.deltaTime * 10);
            yield return null;
        }

        trofeuGoldTime.gameObject.SetActive(false);
        btHome.SetActive(true);
        btNextScene.SetActive(true);
        btRetry.SetActive(true);
    }

}
