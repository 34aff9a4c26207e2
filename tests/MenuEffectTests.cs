/*
 * Checks tutorial hints, sharing, the splash screenshot and the GIF, click logging, UI animations,
 * effects on objects and the cube spawner, each after starting a fresh scene through Play. Files
 * written by the game are checked under Application.persistentDataPath and deleted beforehand, so
 * each check sees only what the test's own run wrote. Time moves only through Play.Run and
 * Play.Until, so the timing checks, such as the splash at four seconds, rest on simulated seconds.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuEffectTests
{
    /// <summary>
    /// Read on every use, so it refers to the controller of the scene Play currently holds.
    /// </summary>
    static GameController Game => Play.Game;
    /// <summary>
    /// Full path of a file in the persistent data folder, where the screenshots and the GIF are
    /// written.
    /// </summary>
    static string Data(string file) => Path.Combine(Application.persistentDataPath, file);

    /// <summary>
    /// Positions produced by motion are compared within 0.01, since exact equality would fail on
    /// float rounding; the message shows both vectors.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual) => Assert.True((expected - actual).magnitude < 0.01f, expected + " != " + actual);

    // The first car's tap hint freezes time until the next launch; power-up hints show once.
    [Fact]
    public void TutorialHintsFreezeTimeUntilTheTap()
    {
        // Without TutorialsDone the first car's hint runs: within four seconds the time scale is 0
        // and the hand shows.
        Play.Started();
        Assert.True(Play.Until(() => Time.timeScale == 0, 4));
        Assert.NotNull(GameObject.Find("Hand"));
        Assert.Equal("TAP TO CROSS", Game.GetComponent<Tutorial>().tutoText.GetComponent<Text>().text);
        // The tap brings the time scale back to 1 and removes the hand.
        Play.Tap();
        Assert.Equal(1, Time.timeScale);
        Assert.Null(GameObject.Find("Hand"));

        Tutorial tutorial = Game.GetComponent<Tutorial>();
        GameObject coins = GameObject.Find("PowerUps").transform.Find("powerUpCoins").gameObject;
        // Activating the coin power-up shows its hint and records Coins in doneTutos.
        tutorial.GameActivatePowerUp(coins);
        Assert.Equal("COLLECT COINS", tutorial.tutoText.GetComponent<Text>().text);
        Assert.True(SimplePersistent.theSimplePersistent.doneTutos.Contains("Coins"));
        tutorial.Stop();
        // Once stopped and recorded as done, the same activation leaves the hint text hidden.
        tutorial.GameActivatePowerUp(coins);
        Assert.False(tutorial.tutoText.activeSelf);
    }

    // A done hint is not shown again.
    [Fact]
    public void DoneTutorialHintsStayDone()
    {
        Play.Started(Play.TutorialsDone);
        Play.Run(2);
        // With hints done, nothing freezes, so the car passes x = 0 within two seconds.
        Assert.True(Play.CurrentCar().transform.position.x > 0);
        Assert.Equal(1, Time.timeScale);
        Assert.Null(GameObject.Find("Hand"));
    }

    [Fact]
    public void ShareSendsTheScoreAndScreenshotToAndroid()
    {
        Play.Start();
        // The screenshot name comes from the NativeShare component; deleting the file first proves
        // that this share writes it.
        string screenshot = Data(UnityEngine.Object.FindObjectOfType<NativeShare>().ScreenshotName);
        File.Delete(screenshot);
        // With no run going, the share text uses this best score of 37.
        SimplePersistent.theSimplePersistent.levels[0].bestScore = 37;
        string log = Play.Logged(() =>
        {
            Play.Click("ShareButton");
            Play.Run(0.2f);
        });
        Assert.True(File.Exists(screenshot));
        // The log records the Android calls: the share text with 37, the screenshot as a file URI
        // and the activity start.
        Assert.Contains("Android android.content.Intent.putExtra(, 37!! points! Can you beat me?)", log);
        Assert.Contains("Android android.net.Uri.parse(file://" + screenshot + ")", log);
        Assert.Contains("Android currentActivity.startActivity(", log);

        // Once a score of 5 is set, it is shared instead of the best of 37.
        Game.score = 5;
        log = Play.Logged(() =>
        {
            Play.Click("ShareButton");
            Play.Run(0.2f);
        });
        Assert.Contains("5!! points! Can you beat me?", log);
    }

    [Fact]
    public void SplashScreenshotIsSavedOnceAfterFourSeconds()
    {
        File.Delete(Data("BackgroundSplashFull.png"));
        Play.Started(Play.TutorialsDone);
        // Nothing is saved at 3.5 seconds, the file appears by 4, and once deleted it is not
        // written again within the next second.
        Play.Run(3.5f);
        Assert.False(File.Exists(Data("BackgroundSplashFull.png")));
        Play.Run(0.5f);
        Assert.True(File.Exists(Data("BackgroundSplashFull.png")));
        File.Delete(Data("BackgroundSplashFull.png"));
        Play.Run(1);
        Assert.False(File.Exists(Data("BackgroundSplashFull.png")));
    }

    // The scene's recorder records from Restart and saves LastGif after a crash, also one among the tutorial's first four cars.
    [Fact]
    public void GifRecordsFromRestartAndIsSavedAfterTheCrash()
    {
        File.Delete(Data("LastGif.gif"));
        Play.Started();
        Play.TapUntilCrash();
        // Until is called with no timeout here; a file over 1000 bytes shows that frames were
        // recorded.
        Assert.True(Play.Until(() => File.Exists(Data("LastGif.gif"))));
        Assert.True(new FileInfo(Data("LastGif.gif")).Length > 1000);
    }

    [Fact]
    public void MenuClicksAreLogged()
    {
        Play.Start();
        // A menu click reaches the analytics log as UiClick plus the button name, marked as
        // recorded.
        string log = Play.Logged(() => Play.Click("LevelsButton"));
        Assert.Contains("Flurry UiClickLevelsButton => Recorded", log);
    }

    /// <summary>
    /// Makes a UI object named after the component, with a RectTransform so UI layout applies to
    /// it.
    /// </summary>
    static GameObject Ui<T>() where T : Component
    {
        return GameScene.Make(typeof(T).Name, null, typeof(RectTransform), typeof(T));
    }

    // UI motion.
    [Fact]
    public void UiElementsMove()
    {
        Play.Started(Play.TutorialsDone);
        GameOverAnimation panel = Ui<GameOverAnimation>().GetComponent<GameOverAnimation>();
        // After Hide then Show, the panel's pivot starts at y = -4 and moves from there to 0.4 or
        // more within 1.75 seconds.
        panel.Hide();
        panel.Show();
        Assert.Equal(-4, panel.GetComponent<RectTransform>().pivot.y);
        GameObject breathing = Ui<BreathingAnimation>(), throbbing = Ui<ThrobbingAnimation>();
        GameObject car = new GameObject("Car");
        car.transform.position = new Vector3(3, 0, 4);
        // A score pop-up at a car at (3, 0, 4) rises to y = 30 in half a second and is destroyed
        // by 1.75 seconds.
        Game.inGameCanvas.GetComponent<InGameUI>().AddPointsScored(1, car);
        GameObject score = GameObject.Find("ScoreText(Clone)");
        Play.Run(0.5f);
        // At 0.5 seconds the breathing scale reads 1.5; at 0.75 the throbbing scale is back to 1.
        Assert.Equal(1.5f, breathing.transform.localScale.x, 2);
        Near(new Vector3(3, 30, 4), score.transform.position);
        Play.Run(0.25f);
        Assert.Equal(1, throbbing.transform.localScale.x, 2);
        Assert.Equal("60fps", GameObject.Find("FpsText").GetComponent<Text>().text);
        Play.Run(1);
        Assert.True(score == null);
        Assert.True(panel.GetComponent<RectTransform>().pivot.y >= 0.4f);
        // Hide deactivates the panel's object.
        panel.Hide();
        Assert.False(panel.gameObject.activeSelf);
    }

    // Effects on objects.
    [Fact]
    public void EffectsMoveAndExpire()
    {
        Play.Started(Play.TutorialsDone);
        Transform camera = Game.cameraShake.transform;
        Vector3 still = camera.position;
        // The shake moves the camera within 0.2 seconds, and by 0.7 seconds it has settled and no
        // longer moves.
        Game.cameraShake.Shake();
        Assert.True(Play.Until(() => camera.position != still, 0.2f));
        Play.Run(0.5f);
        Vector3 rest = camera.position;
        Play.Run(0.2f);
        Assert.Equal(rest, camera.position);

        // The Puff loaded from Resources is gone by 1.8 seconds.
        GameObject puff = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Trails/Puff"));
        // Spin turns the parent 90 degrees about y in 0.9 seconds; FixedTop keeps its child at the
        // parent's position plus (0, 2, 0) whatever the rotation; GroundShadow lays its child flat
        // at y = 0.2.
        GameObject parent = GameScene.Make("Spinner", null, typeof(Spin), typeof(MeshRenderer), typeof(Halo3d));
        parent.transform.position = new Vector3(5, 3, 5);
        GameObject top = GameScene.Make("Top", null, typeof(FixedTop)), shadow = GameScene.Make("Shadow", null, typeof(GroundShadow));
        top.transform.SetParent(parent.transform);
        shadow.transform.SetParent(parent.transform);
        top.GetComponent<FixedTop>().position = new Vector3(0, 2, 0);
        Play.Run(0.9f);
        Assert.Equal(90, parent.transform.eulerAngles.y, 0);
        Near(new Vector3(5, 5, 5), top.transform.position);
        Near(new Vector3(5, 0.2f, 5), shadow.transform.position);
        Assert.Equal(90, shadow.transform.eulerAngles.x, 0);
        Material halo = parent.GetComponent<MeshRenderer>().material;
        // Halo3d leaves the material with a color other than red and its texture offset scrolled
        // past 0.05.
        Assert.NotEqual(Color.red, halo.color);
        Assert.True(halo.mainTextureOffset.y > 0.05f);
        // With the parent below ground at y = -3, the shadow follows it down instead of staying at
        // 0.2.
        parent.transform.position = new Vector3(5, -3, 5);
        Play.Run(0.9f);
        Near(new Vector3(5, -3, 5), shadow.transform.position);
        Assert.True(puff == null);
    }

    [Fact]
    public void CubeSpawnerDropsCubesThatTheKillerDestroys()
    {
        Play.Started(Play.TutorialsDone);
        GameObject cube = Engine.Prefab("Cube");
        cube.AddComponent<Rigidbody>();
        cube.AddComponent<BoxCollider>();
        GameObject spawner = new GameObject("Spawner");
        spawner.transform.position = new Vector3(200, 10, 0);
        spawner.AddComponent<CubeSpawner>().CubePrefab = cube.transform;
        GameObject killer = GameScene.Make("Killer", null, typeof(CubeKiller));
        killer.transform.position = new Vector3(200, 0, 0);
        BoxCollider box = killer.AddComponent<BoxCollider>();
        box.size = new Vector3(4, 2, 4);
        box.isTrigger = true;

        // The first cube appears between 0.45 and 0.55 seconds, within half a unit of the spawner
        // at (200, 10, 0).
        Play.Run(0.45f);
        Assert.Null(GameObject.Find("Cube(Clone)"));
        Play.Run(0.1f);
        GameObject first = GameObject.Find("Cube(Clone)");
        Assert.True((first.transform.position - new Vector3(200, 10, 0)).magnitude < 0.5f);
        // It falls into the killer's trigger box ten units below and is destroyed within two
        // seconds, while a later cube exists by then.
        Assert.True(Play.Until(() => first == null, 2));
        Assert.NotNull(GameObject.Find("Cube(Clone)"));
    }
}
