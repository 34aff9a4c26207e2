// The scene that Unity would load, built in code: the objects, components and inspector fields
// that the scripts find or are handed, and the blank placeholder prefabs that Resources returns.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public partial class GameScene
{
    /// <summary>
    /// Half-width and half-depth of the play area, also copied into GameController. World places
    /// the walls from these values: with 34 and 26, the east wall sits at x = 39 and the north wall
    /// at z = 31.
    /// </summary>
    public const float PlayW = 34, PlayH = 26;
    /// <summary>
    /// Prefabs turns each entry into a prefab registered as "Cars/" plus the name, in array order.
    /// </summary>
    public static readonly string[] CarNames = { "CarRed", "Mini", "ChineseScooter", "Shower", "ChineseSuv", "Rover", "Muscle", "Police",
        "Taxi", "Tow", "Pizza", "UteRed", "LimoBlack", "SedanGreen", "SnowPlow", "SedanBlue" };

    public GameObject Controller;
    public GameController Game;
    /// <summary>
    /// A single puff prefab shared by the fog, ground-patch and falling-cross threats, so Prefabs
    /// must run before World builds them.
    /// </summary>
    public GameObject Puff;

    /// <summary>Builds the whole scene as one load: Awake and OnEnable run once every object is there.</summary>
    public static GameScene Build(GameController.mode gameMode = GameController.mode.STORY)
    {
        // The order is needed: Prefabs sets Puff, which World's threats use, and World creates
        // Game, the game canvas and ClickSoundManager, which Shops reads.
        Engine.Clear();
        Engine.BeginScene();
        var scene = new GameScene();
        scene.Prefabs();
        scene.World(gameMode);
        scene.Shops();
        Engine.EndScene();
        return scene;
    }

    /// <summary>Presses the button of the active object named name; false when there is none.</summary>
    public bool Click(string name)
    {
        // GameObject.Find skips inactive objects, so a button inside a hidden panel counts as
        // absent. A button that is found but not interactable also returns false.
        GameObject go = GameObject.Find(name);
        Button button = go == null ? null : go.GetComponent<Button>();
        if (button == null || !button.interactable) return false;
        button.onClick.Invoke();
        return true;
    }

    public static GameObject Make(string name, Transform parent, params Type[] components)
    {
        var go = new GameObject(name);
        // SetParent with worldPositionStays false keeps the local transform, so a new child sits
        // at its parent's origin.
        if (parent != null) go.transform.SetParent(parent, false);
        foreach (Type t in components) go.AddComponent(t);
        return go;
    }

    public static Text Label(string name, Transform parent, string text = "")
    {
        Text label = Make(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    public static Button Button(string name, Transform parent, Action onClick)
    {
        Button button = Make(name, parent).AddComponent<Button>();
        // The listener is wrapped in a lambda so that an Action can be added to the UnityEvent.
        button.onClick.AddListener(() => onClick());
        return button;
    }

    static GameObject Prefab(string path, params Type[] components)
    {
        // The object is named after the last path segment, so "Cars/CarRed" gives "CarRed". It is
        // registered under the full path, which is the path used to find it.
        GameObject go = Engine.Prefab(path.Split('/').Last());
        foreach (Type t in components) go.AddComponent(t);
        Engine.Register(path, go);
        return go;
    }

    void Prefabs()
    {
        foreach (string car in CarNames)
        {
            GameObject prefab = Prefab("Cars/" + car, typeof(AudioSource));
            prefab.tag = "Car";
            // The child's renderer gets 2 × 1.5 × 4 bounds centred on the car, which gives each
            // car a size for code that measures renderer bounds.
            Make("Car", prefab.transform).AddComponent<MeshRenderer>().bounds = new Bounds(Vector3.zero, new Vector3(2, 1.5f, 4));
        }
        Prefab("Trails/ExhaustPixel", typeof(ParticleSystem));
        Puff = Prefab("Trails/Puff", typeof(ParticleSystem), typeof(DestroyMe));
        Prefab("Collisions/CollisionZero", typeof(ParticleSystem), typeof(DestroyMe));
        Prefab("Collisions/CollisionCoins", typeof(ParticleSystem), typeof(DestroyMe));
        GameObject arrow = Prefab("Sprites/ArrowZero");
        // The arrow prefab gets empty children, named "Dots" and "MovingArrow1", for lookups by
        // name.
        Make("Dots", arrow.transform);
        Make("MovingArrow1", arrow.transform);
        Prefab("Lights/HeadlightOne", typeof(Light));
        Prefab("Lights/HeadlightZero", typeof(Light));
    }

    /// <summary>
    /// A solid, non-trigger box collider of the given size.
    /// </summary>
    static void Solid(GameObject go, Vector3 size) => go.AddComponent<BoxCollider>().size = size;

    /// <summary>
    /// A trigger sphere. Several callers pass a radius of 0.
    /// </summary>
    static void Trigger(GameObject go, float radius)
    {
        SphereCollider sphere = go.AddComponent<SphereCollider>();
        sphere.radius = radius;
        sphere.isTrigger = true;
    }

    void World(GameController.mode gameMode)
    {
        Make("Main Camera", null, typeof(CameraShake), typeof(Moments.Recorder)).transform.position = new Vector3(0, 100, -60);
        GameObject sun = Make("Sun", null, typeof(Light), typeof(SunCycle));
        // The road is 2 × 34 + 40 = 108 wide and 2 × 26 + 30 = 82 deep, so it reaches past every
        // score wall.
        Solid(Make("Road", null), new Vector3(2 * PlayW + 40, 1, 2 * PlayH + 30));
        // Moving the road down by half of its 1-unit height puts its top face at y = 0.
        GameObject.Find("Road").transform.position = new Vector3(0, -0.5f, 0);
        // The walls are triggers 5 units outside the play area. The north and south walls span 2 ×
        // 34 − 4 = 64, and the east and west walls span 2 × 26 − 10 = 42.
        ScoreWall("ScoreWallNorth", new Vector3(0, 1, PlayH + 5), new Vector3(2 * PlayW - 4, 4, 1));
        ScoreWall("ScoreWallSouth", new Vector3(0, 1, -PlayH - 5), new Vector3(2 * PlayW - 4, 4, 1));
        ScoreWall("ScoreWallEast", new Vector3(PlayW + 5, 1, 0), new Vector3(1, 4, 2 * PlayH - 10));
        ScoreWall("ScoreWallWest", new Vector3(-PlayW - 5, 1, 0), new Vector3(1, 4, 2 * PlayH - 10));

        Make("SimplePersistent", null, typeof(SimplePersistent));
        Make("TranslateTable", null, typeof(TranslateTable));
        Make("ClickSoundManager", null, typeof(AudioSource), typeof(ButtonClick));

        // GameUi later reads the Tutorial added here from Controller, and the Controller tag lets
        // other objects find this object.
        Controller = Make("Controller", null, typeof(AudioSource), typeof(Tutorial));
        Controller.tag = "Controller";
        Game = Controller.AddComponent<GameController>();
        Game.playW = PlayW;
        Game.playH = PlayH;
        Game.bossInterval = 20;
        Game.gameMode = gameMode;
        // The camera, made above, is active, so Find returns it.
        Game.cameraShake = GameObject.Find("Main Camera").GetComponent<CameraShake>();
        Game.recorder = GameObject.Find("Main Camera").GetComponent<Moments.Recorder>();
        Game.carDanger = Engine.Prefab("Danger");
        Game.scorePrefab = Engine.Prefab("ScorePop");
        Game.startPrefab = Engine.Prefab("StartSound");
        Game.startPrefab.AddComponent<AudioSource>();
        Game.crash = Make("Crash", null);
        Game.crash_sound = Make("CrashSound", null, typeof(AudioSource));
        // A blank clip, named so that it can be told apart.
        Game.pointsSound = new AudioClip { name = "Points" };

        // This score popup prefab is handed to InGameUI, not added to the scene.
        GameObject scoreText = Engine.Prefab("ScoreText");
        scoreText.AddComponent<Text>();
        scoreText.AddComponent<ScoreText>();
        Game.inGameCanvas = Make("InGameCanvas", null, typeof(InGameUI));
        Game.inGameCanvas.GetComponent<InGameUI>().ScoreText = scoreText;

        GameObject ground = Make("GroundPanel", null);
        // Levels reads Game.groundPanel, so it is set here before Levels runs. The panel's
        // children are named for lookups.
        Game.groundPanel = ground;
        Label("Name", ground.transform);
        Make("Back", ground.transform);
        Make("Score", ground.transform);
        Label("FinalScoreText", ground.transform);
        Make("Logo", ground.transform);

        // GameUi must come first: Levels and Shops read Game's panels and canvas, and GameUi needs
        // Controller and its Tutorial.
        GameUi();
        PowerUps();
        Levels(sun);
    }

    static void ScoreWall(string name, Vector3 position, Vector3 size)
    {
        GameObject wall = Make(name, null);
        wall.transform.position = position;
        BoxCollider box = wall.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = true;
        Make("Flash", wall.transform, typeof(SpriteRenderer));
        wall.AddComponent<ScoreWall>();
    }

    void GameUi()
    {
        GameObject canvas = Make("GameCanvas", null, typeof(Canvas));
        // PanelActivate switches among the canvas's children that Panel tags "Panel".
        canvas.AddComponent<PanelActivate>().root = canvas.transform;
        Game.gameCanvas = canvas;
        // GamePanel starts hidden while GameOverPanel starts shown, so at start the visible button
        // is PlayButton and Click can find it.
        GameObject panel = Panel("GamePanel", canvas, false);
        Game.scoreText = Label("ScoreText", panel.transform, "0");
        Game.bestText = Label("BestText", panel.transform);
        Game.coinsText = Label("CoinsText", panel.transform);
        Game.carsLeftText = Label("CarsLeftText", panel.transform);
        // Only the pause button is kept on Game; the resume button just calls Pause(false).
        Game.pauseButton = Button("PauseButton", panel.transform, () => Game.Pause(true)).gameObject;
        Button("ResumeButton", panel.transform, () => Game.Pause(false));
        Game.bossWarning = Make("BossWarning", panel.transform);
        Game.best = Make("BestBadge", panel.transform);
        Game.emphasis = Make("Emphasis", panel.transform);
        Game.reviveInfo = Make("ReviveInfo", panel.transform);
        Game.warn = Make("Warn", panel.transform).AddComponent<Animator>();

        Game.gameOverPanel = Panel("GameOverPanel", canvas, true);
        Game.finalScoreText = Label("FinalScore", Game.gameOverPanel.transform);
        Game.restartButton = Button("PlayButton", Game.gameOverPanel.transform, () =>
        {
            // GamePanel is shown before Restart runs.
            canvas.GetComponent<PanelActivate>().ActivatePanel("GamePanel");
            Game.Restart();
        });

        Game.revivePanel = Panel("RevivePanel", canvas, false);
        Button("ReviveButton", Game.revivePanel.transform, () => Game.Replay());
        // Declining the revive goes on to the game-over panel.
        Button("NoThanksButton", Game.revivePanel.transform, () => canvas.GetComponent<PanelActivate>().ActivatePanel("GameOverPanel"));

        Game.tipsPanel = Panel("TipsPanel", canvas, false);
        Tips tips = Game.tipsPanel.AddComponent<Tips>();
        tips.text = Label("TipText", Game.tipsPanel.transform);
        // One entry per level. Each entry holds its own array of tips.
        tips.levelTips = new[]
        {
            new Tips.LevelTips { tips = new[] { "Tap when the crossing is clear", "Pick up coins to unlock new cars" } },
            new Tips.LevelTips { tips = new[] { "Cars pop the clouds they touch" } },
            new Tips.LevelTips { tips = new[] { "Cars skid on the ice" } },
            new Tips.LevelTips { tips = new[] { "Mud slows cars down" } },
            new Tips.LevelTips { tips = new[] { "Watch where the meteors fall" } },
        };
        Button("TipsOkButton", Game.tipsPanel.transform, () => canvas.GetComponent<PanelActivate>().ActivatePanel("GameOverPanel"));

        Tutorial tutorial = Controller.GetComponent<Tutorial>();
        // The tutorial pieces sit under GamePanel, so they are hidden whenever that panel is.
        tutorial.tutorialPanel = Make("TutorialPanel", panel.transform, typeof(RectTransform));
        Label("Text", tutorial.tutorialPanel.transform);
        tutorial.hand = Make("Hand", panel.transform);
        tutorial.tutoText = Label("TutoText", panel.transform).gameObject;
        Make("TutoSubTexts", tutorial.tutoText.transform);
    }

    public static GameObject Panel(string name, GameObject canvas, bool active)
    {
        GameObject panel = Make(name, canvas.transform, typeof(RectTransform));
        panel.tag = "Panel";
        // The active flag chooses whether the panel starts shown. The "Panel" tag is what
        // PanelActivate matches on.
        panel.SetActive(active);
        return panel;
    }

    void PowerUps()
    {
        GameObject powerUps = Make("PowerUps", null);
        PowerUp("powerUpPoints", powerUps, "Points", typeof(ItemPoints));
        GameObject coins = PowerUp("powerUpCoins", powerUps, "Coins", typeof(ItemDollar));
        ItemDollar dollar = coins.GetComponent<ItemDollar>();
        // Coin1 starts as the visible coin, and Coin5 and Coin10 start hidden.
        dollar.coin1 = Make("Coin1", coins.transform);
        dollar.coin5 = Make("Coin5", coins.transform);
        dollar.coin10 = Make("Coin10", coins.transform);
        dollar.coin5.SetActive(false);
        dollar.coin10.SetActive(false);
        // The jump power-up gets no item script of its own.
        PowerUp("powerUpJump", powerUps, "Jump");
        PowerUp("powerUpNitro", powerUps, "Nitro", typeof(PowerUpNitro));
        PowerUp("powerUpBossCup", powerUps, "Cup", typeof(ItemBossCup));
    }

    static GameObject PowerUp(string name, GameObject parent, string tag, params Type[] item)
    {
        GameObject go = Make(name, parent.transform, typeof(Rigidbody), typeof(AudioSource));
        go.tag = tag;
        // Random.Range with int arguments excludes the maximum, so x and z are whole numbers from
        // −10 to 9.
        go.transform.position = new Vector3(Random.Range(-10, 10), 1, Random.Range(-10, 10));
        Solid(go, Vector3.one);
        // A solid unit box plus a trigger of radius 1.5 that reaches past the box.
        Trigger(go, 1.5f);
        foreach (Type t in item) go.AddComponent(t);
        // Power-ups start hidden.
        go.SetActive(false);
        return go;
    }

    void Levels(GameObject sun)
    {
        GameObject levels = Make("Levels", null);
        Level("LevelBasic", levels, typeof(LevelBasic), null);
        Level("LevelLove", levels, typeof(Level), LoveThreat());
        Level("LevelAlarm", levels, typeof(Level), SpeakerThreat());
        Level("LevelSkyfall", levels, typeof(Level), FallingCrossThreat());
        Level("LevelFog", levels, typeof(LevelFog), FogThreat());
        Level("LevelSnow", levels, typeof(Level), GroundThreat("Ice", typeof(Ice)));
        Level("LevelWind", levels, typeof(Level), WindThreat());
        Level("LevelRain", levels, typeof(Level), GroundThreat("Mud", typeof(Mud)));
        // Night has no threat and lowers sunIntensity to 0.3.
        Level("LevelNight", levels, typeof(Level), null).sunIntensity = 0.3f;
        Level("LevelTeleport", levels, typeof(LevelTeleport), TeleportThreat());
    }

    Level Level(string name, GameObject levels, Type type, GameObject threat)
    {
        GameObject go = Make(name, levels.transform);
        // Props and Ground exist before the level component is added, so Ground can be found by
        // name right after.
        Make("Props", go.transform);
        Make("Ground", go.transform);
        // The cast requires each given type to derive from Level.
        Level level = (Level)go.AddComponent(type);
        level.groundPanel = Game.groundPanel;
        level.ground = go.transform.Find("Ground").gameObject;
        level.threat = threat;
        // Levels start hidden.
        go.SetActive(false);
        return level;
    }

    static GameObject Threat(string name, params Type[] components)
    {
        // Threats come from Engine.Prefab, not from Make, so they are handed to a Level without
        // being placed in the scene.
        GameObject go = Engine.Prefab(name);
        foreach (Type t in components) go.AddComponent(t);
        return go;
    }

    /// <summary>A blank placeholder clip of the given length on the object's AudioSource.</summary>
    static void Sound(GameObject go, float length) => go.GetComponent<AudioSource>().clip = new AudioClip { name = go.name, length = length };

    static GameObject Child(string name, GameObject parent, params Type[] components)
    {
        GameObject go = Make(name, parent.transform);
        foreach (Type t in components) go.AddComponent(t);
        return go;
    }

    GameObject FogThreat()
    {
        GameObject fog = Threat("Fog", typeof(Rigidbody));
        // A fog object with a Rigidbody but no gravity.
        fog.GetComponent<Rigidbody>().useGravity = false;
        fog.AddComponent<Fog>();
        GameObject popper = Child("Popper", fog);
        // The Popper child is a trigger with radius 3 that refers back to its fog and to the
        // shared puff.
        Trigger(popper, 3);
        FogPopper pop = popper.AddComponent<FogPopper>();
        pop.fog = fog;
        pop.puff = Puff;
        return fog;
    }

    /// <summary>A patch on the road (Ice, Mud) with its particles and death puff.</summary>
    GameObject GroundThreat(string name, Type type)
    {
        // The AudioSource is added before the Sound call, which reads it.
        GameObject patch = Threat(name, typeof(AudioSource));
        Sound(patch, 0.3f);
        Trigger(patch, 0.5f);
        // dynamic binds at run time, so particles and death are set by name. The type passed (Ice
        // or Mud) must have writable members with those names, or these assignments throw.
        dynamic script = patch.AddComponent(type);
        script.particles = Child("Particles", patch, typeof(ParticleSystem));
        script.death = Puff;
        return patch;
    }

    static GameObject WindThreat()
    {
        GameObject wind = Threat("Wind", typeof(AudioSource));
        BoxCollider box = wind.AddComponent<BoxCollider>();
        // A 10 × 4 × 200 trigger, longer along z than the 82-deep road.
        box.size = new Vector3(10, 4, 200);
        box.isTrigger = true;
        wind.AddComponent<Wind>();
        return wind;
    }

    static GameObject LoveThreat()
    {
        GameObject love = Threat("Love", typeof(AudioSource));
        Trigger(love, 2);
        GameObject heart = Child("Heart", love, typeof(AudioSource));
        // The heart is a zero-radius trigger inside the love trigger of radius 2. LoveSwitch on
        // the outer object holds the heart's Love script.
        Trigger(heart, 0);
        Love script = heart.AddComponent<Love>();
        script.hearts = Child("Hearts", heart, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
        script.prefab = Engine.Prefab("HeartPop");
        love.AddComponent<LoveSwitch>().trigger = script;
        return love;
    }

    static GameObject SpeakerThreat()
    {
        GameObject speaker = Threat("Speaker", typeof(AudioSource));
        Sound(speaker, 0.5f);
        Trigger(speaker, 0);
        // The speaker's "Stop" child carries a particle system.
        Child("Stop", speaker, typeof(ParticleSystem));
        speaker.AddComponent<Speaker>();
        return speaker;
    }

    GameObject FallingCrossThreat()
    {
        GameObject cross = Threat("FallingCross", typeof(Rigidbody), typeof(AudioSource));
        // The "Tree" tag marks the falling cross for code that checks tags.
        cross.tag = "Tree";
        Solid(cross, new Vector3(2, 2, 2));
        FallingCross script = cross.AddComponent<FallingCross>();
        script.puff = Puff;
        script.aim = Child("Aim", cross);
        // With 34 and 26, the zone spans x from −24 to 24 (width 48) and y from −26 to 26 (height
        // 52).
        script.zone = new Rect(-PlayW + 10, -PlayH, 2 * PlayW - 20, 2 * PlayH);
        GameObject sparks = Child("SparksZone", cross);
        Trigger(sparks, 2);
        FallingCrossSparks burn = sparks.AddComponent<FallingCrossSparks>();
        burn.sparks = Child("Sparks", cross, typeof(ParticleSystem));
        burn.fallingCross = script;
        return cross;
    }

    static GameObject TeleportThreat()
    {
        GameObject pair = Threat("TeleportPair");
        TeleportPod a = Pod("PodA", pair), b = Pod("PodB", pair);
        // Each pod's destination is the other pod, so the pair links both ways.
        a.dst = b.gameObject;
        b.dst = a.gameObject;
        return pair;
    }

    static TeleportPod Pod(string name, GameObject pair)
    {
        GameObject pod = Child(name, pair, typeof(ParticleSystem), typeof(AudioSource));
        // AudioSource is added through Child before Sound reads it.
        Sound(pod, 0.5f);
        Trigger(pod, 0);
        TeleportPod script = pod.AddComponent<TeleportPod>();
        script.ray = Child("Ray", pod, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
        // The ray particle system's duration is set to 1.
        script.ray.duration = 1;
        return script;
    }
}
