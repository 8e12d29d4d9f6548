// The engine's part: builds the objects that the game's scenes hold, with the values the inspector
// would give them. Art is left blank: materials, meshes, sprites and clips are empty placeholders.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Registers one builder per scene with Engine and builds each scene's objects with their fields
/// set. Engine.Build runs a builder with waking held back, so every reference wired here is in
/// place before any Awake or OnEnable runs.
/// </summary>
public static class Scenes {

    /// <summary>
    /// Layer numbers for the llama, the ground and walls. Player turns the last two into bit masks,
    /// so whatIsGround is 1 &lt;&lt; 9 = 512 and whatIsWall is 1 &lt;&lt; 10 = 1024.
    /// </summary>
    public const int PlayerLayer = 8, GroundLayer = 9, WallLayer = 10;
    /// <summary>
    /// These counts size the registered scenes, Worlds, the world squares and the temple list
    /// together: 2 temples of 12 levels give 24 level scenes, plus 9 hunts.
    /// </summary>
    public const int Temples = 2, LevelsPerTemple = 12, Hunts = 9;

    /// <summary>
    /// Engine.RegisterScene appends a name to its scene order only the first time it sees it, and
    /// that place is the index later passed to OnLevelWasLoaded: Logo 0, Loading 1, Inicial 2,
    /// Templo_1_Level_0 3 through Templo_2_Level_11 26, then Hunt_1 27 through Hunt_9 35.
    /// Registering a scene earlier in this method shifts every later index.
    /// </summary>
    public static void Register() {
        Engine.RegisterScene("Logo", BuildLogo);
        Engine.RegisterScene("Loading", BuildLoading);
        Engine.RegisterScene("Inicial", BuildMenu);
        for (int w = 1; w <= Temples; w++) {
            for (int l = 0; l < LevelsPerTemple; l++) {
                // Every temple level shares BuildLevel and every hunt shares BuildHunt. Builders
                // take no argument, so the objects built do not depend on which level is loaded.
                Engine.RegisterScene(LevelName(w, l), BuildLevel);
            }
        }
        for (int h = 1; h <= Hunts; h++) {
            Engine.RegisterScene("Hunt_" + h, BuildHunt);
        }
    }

    /// <summary>
    /// Temples count from 1 and levels from 0, so LevelName(1, 0) is "Templo_1_Level_0". Worlds
    /// uses this same method for levelName, which keeps the level names in the data equal to the
    /// registered scene names.
    /// </summary>
    public static string LevelName(int world, int level) {
        return "Templo_" + world + "_Level_" + level;
    }

