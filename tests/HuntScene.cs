using UnityEngine;

// Going hunting from the menu, into the example's hunt scenes.
public static class HuntScene {

    // Boots and goes hunting from the world map for one of the medals given.
    public static ChalengeLevelManager Enter(int huntLevel, int medals = 1) {
        God god = Host.Boot();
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
}
