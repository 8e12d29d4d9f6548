using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using System.Linq;
using System.Text;

/// <summary>
/// Persistent singleton holding saved progress and level tables; other scripts reach it through
/// God._god, so only the first instance survives scene loads.
/// </summary>
public class God : MonoBehaviour {

    public static God _god;

    public int adsDelay = 2;          //de 2 em 2 jogos, vai mostrar a propaganda
    public float adsTimer = 0;

    //Variaveis salvas
    public int currentLanguage;
    public int totalCoins;
    public int totalMedals;
    public int equipedBalloon;

    public bool timeAtack;

    public int currentWorld;        //this world is playing
    public int currentLevel;

    public int lastLevel;
    public int lastWorld;
    public bool wasTimeAttack;

    public bool firtsOpening = true;

    public int deaths;
    public int timesPlayed;
    public int timeAttackTimes;

    //daily reward
    [HideInInspector]
    public DateTime lastDaily = new DateTime(2010,10,10,10,10,10);
    public int dailyRewardTimes = 1;        //times it should be discounted on daily cost

    public string lastScene;
    public string levelToBeLoaded;
    public float loadingWaitTime;

    public int currentLlama;

    public bool soundEnable = true;
    public int huntLevel = 1;
    public int removeAds;

    public string localizedPrice_1;
    public string localizedPrice_2;
    public string localizedPrice_3;

    //Prefabs
    public GameObject LocalizationManagerPrefab;
    public GameObject audioManager;
    public GameObject purchaser;
    public GameObject adsManager;

    //Variaveis Fixas
    [System.Serializable]
    public class LlamaTextures {
        public string name;
        public int id;
        public bool unlocked;
        public int unlockCost;

        public Material materialLlama;
        public Material materialLlamaDessaturated;

        public Material hat;
        public Material hatDessaturated;

        public Mesh hatMesh;

        public Material colar;
        public Material colarDessaturated;

        public Mesh colarMesh;
    }
    public LlamaTextures[] _llamaCollorsData;

    public int[] llamaIDs;

    [System.Serializable]
    public class LevelData {
        public string levelName;
        public bool unlocked;
        public bool llama;
        public int currentTrofy;
        public float bestTime;
        public float platinum;
        public float gold;
        public float silver;
    }

    [System.Serializable]
    public class WorldData {
        public string worldID;
        public bool unlocked;
        public int unlockCost;
        public LevelData[] levelsData;
    }
    public WorldData[] _wordsData;   //create levels for each world

    [System.Serializable]
    public class Balloons {
        public string name;
        public bool unlocked;
        public GameObject balloonPrefab;
        public int unlockLevel;
        public Sprite unlockedImage;
        public Sprite lockedImage;
    }
    public Balloons[] _balloons;

    public bool openStore;

    //Start Game
    private void Awake() {
        // A second copy arrives each time the first scene reloads; it destroys itself before
        // instantiating managers, so they exist once.
        if (_god != null) {
            Destroy(gameObject);
            return;
        }
        else {
            DontDestroyOnLoad(gameObject);
            _god = this;

            //instantiate prefabs
            Instantiate(audioManager);
            Instantiate(LocalizationManagerPrefab);
            Instantiate(purchaser);
            Instantiate(adsManager);

                  
            Application.targetFrameRate = 60;//limit frame rate
            SetScreenResolution();//reduce resolution on very large screens
            //if not a valid date time for daily reward, get one from server
            StartCoroutine(GetServerTime());
            // Load runs after the time request starts, so gotTime is still false here and only
            // turns true when the coroutine finishes.
            Load();
        }
    }

    private void SetScreenResolution() {
        int pixels = Screen.width * Screen.height;
        // 2073600 is 1920 x 1080; larger screens render at half width and height, e.g. 2560x1440
        // becomes 1280x720.
        if(pixels > 2073600) {         //if is a retina resolution
            Screen.SetResolution(Screen.width / 2, Screen.height / 2, true);
        }
    }

    //Save and Load
    //PlayerPrefs Save
    public void SaveGame() {
        StartCoroutine(Save());
    }

    #region load

