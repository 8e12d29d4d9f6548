/*
 * Drives the hunt levels through the Host, Engine and Level helpers. Entering a hunt costs a
 * medal, and a win opens a chest paying 200 coins, or a balloon on hunt 8. A death offers a retry
 * paid with a medal or a rewarded video, and pause retries or goes home. The helpers build an
 * enemy to die on, fetch the win screen and check a trip home through Loading.
 */
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class HuntTests {

    static HuntLevelComplete WinScreen(ChalengeLevelManager hunt) {
        return hunt.challengeLevelScreen.GetComponent<HuntLevelComplete>();
    }

    // An enemy in the path, a tap, and the death screen after the blood.
    static HuntDieScreen Die(ChalengeLevelManager hunt) {
        // A 0.2-wide trigger box at x 1, y 0.25 on layer 0 carries a BaseEnemy, so the run started
        // by the tap ends on it.
        Engine.Build(() => Level.Box(1, 0.25f, 0.2f, 0, true).gameObject.AddComponent<BaseEnemy>());
        Level.Tap();
        Host.RunUntil(() => hunt.blood.activeSelf);
        // The camera has left its rest position (0, 1, -10), so the death shook it.
        Assert.NotEqual(new Vector3(0, 1, -10), ShakeEffect._shake.transform.localPosition);
        Host.RunUntil(() => hunt.dieScreen.activeSelf);
        Engine.Frame();
        return hunt.dieScreen.GetComponent<HuntDieScreen>();
    }

    /// <summary>
    /// Going home means passing through the Loading scene with Inicial queued as the level it loads
    /// next.
    /// </summary>
    static void AssertGoingHome() {
        Assert.Equal("Loading", Engine.scene);
        Assert.Equal("Inicial", God._god.levelToBeLoaded);
    }

    [Fact]
    public void AHuntCostsAMedalAndItsChestPays200CoinsAndTheNextHuntAnotherMedal() {
        Host.Boot();
        HuntWorld world = HuntScene.ToHunt();
        Assert.Equal("Hunt 1", world.title.text);
        Assert.Equal("Next balloon at hunt 2", world.nextPrize.text);
        // With no medals, GoHunt shows the store warning instead of leaving the menu, and a second
        // later the scene is still Inicial.
        world.GoHunt();
        Assert.True(LlamaWarning._llamaWarning.gameObject.activeSelf);
        Assert.Equal("You need a medal for this. Visit the store?", LlamaWarning._llamaWarning.questionText.text);
        Engine.Run(1);
        Assert.Equal("Inicial", Engine.scene);

        // The medal count is 0 here, so the win below is reached without spending one.
        ChalengeLevelManager hunt = HuntScene.Enter(1);
        Assert.Equal(0, God._god.totalMedals);
        Assert.Equal("Hunt 1", hunt.huntRibbonText.text);
        // The first tap hides the ribbon and the touch prompt and starts the run; with nothing in
        // the way, the run ends at the chest.
        Level.Tap();
        Assert.False(hunt.huntRibbon.activeSelf);
        Assert.False(hunt.touchStart.activeSelf);
        Host.RunUntil(() => hunt.llamaCanvas.activeSelf);
        // Winning opens the chest (Bau), plays Victory, disables touch input and advances the hunt
        // level from 1 to 2.
        Assert.Equal("Open", Host.Find<Bau>().GetComponent<Animator>().state);
        Assert.Equal("Victory", Character._character._anim.state);
        Assert.False(ToucInput._touchInput.enabled);
        Assert.Equal(2, God._god.huntLevel);

        HuntLevelComplete win = WinScreen(hunt);
        // AddCoins adds 200 at once, while the label counts up and only reads 200 a second later.
        win.gameObject.SendMessage("AddCoins");
        Assert.Equal(200, God._god.totalCoins);
        Engine.Run(1);
        Assert.Equal("200", win.coins.text);
        Assert.True(win.homeBt.activeSelf);
        Assert.True(win.nextSceneBt.activeSelf);

        // Without a medal, NextScene shows the warning with its yes button. Once a medal is
        // granted, the same call loads Hunt_2 and spends it, taking the count from 1 to 0.
        win.NextScene();
        LlamaWarningHunt warning = LlamaWarningHunt._llamaWarning;
        Assert.True(warning.gameObject.activeSelf);
        Assert.True(warning.yesBt.activeSelf);
        Assert.Equal("You need a medal for this. Visit the store?", warning.questionText.text);
        God._god.totalMedals = 1;
        win.NextScene();
        Engine.Frame();
        Assert.Equal("Hunt_2", Engine.scene);
        Assert.Equal(0, God._god.totalMedals);
    }

    [Fact]
    public void ABalloonBeforeTheLastHuntStillOffersTheNextHuntAndEscapeThenGoesHome() {
        // Winning hunt 8 unlocks balloon 3. After 2.3 s the balloon group shows instead of the
        // chest, with no next-balloon text.
        ChalengeLevelManager hunt = HuntScene.Enter(8);
        Level.Tap();
        Host.RunUntil(() => hunt.llamaCanvas.activeSelf);
        HuntLevelComplete win = WinScreen(hunt);
        Assert.True(God._god._balloons[3].unlocked);
        Engine.Run(2.3f);
        Assert.True(win.balloonGroup.activeSelf);
        Assert.False(win.chest.activeSelf);
        Assert.Equal("", win.nextBalloon.text);
        // Escape does nothing while the balloon group is open. Once it is closed, home and the
        // next hunt are offered, and Escape goes home.
        Level.Escape();
        Assert.Equal("Hunt_8", Engine.scene);

        win.CloseBalloonGroup();
        Assert.True(win.homeBt.activeSelf);
        Assert.True(win.nextSceneBt.activeSelf);
        Assert.False(win.nextScreenBt.activeSelf);
        Level.Escape();
        AssertGoingHome();
    }

    [Fact]
    public void ADeathRetriesForAMedalOrWarnsAndTheWarningSendsToTheStore() {
        ChalengeLevelManager hunt = HuntScene.Enter(1, 2);
        HuntDieScreen die = Die(hunt);
        // The die screen shows one medal. Using it spends that medal and reloads the hunt, so a
        // new manager takes over.
        Assert.Equal("1", die.badgeTxt.text);
        Assert.Equal("Hunt 1", die.huntRibbonText.text);
        die.UseMedal();
        Engine.Frame();
        Assert.Equal(0, God._god.totalMedals);
        Assert.NotSame(hunt, ChalengeLevelManager._chalengeLevelManager);

        hunt = ChalengeLevelManager._chalengeLevelManager;
        Engine.Frame();
        die = Die(hunt);
        // With no medal left, UseMedal opens the warning with its bau object hidden.
        die.UseMedal();
        LlamaWarningHunt warning = LlamaWarningHunt._llamaWarning;
        Assert.True(warning.gameObject.activeSelf);
        Assert.False(warning.bau.activeSelf);
        Assert.Equal("LlamaWarningEnter", warning.GetComponent<Animator>().state);
        // Escape only plays the exit animation and stays in the hunt. The test sends
        // SetActiveFalse by hand, which hides the warning and shows bau again.
        Level.Escape();
        Assert.Equal("LlamaWarningExit", warning.GetComponent<Animator>().state);
        Assert.Equal("Hunt_1", Engine.scene);
        warning.gameObject.SendMessage("SetActiveFalse");
        Assert.False(warning.gameObject.activeSelf);
        Assert.True(warning.bau.activeSelf);

        // From a second warning, YesStore goes to the menu, which opens the buy screen and clears
        // openStore.
        die.UseMedal();
        warning.YesStore();
        Host.RunUntil(() => Engine.scene == "Inicial");
        Engine.Frame();
        Assert.True(Host.Find<BuyScreen>().gameObject.activeSelf);
        Assert.False(God._god.openStore);
    }

    [Fact]
    public void ADeathRetriesForAVideoOrWarnsThatNoneIsReadyAndEscapeGoesHome() {
        ChalengeLevelManager hunt = HuntScene.Enter(1);
        // The rewarded video finishes at once here, so within 0.4 s the hunt has restarted with a
        // new manager.
        Die(hunt).ShowRewardedVideo();
        Engine.Run(0.4f);
        Assert.NotSame(hunt, ChalengeLevelManager._chalengeLevelManager);

        hunt = ChalengeLevelManager._chalengeLevelManager;
        Engine.Frame();
        HuntDieScreen die = Die(hunt);
        // With Unity Ads not ready and AdMob unable to fill, the new request loads nothing. The
        // die screen then shows the OK-only warning, and the hunt is not restarted.
        Advertisement.ready = false;
        MobileAds.fill = false;
        AdsManager._adsManager.RequestRewardBasedVideo();
        die.ShowRewardedVideo();
        LlamaWarningHunt warning = LlamaWarningHunt._llamaWarning;
        Assert.True(warning.gameObject.activeSelf);
        Assert.True(warning.okBt.activeSelf);
        Assert.False(warning.yesBt.activeSelf);
        Assert.Equal("No video available right now.", warning.questionText.text);
        Engine.Run(1);
        Assert.Same(hunt, ChalengeLevelManager._chalengeLevelManager);

        // Once the warning is hidden, Escape from the die screen goes home.
        warning.gameObject.SendMessage("SetActiveFalse");
        Level.Escape();
        AssertGoingHome();
    }

    [Fact]
    public void PauseInAHuntRetriesOrGoesHome() {
        // Escape mid-run pauses at time scale 0. Retry restores 1 and reloads Hunt_1, and
        // HomeScren also restores 1 before going home.
        ChalengeLevelManager hunt = HuntScene.Enter(1);
        Level.Tap();
        Level.Escape();
        PauseScreen pause = PauseScreen._pauseScreen;
        Assert.Equal(0, Time.timeScale);
        pause.Retry();
        Assert.Equal(1, Time.timeScale);
        Engine.Frame();
        Assert.Equal("Hunt_1", Engine.scene);
        Assert.NotSame(hunt, ChalengeLevelManager._chalengeLevelManager);

        Engine.Frame();
        Level.Escape();
        Assert.True(PauseScreen._pauseScreen.gameObject.activeSelf);
        PauseScreen._pauseScreen.HomeScren();
        Assert.Equal(1, Time.timeScale);
        Engine.Frame();
        AssertGoingHome();
    }
}
