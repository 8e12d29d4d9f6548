/*
 * Checks how God's progress is saved and restored, and when the daily reward screen opens and what
 * it grants. Host.Boot with a path boots from a saved preferences file, so a test saves, runs the
 * engine briefly and boots again from PlayerPrefs.path. The daily reward needs server time, so
 * BootWithServerTime starts a local Python time server on a free port, routes HTTP through it via
 * http_proxy for the boot, then clears the variable and stops the process whatever the boot did.
 * The daily tests combine it with SavedWithLastDaily, which writes a save whose last claim lies a
 * given number of seconds in the past.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.Advertisements;
using GoogleMobileAds.Api;
using Xunit;

public class ProgressTests {

    [Fact]
    public void AStartWithNothingSavedKeepsTheDefaultsAndSavesNothing() {
        God god = Host.Boot();
        // With nothing saved, no RemoveAds key exists after boot, which shows the boot wrote
        // nothing; the rest are the default progress values.
        Assert.False(PlayerPrefs.HasKey("RemoveAds"));
        Assert.True(god._wordsData[1].unlocked);
        Assert.False(god._wordsData[2].unlocked);
        Assert.Equal(4, god._wordsData[1].levelsData[0].currentTrofy);
        Assert.Equal(new DateTime(2010, 10, 10, 10, 10, 10), god.lastDaily);
        Assert.Equal(1, god.dailyRewardTimes);
        Assert.Equal(1, god.huntLevel);
    }

    [Fact]
    public void ASavedGameComesBackWholeUnderAnEnglishCulture() {
        // The current culture is kept and restored in finally so the en-US setting never leaks
        // into later tests.
        CultureInfo culture = CultureInfo.CurrentCulture;
        try {
            CultureInfo.CurrentCulture = new CultureInfo("en-US");
            God god = Host.Boot();
            // Each saved part gets a non-default value: the daily timestamp, one level's llama,
            // trophy and time, a llama colour, a balloon and the four counters.
            god.lastDaily = new DateTime(2026, 12, 13, 20, 10, 56);
            god._wordsData[2].levelsData[3].llama = true;
            god._wordsData[2].levelsData[3].currentTrofy = 2;
            god._wordsData[2].levelsData[3].bestTime = 9.5f;
            god._llamaCollorsData[2].unlocked = true;
            god._balloons[1].unlocked = true;
            god.currentLlama = 2;
            god.equipedBalloon = 1;
            god.huntLevel = 4;
            god.dailyRewardTimes = 3;
            god.SaveGame();
            Engine.Run(0.2f);

            // Booting from PlayerPrefs.path reads back the file the save just wrote.
            god = Host.Boot(PlayerPrefs.path);
            Assert.Equal(new DateTime(2026, 12, 13, 20, 10, 56), god.lastDaily);
            God.LevelData level = god._wordsData[2].levelsData[3];
            Assert.True(level.llama);
            Assert.Equal(2, level.currentTrofy);
            Assert.Equal(9.5f, level.bestTime);
            Assert.True(god._llamaCollorsData[2].unlocked);
            Assert.True(god._balloons[1].unlocked);
            Assert.Equal(new[] { 2, 1, 4, 3 }, new[] { god.currentLlama, god.equipedBalloon, god.huntLevel, god.dailyRewardTimes });
        }
        finally {
            CultureInfo.CurrentCulture = culture;
        }
    }

    // Boots with the time server stand-in reachable through http_proxy.
    static God BootWithServerTime(string prefs) {
        // Port 0 lets the system pick a free port; the listener is stopped so the Python server
        // can bind it.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        Process server = Process.Start("python3", Path.Combine(AppContext.BaseDirectory, "../../../../stubs/timeserver.py") + " " + port);
        try {
            // Polls every 50 ms and gives up after 100 attempts, about five seconds.
            for (int i = 0; !Listening(port); i++) {
                Assert.True(i < 100, "time server not up");
                System.Threading.Thread.Sleep(50);
            }
            Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + port);
            God god = Host.Boot(prefs);
            // gotTime shows the boot reached the server through the proxy.
            Assert.True(god.gotTime);
            return god;
        }
        finally {
            // The proxy variable is cleared before the server stops so later boots never route
            // through a closed port.
            Environment.SetEnvironmentVariable("http_proxy", null);
            server.Kill();
            server.WaitForExit();
        }
    }

    /// <summary>
    /// A completed connection means the server is listening; a refused one throws SocketException,
    /// read as not yet.
    /// </summary>
    static bool Listening(int port) {
        try {
            using (new TcpClient("127.0.0.1", port)) {
                return true;
            }
        }
        catch (SocketException) {
            return false;
        }
    }

    static string SavedWithLastDaily(double secondsAgo) {
        God god = Host.Boot();
        // The last claim is set secondsAgo before the local clock, and the returned path is the
        // saved file for the next boot.
        god.lastDaily = DateTime.Now.AddSeconds(-secondsAgo);
        god.SaveGame();
        Engine.Run(0.2f);
        return PlayerPrefs.path;
    }

    static GameObject DailyScreen() {
        return InitialSceneManager._initialSceneManager.dailyRewardScreen;
    }

    [Fact]
    public void TheMenuOpensTheDailyRewardWhoseDayPrizeGetDailyGrants() {
        // 70000 seconds is past the 65000 wait, so the menu opens the daily screen; GetDaily on
        // streak day 1 grants 100 coins, advances the streak to 2 and stamps lastDaily with the
        // server time.
        God god = BootWithServerTime(SavedWithLastDaily(70000));
        Assert.True(DailyScreen().activeSelf);
        Engine.Frame();

        DailyScreen().GetComponent<DailyReward>().GetDaily();
        Assert.Equal("100", InitialSceneManager._initialSceneManager.coins.text);
        Assert.Equal(2, god.dailyRewardTimes);
        Assert.Equal(god.currentDateTime, god.lastDaily);
        Assert.False(DailyScreen().activeSelf);
    }

    [Fact]
    public void TheDailyRewardWaitsFor65000SecondsSavedProgressAndServerTime() {
        // 60000 seconds is short of 65000, so no screen.
        BootWithServerTime(SavedWithLastDaily(60000));
        Assert.False(DailyScreen().activeSelf);
        // With server time but no saved progress, no screen.
        BootWithServerTime(null);
        Assert.False(DailyScreen().activeSelf);
        // 70000 seconds but no server time, so still no screen.
        Host.Boot(SavedWithLastDaily(70000));
        Assert.False(DailyScreen().activeSelf);
    }

    [Fact]
    public void EachStreakDayGrantsItsPrizeAndGetDoubleTwiceItWithOrWithoutAVideo() {
        God god = Host.Boot();
        DailyReward daily = Host.Find<DailyReward>();
        MobileAds.fill = false;
        AdsManager._adsManager.RequestRewardBasedVideo();
        // Prizes by streak day: 100, 150 and 200 coins on days 1 to 3, then 1 and 2 medals on days
        // 4 and 5.
        int[] coins = { 100, 150, 200, 0, 0 }, medals = { 0, 0, 0, 1, 2 };
        for (int day = 1; day <= 5; day++) {
            // GetDaily, then GetDouble with no video ready, then with a video.
            for (int way = 0; way < 3; way++) {
                // Totals and streak are reset on every pass so each way is measured alone; for
                // example day 2 with GetDouble expects 150 times 2, or 300 coins, whether or not a
                // video was ready.
                god.totalCoins = god.totalMedals = 0;
                god.dailyRewardTimes = day;
                Advertisement.ready = way == 2;
                daily.gameObject.SetActive(true);
                if (way == 0) {
                    daily.GetDaily();
                }
                else {
                    daily.GetDouble();
                }
                Engine.Run(0.5f);
                int times = way == 0 ? 1 : 2;
                Assert.Equal(coins[day - 1] * times, god.totalCoins);
                Assert.Equal(medals[day - 1] * times, god.totalMedals);
                Assert.Equal(day + 1, god.dailyRewardTimes);
                Assert.False(daily.gameObject.activeSelf);
            }
        }
    }
}
