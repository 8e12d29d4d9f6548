// The start: does the engine's part for one session of play (Logo, the menu, the first level of
// temple 1 whose llama is not won yet, and on to the next level) and prints one line for each step
// it sees. Progress is saved in PlayerPrefs.prefs.json, so a second start goes on from there.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Plays one session through the engine: it boots from Logo, reports saved progress and any daily
/// reward, opens temple 1, plays its first open level without a llama, then follows the next scene
/// load. Every wait goes through RunUntil, which advances frames until its condition holds or
/// throws TimeoutException when the time runs out.
/// </summary>
public static class Program {

    /// <summary>
    /// Last scene name printed; it is kept across RunUntil calls, so each load is printed once.
    /// </summary>
    static string shownScene;

    public static void Main() {
        Scenes.Register();
        // Checked before the engine starts, so only keys from an earlier run are seen.
        bool saved = PlayerPrefs.HasKey("RemoveAds");
        Engine.Start("Logo");
        RunUntil(() => Engine.scene == "Inicial", 20);

        God god = God._god;
        God.LevelData[] temple1 = god._wordsData[1].levelsData;
        if (saved) {
            Console.WriteLine("Saved progress read: temple 1 has " + temple1.Count(l => l.unlocked) + " levels open and " + temple1.Count(l => l.llama) + " llamas won");
        }
        else {
            Console.WriteLine("Nothing saved yet: a new game");
        }
        Engine.Run(0.5f);
        InitialSceneManager menu = InitialSceneManager._initialSceneManager;
        Console.WriteLine("Coins " + menu.coins.text + ", medals " + menu.badges.text);
        if (menu.dailyRewardScreen.activeSelf) {
            Console.WriteLine("Daily reward opens on day " + god.dailyRewardTimes);
            menu.dailyRewardScreen.GetComponent<DailyReward>().GetDaily();
            Console.WriteLine("Daily reward taken: coins " + menu.coins.text + ", medals " + menu.badges.text);
        }
        else {
            Console.WriteLine("No daily reward " + (god.gotTime ? "due" : "(no server time)"));
        }

        WorldCanvas temple = UnityEngine.Object.FindObjectsOfType(typeof(WorldCanvas)).Cast<WorldCanvas>().First(w => w.worldId == 1);
        temple.SelectThisWorld();
        Engine.Run(1.5f);
        // FindIndex gives -1 when no level is both open and without a llama, and Math.Max turns
        // that into 0, so level 1 is replayed; with llamas on levels 0 to 2 and level 3 open, id
        // is 3.
        int id = Math.Max(0, Array.FindIndex(temple1, l => l.unlocked && !l.llama));
        SelectLevelScreen._selectLevelScreen._buttons[id].PlayThisLevel();
        RunUntil(() => Engine.scene == Scenes.LevelName(1, id), 10);

        // Down, one frame, then up makes a single tap.
        ToucInput._touchInput.OnPointerDown(new PointerEventData());
        Engine.Frame();
        ToucInput._touchInput.OnPointerUp(new PointerEventData());
        Console.WriteLine("Tap: the llama runs");
        InGameSceneManager level = InGameSceneManager._inGameSceneManager;
        int parts = 0;
        RunUntil(() => {
            if (level.totalParts > parts) {
                parts = level.totalParts;
                Console.WriteLine("Totem part " + parts + " of 3 taken");
            }
            return level.llamaCanvas.activeSelf;
        }, 20);
        // Math.Min caps the index at 11, so when id is 11 the same level is reported again.
        Console.WriteLine("Level " + (id + 1) + "-1 won: llama won " + temple1[id].llama + ", next level unlocked " + temple1[Math.Min(id + 1, 11)].unlocked);

        level.NextScene();
        RunUntil(() => Engine.scene == god.levelToBeLoaded, 10);
        Console.WriteLine("Progress saved: coins " + god.totalCoins + ", medals " + god.totalMedals);
    }

    // Runs frames until the condition holds, printing each scene that loads.
    static void RunUntil(Func<bool> done, float seconds) {
        // The condition is checked before each frame, so a condition that already holds runs no
        // frame at all.
        for (float t = 0; t < seconds; t += Engine.Step) {
            if (Engine.scene != shownScene) {
                shownScene = Engine.scene;
                Console.WriteLine("Scene " + shownScene + " loaded");
            }
            if (done()) {
                return;
            }
            Engine.Frame();
        }
        throw new TimeoutException("Nothing happened in " + seconds + " s in scene " + Engine.scene);
    }
}