    /// <summary>
    /// Reads the format written by Save. A missing "RemoveAds" key means nothing was ever saved, so
    /// defaults stay. A missing temple string stops loading there, leaving later worlds, llamas,
    /// balloons and stats at their defaults.
    /// </summary>
    public void Load() {
        string _loadString = string.Empty;
        
        if(!PlayerPrefs.HasKey("RemoveAds"))
            return;
        removeAds = PlayerPrefs.GetInt("RemoveAds");

        // World 0 holds the hunt levels and is never saved or loaded, so its unlocked flags come
        // only from the inspector.
        for (int i = 1; i < _god._wordsData.Length; i++) {                   //load places data from worldsFile
            string _s = "Temple_" + i;
            if(PlayerPrefs.GetString(_s) == string.Empty || PlayerPrefs.GetString(_s) == null) {
                return;
            }

            _loadString = PlayerPrefs.GetString(_s);
            string[] _loadLevel = _loadString.Split('|');

            //get data from this temple (string[0])
            God._god._wordsData[i].unlocked = StringToBool(_loadLevel[0]);

            //get data for each level
            for (int j = 1; j < 13; j++) {
                string[] _loadLevelData = _loadLevel[j].Split(';');

                God._god._wordsData[i].levelsData[j - 1].unlocked = StringToBool(_loadLevelData[0]);
                God._god._wordsData[i].levelsData[j - 1].llama = StringToBool(_loadLevelData[1]);
                God._god._wordsData[i].levelsData[j - 1].currentTrofy = int.Parse(_loadLevelData[2]);
                // Times are parsed with the current culture, the same one ToString used when
                // saving.
                God._god._wordsData[i].levelsData[j - 1].bestTime = float.Parse(_loadLevelData[3]);
            }
        }

        _loadString = PlayerPrefs.GetString("LlamasData");
        string[] _loadLlamasData = _loadString.Split('|');

        for (int i = 0; i < _loadLlamasData.Length; i++) {
            // The count comes from the saved string, so the saved list must not be longer than the
            // array.
            God._god._llamaCollorsData[i].unlocked = StringToBool(_loadLlamasData[i]);
        }

        _loadString = PlayerPrefs.GetString("Balloons");
        string[] _loadBalloonsData = _loadString.Split('|');

        for (int i = 0; i < _loadBalloonsData.Length; i++) {
            God._god._balloons[i].unlocked = StringToBool(_loadBalloonsData[i]);
        }

        //load last time so we can verify if player can have a daily Reward
        _loadString = PlayerPrefs.GetString("Stats");
        string[] _statsData = _loadString.Split('|');
        totalCoins = int.Parse(_statsData[0]);
        totalMedals = int.Parse(_statsData[1]);
        huntLevel = int.Parse(_statsData[2]);
        currentLanguage = int.Parse(_statsData[3]);
        equipedBalloon = int.Parse(_statsData[4]);
        currentLlama = int.Parse(_statsData[5]);
        dailyRewardTimes = int.Parse(_statsData[6]);
        

        _loadString = PlayerPrefs.GetString("LastDaily");

        string[] _timeSeparator = _loadString.Split(' ');

        string[] _data = _timeSeparator[0].Split('/');
        string[] _time = _timeSeparator[1].Split(':');

        // Expects "month/day/year hour:minute:second", the invariant culture's form that Save
        // writes.
        lastDaily = new DateTime(int.Parse(_data[2]), int.Parse(_data[0]), int.Parse(_data[1]), int.Parse(_time[0]), int.Parse(_time[1]), int.Parse(_time[2]));
    }

    /// <summary>
    /// Only the exact text "True" gives true.
    /// </summary>
    private static bool StringToBool(string b) {
        return b == "True";
    }

    #endregion

    #region save 

