// The host's part of the game: builds the scene (in the mode that the first argument names, STORY
// by default), presses Play, then reads one player action a line from standard input (tap or an
// empty line, click NAME, wait S), running one second of frames after each and printing each
// change of a visible Text as "NAME: text".
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    static readonly Dictionary<Text, string> shown = new Dictionary<Text, string>();

    public static void Main(string[] args)
    {
        GameScene scene = GameScene.Build(args.Length > 0 ? Enum.Parse<GameController.mode>(args[0]) : GameController.mode.STORY);
        Engine.Run(0.1f);
        Show();
        scene.Click("PlayButton");
        Play(1f);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Trim().Split(' ', 2);
            switch (words[0])
            {
                case "":
                case "tap":
                    Input.SendKeyUp();
                    break;
                case "click":
                    string name = words.Length > 1 ? words[1] : "";
                    try
                    {
                        if (!scene.Click(name)) Console.WriteLine("no button " + name);
                    }
                    catch (Exception e)
                    {
                        Debug.LogError(e); // as Unity logs a handler's exception and goes on
                    }
                    break;
                case "wait":
                    Play(float.Parse(words.Length > 1 ? words[1] : "1", System.Globalization.CultureInfo.InvariantCulture));
                    break;
                default:
                    Console.WriteLine("unknown action " + line);
                    break;
            }
            Play(1f);
        }
        SimplePersistent.theSimplePersistent.Store();
        TotalCounter.Instance.Store();
        AchievementController.instance.Store();
    }

    static void Play(float seconds)
    {
        for (int i = 0; i < Math.Max(1, (int)Math.Round(seconds / Engine.FrameTime)); i++)
        {
            Engine.Frame();
            Show();
        }
    }

    /// <summary>Prints every visible Text whose content changed since it was last shown.</summary>
    static void Show()
    {
        foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
        {
            string last;
            if (!text.enabled || (shown.TryGetValue(text, out last) ? last == text.text : text.text == "")) continue;
            shown[text] = text.text;
            Console.WriteLine(text.name + ": " + text.text.Replace("\n", " "));
        }
    }
}
