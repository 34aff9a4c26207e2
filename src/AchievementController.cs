/*
 * Keeps one ordered list of missions per level and, for each level, the index of its current
 * mission. It also saves and restores that progress in achievements.dat under
 * Application.persistentDataPath. The constructor builds the lists, overlays any saved progress,
 * then attaches the current mission's objectives. Level, Check and Reset each detach before
 * changing the level or index and attach afterwards, so only the objectives of one mission are
 * attached at any time. Only the current mission's objective values and completion flags are
 * saved; missions before it count as done and missions after it start fresh.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

/// <summary>
/// On-disk snapshot with one entry per level in each list. values[i][j] and completed[i][j] belong
/// to objective j of level i's current mission, and a finished level stores empty arrays.
/// </summary>
[Serializable]
class AchievementSerializable
{
    public List<int> indexes; // active mission per level
    public List<int[]> values; // values of its objectives per level
    public List<bool[]> completed; // completion of its objectives per level
}

/// <summary>
/// Runs the missions of each level in order. Only the active mission of the current level has its
/// objectives attached to their counters; ActiveAchievement is null once every mission of the
/// level is done.
/// </summary>
public sealed class AchievementController
{
    /// <summary>
    /// The static initializer runs the private constructor once, on first use of the class, so the
    /// save file is read at that moment.
    /// </summary>
    public static readonly AchievementController instance = new AchievementController();

    private int level = 0;
    /// <summary>
    /// The outer index is the level number and matches the Level property; the inner lists give the
    /// order in which missions are played.
    /// </summary>
    private List<List<Achievement>> achievements = new List<List<Achievement>>(); // missions per level
    /// <summary>
    /// indexes[i] equal to achievements[i].Count means that every mission of level i is done.
    /// </summary>
    private List<int> indexes = new List<int>(); // active mission per level

    private AchievementController()
    {
        LoadAchievements();
        Load();
        Attach();
    }

    /// <summary>
    /// Builds fresh Objective objects with no progress; Reset relies on this to clear values. The
    /// order of the Add calls fixes the level numbers 0 to 4. Objectives on CounterController count
    /// within one game, and those on TotalCounter count across games.
    /// </summary>
    void LoadAchievements()
    {
        CounterController game = CounterController.Instance;
        TotalCounter total = TotalCounter.Instance;

        achievements = new List<List<Achievement>>();
        // LevelBasic
        achievements.Add(new List<Achievement> {
            new Achievement(new Objective(game, "score", 10, "score {0} points in one game")),
            new Achievement(new Objective(game, "score", 20, "score {0} points in one game"), new Objective(game, "coins", 5, "collect {0} coins in one game")),
            new Achievement(new Objective(total, "score", 100, "score {0} points in total"))
        });
        // LevelFog
        achievements.Add(new List<Achievement> {
            new Achievement(new Objective(game, "cartype>cloud", 3, "pop {0} clouds in one game")),
            new Achievement(new Objective(game, "score", 15, "score {0} points in one game"), new Objective(total, "score", 200, "score {0} points in total"))
        });
        // LevelSnow
        achievements.Add(new List<Achievement> {
            new Achievement(new Objective(game, "cartype>ice", 2, "skid {0} cars on the ice in one game")),
            new Achievement(new Objective(game, "ice:in", 5, "survive {0} ice patches in one game"), new Objective(game, "score", 20, "score {0} points in one game"))
        });
        // LevelRain
        achievements.Add(new List<Achievement> {
            new Achievement(new Objective(game, "cartype>mud", 2, "get {0} cars stuck in the mud in one game")),
            new Achievement(new Objective(game, "mud:in", 5, "survive {0} mud pools in one game"), new Objective(game, "score", 20, "score {0} points in one game"))
        });
        // LevelSkyfall
        achievements.Add(new List<Achievement> {
            new Achievement(new Objective(game, "meteor:exe", 3, "let {0} meteors land in one game")),
            new Achievement(new Objective(game, "cartype>meteor", 2, "clear {0} meteors with a car in one game"), new Objective(total, "score", 500, "score {0} points in total"))
        });

        // Every level starts at its first mission, and the list gets one slot per level so that
        // indexes[level] is valid for every list built above.
        indexes = new List<int>();
        foreach (List<Achievement> a in achievements)
            indexes.Add(0);
    }

    void Attach()
    {
        if (ActiveAchievement != null)
            ActiveAchievement.Objectives.ForEach(o => o.Attach());
    }

    void Detach()
    {
        if (ActiveAchievement != null)
            ActiveAchievement.Objectives.ForEach(o => o.Detach());
    }

    /// <summary>
    /// The setter detaches the old level's current mission and attaches the new one. The value must
    /// index into both lists (0 to 4 here), or ActiveAchievement throws inside Attach.
    /// </summary>
    public int Level
    {
        get
        {
            return level;
        }
        set
        {
            Detach();
            level = value;
            Attach();
        }
    }

    public int AchievementIndex
    {
        get
        {
            return indexes[level];
        }
    }

    /// <summary>
    /// Returns null once the level is finished. For example, LevelFog has two missions, so
    /// indexes[1] == 2 gives null, and Attach, Detach and Check then do nothing.
    /// </summary>
    public Achievement ActiveAchievement
    {
        get
        {
            if (indexes[level] < achievements[level].Count)
                return achievements[level][indexes[level]];
            return null;
        }
    }

    /// <summary>
    /// Moves on to the next mission of the level when the active one is achieved; stores the
    /// progress when store is true.
    /// </summary>
    public void Check(bool store)
    {
        // Example: on level 0 at index 1, once both "score 20" and "coins 5" are completed, the
        // index moves to 2 and the "100 points in total" objective gets attached.
        Achievement a = ActiveAchievement;
        if (a != null && a.IsAchieved)
        {
            // Detach must run before the increment because it works on ActiveAchievement, which is
            // chosen by the current index. Reversing the order would leave the finished mission
            // attached.
            Detach();
            indexes[level]++;
            Attach();
        }
        if (store)
            Store();
    }

    /// <summary>
    /// Detaching first matters because LoadAchievements replaces the Objective objects; if the
    /// detach came later, the old objectives would stay attached to their counters.
    /// </summary>
    public void Reset()
    {
        Detach();
        LoadAchievements();
        Attach();
        Store();
    }

    public void Store()
    {
        BinaryFormatter bf = new BinaryFormatter();
        // FileMode.Create truncates any earlier file, so each Store writes a complete new
        // snapshot.
        FileStream file = File.Open(Application.persistentDataPath + "/achievements.dat", FileMode.Create);

        AchievementSerializable data = new AchievementSerializable();
        data.indexes = indexes;
        data.values = new List<int[]>();
        data.completed = new List<bool[]>();
        for (int i = 0; i < achievements.Count; i++)
        {
            // A level whose missions are all done has no current mission, so it saves empty
            // arrays. This keeps values and completed the same length as indexes.
            List<Objective> objectives = indexes[i] < achievements[i].Count ? achievements[i][indexes[i]].Objectives : new List<Objective>();
            data.values.Add(objectives.ConvertAll(o => o.Value).ToArray());
            data.completed.Add(objectives.ConvertAll(o => o.Completed).ToArray());
        }

        bf.Serialize(file, data);
        file.Close();
    }

    void Load()
    {
        // Without a save file, the defaults from LoadAchievements stay in place.
        if (File.Exists(Application.persistentDataPath + "/achievements.dat"))
        {
            BinaryFormatter bf = new BinaryFormatter();
            FileStream file = File.Open(Application.persistentDataPath + "/achievements.dat", FileMode.Open);

            try
            {
                AchievementSerializable data = (AchievementSerializable)bf.Deserialize(file);
                // The saved list replaces the default indexes as a whole. Values are then restored
                // only into each level's current mission.
                indexes = data.indexes;
                for (int i = 0; i < achievements.Count; i++)
                {
                    if (indexes[i] < achievements[i].Count)
                    {
                        List<Objective> objectives = achievements[i][indexes[i]].Objectives;
                        for (int j = 0; j < objectives.Count; j++)
                        {
                            // This requires the saved arrays to have at least as many entries as
                            // that mission has objectives.
                            objectives[j].Value = data.values[i][j];
                            objectives[j].Completed = data.completed[i][j];
                        }
                    }
                }
            }
            catch (SerializationException e)
            {
                // A SerializationException is logged and the code continues with whatever state it
                // had reached.
                Debug.Log(e);
            }

            file.Close();
        }
    }
}