    /// <summary>
    /// Spread over frames with yield so saving does not stall one frame; values changed mid-save
    /// may be written partly old and partly new.
    /// </summary>
    public IEnumerator Save() {

        PlayerPrefs.SetInt("RemoveAds", removeAds);

        string _saveString = string.Empty;

        for (int i = 1; i < _god._wordsData.Length; i++) {                   //save places data in worldsFile
            _saveString = _god._wordsData[i].unlocked.ToString();

            for (int j = 0; j < _god._wordsData[i].levelsData.Length; j++) {
                // Format per level is unlocked;llama;trophy;bestTime, levels joined with '|', and
                // the world flag first.
                _saveString += "|" + _god._wordsData[i].levelsData[j].unlocked.ToString() + ";" + _god._wordsData[i].levelsData[j].llama + ";" + _god._wordsData[i].levelsData[j].currentTrofy + ";" + _god._wordsData[i].levelsData[j].bestTime;
            }

            string _s = "Temple_" + i;
            PlayerPrefs.SetString(_s, _saveString);
            yield return null;
        }

        _saveString = _god._balloons[0].unlocked.ToString();

        for (int i = 1; i < _god._balloons.Length; i++) {
            _saveString += "|" + _god._balloons[i].unlocked.ToString();
        }
        PlayerPrefs.SetString("Balloons", _saveString);
        yield return null;

        _saveString = _god._llamaCollorsData[0].unlocked.ToString();

        for (int i = 1; i < _god._llamaCollorsData.Length; i++) {
            _saveString += "|" + _god._llamaCollorsData[i].unlocked.ToString();
        }
        PlayerPrefs.SetString("LlamasData", _saveString);
        yield return null;

        _saveString = totalCoins + "|" + totalMedals + "|" + huntLevel + "|" + currentLanguage + "|" + equipedBalloon + "|" + currentLlama + "|" + dailyRewardTimes;
        // Stored in the invariant culture's DateTime.ToString form, which Load splits on ' ', '/'
        // and ':'.
        PlayerPrefs.SetString("LastDaily", lastDaily.ToString(System.Globalization.CultureInfo.InvariantCulture));
        PlayerPrefs.SetString("Stats", _saveString);
    }
    #endregion

    //Aux functions
    #region ChangeLanguage
    public void ChangeLanguage(int l) {
        _god.currentLanguage = l;
        LocalizationManager._localizationManager.SetLanguage(LocalizationManager._localizationManager._languages[l]);
    }

    #endregion

    #region ServerTime

    //GET SERVER TIME TO PREVENT TIME CHEATING
    #region config

    public IEnumerator GetServerTime() {

        string phpController = "http://timeserver.example/phpcontroller.php";
        string timeUrl = phpController + "?action=getservertime";

        // Http request for the current time

        WWW timeRequest = new WWW(timeUrl);
        // Without a response gotTime stays false and NewDailyReward returns 0, so no daily reward
        // is offered.
        yield return timeRequest;

        if (timeRequest.error != null) {            //se der erro, n vai poder pegar daily reward
            print("There was an error getting time : " + timeRequest.error);
            gotTime = false;
        }
        else {                                          //if us the server time
            // The body must be a plain integer Unix timestamp in seconds; anything else throws
            // here, before gotTime is set.
            currentDateTime = UnixTimeStampToDateTime(int.Parse(timeRequest.text));
            gotTime = true;
        }
    }

    public bool gotTime = false;                //if you got the time from server, this is only set to true in the end of GetServerTime
    [HideInInspector]
    public DateTime currentDateTime;            //return the server time

    /// <summary>
    /// Seconds between t and the server time; 0 when no server time was received.
    /// </summary>
    public double NewDailyReward(DateTime t) {
        TimeSpan timeSpan = currentDateTime - t;           //get the times difference

        double _d = timeSpan.TotalSeconds;

        if (gotTime)        //secury check to see if the timer is not active
            return _d;

        return 0;
    }

    public static DateTime UnixTimeStampToDateTime(double unixTimeStamp) {      //I always save the serve hour and use this to convert
        // Unix timestamp is seconds past epoch
        System.DateTime dtDateTime = new DateTime(1970, 1, 1, 0, 0, 0, 0, System.DateTimeKind.Utc);
        // Converted to local time, the same kind as lastDaily, so the subtraction compares like
        // with like.
        dtDateTime = dtDateTime.AddSeconds(unixTimeStamp).ToLocalTime();
        return dtDateTime;
    }

    #endregion

    #endregion
}
