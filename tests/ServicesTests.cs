/*
 * Covers the settings screen, label localization, the music and effect players, and the ad
 * manager's video and interstitial choice between its two networks. Each test boots fresh and
 * drives the singletons directly, switching ad availability through Advertisement.ready and
 * MobileAds.fill. Timed sounds and the walk sound are checked across engine runs and level scenes.
 */
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class ServicesTests {

    [Fact]
    public void SettingsTurnSoundOffAndOnLinkTheStoreAndClose() {
        Host.Boot();
        Settings settings = Host.Find<Settings>();
        settings.OpenScreen();
        // Opening settings hides the main group and the world canvas, and Escape later brings both
        // back.
        Assert.False(settings.mainGroup.activeSelf || settings.worldCanvas.activeSelf);
        settings.SoundSwitch();
        Assert.Equal(0, AudioListener.volume);
        settings.CloseScreen();
        settings.OpenScreen();
        // The muted state outlasts closing and reopening: the off button shows, and the second
        // switch restores volume 0.7.
        Assert.True(settings.buttonOff.activeSelf);
        Assert.False(settings.buttonOn.activeSelf);
        settings.SoundSwitch();
        Assert.Equal(0.7f, AudioListener.volume);
        Assert.True(settings.buttonOn.activeSelf);

        settings.QuametraGamesProfile();
        // Only the start of the opened store address is checked.
        Assert.StartsWith("market://details?id=", Application.openedURL);
        Level.Escape();
        Assert.False(settings.gameObject.activeSelf);
        Assert.True(settings.mainGroup.activeSelf && settings.worldCanvas.activeSelf);
    }

    [Fact]
    public void ALanguageChangeRelabelsEveryLabelAndLeavesUnknownTags() {
        God god = Host.Boot();
        // Single throws unless exactly one label carries the [HUNT] tag.
        Text hunt = Resources.FindObjectsOfTypeAll<LabelLocalization>().Single(l => l.text == "[HUNT]").GetComponent<Text>();
        Assert.Equal("Hunt", hunt.text);
        Text hidden = null, unknown = null;
        Engine.Build(() => {
            // One label sits under an inactive parent and one has a tag no language defines.
            hidden = Scenes.Label(Scenes.Obj("Hidden", null, false).transform);
            hidden.gameObject.AddComponent<LabelLocalization>().text = "[LEVEL]";
            unknown = Scenes.Label(null);
            unknown.gameObject.AddComponent<LabelLocalization>().text = "[NO_SUCH_TAG]";
        });

        // Language 1 relabels even the label under the inactive parent, while the unknown tag is
        // left as written.
        Host.Find<Settings>().SetLanguage(1);
        Assert.Equal(1, god.currentLanguage);
        Assert.Equal("Caçada", hunt.text);
        Assert.Equal("Fase", hidden.text);
        Assert.Equal("[NO_SUCH_TAG]", unknown.text);

        // A saved entry keeps its newline and backslash when the lines are read back.
        Language pt = LocalizationManager._localizationManager._languages[1];
        pt.AddEntry("TWO_LINES", "A\nB\\C");
        // SaveLanguage's lines joined by newlines form a new text asset, which a fresh Language
        // parses again.
        Language again = new Language { StringFile = new TextAsset(string.Join("\n", pt.SaveLanguage())) };
        Assert.Equal("A\nB\\C", again.GetString("TWO_LINES"));
        Assert.Equal("Caçada", again.GetString("HUNT"));
    }

    [Fact]
    public void MusicFollowsTheScenesAndACallForTheTagPlayingDoesNotRestartIt() {
        Host.Boot();
        SoundManager sound = SoundManager._soundManager;
        Assert.Same(sound.menuMusic, sound.musicSouce.clip);
        Assert.True(sound.musicSouce.isPlaying);
        SceneManager.LoadScene("Loading");
        Engine.Run(0.1f);
        // Boot plays the menu music and entering Loading stops it.
        Assert.False(sound.musicSouce.isPlaying);

        sound.PlayInGameMusic();
        // The hunt call while in-game music is playing leaves that clip in place.
        sound.PlayHuntInGameMusic();
        Assert.Same(sound.inGameMusic, sound.musicSouce.clip);
        sound.PlayVictoryMusic();
        Assert.Same(sound.victoryMusic, sound.musicSouce.clip);
        Assert.True(sound.musicSouce.isPlaying);
    }

    [Fact]
    public void EffectsRotateOverTheSourcesTimedAudioStopsItsOwnAndTheWalkPlaysOnlyWhileRunning() {
        Host.Boot();
        SoundManager sound = SoundManager._soundManager;
        AudioSource[] effects = sound._audiosSources;
        sound.PlayJump();
        // The jump takes one source; three more effects take three others, making four distinct
        // clips, and the fifth effect reuses the jump's source, so the pool wraps after four.
        AudioSource first = effects.Single(s => s.clip == sound.jump);
        sound.PlayLlamaDeath();
        sound.PlayCoinSplash();
        sound.PlayCannonShot();
        Assert.Equal(4, effects.Select(s => s.clip).Distinct().Count());
        sound.PlayWallButton();
        Assert.Same(sound.wallButton, first.clip);

        AudioSource[] controlled = sound._audioControlled;
        // Two controlled sources play for 0.5 and 1.5 seconds: after one second only the second
        // plays, after two neither does.
        sound.StartCoroutine(sound.PlayControlledAudio(0.5f, sound.wallBlock));
        sound.StartCoroutine(sound.PlayControlledAudio(1.5f, sound.wallBlock));
        Assert.True(controlled.All(s => s.isPlaying));
        Engine.Run(1);
        Assert.Equal(new[] { false, true }, controlled.Select(s => s.isPlaying));
        Engine.Run(1);
        Assert.False(controlled[1].isPlaying);

        // The walk sound plays from the tap and while a resumed run goes on; a pause, a death, a
        // temple level won and a hunt's chest stop it.
        Level.Play(0);
        // An enemy box at x=1 lies in the llama's path, so the run ends in a death.
        Engine.Build(() => Level.Box(1, 0.25f, 0.2f, 0, true).gameObject.AddComponent<BaseEnemy>());
        AudioSource walk = SoundManager._soundManager.walkSource;
        // Escape twice before any tap leaves the walk sound silent; after the tap, Escape pauses
        // and stops it and a second Escape resumes it.
        Level.Escape();
        Level.Escape();
        Assert.False(walk.isPlaying);
        Level.Tap();
        Assert.True(walk.isPlaying);
        Level.Escape();
        Assert.False(walk.isPlaying);
        Level.Escape();
        Assert.True(walk.isPlaying);
        Host.RunUntil(() => Character._character.finished);
        Assert.False(walk.isPlaying);

        InGameSceneManager level = Level.Play(0);
        walk = SoundManager._soundManager.walkSource;
        Level.Tap();
        // A level run to its end, with the llama canvas showing, has the walk sound stopped.
        Host.RunUntil(() => level.llamaCanvas.activeSelf);
        Assert.False(walk.isPlaying);

        ChalengeLevelManager hunt = HuntScene.Enter(1);
        walk = SoundManager._soundManager.walkSource;
        Level.Tap();
        Host.RunUntil(() => hunt.llamaCanvas.activeSelf);
        Assert.False(walk.isPlaying);
    }

    [Fact]
    public void AFinishedVideoFromEitherNetworkRewardsThePlayer() {
        God god = Host.Boot();
        AdsManager ads = AdsManager._adsManager;
        // Two videos in a row each reward the player and add 30 seconds to adsTimer.
        for (int i = 0; i < 2; i++) {
            ads.rewardPlayer = false;
            float timer = god.adsTimer;
            ads.ShowRewardBasedVideo();
            Assert.True(ads.rewardPlayer);
            Assert.Equal(timer + 30, god.adsTimer);
        }
    }

    [Fact]
    public void AVideoIsReadyWhileEitherNetworkHasOneAndNoneShowsWithout() {
        Host.Boot();
        AdsManager ads = AdsManager._adsManager;
        Advertisement.ready = false;
        MobileAds.fill = false;
        // With both networks unavailable, one AdMob video is still loaded; once it is shown, no
        // fill means nothing replaces it, so the next show gives no reward until Unity's ad is
        // ready.
        Assert.True(ads.VideoIsReady());
        ads.ShowRewardBasedVideo();
        Assert.True(ads.rewardPlayer);
        Assert.False(ads.VideoIsReady());
        ads.rewardPlayer = false;
        ads.ShowRewardBasedVideo();
        Assert.False(ads.rewardPlayer);
        Advertisement.ready = true;
        Assert.True(ads.VideoIsReady());
    }

    [Fact]
    public void InterstitialsAlternateBetweenTheNetworksAndFallBackToTheOther() {
        Host.Boot();
        AdsManager ads = AdsManager._adsManager;
        // Unity's ad reports a finish, which sets rewardPlayer. The boot showed Unity's, so AdMob
        // goes first; a closed AdMob interstitial requests the next.
        bool[] unity = new bool[4];
        for (int i = 0; i < 4; i++) {
            ads.rewardPlayer = false;
            ads.ShowIntertitial();
            unity[i] = ads.rewardPlayer;
        }
        // Over four shows the networks alternate, with Unity's ad shown second and fourth.
        Assert.Equal(new[] { false, true, false, true }, unity);
        Advertisement.ready = false;
        Assert.True(ads.InterticialIsReady());
        // With no fill the shown one isn't replaced, and AdMob's next turn falls back to Unity.
        MobileAds.fill = false;
        // With Unity unavailable, the AdMob interstitial is shown and, with no fill, not replaced.
        ads.ShowIntertitial();
        Assert.False(ads.InterticialIsReady());
        Advertisement.ready = true;
        ads.ShowIntertitial();
        ads.rewardPlayer = false;
        // Unity is ready again, and when AdMob's turn comes with nothing loaded the show falls
        // back to Unity, which sets rewardPlayer.
        ads.ShowIntertitial();
        Assert.True(ads.rewardPlayer);
    }
}
