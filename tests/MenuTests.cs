/*
 * Drives the main menu through a fresh Host.Boot per test, checking the temple map, temple
 * purchase, the level list and what the Loading scene does on entry. The menu reads God's fields
 * directly, so a test sets them before the call it checks and reads the menu's labels afterwards.
 * Scene changes always pass through Loading, so tests wait on Engine.scene with Host.RunUntil
 * instead of asserting right after the call. Temple finds a temple's canvas by worldId, and Reload
 * re-enters Loading so its ad logic runs again.
 */
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests {

    /// <summary>
    /// Resources.FindObjectsOfTypeAll also returns inactive canvases, and First throws when no
    /// canvas has that worldId, so a wrong id fails the test instead of yielding null.
    /// </summary>
    static WorldCanvas Temple(int id) {
        return Resources.FindObjectsOfTypeAll<WorldCanvas>().First(w => w.worldId == id);
    }

    [Fact]
    public void DraggingTheMapSnapsToATempleWhoseTapOpensItsLevels() {
        // A fresh boot has temple 1 open with none of its 12 llamas and temple 2 locked at 1500
        // coins, so temple 2 shows its unlock group and not its stats.
        God god = Host.Boot();
        Assert.Equal("0/12", Temple(1).llamasTxt.text);
        Assert.False(Temple(1).unlockGroup.activeSelf);
        Assert.Equal("1500", Temple(2).unlockCost.text);
        Assert.False(Temple(2).statsGroup.activeSelf);

        SelectWorldScreen map = SelectWorldScreen._selectWorldscreen;
        // The map starts on temple 1; 200 pixels to a temple, leftwards forward.
        foreach (float x in new[] { 600f, 900f, 420f }) {
            // The drag runs from 600 through 900 to 420, a net 180 pixels leftwards; the test
            // expects the release to settle one temple forward, on temple 2, with the group at
            // -5.98, which is two 2.99 steps where temple 1 sits at one.
            Input.SetMouse(true, new Vector3(x, 0, 0));
            // Each 0.1 second run gives the map frames in which to read the held pointer position.
            Engine.Run(0.1f);
        }
        Input.SetMouse(false, Vector3.zero);
        // The pointer is released first, and the second of running lets the snap finish before the
        // position is read.
        Engine.Run(1);
        Assert.Equal(2, god.currentWorld);
        Assert.Equal(-5.98f, map.worldGroup.position.x, 2);

        // A tap on a side temple moves the map to it; the next one opens it.
        Temple(1).SelectThisWorld();
        Engine.Run(1);
        Assert.Equal(-2.99f, map.worldGroup.position.x, 2);
        // The first tap on temple 1 only recentres the map, so the level list is still closed.
        Assert.False(SelectLevelScreen._selectLevelScreen.gameObject.activeSelf);
        Temple(1).SelectThisWorld();
        // The second tap, now on the centred temple, opens the list within 1.5 seconds, and the
        // map is inactive in the hierarchy once it shows.
        Engine.Run(1.5f);
        Assert.True(SelectLevelScreen._selectLevelScreen.gameObject.activeSelf);
        Assert.False(map.gameObject.activeInHierarchy);
    }

    [Fact]
    public void ALockedTempleIsBoughtWithCoinsOrWarnsThatCoinsAreShort() {
        God god = Host.Boot();
        Temple(2).SelectThisWorld();
        // The map starts on temple 1, so this first tap only centres temple 2 and raises no
        // warning.
        Engine.Run(1);
        Assert.False(LlamaWarning._llamaWarning.gameObject.activeSelf);

        // 1499 is one coin under temple 2's 1500 cost, so the tap on the now centred temple raises
        // the coin warning and buys nothing.
        god.totalCoins = 1499;
        Temple(2).SelectThisWorld();
        LlamaWarning warning = LlamaWarning._llamaWarning;
        Assert.True(warning.gameObject.activeSelf);
        Assert.Equal("Not enough coins for this temple. Visit the store?", warning.questionText.text);
        warning.Cancel();
        // The test sends SetActiveFalse itself after Cancel and only then expects the warning
        // hidden; the temple stays locked.
        warning.gameObject.SendMessage("SetActiveFalse");
        Assert.False(warning.gameObject.activeSelf);
        Assert.False(god._wordsData[2].unlocked);

        // 1600 minus the 1500 cost leaves the 100 shown in the menu's coin label, and the temple
        // switches to its stats group at once, with no Engine.Run in between.
        god.totalCoins = 1600;
        Temple(2).SelectThisWorld();
        Assert.True(god._wordsData[2].unlocked);
        Assert.Equal("100", InitialSceneManager._initialSceneManager.coins.text);
        Assert.True(Temple(2).statsGroup.activeSelf);
        Assert.False(Temple(2).unlockGroup.activeSelf);
    }

    [Fact]
    public void TheLevelListShowsLocksAndPlaysAnOpenLevelThroughLoading() {
        God god = Host.Boot();
        // The map already sits on temple 1, so a single tap opens its list.
        Temple(1).SelectThisWorld();
        Engine.Run(1.5f);
        SelectLevelScreen list = SelectLevelScreen._selectLevelScreen;
        Assert.Equal("Temple 1", list.tittle.text);
        Assert.Equal("0% completed", list.percentCompleted.text);
        // On a fresh save only the first button is open: it shows neither chain nor relic and
        // every trophy image has colour 0, while the second is not interactable and shows its
        // chain.
        LevelButton open = list._buttons[0], locked = list._buttons[1];
        Assert.True(open.GetComponent<Button>().interactable);
        Assert.False(open.chain.activeSelf || open.relic.activeSelf);
        Assert.All(open.trofy, t => Assert.Equal(open._trofyColors[0], t.color));
        Assert.False(locked.GetComponent<Button>().interactable);
        Assert.True(locked.chain.activeSelf);

        open.PlayThisLevel();
        // One frame after the tap the game is in Loading; the level itself follows within 3
        // seconds and, never having been won, is not played in time attack.
        Engine.Frame();
        Assert.Equal("Loading", Engine.scene);
        Host.RunUntil(() => Engine.scene == "Templo_1_Level_0", 3);
        Assert.False(god.timeAtack);
    }

    [Fact]
    public void ACompletedTempleShowsItsTotalsAndItsWonLevelsPlayInTimeAttack() {
        God god = Host.Boot();
        // Every level of temple 1 is marked won with trophy 1 and a 5.25 second best time; with 12
        // levels that sums to 63 seconds, which the list shows as 01:03:00.
        foreach (God.LevelData level in god._wordsData[1].levelsData) {
            level.unlocked = level.llama = true;
            level.currentTrofy = 1;
            level.bestTime = 5.25f;
        }
        Temple(1).SelectThisWorld();
        Engine.Run(1.5f);
        SelectLevelScreen list = SelectLevelScreen._selectLevelScreen;
        Assert.Equal("100% completed", list.percentCompleted.text);
        Assert.Equal(list.trofyColors[1], list.percentCompleted.color);
        Assert.Equal("01:03:00", list.totalTimeTxt.text);
        Assert.Equal(list.trofyColors[1], list.trofy.color);
        LevelButton button = list._buttons[3];
        Assert.True(button.relic.activeSelf);
        // Button 3 shows its relic and its three trophy images take colours 1, 2 and 3 in order.
        Assert.Equal(new[] { 1, 2, 3 }.Select(i => button._trofyColors[i]), button.trofy.Select(t => t.color));

        // A won level starts in time attack.
        button.PlayThisLevel();
        Host.RunUntil(() => Engine.scene == "Templo_1_Level_3", 3);
        Assert.True(god.timeAtack);
    }

    [Fact]
    public void LoadingSavesSendsTheLeftLevelsEventAndLoadsTheTarget() {
        God god = Host.Boot();
        // Analytics.sent starts empty, so the single entry below can only come from this entry
        // into Loading.
        Assert.Empty(Analytics.sent);
        god.lastScene = "Templo_1_Level_2";
        god.timesPlayed = 3;
        god.deaths = 2;
        god.totalCoins = 42;
        god.levelToBeLoaded = "Templo_1_Level_3";
        SceneManager.LoadScene("Loading");
        Engine.Run(0.5f);
        var sent = Assert.Single(Analytics.sent);
        // The event is keyed by lastScene and carries the play and death counts set above.
        Assert.Equal("Templo_1_Level_2", sent.Key);
        Assert.Equal(3, sent.Value["TimesPlayed"]);
        Assert.Equal(2, sent.Value["Deaths"]);
        // The saved stats string starts with the coin total, here 42, followed by a bar.
        Assert.StartsWith("42|", PlayerPrefs.GetString("Stats"));
        Assert.Equal("Loading", Engine.scene);
        Host.RunUntil(() => Engine.scene == "Templo_1_Level_3", 1);
    }

    [Fact]
    public void TheEventOfATimeAttackCarriesItsTrophyAndBestTime() {
        God god = Host.Boot();
        // With wasTimeAttack set, the event carries the time-attack count and the trophy and best
        // time read from the level at lastWorld and lastLevel.
        god.lastScene = "Templo_1_Level_2";
        god.wasTimeAttack = true;
        god.lastWorld = 1;
        god.lastLevel = 2;
        god.timeAttackTimes = 4;
        god._wordsData[1].levelsData[2].currentTrofy = 2;
        god._wordsData[1].levelsData[2].bestTime = 7.5f;
        SceneManager.LoadScene("Loading");
        Engine.Run(0.1f);
        var sent = Assert.Single(Analytics.sent);
        Assert.Equal("Templo_1_Level_2", sent.Key);
        Assert.Equal(4, sent.Value["TimeAttackTimes"]);
        Assert.Equal(2, sent.Value["CurrentTroffy"]);
        Assert.Equal(7.5f, sent.Value["BestTime"]);
    }

    [Fact]
    public void LoadingShowsAnInterstitialOnlyWhenTheTimerAllowsAndAdsArentRemoved() {
        God god = Host.Boot();
        // Only AdMob's interstitial is left, and none fills its place once shown.
        Advertisement.ready = false;
        MobileAds.fill = false;
        // removeAds 1 keeps the interstitial unshown even though the timer has run out.
        god.removeAds = 1;
        god.adsTimer = 0;
        Reload();
        Assert.True(AdsManager._adsManager.InterticialIsReady());
        god.removeAds = 0;
        // With ads allowed, a timer 100 seconds ahead still keeps the interstitial from showing.
        god.adsTimer = Time.time + 100;
        Reload();
        Assert.True(AdsManager._adsManager.InterticialIsReady());
        god.adsTimer = 0;
        // Only with ads allowed and the timer expired is the interstitial shown; with no fill it
        // is not replaced, so the manager reports none ready, and showing it moved adsTimer past
        // Time.time.
        Reload();
        Assert.False(AdsManager._adsManager.InterticialIsReady());
        Assert.True(god.adsTimer > Time.time);
    }

    /// <summary>
    /// Entering Loading is what tries the interstitial, and the 0.1 second run lets that entry take
    /// effect.
    /// </summary>
    static void Reload() {
        SceneManager.LoadScene("Loading");
        Engine.Run(0.1f);
    }
}
