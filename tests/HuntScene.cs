using UnityEngine;
using UnityEngine.UI;
using static Scenes;

// A hunt level "Hunt_1".."Hunt_9" as its scene holds it: the llama, the ChalengeLevelManager with
// its win and death screens, the hunt's warning, and the chest (Bau) at x=3 in the llama's path.
public static class HuntScene {

    public static void Register() {
        for (int h = 1; h <= Hunts; h++) {
            Engine.RegisterScene("Hunt_" + h, Build);
        }
    }

    // Boots, registers the hunts and goes hunting from the world map for one of the medals given.
    public static ChalengeLevelManager Enter(int huntLevel, int medals = 1) {
        God god = Host.Boot();
        Register();
        god.huntLevel = huntLevel;
        god.totalMedals = medals;
        ToHunt().GoHunt();
        Host.RunUntil(() => Engine.scene == "Hunt_" + huntLevel);
        Engine.Frame();
        return ChalengeLevelManager._chalengeLevelManager;
    }

    // Drags the world map from temple 1 over to the hunt.
    public static HuntWorld ToHunt() {
        Input.SetMouse(true, Vector3.zero);
        Engine.Frame();
        Input.SetMouse(true, new Vector3(200, 0, 0));
        Engine.Frame();
        Input.SetMouse(false, new Vector3(200, 0, 0));
        Engine.Run(0.5f);
        return Host.Find<HuntWorld>();
    }

    static void Build() {
        ChalengeLevelManager hunt = Add<ChalengeLevelManager>("ChalengeLevelManager");
        Player(out hunt.touchCanvas);
        hunt.touchStart = Obj("TouchStart", hunt.touchCanvas.transform);
        hunt.cenario = Obj("Cenario");
        hunt.blood = Obj("Blood", null, false);
        hunt.huntRibbon = Obj("HuntRibbon");
        hunt.huntRibbonText = Label(hunt.huntRibbon.transform);
        hunt.huntRibbonCompleteText = Label(hunt.transform);
        hunt.huntRibbonFailedText = Label(hunt.transform);
        hunt.screenLight = Add<Animator>("ScreenLight", null, false);
        hunt.llamaCanvas = Obj("LlamaCanvas", null, false);

        HuntLevelComplete win = Add<HuntLevelComplete>("HuntLevelComplete", hunt.llamaCanvas.transform, false);
        Transform w = win.transform;
        win.coins = Label(w);
        win.badgeTxt = Label(w);
        win.balloonGroup = Obj("BalloonGroup", w, false);
        win.nextBalloon = Label(win.balloonGroup.transform);
        win.balloon = Obj("Balloon", win.balloonGroup.transform);
        win.chest = Obj("Chest", w);
        win.bauSplashCoins = Obj("BauSplashCoins", w, false);
        win.llama = Obj("Llama", w);
        win.homeBt = Obj("HomeBt", w, false);
        win.nextSceneBt = Obj("NextSceneBt", w, false);
        win.nextScreenBt = Obj("NextScreenBt", w, false);
        hunt.challengeLevelScreen = win.gameObject;

        HuntDieScreen die = Add<HuntDieScreen>("HuntDieScreen", null, false);
        die.badgeTxt = Label(die.transform);
        die.coins = Label(die.transform);
        die.huntRibbonText = Label(die.transform);
        die.medalGroup = Obj("MedalGroup", die.transform);
        die.llamaGroup = Obj("LlamaGroup", die.transform);
        hunt.dieScreen = die.gameObject;

        LlamaWarningHunt warning = Add<LlamaWarningHunt>("LlamaWarningHunt");
        warning.gameObject.AddComponent<Animator>();
        warning.yesBt = Obj("YesBt", warning.transform);
        warning.noBt = Obj("NoBt", warning.transform);
        warning.okBt = Obj("OkBt", warning.transform);
        warning.questionText = Label(warning.transform);
        warning.llama = Obj("Llama", die.transform);
        warning.bau = Obj("Bau", die.transform);

        Bau bau = Add<Bau>("Bau");
        bau.transform.position = new Vector3(3, 0.25f, 0);
        bau.gameObject.AddComponent<Animator>();
        BoxCollider2D trigger = bau.gameObject.AddComponent<BoxCollider2D>();
        trigger.isTrigger = true;
        trigger.size = new Vector2(0.5f, 0.5f);
    }
}