    /// <summary>
    /// Setting Transform.parent keeps the world position, so localPosition is zeroed afterwards to
    /// put the new object at its parent's origin. An object made inactive here is skipped by
    /// Engine.Wake, so its scripts get no Awake until it is activated.
    /// </summary>
    public static GameObject Obj(string name, Transform parent = null, bool active = true) {
        var go = new GameObject(name);
        if (parent != null) {
            go.transform.parent = parent;
            go.transform.localPosition = Vector3.zero;
        }
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// The component goes on a new object of that name, and the component, not the object, is
    /// returned; callers reach the object through gameObject.
    /// </summary>
    public static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component {
        return Obj(name, parent, active).AddComponent<T>();
    }

    /// <summary>
    /// Every label object is named "Text", so labels are told apart only by the field that holds
    /// them.
    /// </summary>
    public static Text Label(Transform parent) {
        return Add<Text>("Text", parent);
    }

    /// <summary>
    /// ToArray forces the sequence, so make runs at once for 0 to count - 1 in order. Objects it
    /// creates therefore exist in that order, and loop variables it captures are read at their
    /// current value. A count of 0 gives an empty array.
    /// </summary>
    public static T[] Many<T>(int count, Func<int, T> make) {
        return Enumerable.Range(0, count).Select(make).ToArray();
    }

    static void BuildLogo() {
        Add<Logo>("Logo").fade = Obj("Fade", null, false);
    }

    /// <summary>
    /// The Loading scene holds a LoadingSceneManager and the God object, which receives prefabs for
    /// sound, localization, purchasing and ads, plus the world, llama and balloon data. Purchaser
    /// and AdsManager are created in the scene first and then turned into prefabs by Engine.Prefab,
    /// which takes them out of the scene's object list, so they get no messages until copied.
    /// </summary>
    static void BuildLoading() {
        God god = Add<God>("God");
        // Both names are the menu scene, registered as "Inicial" in Register.
        god.levelToBeLoaded = "Inicial";
        god.lastScene = "Inicial";
        god.loadingWaitTime = 1;
        god.audioManager = SoundManagerPrefab();
        god.LocalizationManagerPrefab = LocalizationPrefab();
        god.purchaser = Engine.Prefab(Add<Purchaser>("Purchaser").gameObject);
        AdsManager ads = Add<AdsManager>("AdsManager");
        ads.zoneId = "rewardedVideo";
        god.adsManager = Engine.Prefab(ads.gameObject);
        god._wordsData = Worlds();
        god._llamaCollorsData = Llamas();
        god._balloons = Balloons();
        Add<LoadingSceneManager>("LoadingSceneManager");
    }

    /// <summary>
    /// All the sound sources share one GameObject: 4, plus 2, plus the music and walk sources make
    /// 8 AudioSources.
    /// </summary>
    static GameObject SoundManagerPrefab() {
        SoundManager sound = Add<SoundManager>("SoundManager");
        GameObject go = sound.gameObject;
        sound._audiosSources = Many(4, i => go.AddComponent<AudioSource>());
        sound._audioControlled = Many(2, i => go.AddComponent<AudioSource>());
        sound.musicSouce = go.AddComponent<AudioSource>();
        sound.walkSource = go.AddComponent<AudioSource>();
        // GetFields() returns public fields only, and the exact type test skips arrays and derived
        // types. Every public AudioClip field therefore gets a blank clip named after the field,
        // and none stays null.
        foreach (var field in typeof(SoundManager).GetFields().Where(f => f.FieldType == typeof(AudioClip))) {
            field.SetValue(sound, new AudioClip { name = field.Name });
        }
        return Engine.Prefab(go);
    }

    static GameObject LocalizationPrefab() {
        LocalizationManager localization = Add<LocalizationManager>("LocalizationManager");
        localization._languages = new List<Language> { Language("en", "English"), Language("pt", "Portuguese") };
        return Engine.Prefab(localization.gameObject);
    }

    static Language Language(string code, string file) {
        // The file is looked up in a Languages folder under the application's base directory.
        // File.ReadAllText throws if the file is missing, which stops the Loading scene from being
        // built.
        string path = Path.Combine(AppContext.BaseDirectory, "Languages", file + ".txt");
        return new Language { Code = code, StringFile = new TextAsset(File.ReadAllText(path)) };
    }

    // World 0 is the hunt; worlds 1.. are temples of 12 levels. An unplayed level has trophy 4.
    public static God.WorldData[] Worlds() {
        // There is one slot more than Temples, so index w holds the temple whose worldID is w and
        // index 0 holds the hunt.
        var worlds = new God.WorldData[Temples + 1];
        // The hunt's levels are named from h + 1, Hunt_1 to Hunt_9, matching the scenes registered
        // in Register, and all of them start unlocked.
        worlds[0] = new God.WorldData {
            worldID = "0", unlocked = true,
            levelsData = Many(Hunts, h => new God.LevelData { levelName = "Hunt_" + (h + 1), unlocked = true, currentTrofy = 4 })
        };
        // Only temple 1 and each temple's level 0 start unlocked. unlockCost is 1500 × (w - 1), so
        // temple 1 costs 0 and temple 2 costs 1500, and every level gets the same platinum, gold
        // and silver values of 8, 10 and 15. The lambda captures the loop's single variable w,
        // which gives each temple its own w only because Many evaluates at once.
        for (int w = 1; w <= Temples; w++) {
            worlds[w] = new God.WorldData {
                worldID = w.ToString(), unlocked = w == 1, unlockCost = 1500 * (w - 1),
                levelsData = Many(LevelsPerTemple, l => new God.LevelData {
                    levelName = LevelName(w, l), unlocked = l == 0, currentTrofy = 4, platinum = 8, gold = 10, silver = 15
                })
            };
        }
        return worlds;
    }

    /// <summary>
    /// Four skins with ids 0 to 3 in the order of names. Only LLAMA_CLASSIC starts unlocked, and
    /// unlockCost is 500 × i: 0, 500, 1000, 1500. The six materials and two meshes are blank and
    /// named after the skin.
    /// </summary>
    public static God.LlamaTextures[] Llamas() {
        string[] names = { "LLAMA_CLASSIC", "LLAMA_EXPLORER", "LLAMA_PIRATE", "LLAMA_KING" };
        return Many(names.Length, i => new God.LlamaTextures {
            name = names[i], id = i, unlocked = i == 0, unlockCost = 500 * i,
            materialLlama = new Material { name = names[i] }, materialLlamaDessaturated = new Material { name = names[i] + "_grey" },
            hat = new Material { name = names[i] + "_hat" }, hatDessaturated = new Material { name = names[i] + "_hat_grey" },
            colar = new Material { name = names[i] + "_colar" }, colarDessaturated = new Material { name = names[i] + "_colar_grey" },
            hatMesh = new Mesh(), colarMesh = new Mesh()
        });
    }

    /// <summary>
    /// Four balloons. Only the first starts unlocked, and unlockLevel is 3 × i: 0, 3, 6, 9. Each
    /// balloonPrefab is a new object made a prefab at once, so it stays out of the scene.
    /// </summary>
    public static God.Balloons[] Balloons() {
        return Many(4, i => new God.Balloons {
            name = "Balloon_" + i, unlocked = i == 0, unlockLevel = 3 * i,
            balloonPrefab = Engine.Prefab(new GameObject("Balloon_" + i)),
            unlockedImage = new Sprite(), lockedImage = new Sprite()
        });
    }

    /// <summary>
    /// Red rises and blue falls in steps of a quarter while green stays at 0.5. Colors(4) gives (0,
    /// 0.5, 1), (0.25, 0.5, 0.75), (0.5, 0.5, 0.5) and (0.75, 0.5, 0.25).
    /// </summary>
    static Color[] Colors(int count) {
        return Many(count, i => new Color(i / 4f, 0.5f, 1 - i / 4f));
    }

    // The hat, the collar and the body of a llama model.
    static SkinnedMeshRenderer[] Model(Transform parent) {
        // The order is relied on: every caller reads [0] as the hat, [1] as the collar and [2] as
        // the body.
        return new[] { "Hat", "Colar", "Body" }.Select(n => Add<SkinnedMeshRenderer>(n, parent)).ToArray();
    }

    /// <summary>
    /// The daily reward, store, llama shop and settings screens start inactive, so building the
    /// scene does not wake them. The menu manager, world screen, level screen and llama warning
    /// start active. Several screens are given the same mainGroup, worldCanvasGroup and levelGroup
    /// objects rather than copies.
    /// </summary>
    static void BuildMenu() {
        InitialSceneManager menu = Add<InitialSceneManager>("InitialSceneManager");
        menu.coins = Label(menu.transform);
        menu.badges = Label(menu.transform);
        DailyReward daily = Add<DailyReward>("DailyReward", null, false);
        daily.dayBack = Many(5, i => Add<Image>("Day_" + i, daily.transform));
        // dayText[i] is made a child of dayBack[i], so dayBack must be filled first, and the two
        // arrays line up by index.
        daily.dayText = Many(5, i => Label(daily.dayBack[i].transform));
        daily.backColors = Colors(2);
        daily.backSprite = Many(2, i => new Sprite());
        daily.videoBt = Obj("VideoBt", daily.transform, false);
        daily.particles2D = Obj("Particles2D", null, false);
        menu.dailyRewardScreen = daily.gameObject;

        GameObject mainGroup = Obj("MainGroup");
        GameObject worldCanvasGroup = Obj("WorldCanvas");
        SelectWorldScreen worlds = Add<SelectWorldScreen>("SelectWorldScreen", worldCanvasGroup.transform);
        worlds.worldGroup = Obj("WorldGroup", worlds.transform).transform;
        worlds.maxValue = 0;
        // Temple places world id at x = 2.99 × id, and minValue is the negative of the last
        // temple's x: with 2 temples it is -5.98, against a maxValue of 0.
        worlds.minValue = -2.99f * Temples;
        worlds.particlesUnlock = Obj("ParticlesUnlock", worlds.transform, false);
        // There is one square per world, the hunt included: 3 with two temples.
        worlds.squares = Many(Temples + 1, i => Obj("Square_" + i, worlds.transform));
        HuntWorld hunt = Add<HuntWorld>("World_0", worlds.worldGroup);
        hunt.title = Label(hunt.transform);
        hunt.nextPrize = Label(hunt.transform);
        hunt.goHuntBt = Obj("GoHuntBt", hunt.transform);
        // The hunt comes first and Temple is called with i + 1, so _worlds[n] is the world with
        // worldID n, the same indexing as Worlds().
        worlds._worlds = new[] { hunt.gameObject }.Concat(Many(Temples, i => Temple(i + 1, worlds.worldGroup))).ToArray();
        // A third label on the hunt world carries the localization key "[HUNT]".
        Label(hunt.transform).gameObject.AddComponent<LabelLocalization>().text = "[HUNT]";

        SelectLevelScreen levels = Add<SelectLevelScreen>("SelectLevelScreen");
        levels.tittle = Label(levels.transform);
        levels.subtittle = Label(levels.transform);
        levels.percentCompleted = Label(levels.transform);
        levels.totalTimeTxt = Label(levels.transform);
        levels.trofy = Add<Image>("Trofy", levels.transform);
        levels.trofyColors = Colors(4);
        levels.mainScreenBts = mainGroup;
        levels.worldCanvas = worldCanvasGroup;
        // Twelve level buttons, the count LevelsPerTemple holds, each starting inactive.
        levels._buttons = Many(12, i => LevelButton(i, levels.transform));

        GameObject levelGroup = Obj("LevelGroup");
        // The menu llama sits in levelGroup. The store's llama and levelGroup fields both point at
        // that group, and the shop's llama field points at the menu llama itself.
        LlamaCanvas menuLlama = Add<LlamaCanvas>("MenuLlama", levelGroup.transform);
        SkinnedMeshRenderer[] model = Model(menuLlama.transform);
        menuLlama.hat = model[0];
        menuLlama.colar = model[1];
        menuLlama.llamaParts = new[] { model[2] };
        menuLlama._anim = menuLlama.gameObject.AddComponent<Animator>();
        BuyScreen store = Add<BuyScreen>("BuyScreen", null, false);
        store.levelGroup = levelGroup;
        store.llama = levelGroup;
        store.mainButtonGroup = mainGroup;
        store.particles2D = Obj("Particles2D", store.transform, false);
        store.priceText_1 = Label(store.transform);
        store.priceText_2 = Label(store.transform);
        store.priceText_3 = Label(store.transform);
        SelectLlamaScreen shop = Add<SelectLlamaScreen>("SelectLlamaScreen", null, false);
        store.customizeLlama = shop.gameObject;
        // Obj makes a plain Transform, so this group is created with a RectTransform from the
        // start for the cast to hold. It is then parented under the shop, keeping its world
        // origin, which leaves it at zero because the shop is at the origin.
        shop.llamaGroup = (RectTransform)new GameObject("LlamaGroup", typeof(RectTransform)).transform;
        shop.llamaGroup.parent = shop.transform;
        shop.llamaName = Label(shop.transform);
        // Skin i gets id i, matching the ids Llamas() gives, so shop.llamas[i] shows skin i.
        shop.llamas = Many(4, i => {
            LlamaSkin skin = Add<LlamaSkin>("Llama_" + i, shop.llamaGroup);
            SkinnedMeshRenderer[] parts = Model(skin.transform);
            skin.hat = parts[0];
            skin.colar = parts[1];
            skin.llamaParts = new[] { parts[2] };
            skin.id = i;
            skin.gameObject.AddComponent<Animator>();
            return skin.gameObject;
        });
        shop.levelGroup = levelGroup;
        shop.llama = menuLlama.gameObject;
        shop.mainScreen = mainGroup;
        shop.leftButton = Obj("LeftBt", shop.transform);
        shop.rightButton = Obj("RightBt", shop.transform);
        shop.selectButton = Obj("SelectBt", shop.transform);
        shop.buyButton = Obj("BuyBt", shop.transform);
        shop.buyCost = Label(shop.transform);
        shop.buyFx = Obj("BuyFx", shop.transform, false);
        shop.selectedtext = Obj("SelectedText", shop.transform);
        // Four icons, one per balloon from Balloons().
        shop.balloonsIcons = Many(4, i => Add<Image>("Balloon_" + i, shop.transform));
        shop.balloonsSelector = Obj("BalloonSelector", shop.transform).transform;
        shop.unlockedLLamas = Label(shop.transform);

        LlamaWarning warning = Add<LlamaWarning>("LlamaWarning");
        warning.gameObject.AddComponent<Animator>();
        warning.yesBt = Obj("YesBt", warning.transform);
        warning.noBt = Obj("NoBt", warning.transform);
        warning.storeGroup = store.gameObject;
        warning.cusomizeLlama = shop.gameObject;
        warning.questionText = Label(warning.transform);

        Settings settings = Add<Settings>("Settings", null, false);
        settings.buttonOn = Obj("On", settings.transform);
        settings.buttonOff = Obj("Off", settings.transform);
        settings.backBt = Obj("BackBt", settings.transform);
        settings.front = Obj("Front", settings.transform);
        settings.buttonRestore = Obj("RestoreBt", settings.transform);
        settings.worldCanvas = worldCanvasGroup;
        settings.mainGroup = mainGroup;
    }

    /// <summary>
    /// Temples are spaced 2.99 apart along x inside worldGroup, with temple 1 at 2.99 and temple 2
    /// at 5.98, while the hunt stays at 0. The trophy image and llama count sit in statsGroup, the
    /// unlock cost label sits in unlockGroup, and the raycast Image is on the temple object itself.
    /// </summary>
    static GameObject Temple(int id, Transform worldGroup) {
        WorldCanvas temple = Add<WorldCanvas>("World_" + id, worldGroup);
        temple.transform.localPosition = new Vector3(2.99f * id, 0, 0);
        temple.worldId = id;
        temple.ribon = Obj("Ribon", temple.transform);
        temple.unlockGroup = Obj("UnlockGroup", temple.transform);
        temple.statsGroup = Obj("StatsGroup", temple.transform);
        temple.trofy = Add<Image>("Trofy", temple.statsGroup.transform);
        temple.llamasTxt = Label(temple.statsGroup.transform);
        temple.trofyColors = Colors(4);
        temple.raycastImage = temple.gameObject.AddComponent<Image>();
        temple.templeName = Label(temple.transform);
        temple.unlockCost = Label(temple.unlockGroup.transform);
        return temple.gameObject;
    }

    /// <summary>
    /// Each button starts inactive and carries its Button and background Image on its own object.
    /// id is the level's index within the temple, from 0 to 11.
    /// </summary>
    static LevelButton LevelButton(int id, Transform parent) {
        LevelButton button = Add<LevelButton>("Level_" + id, parent, false);
        button.gameObject.AddComponent<Button>();
        button.id = id;
        button._trofyColors = Colors(4);
        button.trofy = Many(3, i => Add<Image>("Trofy_" + i, button.transform));
        button.relic = Obj("Relic", button.transform);
        button.chain = Obj("Chain", button.transform);
        button.back = button.gameObject.AddComponent<Image>();
        return button;
    }

    // What a level and a hunt share: the llama, its touch input, the pause screen, the camera and
    // the ground.
    public static Character Player(out GameObject touchCanvas) {
        // The llama's 0.5 box is centred at y = 0.25, so its bottom is at y = 0. That is where the
        // ground's top is: the ground box is centred at (20, -0.5) with size 60 × 1, so it spans x
        // from -10 to 50 and y from -1 to 0.
        Character llama = Add<Character>("Llama");
        llama.transform.position = new Vector3(0, 0.25f, 0);
        llama.gameObject.layer = PlayerLayer;
        llama.gameObject.AddComponent<Rigidbody2D>();
        llama.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);
        llama._anim = llama.gameObject.AddComponent<Animator>();
        llama.maxVel = 3;
        llama.minVelY = -5;
        llama.jumpHeight = 5;
        llama._normalizedHorizontalSpeed = 1;
        llama._model = Obj("Model", llama.transform).transform;
        // The wall checker hangs under _model, 0.3 ahead of the centre and just past the box's
        // half-width of 0.25, so it moves with whatever is done to the model.
        llama.wallChecker = Obj("WallChecker", llama._model).transform;
        llama.wallChecker.localPosition = new Vector3(0.3f, 0, 0);
        llama.groundCheck = Obj("GroundCheck", llama.transform).transform;
        // At local y -0.25, the ground check lies on the box's bottom edge, at world y 0.
        llama.groundCheck.localPosition = new Vector3(0, -0.25f, 0);
        llama.whatIsGround = 1 << GroundLayer;
        llama.whatIsWall = 1 << WallLayer;
        llama.jumpFx = Obj("JumpFx", llama.transform, false);
        SkinnedMeshRenderer[] model = Model(llama._model);
        llama.hat = model[0];
        llama.colar = model[1];
        llama.llamaParts = new[] { model[2] };
        llama.balloon = Obj("Balloon", llama.transform);

        // The ToucInput object is handed back through touchCanvas, because callers parent
        // TouchStart under it after this returns.
        touchCanvas = Add<ToucInput>("TouchCanvas").gameObject;
        Add<PauseScreen>("PauseScreen");
        Camera camera = Add<Camera>("Camera");
        camera.transform.position = new Vector3(0, 1, -10);
        camera.gameObject.AddComponent<ShakeEffect>();
        camera.gameObject.AddComponent<CameraSize>();
        BoxCollider2D ground = Add<BoxCollider2D>("Ground");
        ground.gameObject.layer = GroundLayer;
        ground.transform.position = new Vector3(20, -0.5f, 0);
        ground.size = new Vector2(60, 1);
        return llama;
    }

