/*
 * Drives the full game scene through the Play helper and checks a run from start-up to crash:
 * launching and rushing cars by taps, scoring, bosses, power-ups, pause, revive, remix levels,
 * expired rentals, recycling of cars, level changes and car events. Every test begins with
 * Play.Start, which leaves the game over on the menu, or Play.Started, which goes straight into a
 * run and may take a callback that receives the built scene first, such as Play.TutorialsDone.
 * Time advances only through Play.Run and Play.Until, and Until returns whether its condition came
 * true within the given seconds. Several tests write shared statics,
 * SimplePersistent.theSimplePersistent and MonetizationManager.iRewardedAds, before the run and
 * read them back after it.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameTests
{
    /// <summary>
    /// Read on every use, so it always returns the controller of the scene Play holds at that
    /// moment.
    /// </summary>
    static GameController Game => Play.Game;
    /// <summary>
    /// GameObject.Find only finds active objects, so this throws when the named text object is
    /// hidden.
    /// </summary>
    static string Text(string name) => GameObject.Find(name).GetComponent<Text>().text;

    [Fact]
    public void StartUpLoadsDefaultsAndShowsTheLastLevel()
    {
        // Defaults give one owned red car, which fills all nine slots of the car sequence, and a
        // best score of zero on the first level.
        Play.Start();
        SimplePersistent progress = SimplePersistent.theSimplePersistent;
        Assert.True(progress.cars.Single(c => c.name == "CarRed").owned);
        Assert.Equal(Enumerable.Repeat("CarRed", 9), progress.carSequence);
        Assert.Equal("Intro\nBEST 0", Game.bestText.text);
        Assert.Equal("COINS\n0", Game.coinsText.text);
        Assert.NotNull(GameObject.Find("LevelBasic"));
        // Play.Start alone shows the menu, so no run is in progress and the game counts as over.
        Assert.True(Game.IsGameOver);
    }

    [Fact]
    public void PlayLaunchesTheFirstCarFromSideZero()
    {
        // No callback here, so tutorial hints stay pending, unlike the tests that pass
        // Play.TutorialsDone.
        Play.Started();
        Assert.Equal(0, Game.score);
        Assert.False(GameObject.Find("GameCanvas").transform.Find("GameOverPanel").gameObject.activeSelf);
        // The coin power-up starts hidden; the revive test below shows it being switched on.
        Assert.Null(GameObject.Find("powerUpCoins"));
        CarController car = Assert.Single(Play.Cars());
        // Side zero is the left edge: the car starts between -PlayW and seven units inside it and
        // moves right at more than 20.
        Assert.InRange(car.transform.position.x, -GameScene.PlayW, -GameScene.PlayW + 7);
        Assert.True(car.GetComponent<Rigidbody>().velocity.x > 20);
        // The side-zero arrow is parented to the car, so it follows the car as it moves.
        Assert.Equal(car.transform, GameObject.Find("ArrowZero(Clone)").transform.parent);
    }

    [Fact]
    public void TapRushesTheCarAndLaunchesTheNextOneOrIsRefusedNearTheStart()
    {
        Play.Started(Play.TutorialsDone);
        // Half a second lets the first car get clear of the start, so the tap below is accepted.
        Play.Run(0.5f);
        CarController first = Play.CurrentCar();
        Play.Tap();
        // The tap turns the car's motion toward negative z at more than 20.
        Assert.True(first.GetComponent<Rigidbody>().velocity.z < -20);
        Assert.True(Play.Until(() => Play.Cars().Length == 2, 3));
        CarController second = Play.CurrentCar();
        // The second car appears on the far edge, at z equal to PlayH.
        Assert.Equal(GameScene.PlayH, second.transform.position.z, 0);
        // A tap right after the launch is refused: the warn animator flag is set and the second
        // car gets no speed along x.
        Play.Tap();
        Assert.True(Game.warn.GetBool("warn"));
        Assert.Equal(0, second.GetComponent<Rigidbody>().velocity.x, 1);
        Play.Run(0.5f);
        // A raw touch sent through Input half a second later is accepted and gives the second car
        // its speed along x.
        Input.SendTouch(Vector2.zero);
        Play.Run(0.1f);
        Assert.True(second.GetComponent<Rigidbody>().velocity.x > 20);
    }

    [Fact]
    public void ACarPassingAScoreWallScores()
    {
        Play.Started(Play.TutorialsDone);
        Play.Run(0.5f);
        Play.Tap();
        // The rushed car crosses a score wall within four seconds, raising the score from 0 to 1.
        Assert.True(Play.Until(() => Game.score == 1, 4));
        // One more step lets the score and best texts catch up with the new score.
        Play.Run(0.1f);
        Assert.Equal("1", Text("ScoreText"));
        // BEST already shows 1 while the run is still going.
        Assert.Equal("Intro\nBEST 1", Text("BestText"));
        // A floating score text is spawned for the point.
        Assert.NotNull(GameObject.Find("ScoreText(Clone)"));
        Assert.True(Game.audioSource.isPlaying);
    }

    // The best score follows the score live, and its badge shows only above 20.
    [Fact]
    public void BestBadgeShowsOnlyAboveTwenty()
    {
        Play.Started(Play.TutorialsDone);
        GameObject car = Play.CurrentCar().gameObject;
        // With 20 points the badge stays hidden; the 21st point crosses the threshold and shows
        // it.
        Game.AddScore(20, car);
        Assert.Null(GameObject.Find("BestBadge"));
        Game.AddScore(1, car);
        Assert.NotNull(GameObject.Find("BestBadge"));
        Assert.Equal(21, SimplePersistent.theSimplePersistent.levels[0].bestScore);
    }

    [Fact]
    public void CarsMeetingEndTheRun()
    {
        // Logged returns what was logged while the callback ran, so the crash's log output can be
        // searched afterwards.
        string log = Play.Logged(() =>
        {
            Play.Started();
            Play.TapUntilCrash();
        });
        Play.Run(0.1f);
        Assert.True(GameObject.Find("Crash") != null);
        // After the crash either panel may be the one showing, so both are accepted.
        Assert.True(GameObject.Find("GameOverPanel") != null || GameObject.Find("TipsPanel") != null);
        Assert.Contains("GameOverController", log);
        Assert.Equal(Game.score.ToString(), Text("FinalScoreText"));
        // The game over writes progress to persistent.dat in the persistent data folder.
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "persistent.dat")));
        // Fresh defaults start with a best of zero, so the best score ends equal to the final
        // score.
        Assert.Equal(Game.score, SimplePersistent.theSimplePersistent.levels[0].bestScore);
        // Time slows down to 0.05, also when the crash comes among the tutorial's first four cars.
        Play.Run(3);
        // Three seconds after the crash the time scale has eased down to about 0.05.
        Assert.InRange(Time.timeScale, 0.04f, 0.051f);
    }

    [Fact]
    public void BossesLaunchInTheirWindowThenTheCupAppears()
    {
        // The callback makes LevelFog the last level played, so the run starts on it and its boss
        // is the one launched.
        Play.Started(scene => { Play.TutorialsDone(scene); SimplePersistent.theSimplePersistent.lastLevelPlayed = "LevelFog"; });
        Play.Run(0.5f);
        // A score of 20 set directly puts the next launch inside the boss window.
        Game.score = 20;
        Play.Tap();
        Assert.True(Play.Until(() => Play.CurrentCar().IsBoss, 3));
        // The boss here is LimoBlack, and a boss warning shows while it is in play.
        Assert.Equal("LimoBlack", Play.CurrentCar().name);
        Assert.NotNull(GameObject.Find("BossWarning"));
        Play.Run(0.5f);
        // At 26 the window has closed: the next tap activates the cup with a Value of 6 and clears
        // the warning.
        Game.score = 26;
        Play.Tap();
        Assert.Equal(6, GameObject.Find("powerUpBossCup").GetComponent<ItemBossCup>().Value);
        Assert.Null(GameObject.Find("BossWarning"));
    }

    // A car touching the boss cup scores its value and the cup goes.
    [Fact]
    public void TheBossCupPaysItsValue()
    {
        Play.Started(Play.TutorialsDone);
        // The cup is inactive under PowerUps, so it is found through the parent transform, which
        // GameObject.Find alone would skip.
        GameObject cup = GameObject.Find("PowerUps").transform.Find("powerUpBossCup").gameObject;
        cup.SetActive(true);
        cup.GetComponent<ItemBossCup>().Value = 6;
        // Eight units along x puts it in the path of the side-zero car, which moves at more than
        // 20 and reaches it well within a second.
        cup.transform.position = Play.CurrentCar().transform.position + new Vector3(8, 0, 0);
        Assert.True(Play.Until(() => Game.score == 6, 1));
        // Collection deactivates the cup rather than destroying it.
        Assert.False(cup.activeSelf);
    }

    // A car running into the coin power-up collects it: coins, a coin event, and the coin jumps away.
    [Fact]
    public void ACarCollectsTheCoin()
    {
        Play.Started(Play.TutorialsDone);
        GameObject coin = GameObject.Find("PowerUps").transform.Find("powerUpCoins").gameObject;
        coin.SetActive(true);
        coin.transform.position = Play.CurrentCar().transform.position + new Vector3(8, 0, 0);
        // One power-up is worth one coin, stored in the balance and shown in the coin text.
        Assert.True(Play.Until(() => SimplePersistent.theSimplePersistent.coinBalance == 1, 1));
        Assert.Equal(1, coin.GetComponent<ItemDollar>().CollectedValue);
        Assert.Equal("COINS\n1", Game.coinsText.text);
        // The coin is thrown upward past y = 20 instead of being removed.
        Assert.True(coin.transform.position.y > 20);
    }

    [Fact]
    public void PauseFreezesPlayAndResumeGoesOn()
    {
        Play.Started(Play.TutorialsDone);
        // Pause comes before the car has moved, and its position is taken right after.
        Play.Click("PauseButton");
        CarController car = Play.CurrentCar();
        Vector3 at = car.transform.position;
        Play.Run(0.5f);
        // A tap while paused changes nothing: the position holds, while the car's velocity along x
        // is still reported above 20.
        Play.Tap();
        Assert.Equal(at, car.transform.position);
        Assert.True(car.GetComponent<Rigidbody>().velocity.x > 20);
        Play.Click("ResumeButton");
        Play.Run(0.5f);
        // Resume goes on with that velocity, so half a second moves the car more than 10 units.
        Assert.True(car.transform.position.x > at.x + 10);
    }

    // The ad network's stand-in never has an ad, so there is no revive.
    [Fact]
    public void ReviveIsRefusedWithoutAnAd()
    {
        Play.Started();
        // Same setup as the revive test below, so a ready ad is the only difference between them.
        Game.score = 7;
        Play.TapUntilCrash();
        Assert.False(Game.revivePanel.activeSelf);
        Game.Replay();
        Assert.True(Game.IsGameOver);
    }

    // With an ad ready and watched, the run goes on with the kept score, once.
    [Fact]
    public void ReviveThroughAnAdKeepsTheScore()
    {
        Play.Started();
        // Assigning ReadyAds to the static iRewardedAds makes a rewarded ad available to the
        // revive offer.
        MonetizationManager.iRewardedAds = new ReadyAds();
        Game.score = 7;
        Play.TapUntilCrash();
        // The score at the crash, kept to compare with the score after the revive.
        int score = Game.score;
        Assert.True(Game.revivePanel.activeSelf);
        Play.Click("ReviveButton");
        Play.Run(0.2f);
        Assert.False(Game.IsGameOver);
        Assert.Equal(score, Game.score);
        // The revive shows ReviveInfo and turns the coin power-up on.
        Assert.NotNull(GameObject.Find("ReviveInfo"));
        Assert.NotNull(GameObject.Find("powerUpCoins"));
        // A second game over in the same run leaves the revive panel hidden.
        Game.GameOver(Vector3.zero);
        Assert.False(Game.revivePanel.activeSelf);
    }

    [Fact]
    public void RemixDrawsTheNextLevelWhenNoCarIsLeft()
    {
        // REMIX mode with one car per level, so a single crossing finishes a level.
        Play.Started(scene => { Play.TutorialsDone(scene); scene.Game.carsPerLevel = 1; }, GameController.mode.REMIX);
        Assert.Equal("1 CARS TO CROSS", Game.carsLeftText.text);
        Play.Run(0.5f);
        Play.Tap();
        Assert.True(Play.Until(() => Game.score == 1, 4));
        // The count reads 1 again after the crossing because the next level starts with a fresh
        // count.
        Assert.Equal("1 CARS TO CROSS", Game.carsLeftText.text);
        string shown = Game.groundPanel.transform.Find("Name").GetComponent<Text>().text;
        // Once the next level is drawn, the ground panel's name differs from WARM-UP.
        Assert.NotEqual("WARM-UP", shown);
        Play.Run(4);
        // Four seconds lets the swap finish, leaving exactly one active Level under Levels.
        Assert.Single(GameObject.Find("Levels").GetComponentsInChildren<Level>(), l => l.gameObject.activeSelf);
    }

    // An expired rented car leaves the pool, also when an expired rented level falls back at the same Reset.
    [Fact]
    public void ExpiredRentalsLeaveThePoolOnReset()
    {
        // The callback makes Mini an owned, activated rental in the sequence and LevelFog a rented
        // last level; no rent end date is set for either, and the assertions below treat both as
        // expired.
        Play.Started(scene =>
        {
            SimplePersistent progress = SimplePersistent.theSimplePersistent;
            car mini = progress.name2car["Mini"];
            mini.owned = mini.activated = mini.renting = true;
            progress.carSequenceAdd("Mini");
            level fog = progress.name2level["LevelFog"];
            fog.owned = fog.renting = true;
            progress.lastLevelPlayed = "LevelFog";
            Play.TutorialsDone(scene);
        });
        // The expired level falls back, so the best text starts with Intro rather than LevelFog's
        // name.
        Assert.StartsWith("Intro", Game.bestText.text);
        // Mini has left the pool, so the first car launched is a numbered copy of the red car.
        Assert.Equal("CarRed-1", Play.CurrentCar().name);
        // The cars left in the pool still go back to it, the last one included.
        for (int i = 2; i <= 8; i++)
        {
            Play.Run(0.5f);
            Play.Tap();
            Assert.True(Play.Until(() => Play.CurrentCar().name == "CarRed-" + i, 3));
        }
        Assert.True(Play.Until(() => Play.Cars().Length == 0, 5));
    }

    [Fact]
    public void CarsLeavingTheGroundOrTakenAreRecycled()
    {
        Play.Started(Play.TutorialsDone);
        CarController car = Play.CurrentCar();
        // Left alone, the first car drives off the ground, falls below y = -1 and is deactivated.
        Assert.True(Play.Until(() => !car.gameObject.activeSelf, 5));
        Assert.True(car.transform.position.y < -1);

        Play.Tap();
        Assert.True(Play.Until(() => Play.Cars().Length == 1, 3));
        car = Play.CurrentCar();
        // A saucer trigger twelve units toward negative z from the car takes the car, which is
        // deactivated.
        GameObject saucer = GameScene.Make("Saucer", null, typeof(Saucer));
        saucer.AddComponent<SphereCollider>().isTrigger = true;
        saucer.transform.position = car.transform.position + new Vector3(0, 0, -12);
        Assert.True(Play.Until(() => !car.gameObject.activeSelf, 1));

        Play.Tap();
        Play.Tap();
        Assert.True(Play.Until(() => Play.Cars().Length == 1, 3));
        car = Play.CurrentCar();
        Play.Run(0.5f);
        Play.Tap();
        GameObject ufo = GameScene.Make("Ufo", null);
        ufo.AddComponent<SphereCollider>().isTrigger = true;
        // The Abducter is given the UFO object; overlapping the car puts the car in
        // STATE_ABDUCTED.
        ufo.AddComponent<Abducter>().ufo = ufo;
        ufo.transform.position = car.transform.position;
        Play.Run(0.1f);
        Assert.Equal(CarController.STATE_ABDUCTED, car.GetState());
    }

    // The new level rises, the old one sinks and hides; a dark level lights the headlights;
    // in the default story mode a threat comes each time the score passes the next threshold.
    [Fact]
    public void LevelChangeSwapsLevelsAndAddsThreatsWithTheScore()
    {
        Play.Started(scene =>
        {
            Play.TutorialsDone(scene);
            // LevelFog's sun intensity is lowered before the swap, so the level counts as dark.
            GameObject.Find("Levels").transform.Find("LevelFog").GetComponent<Level>().sunIntensity = 0.3f;
        });
        // After four seconds LevelBasic is gone, LevelFog's ground has risen to y = 0 and the sun
        // uses the level's intensity.
        Game.SetLevel("LevelFog");
        Play.Run(4);
        Assert.Null(GameObject.Find("LevelBasic"));
        Assert.Equal(0, GameObject.Find("LevelFog").transform.Find("Ground").position.y, 1);
        Assert.Equal(0.3f, GameObject.Find("Sun").GetComponent<Light>().intensity);
        // Restart after the swap so the new car is made on the dark level, with its headlight on.
        Game.Restart();
        Play.Run(0.2f);
        Assert.True(Play.CurrentCar().transform.Find("HeadlightOne(Clone)").gameObject.activeSelf);
        GameObject car = Play.CurrentCar().gameObject;
        // Scores of 1 then 5 bring the total to 6 and one Fog threat; another 5, total 11, adds a
        // second.
        Game.AddScore(1, car);
        Game.AddScore(5, car);
        Assert.Single(UnityEngine.Object.FindObjectsOfType<Fog>());
        Game.AddScore(5, car);
        Assert.Equal(2, UnityEngine.Object.FindObjectsOfType<Fog>().Length);
    }

    // A banana skids the car, which gets its rush speed back after the skid; a jump lands
    // with a puff.
    [Fact]
    public void CarEventsSkidAndLand()
    {
        Play.Started(Play.TutorialsDone);
        Play.Run(0.5f);
        Play.Tap();
        // Only the car in play is in STATE_OK, which picks it out from any other car.
        CarController car = Play.Cars().Single(c => c.GetState() == CarController.STATE_OK);
        Rigidbody body = car.GetComponent<Rigidbody>();
        GameObject banana = GameScene.Make("Banana", null, typeof(Banana));
        banana.AddComponent<BoxCollider>();
        // The banana sits six units along negative z, the rushed car's direction, and half a unit
        // up.
        banana.transform.position = car.transform.position + new Vector3(0, 0.5f, -6);
        Assert.True(Play.Until(() => car.GetState() == CarController.STATE_BANANA, 1));
        // Unity's == reports a destroyed object as null, so this shows the banana was used up.
        Assert.True(banana == null);
        Assert.True(Play.Until(() => car.GetState() == CarController.STATE_OK, 2));
        // Back in STATE_OK, the velocity is exactly the rush vector again.
        Assert.Equal(car.GetRushVector(), body.velocity);

        car.jump();
        // jump() plus an upward push of 15 lifts the car; the landing returns it to STATE_OK and
        // leaves a Puff.
        body.velocity += new Vector3(0, 15, 0);
        Assert.True(Play.Until(() => car.GetState() == CarController.STATE_OK, 2));
        Assert.NotNull(GameObject.Find("Puff(Clone)"));
    }
}
