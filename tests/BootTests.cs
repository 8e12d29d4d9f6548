/*
 * Boots the game from its logo scene on a 2560x1440 screen and checks that the menu is reached
 * through Loading, with settings applied and each manager kept as a single instance across a
 * reload of Loading. The second test checks that progress saved by one boot is read back by the
 * next.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using Xunit;

public class BootTests {

    [Fact]
    public void LogoLoadsTheMenuThroughLoadingWithEachManagerOnce() {
        Host.Reset();
        // Unity Ads isn't ready yet when the first loading screen asks for an interstitial.
        Advertisement.ready = false;
        Screen.width = 2560;
        Screen.height = 1440;
        Engine.Start("Logo");
        Engine.Run(6.5f);
        Assert.Equal("Loading", Engine.scene);
        Host.RunUntil(() => Engine.scene == "Inicial", 2);
        Engine.Frame();

        // The boot capped the frame rate at 60 and halved the 2560x1440 screen set above to
        // 1280x720.
        Assert.Equal(60, Application.targetFrameRate);
        Assert.Equal(1280, Screen.width);
        Assert.Equal(720, Screen.height);
        God god = God._god;
        // Reloading Loading must not add a second God or manager: the same God instance survives,
        // and each type still counts one.
        SceneManager.LoadScene("Loading");
        Engine.Run(0.1f);
        Assert.Same(god, God._god);
        Assert.Equal(1, Host.Count<God>());
        Assert.Equal(1, Host.Count<SoundManager>());
        Assert.Equal(1, Host.Count<LocalizationManager>());
        Assert.Equal(1, Host.Count<Purchaser>());
        Assert.Equal(1, Host.Count<AdsManager>());
    }

    [Fact]
    public void AStartReadsTheProgressTheLastOneSaved() {
        God god = Host.Boot();
        Assert.Equal("0", InitialSceneManager._initialSceneManager.coins.text);
        god.totalCoins = 350;
        god.totalMedals = 2;
        god._wordsData[1].levelsData[1].unlocked = true;
        god.SaveGame();
        Engine.Run(0.2f);

        // Booting again with the prefs file the save wrote reads the unlocked level and both
        // counters back into the menu labels.
        god = Host.Boot(PlayerPrefs.path);
        Assert.True(god._wordsData[1].levelsData[1].unlocked);
        Assert.Equal("350", InitialSceneManager._initialSceneManager.coins.text);
        Assert.Equal("2", InitialSceneManager._initialSceneManager.badges.text);
    }
}