    // A temple level: three totem parts in the llama's path.
    static void BuildLevel() {
        InGameSceneManager level = Add<InGameSceneManager>("InGameSceneManager");
        // The out argument writes straight into the manager's field. Player must run before the
        // next line reads touchCanvas.
        Player(out level.touchCanvas);
        level.touchStart = Obj("TouchStart", level.touchCanvas.transform);
        level.cenario = Obj("Cenario");
        // There are three of each: collect particles, totem parts, totem materials and the
        // objectives built below, all indexed 0 to 2.
        level.collectParticles = Many(3, i => Obj("CollectParticle_" + i, null, false));
        level.blood = Obj("Blood", null, false);
        level.totemGroup = Obj("TotemGroup");
        level.totemParts = Many(3, i => Add<MeshRenderer>("TotemPart_" + i, level.totemGroup.transform).gameObject);
        level.totemMaterials = Many(3, i => new Material { name = "Totem_" + i });
        level.totemParticle = Obj("TotemParticle", null, false);
        level.timeAtackTimer = Add<Text>("TimeAtackTimer", null, false);
        level.goldenTime = Add<Text>("GoldenTime", null, false).gameObject;
        level.screenLightAnimtion = Add<Animator>("ScreenLight", null, false);
        // llamaCanvas starts inactive, and the result canvases under it start inactive too, so
        // neither of them wakes until both it and the canvas itself are activated.
        level.llamaCanvas = Obj("LlamaCanvas", null, false);

        LevelComplete complete = Add<LevelComplete>("LevelCompleted", level.llamaCanvas.transform, false);
        complete.coins = Label(complete.transform);
        complete.badgeTxt = Label(complete.transform);
        complete.ribonText = Label(complete.transform);
        complete.coinsFX = Obj("CoinsFx", complete.transform, false);
        complete.videoBt = Obj("VideoBt", complete.transform, false);
        level.levelCompletedGroup = complete.gameObject;

        FinishTimeAtack finish = Add<FinishTimeAtack>("TimeAtackCanvas", level.llamaCanvas.transform, false);
        finish._particles = Obj("Particles", finish.transform, false);
        // There are four trophy materials, while the trophy images and their colours come in
        // threes.
        finish._materials = Many(4, i => new Material { name = "Trophy_" + i });
        finish.trofeu = Add<MeshRenderer>("Trofeu", finish.transform).gameObject;
        finish.currentTime = Label(finish.transform);
        finish.bestTime = Label(finish.transform);
        finish.coins = Label(finish.transform);
        finish.ribonText = Label(finish.transform);
        finish.goldenTime = Label(finish.transform);
        finish.badges = Label(finish.transform);
        finish.newBest = Obj("NewBest", finish.transform, false);
        finish.trofeus = Many(3, i => Add<Image>("Trofeu_" + i, finish.transform));
        finish.corestrofeus = Colors(3);
        finish.cadeado = Add<Animator>("Cadeado", finish.transform).gameObject;
        finish.cadeadoQuebrando = Obj("CadeadoQuebrando", finish.transform, false);
        finish.fogos = Obj("Fogos", finish.transform, false);
        finish.trofeuGoldTime = Add<Animator>("TrofeuGoldTime", finish.transform).transform;
        finish.goldenTimeGroup = Obj("GoldenTimeGroup", finish.transform);
        finish.medals = Obj("Medals", finish.transform).transform;
        finish.btHome = Obj("HomeBt", finish.transform, false);
        finish.btRetry = Obj("RetryBt", finish.transform, false);
        finish.btNextScene = Obj("NextBt", finish.transform, false);
        finish.btLlama = Obj("LlamaBt", finish.transform, false);
        finish.medalUnlockedTxt = Obj("MedalUnlocked", finish.transform, false);
        level.timeAtackCanvasGroup = finish.gameObject;

        LevelText ribbon = Add<LevelText>("LevelText");
        ribbon.levelTxt = Label(ribbon.transform);
        ribbon.timeAtack = Obj("TimeAtack", ribbon.transform);

        // The objectives stand at x = 2, 4 and 6, at the llama's height of 0.25 and inside the
        // ground's span. Each has a 0.5 trigger box and a 3D Rigidbody on a child named Model.
        for (int i = 0; i < 3; i++) {
            Objective part = Add<Objective>("Objective_" + i);
            part.id = i;
            part.transform.position = new Vector3(2 + 2 * i, 0.25f, 0);
            part.model = Add<Rigidbody>("Model", part.transform);
            BoxCollider2D trigger = part.gameObject.AddComponent<BoxCollider2D>();
            trigger.isTrigger = true;
            trigger.size = new Vector2(0.5f, 0.5f);
        }
    }

