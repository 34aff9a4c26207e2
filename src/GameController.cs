/*
 * Runs one arcade round of crossing traffic: cars are pooled, launched one at a time from four
 * rotating sides, and the previous car is sent off sideways whenever a new one is launched. Start
 * builds the lookup tables, the car and boss pools and the level map, then selects the last played
 * level. A round begins with Reset or Restart. Update (touch) and OnGUI (key release) call
 * LaunchCar, whose DelayLaunch coroutine places the car. Cars move between sleeping buckets and
 * the active lists through LaunchCar and RecycleCar. AddScore, GameOver and Replay drive score,
 * boss waves and the revive flow.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.UI;

public class GameController : MonoBehaviour
{
    /// <summary>
    /// Only REMIX has its own branches here: CarsLeft counts down and switches levels, and Reset
    /// returns to the warm-up level. STORY and BREAKOUT take the common path.
    /// </summary>
    public enum mode
    {
        STORY,
        BREAKOUT,
        REMIX
    }

    public static float DayTime { get; set; }
    /// <summary>
    /// Static, so every instance shares these speeds. velocityStart and velocityAcceleration set
    /// both the launch speed in DelayLaunch and the rush speed in LaunchCar.
    /// </summary>
    public static float velocityStart = 25.0f;
    public static float velocitySpreadIncrease = 1.0f;
    public static float velocityAcceleration = 0.2f;
    public static float velocitySpread;

    public static float velocityMax = 60.0f;
    public static float rushVelocity = 30.0f;
    public GameObject inGameCanvas;
    private string currentLevelName = "LevelBasic";
    private int currentLevel = 1;
    /// <summary>
    /// Reset sets levelSwitchDate this many seconds after Time.time.
    /// </summary>
    public float levelDuration = 15;
    /// <summary>
    /// Pairs the name of a child object under the scene's "Levels" object with the text shown in
    /// levelText.
    /// </summary>
    private class LevelDesc
    {
        public string name;
        public string display;
        public LevelDesc(string name, string display)
        {
            this.name = name;
            this.display = display;
        }
    };
    /// <summary>
    /// Start maps each name to a child of "Levels" and puts every entry except LevelBasic into
    /// levelDeck. Names must be unique, because Dictionary.Add throws on a duplicate key.
    /// </summary>
    private LevelDesc[] levelDescs = new LevelDesc[] {
        new LevelDesc("LevelBasic", "WARM-UP"),
        new LevelDesc("LevelLove", "ATTRACT"),
        new LevelDesc("LevelAlarm", "ALARM"), 
        new LevelDesc("LevelSkyfall", "DANGER"),
        new LevelDesc("LevelFog", "CLOUDY"),
        new LevelDesc("LevelSnow", "SNOW TIME"), 
        new LevelDesc("LevelWind", "WINDY"),
        new LevelDesc("LevelRain", "RAIN"),
        new LevelDesc("LevelNight", "NIGHT"),
        new LevelDesc("LevelTeleport", "SCI-FI")
    };
    private Deck<LevelDesc> levelDeck = new Deck<LevelDesc>();

    public GameObject groundPanel;
    private Text levelText;
    private float levelSwitchDate;
    public GameObject cube;

    /// <summary>
    /// Used as the coordinates of the start corners and, doubled, as the crossing lengths in
    /// rushRatios.
    /// </summary>
    public float playW;
    public float playH;


    public mode gameMode;
    /// <summary>
    /// LaunchCar sets this false and DelayLaunch sets it true again, so no second launch can start
    /// while a car is waiting out its delay.
    /// </summary>
    private bool canLaunch = true;
    public float velocityReduction = 0.5f;
    private Light sun;
    private bool isHeadlightActive;

    public float dayLength = 1;
    public float dayRatio = 0.8f;

    public CameraShake cameraShake;
    public Animator warn;
    /// <summary>
    /// Allows one revive per run. Replay sets it, and Reset clears it only when ResetScore is true.
    /// </summary>
    private bool isReviveDone;
    public GameObject crash;
    public GameObject carDanger;

    public GameObject pauseButton;
    private bool isPaused;
    private Dictionary<string, GameObject> levels;
    /// <summary>
    /// Persistent record of the selected level. Its boss, launchDelay and rental fields are read by
    /// ResetBosses, LaunchCar and CheckRentedLevel.
    /// </summary>
    private level storyLevel;
    public int storyLevelIndex;
    public Text scoreText;
    public Text finalScoreText;
    public Text bestText;
    public Text coinsText;
    public GameObject gameOverPanel;
    public GameObject revivePanel;
    public GameObject tipsPanel;
    public Button restartButton;
    public GameObject gameCanvas;
    public GameObject reviveInfo;
    public AudioClip son_pneus;
    public GameObject crash_sound;
    public AudioClip pointsSound;
    public AudioSource audioSource;
    private int loadIndex;
    private float loadLastDate;
    private float angle;
    private float startDate;
    /// <summary>
    /// Side (0 to 3) that the next car starts from; it indexes startAngles, startPositions and
    /// arrowRotations. rushSide holds the side of the car now on the road.
    /// </summary>
    private int side;
    private int rushSide;
    private int carCount;
    private float rushRotation;
    private Vector3 arrowRotation;
    private Vector3 startPosition;
    private Vector3 currentStartPosition;
    private float[] rushRatios;
    private GameObject currentCar;
    public int score;
    /// <summary>
    /// Bosses appear while score is in the window [bossStart, bossStart + bossCount * bossRatio),
    /// on scores divisible by bossRatio.
    /// </summary>
    private int bossStart;
    public int bossInterval;
    private int coins;
    private float[] startAngles;
    private float[] launchAngles;
    private float[] rushRotations;
    private float[] rushTransformRotations;
    private int crossScore;
    /// <summary>
    /// Shown score. SetScoreText moves it toward score one point at a time.
    /// </summary>
    private int scoreDisplay;
    private int scoreFrameCount;
    private int scoreNextFx;
    public GameObject best;
    public GameObject emphasis;
    public GameObject bossWarning;
    public Text carsLeftText;
    private int carsLeft;
    public GameObject iceCream;
    public GameObject scorePrefab;
    public GameObject startPrefab;
    private Vector3[] arrowRotations;
    private Vector3[] startPositions;
    /// <summary>
    /// Round-robin position over sleepingCarBuckets, so successive cars come from successive
    /// carSequence entries.
    /// </summary>
    private int bucketIndex;
    private GameObject[] carRessources;
    private GameObject exhaustRessource;
    private GameObject arrowRessource;
    public GameObject collisionRessource;
    public GameObject coinPickupRessource;
    private GameObject arrow;
    private GameObject headlightSpriteRessource;
    private GameObject headlightSpotRessource;
    private GameObject powerUpPoints;
    private GameObject powerUpCoins;
    private GameObject powerUpJump;
    private GameObject powerUpNitro;
    private GameObject powerUpBossCup;
    private Tutorial tutorial;
    public Moments.Recorder recorder;
    private bool loadCheck = true;
    /// <summary>
    /// Size of the boss pool that ResetBosses creates. It also caps bossCount.
    /// </summary>
    private int bossCountMax = 12;
    private int bossCount = 3;
    private int bossRatio = 2;
    /// <summary>
    /// Starts true, so LaunchCar refuses to launch until a Reset clears it.
    /// </summary>
    private bool isGameOver = true;
    private int cupScore = 10;
    public int carsPerLevel = 20;
    /// <summary>
    /// Each bucket in sleepingCarBuckets holds the hidden clones for one carSequence entry, all
    /// named "&lt;resource&gt;-&lt;i&gt;". carName2bucketIndex maps that name back to its bucket,
    /// which RecycleCar depends on.
    /// </summary>
    private List<GameObject> activeCars = new List<GameObject>();
    private List<List<GameObject>> sleepingCarBuckets = new List<List<GameObject>>();
    private Dictionary<string, int> carName2bucketIndex = new Dictionary<string, int>();
    private List<GameObject> activeBosses = new List<GameObject>();
    private List<GameObject> sleepingBosses = new List<GameObject>();
    private int nextLoadReplace = 10;

    /// <summary>
    /// When false, the next Reset keeps the score, car count and coins power-up. Replay uses this
    /// to revive.
    /// </summary>
    public bool ResetScore { get; set; }

    public bool IsGameOver
    {
        get { return isGameOver; }
    }

    public int CarsLeft
    {
        get { return carsLeft; }
        // Assignments are ignored outside REMIX. In REMIX, reaching 0 or below refills to
        // carsPerLevel and advances the level. For example, with carsPerLevel 20, setting 0 stores
        // 20 and calls NextLevel.
        set
        {
            if (gameMode == mode.REMIX)
            {
                carsLeft = value;
                if (carsLeft <= 0)
                {
                    carsLeft = carsPerLevel;
                    NextLevel();
                }
                carsLeftText.text = carsLeft + " CARS TO CROSS";
            }
        }
    }

    private void Awake()
    {
        // SetScoreText runs each Update and counts one point every second frame, so at 60 fps the
        // shown score rises about 30 points per second.
        Application.targetFrameRate = 60;
    }

    // Use this for initialization
    public void Start()
    {
        // Each table is indexed by side. For example, side 0 starts at (-playW, 0.5, +playH) with
        // angle 0 and faces 270 degrees on launch.
        audioSource = GetComponent<AudioSource>();
        if (startAngles == null)
            startAngles = new float[] { 0, 270, 90, 180 };
        if (launchAngles == null)
            launchAngles = new float[] { 270, 0, 180, 90 };
        if (rushRotations == null)
            rushRotations = new float[] { 90, -90, -90, 90 };
        if (rushTransformRotations == null)
            rushTransformRotations = new float[] { 180, 270, 90, 0 };
        if (arrowRotations == null)
            arrowRotations = new Vector3[] {
            new Vector3(0,180,0),
            new Vector3(0,90,0),
            new Vector3(0,270,0),
            new Vector3(0,0,0)};
        // Sides 0 and 1 share one corner and sides 2 and 3 share the opposite one, so the start
        // corner changes every two cars.
        if (startPositions == null)
            startPositions = new Vector3[]
            {
            new Vector3(-playW,0.5f,+playH),
            new Vector3(-playW,0.5f,+playH),
            new Vector3(+playW,0.5f,-playH),
            new Vector3(+playW,0.5f,-playH)
            };
        // Full crossing length for each side. LaunchCar divides the distance a car has travelled
        // by this value to get rushRatio.
        if (rushRatios == null)
            rushRatios = new float[] { 2 * playW, 2 * playH, 2 * playH, 2 * playW };
        carRessources = new GameObject[SimplePersistent.theSimplePersistent.cars.Count];

        exhaustRessource = Resources.Load("Trails/ExhaustPixel", typeof(GameObject)) as GameObject;
        collisionRessource = Resources.Load("Collisions/CollisionZero", typeof(GameObject)) as GameObject;
        coinPickupRessource = Resources.Load("Collisions/CollisionCoins", typeof(GameObject)) as GameObject;
        arrowRessource = Resources.Load("Sprites/ArrowZero", typeof(GameObject)) as GameObject;
        headlightSpriteRessource = Resources.Load("Lights/HeadlightOne", typeof(GameObject)) as GameObject;
        headlightSpotRessource = Resources.Load("Lights/HeadlightZero", typeof(GameObject)) as GameObject;

        arrow = Instantiate(arrowRessource);
        arrow.SetActive(false);
        // If no car is activated, the first one is switched on, so the bonus sums in ResetCars
        // count at least one car. This needs the cars list to be non-empty.
        bool activateDefault = true;
        SimplePersistent.theSimplePersistent.cars.ForEach(delegate (car tmpcar)
        {
            if (tmpcar.activated)
                activateDefault = false;
        });
        if (activateDefault) SimplePersistent.theSimplePersistent.cars[0].activated = true;
        levelText = groundPanel.transform.Find("Name").GetComponent<Text>();
        // Runs after the arrow is instantiated, because ResetCars detaches the arrow before
        // recycling cars.
        ResetCars();

        tutorial = gameObject.GetComponent<Tutorial>();
        // Looked up by scene name. If an object is missing, this line throws.
        powerUpPoints = GameObject.Find("PowerUps").transform.Find("powerUpPoints").gameObject;
        powerUpCoins = GameObject.Find("PowerUps").transform.Find("powerUpCoins").gameObject;
        powerUpJump = GameObject.Find("PowerUps").transform.Find("powerUpJump").gameObject;
        powerUpNitro = GameObject.Find("PowerUps").transform.Find("powerUpNitro").gameObject;
        powerUpBossCup = GameObject.Find("PowerUps").transform.Find("powerUpBossCup").gameObject;
        if (recorder)
        {
            recorder.OnPreProcessingDone = RecorderProcessingDone;
            recorder.OnFileSaveProgress = RecorderFileSaveProgress;
            recorder.OnFileSaved = RecorderFileSaved;
        }

        // Must be filled before SetLevel, which returns at once while levels is null.
        levels = new Dictionary<string, GameObject>();
        GameObject levelsObject = GameObject.Find("Levels");
        for (int i = 0; i < levelDescs.Length; i++)
        {
            levels.Add(levelDescs[i].name, levelsObject.transform.Find(levelDescs[i].name).gameObject);
        }
        // LevelBasic stays out of the deck because REMIX always starts with it as the warm-up.
        foreach (var level in levelDescs)
        {
            if (level.name != "LevelBasic")
            {
                levelDeck.Add(level);
            }
        }
        sun = GameObject.Find("Sun").GetComponent<Light>();

        // Set so that SetLevel deactivates LevelBasic before it activates the last played level.
        currentLevelName = "LevelBasic";
        levelText.text = "WARM-UP";

        SetLevel(SimplePersistent.theSimplePersistent.lastLevelPlayed);
        // The first Reset therefore starts a fresh score.
        ResetScore = true;
    }

    public void ResetBosses()
    {
        // The arrow can be parented to a car by DelayLaunch. It is detached first so that
        // destroying the car does not destroy the arrow with it.
        arrow.transform.parent = null;
        while (activeBosses.Count > 0)
        {
            RecycleCar(activeBosses[0]);
        }
        // The predicate recycles and destroys each car and returns true, so every sleeping boss is
        // removed.
        sleepingBosses.RemoveAll(delegate (GameObject car)
        {
            car.GetComponent<CarController>().Recycle();
            Destroy(car);
            return true;
        });

        // Refills the pool with bossCountMax clones of the current level's boss.
        AddCar(storyLevel.boss, storyLevel.boss, bossCountMax, true, sleepingBosses);
    }

    private void CheckRentedCars()
    {
        // Drops empty buckets, and drops buckets whose car is rented and whose rent has expired,
        // destroying the clones in them. carName2bucketIndex then follows the buckets left.
        sleepingCarBuckets.RemoveAll(delegate (List<GameObject> bucket)
        {
            if (bucket.Count == 0)
            {
                return true;
            }

            GameObject exampleCar = bucket[0];
            car rentedCar;
            // Clone names are "<resource>-<i>", so the text before '-' is the resource name used
            // as the key in name2car. A bucket is kept unless its car is rented and the rent end
            // is already past.
            if (SimplePersistent.theSimplePersistent.name2car.TryGetValue(exampleCar.name.Split('-')[0], out rentedCar))
            {
                if (rentedCar.renting && rentedCar.rentEndDate.CompareTo(System.DateTime.Now) < 0)
                {
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }

            bucket.RemoveAll(delegate (GameObject go)
            {
                Destroy(go);
                return true;
            });

            return true;
        });
        carName2bucketIndex.Clear();
        // Buckets may have been removed and their indices shifted, so the map is rebuilt from each
        // remaining bucket's first clone, which shares its name with the rest of the bucket.
        for (int i = 0; i < sleepingCarBuckets.Count; i++)
        {
            carName2bucketIndex.Add(sleepingCarBuckets[i][0].name, i);
        }
    }
    private void CheckRentedLevel()
    {
        // When the rental of the level has run out, play falls back to LevelBasic and the car
        // pools are rebuilt.
        if (storyLevel.renting && storyLevel.rentEndDate.CompareTo(System.DateTime.Now) < 0)
        {
            SetLevel("LevelBasic");
            ResetCars();
        }
    }

    public void ResetCars()
    {
        // Detaches the arrow, returns active cars to their buckets, then destroys every pooled
        // clone before building new ones.
        arrow.transform.parent = null;
        while (activeCars.Count > 0)
        {
            RecycleCar(activeCars[0]);
        }
        sleepingCarBuckets.RemoveAll(delegate (List<GameObject> bucket)
        {
            bucket.RemoveAll(delegate (GameObject go)
            {
                go.GetComponent<CarController>().Recycle();
                Destroy(go);
                return true;
            });
            return true;
        });
        loadIndex = 0;

        carName2bucketIndex.Clear();
        for (int i = 0; i < SimplePersistent.theSimplePersistent.carSequence.Count; i++)
        {
            // Because i is below Count, the modulo always returns i. Adding the index keeps names
            // unique when a resource repeats: [CarA, CarB, CarA] gives CarA-0, CarB-1, CarA-2,
            // each with its own bucket.
            string ressourceName = SimplePersistent.theSimplePersistent.carSequence[i % SimplePersistent.theSimplePersistent.carSequence.Count];
            string nameGo = ressourceName + "-" + i; // instead of '.'

            carName2bucketIndex.Add(nameGo, i);

            sleepingCarBuckets.Add(new List<GameObject>());
            AddCar(ressourceName, nameGo, 6, false, sleepingCarBuckets[i]);
        }


        // Recomputed from the activated cars. For example, two activated cars with extraCup 2 and
        // 3 give cupScore 10 + 5 = 15.
        crossScore = 0;
        cupScore = 10;
        SimplePersistent.theSimplePersistent.cars.ForEach(delegate (car c)
        {
            if (c.activated)
            {
                crossScore += c.extraCross;
                cupScore += c.extraCup;
            }
        });
        loadLastDate = Time.realtimeSinceStartup;
        loadIndex = 1;
        loadCheck = true;
    }


    /// <summary>
    /// Creates count hidden clones of "Cars/&lt;ressourceName&gt;", each with a CarController. The
    /// name is assigned after instantiation, replacing Unity's "(Clone)" suffix so the clone
    /// matches its bucket key.
    /// </summary>
    private void AddCar(string ressourceName, string name, int count, bool isBoss, List<GameObject> list)
    {
        for (int index = 0; index < count; index++)
        {
            Debug.Log("adding " + name);
            GameObject clone = Instantiate(Resources.Load("Cars/" + ressourceName, typeof(GameObject))) as GameObject;
            initCar(clone, isBoss);
            clone.SetActive(false);
            list.Add(clone);
            clone.name = name;
        }
    }
    /// <summary>
    /// Returns cars to the pools but leaves the game stopped, so nothing launches until Restart.
    /// </summary>
    public void ResetWithGameOver()
    {
        Reset();
        isGameOver = true;
    }

    /// <summary>
    /// Revive flow, run only when a rewarded ad is ready. ResetScore is set false before the ad, so
    /// the Restart that follows a success keeps the score. isReviveDone stops GameOver from
    /// offering another revive this run.
    /// </summary>
    public void Replay()
    {
        if (!MonetizationManager.iRewardedAds.IsRewardedAdReviveReady())
        {
            return;
        }
        gameCanvas.GetComponent<PanelActivate>().ActivatePanel("GameOverPanel");
        ResetScore = false;
        isReviveDone = true;
        MonetizationManager.iRewardedAds.ShowRewardedAdRevive(0, (bool isSuccess) =>
        {
            if (isSuccess)
            {
                Debug.Log("Replay: got success");
                gameCanvas.GetComponent<PanelActivate>().ActivatePanel("GamePanel");
                Restart();
            }
            else
            {
                Debug.Log("Replay: got failure");
                gameCanvas.GetComponent<PanelActivate>().ActivatePanel("GameOverPanel");
            }
        });
    }
    public void Reset()
    {
        canLaunch = true;
        startDate = Time.realtimeSinceStartup;

        bossWarning.SetActive(false);
        crash.SetActive(false);
        isGameOver = false;
        isPaused = false;
        Time.timeScale = 1;
        // A fresh run clears score, car count and counters. A revive keeps them and shows the
        // coins power-up again.
        if (ResetScore)
        {
            isReviveDone = false;
            score = 0;
            carCount = 0;
            powerUpCoins.GetComponent<ItemDollar>().Level = storyLevelIndex;
            powerUpCoins.GetComponent<ItemDollar>().Reset();
            powerUpCoins.SetActive(false);
            CounterController.Instance.Reset(CounterController.Type.GAME);
            CounterController.Instance.Reset(CounterController.Type.PRESENCE);
            TotalCounter.Instance.Store();

        }
        else
        {
            powerUpCoins.GetComponent<ItemDollar>().Level = storyLevelIndex;
            powerUpCoins.SetActive(true);
            reviveInfo.SetActive(true);
            powerUpCoins.SetActive(true);
        }
        // The boss schedule restarts from the first wave even after a revive.
        bossStart = bossInterval;
        bossCount = 3;
        coins = 0;
        side = 0;
        startPosition = startPositions[side];
        currentStartPosition = startPosition;
        angle = startAngles[side];
        rushRotation = rushRotations[side];
        arrowRotation = arrowRotations[side];
        SetScoreText();
        // Every car and boss goes back to its pool before the round starts.
        while (activeCars.Count > 0)
        {
            RecycleCar(activeCars[0]);
        }

        while (activeBosses.Count > 0)
        {
            RecycleCar(activeBosses[0]);
        }
        arrow.SetActive(false);
        gameOverPanel.SetActive(false);
        revivePanel.SetActive(false);
        restartButton.enabled = false;
        Physics.gravity = new Vector3(0, -40.0f, 0);
        tutorial.GameReset();
        powerUpPoints.SetActive(false);
        powerUpJump.SetActive(false);
        powerUpNitro.SetActive(false);
        powerUpBossCup.SetActive(false);

        // At -1, the next counted tick shows 0. After a revive, the shown score counts up again
        // from 0 to the kept score.
        scoreDisplay = -1;
        scoreNextFx = 100;
        scoreText.color = new Color(1, 1, 1);
        best.SetActive(false);
        CarsLeft = carsPerLevel;
        // REMIX always begins on the warm-up level, so any other level is deactivated.
        if (gameMode == mode.REMIX)
        {
            levels["LevelBasic"].SetActive(true);
            levels["LevelBasic"].GetComponent<Level>().Activate(0);
            if (currentLevelName != "LevelBasic")
            {
                levels[currentLevelName].GetComponent<Level>().Deactivate();
            }
            currentLevelName = "LevelBasic";
            levelText.text = "WARM-UP";
        }
        levels[currentLevelName].GetComponent<Level>().Restart(ResetScore);
        // Set back to true once the level has restarted, so only the single Reset that follows a
        // revive keeps the score and the threats.
        ResetScore = true;
        // Resets the level number that the NextLevel and SetLevel activation formula uses.
        currentLevel = 1;
        DayTime = 0.5f;
        levelSwitchDate = Time.time + levelDuration;
        groundPanel.SetActive(false);
        groundPanel.transform.Find("Back").gameObject.SetActive(false);
        groundPanel.transform.Find("Score").gameObject.SetActive(false);
        groundPanel.transform.Find("FinalScoreText").gameObject.SetActive(false);
        groundPanel.transform.Find("Logo").gameObject.SetActive(false);

        // No car is current until the first launch, so that launch rushes no sleeping car.
        currentCar = null;
        arrow.transform.parent = null;
        arrow.transform.Find("Dots").gameObject.SetActive(true);
        arrow.transform.Find("MovingArrow1").gameObject.SetActive(true);

        // Run after all cars are pooled, so CheckRentedCars sees every clone. CheckRentedLevel may
        // rebuild the pools through ResetCars, and bucketIndex then restarts at the first bucket.
        CheckRentedLevel();
        CheckRentedCars();
        bucketIndex = 0;
    }

    public void Restart()
    {
        // Recording starts before the reset, so the clip covers the whole run until RecordCrash
        // saves it.
        if (recorder)
        {
            recorder.Record();
        }
        Reset();

        // On a fresh run carCount is 0, so the first car launches with no delay.
        LaunchCar();
        pauseButton.SetActive(true);
    }

    public void RecycleCar(GameObject thisCar)
    {
        // The IsBoss flag picks both the list the car leaves and the pool it returns to.
        bool isBoss = thisCar.GetComponent<CarController>().IsBoss;
        if (isBoss)
        {
            activeBosses.Remove(thisCar);
        }
        else
        {
            activeCars.Remove(thisCar);
        }
        thisCar.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
        thisCar.GetComponent<Rigidbody>().angularVelocity = new Vector3(0, 0, 0);
        thisCar.GetComponent<CarController>().Recycle();
        thisCar.transform.eulerAngles = new Vector3(0, 0, 0);
        if (isBoss)
        {
            sleepingBosses.Add(thisCar);
        }
        else
        {
            // Relies on the car's name still being a key in carName2bucketIndex.
            sleepingCarBuckets[carName2bucketIndex[thisCar.name]].Add(thisCar);
        }
        // The car is deactivated last, after its motion and rotation are zeroed and it is back in
        // the pool.
        thisCar.SetActive(false);
    }

    void initCar(GameObject car, bool isBoss)
    {
        // Called once per clone, when AddCar creates it.
        car.AddComponent<CarController>();
        car.GetComponent<CarController>().Build(exhaustRessource, headlightSpriteRessource, carDanger);
        car.GetComponent<CarController>().IsBoss = isBoss;
    }

    public void LaunchCar()
    {
        if (isGameOver || isPaused)
            return;
        if (!canLaunch)
            return;
        if (currentCar)
        {
            // If the current car is still within 7 units of where it started, the warn animation
            // plays and no new car launches.
            if ((currentCar.transform.position - currentStartPosition).magnitude < 7)
            {
                warn.SetTrigger("warn");
                return;
            }
        }

        // The coins power-up appears at the 9th launch, when carCount is 8. From carCount 100 on,
        // the arrow's dots and moving arrow are hidden.
        if (carCount == 8)
        {
            powerUpCoins.SetActive(true);
            tutorial.GameActivatePowerUp(powerUpCoins);
        }
        arrow.SetActive(true);
        if (carCount == 100)
        {
            arrow.transform.Find("Dots").gameObject.SetActive(false);
            arrow.transform.Find("MovingArrow1").gameObject.SetActive(false);
        }

        rushRotation = rushRotations[rushSide];
        float rushTransformRotation = rushTransformRotations[rushSide];
        if (currentCar != null)
        {
            currentCar.GetComponent<CarController>().targetVelocity = velocityStart;
            Vector3 rushDirection = currentCar.GetComponent<Rigidbody>().velocity;
            // Rush speed is velocityStart + max(0, carCount - 20) * velocityAcceleration, along
            // the car's current heading turned by rushRotation (±90 degrees).
            rushDirection = (velocityStart + Mathf.Max(0, carCount - 20) * velocityAcceleration) * Vector3.Normalize(rushDirection);
            rushDirection = Quaternion.Euler(0, rushRotation, 0) * rushDirection;
            // rushRatio is how far the car has travelled from its side's start corner, as a share
            // of the crossing length. The factor is min(2, 1.5 - rushRatio). For example, with
            // velocityStart 25, velocityAcceleration 0.2 and carCount 30, the base speed is 27: it
            // stays 27 at halfway (0.5) and becomes 40.5 at the start (0).
            float rushRatio = (currentCar.transform.position - startPositions[rushSide]).magnitude / rushRatios[rushSide];
            rushDirection = Mathf.Min(2, 1 - (rushRatio - 0.5f)) * rushDirection;
            currentCar.GetComponent<Rigidbody>().angularVelocity = new Vector3(0, 0, 0);
            currentCar.GetComponent<Rigidbody>().velocity = rushDirection;
            currentCar.GetComponent<CarController>().Rush(rushDirection);

            Instantiate(startPrefab, currentCar.transform.position + new Vector3(0, 1, 0), Quaternion.Euler(-90, currentCar.transform.rotation.eulerAngles.y, 0));
            AudioSource source = currentCar.GetComponent<AudioSource>();

            currentCar.layer = 10;

            if (source != null)
                source.volume = 0.05f;
        }
        // The warning shows from two points before the boss window until the window closes. With
        // bossStart 10, bossCount 3 and bossRatio 2, the window is [10, 16), the warning shows
        // from 8 to 15, and bosses launch at 10, 12 and 14.
        if (score >= bossStart - 2 && score < bossStart + bossCount * bossRatio)
        {
            bossWarning.SetActive(true);
        }
        else
        {
            bossWarning.SetActive(false);
        }
        if (score >= bossStart && score < bossStart + bossCount * bossRatio && score % bossRatio == 0)
        {

            currentCar = sleepingBosses[0];
            sleepingBosses.RemoveAt(0);
            activeBosses.Add(currentCar);
            Debug.LogWarning("boss count " + sleepingBosses.Count);


        }
        else
        {
            // The first normal launch after the window moves the next wave bossInterval further on
            // and adds 2 bosses, up to bossCountMax. Outside story level 0 it also offers the boss
            // cup.
            if (score >= bossStart + bossCount * bossRatio)
            {
                bossStart += bossInterval;
                bossCount = Mathf.Min(bossCountMax, bossCount + 2);
                if (storyLevelIndex != 0)
                {
                    powerUpBossCup.SetActive(true);
                    powerUpBossCup.GetComponent<ItemBossCup>().Value = ((storyLevelIndex + 1) * 3);
                }
            }
            currentCar = null;
            // Takes the front clone of the current bucket and moves bucketIndex on, wrapping at
            // the bucket count.
            while (currentCar == null)
            {
                currentCar = sleepingCarBuckets[bucketIndex][0];
                sleepingCarBuckets[bucketIndex].RemoveAt(0);
                bucketIndex = (bucketIndex + 1) % sleepingCarBuckets.Count;
            }
            activeCars.Add(currentCar);
        }
        canLaunch = false;
        // The delay shrinks by 0.1 s per car launched, down to 0. For example, launchDelay 1.0 and
        // carCount 4 give 0.6 s.
        float delay = Mathf.Max(0, storyLevel.launchDelay - carCount * 0.1f);
        if (carCount == 0)
            delay = 0;
        tutorial.GameLaunch(currentCar);
        arrow.SetActive(false);
        // The arrow stays hidden during the delay, and DelayLaunch shows it again on the new car.
        StartCoroutine(DelayLaunch(delay));
    }

    IEnumerator DelayLaunch(float delay)
    {
        // WaitForSeconds uses scaled time, so Pause (timeScale 0) holds the launch.
        yield return new WaitForSeconds(delay);
        canLaunch = true;
        currentCar.layer = 10;
        currentCar.SetActive(true);
        currentCar.transform.position = startPosition;
        currentCar.transform.eulerAngles = new Vector3(0, launchAngles[side], 0);
        arrow.SetActive(true);
        arrow.transform.parent = null;
        arrow.transform.position = currentCar.transform.position;
        arrow.transform.eulerAngles = arrowRotation;
        // The arrow is parented to the car, so it follows the car until it is detached again.
        arrow.transform.SetParent(currentCar.transform, true);
        GameObject headlight = currentCar.transform.Find("HeadlightOne(Clone)").gameObject;
        headlight.SetActive(isHeadlightActive);
        // Start speed grows from the very first car, while the rush speed of a tap only grows
        // after car 20. A car launched late in a run therefore starts faster and then settles back
        // down to its target.
        float startVelocity = velocityStart + carCount * velocityAcceleration;

        currentCar.GetComponent<CarController>().targetVelocity = -10;
        // Rotating (startVelocity, 0, 0) by -angle around Y sets the heading. For example, side 0
        // with angle 0 moves along +X. With carCount 50, startVelocity is 25 + 50 * 0.2 = 35.
        currentCar.GetComponent<Rigidbody>().velocity = Quaternion.Euler(0, -angle, 0) * new Vector3(startVelocity, 0, 0);
        currentCar.GetComponent<CarController>().Launch(currentCar.GetComponent<Rigidbody>().velocity);
        // Records the side this car launched from for the next rush, then moves every side-indexed
        // value on to the next side mod 4. currentStartPosition keeps this car's start for the
        // 7-unit check.
        rushSide = side;
        carCount++;
        side = (side + 1) % 4;
        currentStartPosition = startPosition;
        startPosition = startPositions[side];
        angle = startAngles[side];
        arrowRotation = arrowRotations[side];
    }

    void OnGUI()
    {
        Event e = Event.current;
        if (e.isKey)
        {
            // Each key release launches a car, in the same way a touch does in Update.
            if (e.type == EventType.KeyUp)
            {
                LaunchCar();
            }
        }
    }

    private void NextLevel()
    {
        levels[currentLevelName].GetComponent<Level>().Deactivate();
        LevelDesc newLevel = levelDeck.Draw();
        currentLevelName = newLevel.name;
        currentLevel++;
        levelText.text = newLevel.display;
        // Integer division sets the activation value. With 10 levels: currentLevel 2 gives 1 +
        // 4/10 = 1, 5 gives 2, and 10 gives 3.
        levels[currentLevelName].GetComponent<Level>().Activate(1 + 2 * currentLevel / levels.Count);
    }

    public void SetLevel(string levelName)
    {
        // Does nothing before Start has built the level map.
        if (levels == null)
            return;
        storyLevel = SimplePersistent.theSimplePersistent.levels.Find(delegate (level level)
        {
            return level.name == levelName;
        });
        // The position of the level in the persistent list is the index used for counters,
        // achievements, best score and boss cup value.
        storyLevelIndex = SimplePersistent.theSimplePersistent.levels.IndexOf(storyLevel);
        CounterController.Instance.Level = storyLevelIndex;
        TotalCounter.Instance.Level = storyLevelIndex;
        levels[currentLevelName].GetComponent<Level>().Deactivate();
        currentLevelName = levelName;
        SimplePersistent.theSimplePersistent.lastLevelPlayed = currentLevelName;
        levelText.text = string.Empty;
        levels[currentLevelName].GetComponent<Level>().Activate(1 + 2 * currentLevel / levels.Count);
        UpdateBestScoreText();
        UpdateCoinsText();
        // Rebuilds the boss pool, because each level has its own boss.
        ResetBosses();
        AchievementController.instance.Level = storyLevelIndex;


    }

    void Update()
    {
        var isLaunchedByTouch = false;
        // Any number of touches that begin in one frame launch at most one car.
        foreach (Touch touch in Input.touches)
        {
            if (touch.phase == TouchPhase.Began)
            {
                isLaunchedByTouch = true;
            }
        }
        if (isLaunchedByTouch)
        {
            LaunchCar();
        }
        if (isGameOver)
        {
            // After game over, time slows by 2% each frame down to 0.05. Starting from 1, it drops
            // below 0.05 after 149 frames.
            if (Time.timeScale > 0.05f)
            {
                Time.timeScale = Time.timeScale * 0.98f;
            }
        }
        SetScoreText();
    }

    public int GetCrossScore()
    {
        return crossScore;
    }

    public int GetCupScore()
    {
        return cupScore;
    }

    /// <summary>
    /// The flag is stored so DelayLaunch applies it to later cars. Only non-boss active cars are
    /// switched now.
    /// </summary>
    public void HeadlightSetActive(bool isActive)
    {
        isHeadlightActive = isActive;
        for (int i = 0; i < activeCars.Count; i++)
        {
            activeCars[i].transform.Find("HeadlightOne(Clone)").gameObject.SetActive(isActive);
        }
    }

    private void SetScoreText()
    {
        // Acts every second call. Each time the shown score passes the next multiple of 100, the
        // font grows by 200 and then shrinks by 20 per tick back to 200. For example, 400 returns
        // to 200 after 10 ticks.
        if (scoreFrameCount++ % 2 == 0)
        {
            if (scoreDisplay < score)
            {
                scoreDisplay++;
                scoreText.text = scoreDisplay.ToString();
                finalScoreText.text = scoreDisplay.ToString();
            }
            if (scoreDisplay > scoreNextFx)
            {
                scoreNextFx = scoreNextFx + 100;
                scoreText.fontSize = scoreText.fontSize + 200;
            }
            if (scoreText.fontSize > 200)
            {
                scoreText.fontSize = scoreText.fontSize - 20;
            }
        }
    }

    private void UpdateBestScoreText()
    {
        bestText.text = TranslateTable.instance.Translate(SimplePersistent.theSimplePersistent.levels[storyLevelIndex].displayName)
        + "\n" + TranslateTable.instance.Translate("BEST") + " " + SimplePersistent.theSimplePersistent.levels[storyLevelIndex].bestScore
        ;
    }

    public void UpdateCoinsText()
    {
        coinsText.text = TranslateTable.instance.Translate("COINS") + "\n" + SimplePersistent.theSimplePersistent.coinBalance;
    }

    public void AddScore(int value, GameObject car)
    {
        // Ignored after game over or for a zero value.
        if (isGameOver) return;
        if (value == 0) return;
        score += value;
        CounterController.Instance.Event("score", value);
        TotalCounter.Instance.Event("score", value);
        UpdateCoinsText();
        Instantiate(scorePrefab, car.transform.position + new Vector3(0, 1, 0), Quaternion.Euler(-90, car.transform.rotation.eulerAngles.y, 0));
        audioSource.clip = pointsSound;
        audioSource.Play();
        // The best score is rewritten on ties too. The best marker only appears once the score is
        // above 20.
        if (score >= SimplePersistent.theSimplePersistent.levels[storyLevelIndex].bestScore)
        {
            SimplePersistent.theSimplePersistent.levels[storyLevelIndex].bestScore = score;
            if (score > 20)
                best.SetActive(true);
        }
        UpdateBestScoreText();
        levels[currentLevelName].GetComponent<Level>().ScoreUpdate(score);
        inGameCanvas.GetComponent<InGameUI>().AddPointsScored(value, car);
    }

    public void Pause(bool doPause)
    {
        // With timeScale 0, physics and WaitForSeconds stop, and LaunchCar refuses while paused.
        isPaused = doPause;
        if (doPause)
            Time.timeScale = 0;
        else
            Time.timeScale = 1;
    }

    public void GameOver(Vector3 crashPosition)
    {
        // Only the first crash of a round runs this. GameOver then sets isGameOver, which also
        // blocks launches and scoring.
        if (isGameOver) return;

        pauseButton.SetActive(false);

        tutorial.Stop();
        crash.SetActive(true);
        crash.transform.position = crashPosition;

        reviveInfo.SetActive(false);

        Dictionary<string, string> logEventDatas = new Dictionary<string, string>()
            {
                { "score", score.ToString() },
                { "level", storyLevelIndex.ToString() },
                { "collectedCoins", powerUpCoins.GetComponent<ItemDollar>().CollectedValue.ToString() },
                { "totalCoins", SimplePersistent.theSimplePersistent.coinBalance.ToString()},
            };
        Analytics.EventRecordStatus response = Analytics.MonoSingleton<Analytics.Flurry>.Instance.LogEvent("GameOver" + gameObject.name, logEventDatas);

        Debug.Log("Flurry GameOver" + gameObject.name + " => " + response);

        bossWarning.SetActive(false);
        best.SetActive(false);
        arrow.SetActive(false);
        crash_sound.GetComponent<AudioSource>().Play();

        // A revive is offered if an ad is ready, no revive has been used this run, and the score
        // is above 5. Otherwise there is a 10% chance of a tip when Tips has one, and failing that
        // the game over panel shows.
        if (MonetizationManager.iRewardedAds.IsRewardedAdReviveReady() && !isReviveDone && score > 5)
        {
            revivePanel.SetActive(true);
        }
        else if (UnityEngine.Random.Range(0f, 1f) < 0.1f && tipsPanel.GetComponent<Tips>().NextTip(storyLevelIndex))
        {
            tipsPanel.SetActive(true);
        }
        else
        {
            gameOverPanel.SetActive(true);
        }
        restartButton.enabled = true;


        isGameOver = true;
        SimplePersistent.theSimplePersistent.Store();
        groundPanel.transform.Find("FinalScoreText").gameObject.GetComponent<Text>().text = score + "";
        groundPanel.SetActive(true);
        groundPanel.transform.Find("Score").gameObject.SetActive(true);
        groundPanel.transform.Find("FinalScoreText").gameObject.SetActive(true);
        groundPanel.transform.Find("Back").gameObject.SetActive(true);
        groundPanel.transform.Find("Logo").gameObject.SetActive(true);
        SimplePersistent.theSimplePersistent.Store();

        if (recorder)
        {
            // The 0.6 s wait is in scaled time, which Update is slowing down, so it lasts longer
            // in real time.
            StartCoroutine(RecordCrash(.6f));
        }
        cameraShake.Shake();
    }

    private IEnumerator RecordCrash(float waitTime)
    {
        // Pauses the recorder and saves the clip under the name "LastGif".
        yield return new WaitForSeconds(waitTime);
        recorder.Pause();
        recorder.Save("LastGif");
    }

    private void RecorderProcessingDone()
    {
    }
    private void RecorderFileSaveProgress(int id, float percent)
    {
    }
    private void RecorderFileSaved(int id, string filepath)
    {
    }

}
