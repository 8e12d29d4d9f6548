/*
 * The helpers enter a temple 1 level the way a level button does, tap, press Escape and place
 * boxes that act as walls or enemies. The tests use them to check wins and unlocks, turns at walls
 * and deaths, jumping and gliding, the video reward on the complete screen, time-attack trophies
 * and medals, and pause. They read and set the level data in God directly to set up each case.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// Entering a level, tapping, and walls or triggers put in its way.
public static class Level {

    // Enters level l of temple 1 from the menu through Loading, as a level button does.
    public static InGameSceneManager Play(int l, bool timeAttack = false) {
        God god = Host.Boot();
        god.currentWorld = 1;
        god.currentLevel = l;
        god.timeAtack = timeAttack;
        // Loading reads levelToBeLoaded, and the wait ends once that scene is current.
        god.levelToBeLoaded = Scenes.LevelName(1, l);
        SceneManager.LoadScene("Loading");
        Host.RunUntil(() => Engine.scene == god.levelToBeLoaded);
        // The level manager is read only after the new scene has run one frame.
        Engine.Frame();
        return InGameSceneManager._inGameSceneManager;
    }

    /// <summary>
    /// Tap presses and, after one frame, releases. With release false the finger stays down, which
    /// is how the tests make a hold.
    /// </summary>
    public static void Tap(bool release = true) {
        ToucInput._touchInput.OnPointerDown(new PointerEventData());
        Engine.Frame();
        if (release) {
            ToucInput._touchInput.OnPointerUp(new PointerEventData());
        }
    }

    // Presses Escape for one frame.
    public static void Escape() {
        Input.PressKey(KeyCode.Escape);
        Engine.Frame();
    }

    /// <summary>
    /// The collider is w wide and 1 high, centred at (x, y). A layer of Scenes.WallLayer makes it a
    /// wall, and trigger makes it a sensor.
    /// </summary>
    public static BoxCollider2D Box(float x, float y, float w, int layer = 0, bool trigger = false) {
        BoxCollider2D box = Scenes.Add<BoxCollider2D>("Box");
        box.transform.position = new Vector3(x, y, 0);
        box.size = new Vector2(w, 1);
        box.gameObject.layer = layer;
        box.isTrigger = trigger;
        return box;
    }
}

public class LevelTests {

    // Taps to run and waits for the finish canvas after the portal.
    static void Win(InGameSceneManager level) {
        Level.Tap();
        Host.RunUntil(() => level.llamaCanvas.activeSelf);
    }

    [Fact]
    public void ThreePartsWinTheLlamaAndUnlockTheNextLevelButNotPastTheTemple() {
        // Level 0 holds three parts. Winning it marks its llama, unlocks level 1 and moves the
        // character to (100, 100, 100).
        InGameSceneManager level = Level.Play(0);
        Assert.True(level.touchStart.activeSelf);
        Win(level);
        God.LevelData[] temple = God._god._wordsData[1].levelsData;
        Assert.Equal(3, level.totalParts);
        Assert.False(level.touchCanvas.activeSelf);
        Assert.True(level.levelCompletedGroup.activeSelf);
        Assert.Equal(new Vector3(100, 100, 100), Character._character.transform.position);
        Assert.True(temple[0].llama);
        Assert.True(temple[1].unlocked);
        // The OnApplicationPause message after a win does not open the pause screen.
        Engine.Broadcast("OnApplicationPause", false);
        Assert.False(PauseScreen._pauseScreen.gameObject.activeSelf);
        level.levelCompletedGroup.GetComponent<LevelComplete>().NextScene();
        Host.RunUntil(() => Engine.scene == Scenes.LevelName(1, 1));
        Assert.False(God._god.timeAtack);

        // Level 11 is the last of the temple, so NextScene from there goes to the menu.
        level = Level.Play(11);
        Win(level);
        Assert.True(God._god._wordsData[1].levelsData[11].llama);
        level.levelCompletedGroup.GetComponent<LevelComplete>().NextScene();
        Host.RunUntil(() => Engine.scene == "Inicial");
    }

    [Fact]
    public void TheLlamaTurnsAtAWallAndDiesOnAnEnemyOrPinnedBetweenWallsAndTheLevelRestarts() {
        // A wall past the second part: the running llama turns, runs back alive and takes the third.
        InGameSceneManager level = Level.Play(0);
        Character llama = Character._character;
        Engine.Build(() => Level.Box(5, 0.25f, 0.1f, Scenes.WallLayer));
        // With objective 2 moved behind the start, the third part is reached only after turning
        // back at the wall at x 5.
        Resources.FindObjectsOfTypeAll<Objective>().First(o => o.id == 2).transform.position = new Vector3(-1, 0.25f, 0);
        Level.Tap();
        Host.RunUntil(() => llama._direction == -1);
        Engine.Run(0.3f);
        Assert.False(llama.finished);
        // 0.3 s after turning, the llama is still alive, heading back and below x 4.5.
        Assert.True(llama.transform.position.x < 4.5f);
        Host.RunUntil(() => level.llamaCanvas.activeSelf);
        Assert.Equal(3, level.totalParts);

        // Walls on both sides of the llama: two turns within 0.1 s.
        Level.Play(0);
        // Walls at x 0.36 and x -0.36 pin the llama: it turns twice within 0.1 s, which kills it
        // without a tap.
        Engine.Build(() => {
            Level.Box(0.36f, 0.25f, 0.1f, Scenes.WallLayer);
            Level.Box(-0.36f, 0.25f, 0.1f, Scenes.WallLayer);
        });
        Engine.Run(0.1f);
        Assert.True(Character._character.finished);
        Assert.True(InGameSceneManager._inGameSceneManager.blood.activeSelf);

        // An enemy in the path: blood where it died, the camera shakes, the level reloads.
        level = Level.Play(0);
        Engine.Build(() => Level.Box(1, 0.25f, 0.2f, 0, true).gameObject.AddComponent<BaseEnemy>());
        Transform camera = ShakeEffect._shake.transform;
        Level.Tap();
        Host.RunUntil(() => level.blood.activeSelf);
        Assert.Equal(new Vector3(100, 100, 100), Character._character.transform.position);
        // The blood lands where the llama died, between x 0.4 and 1, just short of the enemy at x
        // 1.
        Assert.InRange(level.blood.transform.position.x, 0.4f, 1);
        Assert.False(level.touchCanvas.activeSelf);
        Engine.Frame();
        // The shake keeps the camera off (0, 1, -10) for less than 0.4 s and then restores it.
        Assert.NotEqual(new Vector3(0, 1, -10), camera.localPosition);
        Engine.Run(0.4f);
        Assert.Equal(new Vector3(0, 1, -10), camera.localPosition);
        // Within a second a new manager replaces the old one: the level has reloaded, deaths reads
        // 1, and the new llama is not finished.
        Host.RunUntil(() => InGameSceneManager._inGameSceneManager != level, 1);
        Assert.Equal(1, God._god.deaths);
        Assert.False(Character._character.finished);
    }

    [Fact]
    public void ATapJumpsAndHoldingGlidesOnlyWhileFalling() {
        Level.Play(0);
        Character llama = Character._character;
        Level.Tap();
        Engine.Run(0.2f);
        Level.Tap(false);
        // Holding the press gives an upward speed of 5 and a Jumping_ animation, but there is no
        // glide while the llama is still rising.
        Assert.Equal(5, llama._rigidbody.velocity.y);
        Assert.StartsWith("Jumping_", llama._anim.state);
        Engine.Run(0.2f);
        Assert.False(llama.flying);

        llama._rigidbody.velocity = new Vector2(3, -2);   // gravity's part: falling now
        Engine.Run(2 * Engine.Step);
        Assert.True(llama.flying);
        // After two steps of falling while held, the glide scales horizontal speed by 0.72 (3 to
        // 2.16) and sets the fall speed to -0.1. Releasing the press ends it.
        Assert.Equal(new Vector2(3 * 0.72f, -0.1f), llama._rigidbody.velocity);
        ToucInput._touchInput.OnPointerUp(new PointerEventData());
        Engine.Frame();
        Assert.False(llama.flying);
    }

    [Fact]
    public void ALlamaHeldInPlaceIsLiftedButNotOneThatTurns() {
        Level.Play(0);
        Character llama = Character._character;
        llama.maxVel = 0;   // the wall's part: nothing moves it
        Level.Tap();
        Engine.Run(0.15f);
        // Held in place, the llama is lifted from y 0.25 to 0.45 in 0.15 s.
        Assert.Equal(0.45f, llama.transform.position.y, 3);

        Level.Play(0);
        llama = Character._character;
        llama.maxVel = 0;
        Level.Tap();
        Engine.Run(0.05f);
        // A turn stops the lift, so this llama stays at y 0.25.
        llama.ChangeDirection();
        Engine.Run(0.1f);
        Assert.Equal(0.25f, llama.transform.position.y, 3);
    }

    [Fact]
    public void TheCompleteScreenPaysAVideoWithCountedCoinsAndGoesHome() {
        InGameSceneManager level = Level.Play(0);
        LevelText ribbon = Host.Find<LevelText>();
        Assert.Equal("Level 1-1", ribbon.levelTxt.text);
        Assert.False(ribbon.timeAtack.activeSelf);
        Win(level);
        LevelComplete screen = level.levelCompletedGroup.GetComponent<LevelComplete>();
        Assert.Equal("Level 1-1", screen.ribonText.text);
        Assert.True(screen.videoBt.activeSelf);

        // The video hides its button and adds 100 coins at once. The label counts up, between 1
        // and 95 after 0.45 s, and reads 100 after another 0.9 s.
        screen.ShowRewardedVideo();
        Assert.False(screen.videoBt.activeSelf);
        Engine.Run(0.45f);
        Assert.Equal(100, God._god.totalCoins);
        Assert.InRange(int.Parse(screen.coins.text), 1, 95);
        Engine.Run(0.9f);
        Assert.Equal("100", screen.coins.text);
        // Escape on the complete screen goes home through Loading.
        Level.Escape();
        Assert.Equal("Loading", Engine.scene);
        Host.RunUntil(() => Engine.scene == "Inicial");
    }

    [Fact]
    public void TimeAttackFromTheCompleteScreenTimesTheRunAndTheFirstGoldEarnsAMedal() {
        InGameSceneManager level = Level.Play(0);
        Win(level);
        level.levelCompletedGroup.GetComponent<LevelComplete>().TimeAtackMode();
        // The manager is null mid-load and still the old one before that, so both cases are
        // excluded.
        Host.RunUntil(() => InGameSceneManager._inGameSceneManager != null && InGameSceneManager._inGameSceneManager != level);
        level = InGameSceneManager._inGameSceneManager;
        Engine.Frame();
        Assert.True(God._god.timeAtack);
        Assert.True(Host.Find<LevelText>().timeAtack.activeSelf);
        // Times read minutes:seconds:hundredths, so 1.5 s shows as 00:01:50 and this gold mark
        // reads 10 s.
        Assert.Equal("00:10:00", level.goldenTime.GetComponent<Text>().text);

        Level.Tap();
        Engine.Run(1);
        Assert.StartsWith("00:01:", level.timeAtackTimer.text);
        Host.RunUntil(() => level.llamaCanvas.activeSelf);
        FinishTimeAtack finish = level.timeAtackCanvasGroup.GetComponent<FinishTimeAtack>();
        God.LevelData data = God._god._wordsData[1].levelsData[0];
        // A run of about 2 s beats the gold mark. It becomes the best time with trophy 1, material
        // 1, a new best and one medal, and the badge label catches up to 1 after 3.7 s.
        Assert.InRange(level.finishTime, 1.8f, 2.1f);
        Assert.Equal(level.finishTime, data.bestTime);
        Assert.Equal(1, data.currentTrofy);
        Assert.Same(finish._materials[1], finish.trofeu.GetComponent<MeshRenderer>().material);
        Assert.True(finish.newBest.activeSelf);
        Assert.Equal(1, God._god.totalMedals);
        Assert.Equal("0", finish.badges.text);
        Engine.Run(3.7f);
        Assert.Equal("1", finish.badges.text);
        Assert.True(finish.medalUnlockedTxt.activeSelf);
        Assert.True(finish.btRetry.activeSelf);
    }

    [Fact]
    public void TimeAttackPlacesSilverAndBronzeAndKeepsOnlyANewBest() {
        InGameSceneManager level = Level.Play(0, true);
        God.LevelData data = God._god._wordsData[1].levelsData[0];
        // Gold at 1 s with a stored best of 1.5 s: the run of about 2 s earns trophy 2 but leaves
        // the best time, trophy 1 and the medal count unchanged.
        data.gold = 1;
        data.bestTime = 1.5f;
        data.currentTrofy = 1;
        Win(level);
        FinishTimeAtack finish = level.timeAtackCanvasGroup.GetComponent<FinishTimeAtack>();
        Assert.Same(finish._materials[2], finish.trofeu.GetComponent<MeshRenderer>().material);
        Assert.Equal("00:01:50", finish.bestTime.text);
        Assert.Equal(1.5f, data.bestTime);
        Assert.Equal(1, data.currentTrofy);
        Assert.False(finish.newBest.activeSelf);
        Assert.Equal(0, God._god.totalMedals);

        data.silver = 1;
        // With silver also at 1, the run earns trophy 3. A best time of 0 counts as none, so the
        // run becomes the new best.
        data.bestTime = 0;
        Engine.Run(1.1f);
        finish.Retry();
        Host.RunUntil(() => InGameSceneManager._inGameSceneManager != null && InGameSceneManager._inGameSceneManager != level);
        level = InGameSceneManager._inGameSceneManager;
        Engine.Frame();
        Win(level);
        finish = level.timeAtackCanvasGroup.GetComponent<FinishTimeAtack>();
        Assert.Same(finish._materials[3], finish.trofeu.GetComponent<MeshRenderer>().material);
        // As a new best, the run's trophy 3 replaces the stored trophy 1, and no medal is earned.
        Assert.Equal(3, data.currentTrofy);
        Assert.True(finish.newBest.activeSelf);
        Assert.Equal(0, God._god.totalMedals);
    }

    [Fact]
    public void PauseFreezesTheRunAndResumesRetriesOrGoesHome() {
        InGameSceneManager level = Level.Play(0);
        Character llama = Character._character;
        Level.Tap();
        // Escape mid-run sets the time scale to 0, and the llama stays where it is for a whole
        // second.
        Level.Escape();
        PauseScreen pause = PauseScreen._pauseScreen;
        Assert.True(pause.gameObject.activeSelf);
        Assert.Equal(0, Time.timeScale);
        Vector3 at = llama.transform.position;
        Engine.Run(1);
        Assert.Equal(at, llama.transform.position);

        // Escape while paused resumes the run, and the llama moves on within 0.1 s.
        Input.PressKey(KeyCode.Escape);
        Engine.Run(0.1f);
        Assert.False(pause.gameObject.activeSelf);
        Assert.True(llama.transform.position.x > at.x);
        Level.Escape();
        Assert.True(pause.gameObject.activeSelf);
        Level.Escape();
        Assert.False(pause.gameObject.activeSelf);

        // Mid-level, the OnApplicationPause message opens the pause screen, unlike after a win.
        Engine.Broadcast("OnApplicationPause", false);
        Assert.True(pause.gameObject.activeSelf);
        pause.Retry();
        Assert.Equal(1, Time.timeScale);
        // The reloaded level's own pause screen answers the same message, and HomeScren restores
        // time scale 1 before going to the menu.
        Host.RunUntil(() => InGameSceneManager._inGameSceneManager != null && InGameSceneManager._inGameSceneManager != level);
        Engine.Broadcast("OnApplicationPause", false);
        Assert.True(PauseScreen._pauseScreen.gameObject.activeSelf);
        PauseScreen._pauseScreen.HomeScren();
        Assert.Equal(1, Time.timeScale);
        Host.RunUntil(() => Engine.scene == "Inicial");
    }
}