    // A hunt level "Hunt_1".."Hunt_9": the llama, the ChalengeLevelManager with its win and death
    // screens, the hunt's warning, and the chest (Bau) at x=3 in the llama's path.
    static void BuildHunt() {
        ChalengeLevelManager hunt = Add<ChalengeLevelManager>("ChalengeLevelManager");
        // As in BuildLevel, Player fills touchCanvas before TouchStart is parented under it.
        Player(out hunt.touchCanvas);
        hunt.touchStart = Obj("TouchStart", hunt.touchCanvas.transform);
        hunt.cenario = Obj("Cenario");
        hunt.blood = Obj("Blood", null, false);
        hunt.huntRibbon = Obj("HuntRibbon");
        hunt.huntRibbonText = Label(hunt.huntRibbon.transform);
        // The complete and failed texts are children of the manager, not of the ribbon, so hiding
        // the ribbon leaves them as they are.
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
        // The win screen is built inactive under the inactive llamaCanvas, so it wakes only once
        // both are activated.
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
        // The warning's llama and chest objects are created under the death screen, so they are
        // hidden whenever that screen is.
        warning.llama = Obj("Llama", die.transform);
        warning.bau = Obj("Bau", die.transform);

        Bau bau = Add<Bau>("Bau");
        // The chest stands at x = 3 at the llama's height, with a 0.5 trigger box like the
        // objectives.
        bau.transform.position = new Vector3(3, 0.25f, 0);
        bau.gameObject.AddComponent<Animator>();
        BoxCollider2D trigger = bau.gameObject.AddComponent<BoxCollider2D>();
        trigger.isTrigger = true;
        trigger.size = new Vector2(0.5f, 0.5f);
    }
}
