/*
 * Works the menus after Play.Start or Play.Started: car and level shops with buying, renting and
 * selecting, the car sequence, the old level list, missions, panel switching, speed parameters,
 * sound and language. Helpers name cards of the scrolling lists by their grid position, click
 * objects by name and step a frame so the UI shows the result. Progress lives in the shared
 * SimplePersistent instance; tests write it directly to set coins and ownership and read it to see
 * what a click stored. Rewarded ads are refused until a test assigns ReadyAds to
 * MonetizationManager.iRewardedAds, and tests that change static state, such as the mission
 * controller, the speed parameters or the UI culture, put it back in finally blocks.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// Read on every use, so it always returns whatever SimplePersistent.theSimplePersistent holds
    /// at that moment.
    /// </summary>
    static SimplePersistent P => SimplePersistent.theSimplePersistent;
    static GameObject Find(string name) => GameObject.Find(name);
    static string Text(string name) => Find(name).GetComponent<Text>().text;
    /// <summary>
    /// Car cards stack two per column: the second number is i / 2 + 1, so cards 0 and 1 are in
    /// column 1 and card 2 starts column 2.
    /// </summary>
    static string CarCard(int i) => "CarList item at (" + i + "," + (i / 2 + 1) + ")";
    /// <summary>
    /// Level cards take one column each: card 2 is named (2,3).
    /// </summary>
    static string LevelCard(int i) => "LevelList item at (" + i + "," + (i + 1) + ")";

    static void Open(string menu)
    {
        // Opens a menu by its button name and lets 0.1 seconds pass for the panel to appear.
        Play.Click(menu + "Button");
        Play.Run(0.1f);
    }

    static void Click(string name)
    {
        // Steps one frame after the click so the UI shows its result.
        Play.Click(name);
        Engine.Frame();
    }

    [Fact]
    public void CarShopListsOneCardPerNonBossCarInColumns()
    {
        Play.Start();
        Open("Cars");
        // Eleven cards, one for each non-boss car.
        Assert.Equal(11, UnityEngine.Object.FindObjectsOfType<Card>().Length);
        RectTransform red = (RectTransform)Find(CarCard(0)).transform, mini = (RectTransform)Find(CarCard(1)).transform, scooter = (RectTransform)Find(CarCard(2)).transform;
        Assert.Equal(red.offsetMin.x, mini.offsetMin.x);
        // Mini's bottom edge meets the red car's top and both share a left edge, so they stack in
        // one column; the scooter starts where the red card ends, in the next column.
        Assert.Equal(red.offsetMax.y, mini.offsetMin.y);
        Assert.Equal(red.offsetMax.x, scooter.offsetMin.x);
        Assert.Equal("Mini", Text(CarCard(1) + "/Title"));
        Assert.Equal("10", Text(CarCard(1) + "/Price"));
        // The unowned Mini shows a lock and price; the owned red car shows neither.
        Assert.NotNull(Find(CarCard(1) + "/Lock"));
        Assert.Null(Find(CarCard(0) + "/Lock"));
        Assert.Null(Find(CarCard(0) + "/Price"));

        // Reset rebuilds the list with the same eleven cards and no duplicates.
        Find("CarList").GetComponent<ScrollableList>().Reset();
        Engine.Frame();
        Assert.Equal(11, UnityEngine.Object.FindObjectsOfType<Card>().Length);
    }

    [Fact]
    public void CardToggleSwitchesAnOwnedCarAndStoresIt()
    {
        Play.Start();
        // Owned but not activated, so Mini can be toggled without buying.
        P.cars[1].owned = true;
        Open("Cars");
        // Activating puts Mini first in the sequence; a second click deactivates it and takes it
        // out.
        Click(CarCard(1) + "/Button");
        Assert.True(P.cars[1].activated);
        Assert.Equal("Mini", P.carSequence[0]);
        Click(CarCard(1) + "/Button");
        Assert.False(P.cars[1].activated);
        Assert.DoesNotContain("Mini", P.carSequence);
        Click(CarCard(0) + "/Button");
        Assert.True(P.cars[0].activated);
        Click(CarCard(1) + "/Button");

        // After GameScene.Build, Mini is still activated and first of nine entries.
        GameScene.Build();
        Assert.True(P.name2car["Mini"].activated);
        Assert.Equal(9, P.carSequence.Count);
        Assert.Equal("Mini", P.carSequence[0]);
    }

    [Fact]
    public void BuyingACarAsksThenPaysOrRefuses()
    {
        Play.Start();
        P.coinBalance = 15;
        Open("Cars");
        Click(CarCard(1) + "/Button");
        // With 15 coins the 10-coin Mini asks for confirmation, and while it shows the card's
        // button and the list's scrolling are disabled.
        Assert.Equal("Unlock for 10 coins", Text("ConfirmText"));
        Assert.False(Find(CarCard(1) + "/Button").GetComponent<Button>().interactable);
        Assert.False(Find("CarScroll").GetComponent<ScrollRect>().enabled);
        // No closes the panel, keeps all 15 coins and makes the card clickable again.
        Click("No");
        Assert.Null(Find("ConfirmPanel"));
        Assert.Equal(15, P.coinBalance);
        Assert.False(P.cars[1].owned);
        Assert.True(Find(CarCard(1) + "/Button").GetComponent<Button>().interactable);

        Click(CarCard(1) + "/Button");
        // Yes pays 10, so 15 - 10 = 5; the car is owned, activated and first in the sequence, and
        // the in-game coin text follows.
        Click("Yes");
        Assert.Equal(5, P.coinBalance);
        Assert.True(P.cars[1].owned && P.cars[1].activated);
        Assert.Equal("Mini", P.carSequence[0]);
        Assert.Null(Find(CarCard(1) + "/Lock"));
        Assert.Equal("COINS\n5", Play.Game.coinsText.text);

        // The third car costs more than the 5 coins left, so the not-enough panel shows and
        // nothing is bought.
        Click(CarCard(2) + "/Button");
        Assert.Equal("Not enough coins", Text("NotEnoughText"));
        Click("NotEnoughOk");
        Assert.Null(Find("NotEnoughPanel"));
        Assert.Equal(5, P.coinBalance);
        Assert.False(P.cars[2].owned);
    }

    // Behind the ad check, with no ad ready nothing changes.
    [Fact]
    public void RentingACarIsRefusedWithoutAnAd()
    {
        Play.Start();
        Open("Cars");
        Click(CarCard(1) + "/Rent");
        Assert.NotNull(Find("NotAvailablePanel"));
        Assert.False(P.cars[1].renting || P.cars[1].activated);
        Assert.DoesNotContain("Mini", P.carSequence);
    }

    // With an ad the car is rented, counts down, and locks again at the end, also once stored and started again.
    [Fact]
    public void RentedCarCountsDownThenLocksAgain()
    {
        Play.Start();
        MonetizationManager.iRewardedAds = new ReadyAds();
        Open("Cars");
        // With an ad ready, Rent marks Mini renting and activated and puts it first, without a
        // purchase.
        Click(CarCard(1) + "/Rent");
        Assert.Null(Find("NotAvailablePanel"));
        Assert.True(P.cars[1].renting && P.cars[1].activated);
        Assert.Equal("Mini", P.carSequence[0]);
        Assert.Null(Find(CarCard(1) + "/Lock"));
        // 65.5 seconds left shows as 1:05, minutes and two-digit seconds; 7.5 seconds shows as 07,
        // seconds alone.
        P.cars[1].rentEndDate = DateTime.Now.AddSeconds(65.5);
        Engine.Frame();
        Assert.Equal("1:05", Text(CarCard(1) + "/Rent/Text"));
        P.cars[1].rentEndDate = DateTime.Now.AddSeconds(7.5);
        Engine.Frame();
        Assert.Equal("07", Text(CarCard(1) + "/Rent/Text"));
        // Storing then building a new scene shows the rental survives a restart.
        P.Store();
        Play.Scene = GameScene.Build();
        Play.Run(0.1f);
        Open("Cars");
        Assert.True(P.cars[1].renting);
        Assert.Equal("Mini", P.carSequence[0]);
        // An end date in the past ends the rental on the next frame: the lock returns, the timer
        // text goes and Mini leaves the sequence.
        P.cars[1].rentEndDate = DateTime.Now.AddSeconds(-1);
        Engine.Frame();
        Assert.False(P.cars[1].renting || P.cars[1].activated);
        Assert.NotNull(Find(CarCard(1) + "/Lock"));
        Assert.Null(Find(CarCard(1) + "/Rent/Text"));
        Assert.DoesNotContain("Mini", P.carSequence);
    }

    [Fact]
    public void CarSequenceShowsOneIconPerEntry()
    {
        Play.Start();
        P.cars[1].owned = true;
        Open("Cars");
        Transform content = Find("SequenceContent").transform;
        // The sequence keeps nine slots: activating Mini puts its icon first and moves the red
        // car's to second.
        Assert.Equal(9, content.childCount);
        Click(CarCard(1) + "/Button");
        Assert.Equal(9, content.childCount);
        Assert.Equal("IconMiniActive", content.GetChild(0).Find("Image").GetComponent<Image>().sprite.name);
        Assert.Equal("IconCarRedActive", content.GetChild(1).Find("Image").GetComponent<Image>().sprite.name);
    }

    [Fact]
    public void LevelCardSelectsAnOwnedLevel()
    {
        Play.Start();
        P.levels[1].owned = true;
        Open("Levels");
        // An owned level shows its best score where the price goes; an unowned one shows its
        // price, 200 for the third level.
        Assert.Equal("BEST 0", Text(LevelCard(0) + "/Price"));
        Assert.Equal("200", Text(LevelCard(2) + "/Price"));
        // Selecting owned level 1 activates it alone, loads LevelFog and sets the best text to its
        // name, Cloudy.
        Click(LevelCard(1) + "/Button");
        Assert.Equal(1, Play.Game.storyLevelIndex);
        Assert.NotNull(Find("LevelFog"));
        Assert.True(P.levels[1].activated);
        Assert.False(P.levels[0].activated);
        Assert.Equal("Cloudy\nBEST 0", Play.Game.bestText.text);

        // Reset rebuilds one card per level.
        Find("LevelList").GetComponent<ScrollableListLevels>().Reset();
        Engine.Frame();
        Assert.Equal(P.levels.Count, UnityEngine.Object.FindObjectsOfType<CardLevel>().Length);
    }

    [Fact]
    public void BuyingALevelAsksThenPaysOrRefuses()
    {
        Play.Start();
        // 150 coins: level 1 costs 100, leaving 50, which is less than level 2's 200, so the last
        // click finds not enough.
        P.coinBalance = 150;
        Open("Levels");
        Click(LevelCard(1) + "/Button");
        Assert.Equal("Unlock for 100 coins", Text("ConfirmLevelText"));
        Click("LevelNo");
        Assert.Equal(150, P.coinBalance);
        Assert.False(P.levels[1].owned);

        Click(LevelCard(1) + "/Button");
        Click("LevelYes");
        Assert.Equal(50, P.coinBalance);
        Assert.True(P.levels[1].owned && P.levels[1].activated);
        Assert.False(P.levels[0].activated);
        Assert.Equal(1, Play.Game.storyLevelIndex);
        Assert.Null(Find(LevelCard(1) + "/Lock"));

        Click(LevelCard(2) + "/Button");
        Assert.NotNull(Find("NotEnoughPanel"));
        Assert.False(P.levels[2].owned);
    }

    // Renting a level, behind the ad check.
    [Fact]
    public void RentingALevelNeedsAnAdThenCountsDownAndEnds()
    {
        Play.Start();
        Open("Levels");
        // Without an ad nothing is rented and the story level stays at 0.
        Click(LevelCard(2) + "/Rent");
        Assert.NotNull(Find("NotAvailablePanel"));
        Assert.False(P.levels[2].renting);
        Assert.Equal(0, Play.Game.storyLevelIndex);

        Click("NotAvailableOk");
        MonetizationManager.iRewardedAds = new ReadyAds();
        // With an ad ready, level 2 is rented, activated and loaded as LevelSnow.
        Click(LevelCard(2) + "/Rent");
        Assert.Null(Find("NotAvailablePanel"));
        Assert.True(P.levels[2].renting && P.levels[2].activated);
        Assert.Equal(2, Play.Game.storyLevelIndex);
        Assert.NotNull(Find("LevelSnow"));
        // The rental counts down in the same format as a car's, and a past end date locks it
        // again.
        P.levels[2].rentEndDate = DateTime.Now.AddSeconds(65.5);
        Engine.Frame();
        Assert.Equal("1:05", Text(LevelCard(2) + "/Rent/Text"));
        P.levels[2].rentEndDate = DateTime.Now.AddSeconds(-1);
        Engine.Frame();
        Assert.False(P.levels[2].renting || P.levels[2].activated);
        Assert.NotNull(Find(LevelCard(2) + "/Lock"));
    }

    [Fact]
    public void OldLevelListShowsInfoAndSelectsOwnedLevels()
    {
        Play.Start();
        P.levels[1].owned = true;
        Open("OldLevels");
        // In the old list the active level is green and the others grey.
        Image basic = Find("OldLevelList item at (0,1)").GetComponent<Image>(), fog = Find("OldLevelList item at (1,2)").GetComponent<Image>();
        Assert.Equal(Color.green, basic.color);
        Assert.Equal(Color.grey, fog.color);
        // Clicking a level that is not owned shows its description and unlock condition without
        // selecting it.
        Click("OldLevelList item at (2,3)/Button");
        Assert.Equal("Snowy :\nSlide on the ice!\nScore 100 on Cloudy", Text("LevelInfoText"));
        Assert.Equal(0, Play.Game.storyLevelIndex);
        // Clicking owned Cloudy selects it, and the green moves to its card.
        Click("OldLevelList item at (1,2)/Button");
        Assert.Equal(Color.green, fog.color);
        Assert.Equal(Color.grey, basic.color);
        Assert.Equal(1, Play.Game.storyLevelIndex);
        Assert.True(P.levels[1].activated && !P.levels[0].activated);

        Find("OldLevelList").GetComponent<ScrollableListLevelsOld>().Reset();
        Engine.Frame();
        Assert.Equal(P.levels.Count, UnityEngine.Object.FindObjectsOfType<CardLevelOld>().Length);
    }

    /// <summary>Completes the three missions of the first level, as their counters would.</summary>
    static void FinishMissions()
    {
        // Each of the three passes sends enough score and coin events to finish one mission and
        // has the controller check it; after the last, no mission is active.
        for (int i = 0; i < 3; i++)
        {
            CounterController.Instance.Event("score", 100);
            CounterController.Instance.Event("coins", 5);
            TotalCounter.Instance.Event("score", 100);
            AchievementController.instance.Check(false);
        }
        Assert.Null(AchievementController.instance.ActiveAchievement);
    }

    /// <summary>
    /// Shows the game-over panel the same way the game canvas does, through PanelActivate.
    /// </summary>
    static void ShowGameOverPanel() => Find("GameCanvas").GetComponent<PanelActivate>().ActivatePanel("GameOverPanel");

    // Offered only when no mission is active and a level is affordable.
    [Fact]
    public void EngageNewLevelOffersTheFirstAffordableLevel()
    {
        Play.Start();
        // The mission controller is a shared instance, so it is reset before and after to keep
        // other tests unaffected.
        AchievementController.instance.Reset();
        try
        {
            // 250 coins would buy a level, but while a mission is active no new-level offer shows.
            P.coinBalance = 250;
            ShowGameOverPanel();
            Assert.Null(Find("NewLevelPanel"));
            FinishMissions();
            ShowGameOverPanel();
            // With the missions done, the offer buys level 1 for 100, so 250 - 100 = 150, makes it
            // the only active level and starts a run with one car.
            Click("BuyNewLevelButton");
            Assert.True(P.levels[1].owned && P.levels[1].activated);
            Assert.False(P.levels[0].activated || P.levels[2].owned);
            Assert.Equal(150, P.coinBalance);
            Assert.Equal(1, Play.Game.storyLevelIndex);
            Assert.NotNull(Find("GamePanel"));
            Assert.Single(Play.Cars());
        }
        finally
        {
            AchievementController.instance.Reset();
        }
    }

    [Fact]
    public void LevelsBadgeShowsBuyWhenALevelIsAffordable()
    {
        Play.Start();
        Assert.Null(Find("Buy"));
        // With no coins the Buy badge is absent; at 100, the price of level 1, it shows on the
        // game-over panel and opens the levels panel.
        P.coinBalance = 100;
        ShowGameOverPanel();
        Click("Buy");
        Assert.NotNull(Find("LevelsPanel"));
    }

    // Behind the ad check.
    [Fact]
    public void BuyPanelShowsNotAvailableOnlyWithoutVideo()
    {
        Play.Start();
        Open("Levels");
        // Without an ad the video button shows the not-available panel; with ReadyAds it does not.
        Click("WatchVideoButton");
        Assert.NotNull(Find("NotAvailablePanel"));
        Click("NotAvailableOk");
        MonetizationManager.iRewardedAds = new ReadyAds();
        Click("WatchVideoButton");
        Assert.Null(Find("NotAvailablePanel"));
    }

    [Fact]
    public void MissionProgressShowsAndPaysWhenDone()
    {
        Play.Started();
        // The mission controller is a shared instance, so it is reset here and again in finally.
        AchievementController.instance.Reset();
        try
        {
            GameObject car = Play.CurrentCar().gameObject;
            // Four of mission 1's ten points: Status1 reads 4/10 and the unused Status2 reads --.
            Play.Game.AddScore(4, car);
            Engine.Frame();
            Assert.Equal("4/10", Text("Status1"));
            Assert.Equal("--", Text("Status2"));
            Play.Game.AddScore(6, car);
            Engine.Frame();
            Assert.Equal("ok", Text("Status1"));

            AchievementPanel panel = Find("MenuCanvas").transform.Find("MissionsPanel").GetComponent<AchievementPanel>();
            // The missions panel is activated directly to read the finished mission: one
            // objective, ticked, paying 2 coins.
            panel.gameObject.SetActive(true);
            Assert.Equal("MISSION 1", Text("MissionText"));
            Assert.Equal("2 COINS", Text("BonusText"));
            Assert.Equal("score 10 points in one game : 10/10", Text("ObjectiveText1"));
            Assert.NotNull(Find("Tick1"));
            Assert.Null(Find("Objective2"));
            Open("Missions"); // its animations end: the mission pays and the next one shows
            Assert.Equal(2, P.coinBalance);
            Assert.Equal("MISSION 2", Text("MissionText"));
            Assert.Equal("4 COINS", Text("BonusText"));
            Assert.Equal("collect 5 coins in one game : 0/5", Text("ObjectiveText2"));
            Assert.Null(Find("Tick1"));

            // Finishing the remaining missions and ending the completion animation shows the
            // all-done text and no objectives; the status line goes back to --.
            FinishMissions();
            panel.CompletedFinished();
            Assert.Equal("all missions completed! come back later or try next level", Text("BonusText"));
            Assert.Null(Find("Objective1"));
            Engine.Frame();
            Assert.Equal("--", Text("Status1"));
        }
        finally
        {
            AchievementController.instance.Reset();
        }
    }

    [Fact]
    public void MenuButtonsSwitchPanels()
    {
        Play.Start();
        Open("Cars");
        Assert.NotNull(Find("CarsPanel"));
        // Opening one panel closes the other, and CloseMenuButton closes the one open.
        Open("Levels");
        Assert.Null(Find("CarsPanel"));
        Assert.NotNull(Find("LevelsPanel"));
        Assert.NotNull(Find("CarsButton"));
        Click("CloseMenuButton");
        Assert.Null(Find("LevelsPanel"));

        // A switch outside its root shows the panel under the root.
        PanelActivate outside = GameScene.Make("Switch", null).AddComponent<PanelActivate>();
        // The switch sits outside the menu canvas, with the canvas given as its root.
        outside.root = Find("MenuCanvas").transform;
        outside.ActivatePanel("CarsPanel");
        Assert.NotNull(Find("CarsPanel"));
    }

    [Fact]
    public void ParamsPanelTunesSpeeds()
    {
        // The speeds are statics on GameController, saved here and restored in finally so later
        // tests see the defaults.
        float start = GameController.velocityStart, acceleration = GameController.velocityAcceleration, max = GameController.velocityMax;
        try
        {
            Play.Start();
            Click("ParamsButton");
            Assert.True(Find("Params").GetComponent<Canvas>().enabled);
            Assert.False(Find("ParamsButton").GetComponent<Button>().enabled);
            Click("Param1Inc");
            Assert.Equal("26", Text("Param1Value"));
            Assert.Equal(26, GameController.velocityStart);
            // Param2 moves in steps of 0.1: up to 0.3, then down twice to 0.1.
            Click("Param2Inc");
            Assert.Equal("0.3", Text("Param2Value"));
            Click("Param2Dec");
            Click("Param2Dec");
            Assert.Equal("0.1", Text("Param2Value"));
            // Param3 down one step sets velocityMax to 59.
            Click("Param3Dec");
            Assert.Equal("59", Text("Param3Value"));
            Assert.Equal(59, GameController.velocityMax);
            Click("ParamsClose");
            Assert.False(Find("Params").GetComponent<Canvas>().enabled);
            Assert.True(Find("ParamsButton").GetComponent<Button>().enabled);
        }
        finally
        {
            GameController.velocityStart = start;
            GameController.velocityAcceleration = acceleration;
            GameController.velocityMax = max;
        }
    }

    [Fact]
    public void SoundTogglesAreStoredAndSetTheMixer()
    {
        Play.Start();
        Open("Settings");
        // Opening the settings plays the click sound.
        Assert.True(Find("ClickSoundManager").GetComponent<AudioSource>().isPlaying);
        AudioMixer mixer = Find("MusicButton").GetComponent<SoundManager>().audioMixer;
        // Mixer volumes read 0 when a sound is on and -80 when it is off.
        Assert.True(mixer.GetFloat("MusicVolume", out float music) && music == 0);
        // Turning off music and effects stores false in both flags and swaps their buttons to the
        // off look.
        Click("MusicButton");
        Click("FxButton");
        Assert.False(P.musicOn || P.fxOn);
        Assert.True(mixer.GetFloat("MusicVolume", out music) && music == -80);
        Assert.True(mixer.GetFloat("FxVolume", out float fx) && fx == -80);
        Assert.NotNull(Find("MusicButtonOff"));
        Assert.Null(Find("FxButtonOn"));
        // The game sound toggle sets MasterVolume directly: -80 when off, 0 when on.
        Find("GameSoundToggle").GetComponent<Toggle>().isOn = false;
        Assert.True(mixer.GetFloat("MasterVolume", out float master) && master == -80);
        Find("GameSoundToggle").GetComponent<Toggle>().isOn = true;
        Assert.True(mixer.GetFloat("MasterVolume", out master) && master == 0);

        // A second BackgroundMusicManager destroys its own object within a frame, leaving the
        // existing Music object as the player.
        GameObject music2 = new GameObject("MusicPlayer");
        music2.AddComponent<BackgroundMusicManager>();
        Engine.Frame();
        Assert.True(music2 == null);
        Assert.Equal(Find("Music"), Find("Music").GetComponent<BackgroundMusicManager>().musicPlayer);

        // A newly built scene keeps both sounds off.
        GameScene.Build();
        Assert.False(P.musicOn || P.fxOn);
    }

    [Fact]
    public void TextsFollowTheDeviceLanguage()
    {
        // The UI culture is saved and restored in finally so the tests that follow are not
        // affected.
        CultureInfo culture = CultureInfo.CurrentUICulture;
        try
        {
            // Under zh-CN the tap text, language name, logo and coin label switch to Chinese;
            // translations keep placeholders such as {0}, and an unknown text comes back
            // unchanged.
            CultureInfo.CurrentUICulture = new CultureInfo("zh-CN");
            Play.Start();
            Assert.Equal("点击穿过路口", Text("TapText"));
            Assert.Equal("Chinese", Text("LanguageText"));
            Assert.NotNull(Find("SimplifiedChineseLogo"));
            Assert.Null(Find("EnglishLogo"));
            Assert.Equal("金币\n0", Play.Game.coinsText.text);
            Assert.Equal("一局得到{0}分", TranslateTable.instance.Translate("score {0} points in one game"));
            Assert.Equal("no such text", TranslateTable.instance.Translate("no such text"));
        }
        finally
        {
            CultureInfo.CurrentUICulture = culture;
        }
        // Under en-US the texts and logo are English.
        CultureInfo.CurrentUICulture = new CultureInfo("en-US");
        try
        {
            Play.Start();
            Assert.Equal("TAP TO CROSS", Text("TapText"));
            Assert.NotNull(Find("EnglishLogo"));
            Assert.Null(Find("SimplifiedChineseLogo"));
        }
        finally
        {
            CultureInfo.CurrentUICulture = culture;
        }
    }

    [Fact]
    public void TipsCycleThroughTheLevelsTips()
    {
        Play.Start();
        Tips tips = Play.Game.tipsPanel.GetComponent<Tips>();
        // NextTip returns true and shows the next tip in the given level's list on each call.
        Assert.True(tips.NextTip(0));
        Assert.Equal("Tap when the crossing is clear", tips.text.text);
        Assert.True(tips.NextTip(0));
        Assert.Equal("Pick up coins to unlock new cars", tips.text.text);
        // Level index 9 gives false, and so does a level whose tip array is empty.
        Assert.False(tips.NextTip(9));
        tips.levelTips[0].tips = new string[0];
        Assert.False(tips.NextTip(0));
    }
}
