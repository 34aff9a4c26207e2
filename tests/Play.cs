using System;
using System.Linq;
using UnityEngine;

/// <summary>The host's moves for the tests: the example's scene, frames, taps and button presses.</summary>
static class Play
{
    public static GameScene Scene;
    public static GameController Game => Scene.Game;

    /// <summary>Builds the example's scene, in the given mode, from fresh progress and runs its first frames (Start).</summary>
    public static GameScene Start(Action<GameScene> beforeLoad = null, GameController.mode gameMode = GameController.mode.STORY)
    {
        foreach (string file in new[] { "persistent.dat", "totalCounter.dat", "achievements.dat" })
            System.IO.File.Delete(System.IO.Path.Combine(Application.persistentDataPath, file));
        MonetizationManager.iRewardedAds = new UnityEngine.Advertisements.RewardedAds();
        Scene = GameScene.Build(gameMode);
        beforeLoad?.Invoke(Scene);
        Engine.Run(0.1f);
        return Scene;
    }

    /// <summary>Starts the scene and presses Play, so the first car is on its way.</summary>
    public static GameScene Started(Action<GameScene> beforeLoad = null, GameController.mode gameMode = GameController.mode.STORY)
    {
        Start(beforeLoad, gameMode);
        Click("PlayButton");
        Engine.Run(0.2f);
        return Scene;
    }

    public static void Click(string name)
    {
        if (!Scene.Click(name)) throw new InvalidOperationException("no active button " + name);
    }

    /// <summary>A tap as the host sends it (a key released), then one frame.</summary>
    public static void Tap()
    {
        Input.SendKeyUp();
        Engine.Frame();
    }

    public static void Run(float seconds) => Engine.Run(seconds);

    /// <summary>Taps once a second, as the example's player does, until two cars meet.</summary>
    public static void TapUntilCrash()
    {
        for (int i = 0; i < 15 && !Game.IsGameOver; i++)
        {
            Tap();
            Run(1);
        }
        Xunit.Assert.True(Game.IsGameOver);
    }

    /// <summary>Runs frames until the condition holds; false after the given seconds.</summary>
    public static bool Until(Func<bool> condition, float seconds = 10)
    {
        for (int i = 0; i < seconds * 60; i++)
        {
            if (condition()) return true;
            Engine.Frame();
        }
        return condition();
    }

    public static GameObject Find(string name) => GameObject.Find(name);

    /// <summary>Marks the four tap hints done, as for a returning player: the tutorial then never freezes time.</summary>
    public static void TutorialsDone(GameScene scene)
    {
        for (int i = 1; i <= 4; i++) SimplePersistent.theSimplePersistent.doneTutos["LaunchCar" + i] = "done";
    }

    /// <summary>What the action writes to the Debug log (standard error).</summary>
    public static string Logged(Action action)
    {
        var log = new System.IO.StringWriter();
        System.IO.TextWriter stderr = Console.Error;
        Console.SetError(log);
        try
        {
            action();
        }
        finally
        {
            Console.SetError(stderr);
        }
        return log.ToString();
    }

    /// <summary>The cars now on the field (active, with their controller).</summary>
    public static CarController[] Cars() => UnityEngine.Object.FindObjectsOfType<CarController>();

    public static CarController CurrentCar() => Cars().OrderByDescending(c => c.GetInstanceID()).First();
}

/// <summary>The only test-made ad network: an ad is always ready and always watched to the end.</summary>
class ReadyAds : IRewardedAds
{
    public bool IsRewardedAdReady() => true;
    public bool IsNonRewardedAdReady() => true;
    public bool IsRewardedAdReviveReady() => true;
    public bool IsRewardedAdCarRentReady() => true;
    public bool IsRewardedAdLevelRentReady() => true;
    public void ShowRewardedAd(int adReward) { }
    public void ShowNonRewardedAd() { }
    public void ShowRewardedAdRevive(int adReward) { }
    public void ShowRewardedAdCarRent(int adReward) { }
    public void ShowRewardedAdLevelRent(int adReward) { }
    public void ShowRewardedAd(int adReward, RewardedAddEnded ended) => ended(true);
    public void ShowRewardedAdRevive(int adReward, RewardedAddEnded ended) => ended(true);
    public void ShowRewardedAdCarRent(int adReward, RewardedAddEnded ended) => ended(true);
    public void ShowRewardedAdLevelRent(int adReward, RewardedAddEnded ended) => ended(true);
}
