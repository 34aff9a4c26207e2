using UnityEngine;
using System.Collections.Generic;
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.Collections;

[Serializable]
class PersistentSerializable
{
    public int version;
    public int bestScore;
    public int coinBalance;
    public bool musicOn, fxOn;
    public string lastLevelPlayed; // when quitting app during play

    public List<string> carSequence;

    public List<car> cars; // list of untapped resources (cars personalised by the player)
    public List<level> levels; // list of untapped resources (levels personalised by the player)
    public Hashtable doneTutos;
}
public class SimplePersistent : MonoBehaviour
{
    public static SimplePersistent theSimplePersistent;

    // persistent
    public int bestScore;
    public int coinBalance;

    public bool musicOn = true, fxOn = true;
    public string lastLevelPlayed = "LevelBasic"; // when quitting app during play
    public List<car> cars = new List<car>(); // list of untapped resources (cars personalised by the player)
    public List<level> levels = new List<level>(); // list of untapped resources (levels personalised by the player)
    public List<string> carSequence = new List<string>();
    public List<GameObject> carGameObjects = new List<GameObject>(); // car prefabs

    public Hashtable doneTutos = new Hashtable();

    // caches
    public Dictionary<string, car> name2car = new Dictionary<string, car>();
    public Dictionary<string, level> name2level = new Dictionary<string, level>();

    void Awake()
    {
        if (theSimplePersistent == null)
        {

            theSimplePersistent = this;
            DontDestroyOnLoad(gameObject);
            Load();
            LoadCars();
            LoadLevels();
        }
        else if (theSimplePersistent != this)
        {
            Destroy(gameObject);
        }
    }

    void CheckAndAddCar(List<car> newCars, car newCar)
    {
        // keep previous ownership
        car previousCar = cars.Find(car => car.name == newCar.name);
        if (previousCar != null)
        {
            newCar.owned = previousCar.owned;
            newCar.renting = previousCar.renting;
            newCar.rentEndDate = previousCar.rentEndDate;
            newCar.activated = previousCar.activated;
        }
        // unactivate if not owned
        if (!newCar.owned)
        {
            newCar.activated = false;
        }
        // keep it
        newCars.Add(newCar);

        if (name2car.ContainsKey(newCar.name)) name2car.Remove(newCar.name);
        name2car.Add(newCar.name, newCar);
    }

    void CheckAndAddLevel(List<level> newLevels, level newLevel)
    {
        // keep the persistent data
        level previousLevel = levels.Find(level => level.name == newLevel.name);
        if (previousLevel != null)
        {
            newLevel.owned = previousLevel.owned;
            newLevel.renting = previousLevel.renting;
            newLevel.rentEndDate = previousLevel.rentEndDate;
            newLevel.bestScore = previousLevel.bestScore;
            newLevel.activated = previousLevel.activated;
        }
        if (!newLevel.owned)
        {
            newLevel.activated = false;
        }
        newLevels.Add(newLevel);

        if (name2level.ContainsKey(newLevel.name)) name2level.Remove(newLevel.name);
        name2level.Add(newLevel.name, newLevel);
    }

    void LoadCars()
    {
        bool toBeTested = false;
        List<car> newCars = new List<car>();
        CheckAndAddCar(newCars, new car("CarRed", false, true, true, 0, "CarRed.jpg", "Crashy", "Red and crashy!", 8));
        CheckAndAddCar(newCars, new car("Mini", false, false, toBeTested, 10, "CarBlue.jpg", "Mini", "English class!", 8));
        CheckAndAddCar(newCars, new car("ChineseScooter", false, false, toBeTested, 10, "Small4x4Green.jpg", "Overloaded", "Ooops!", 8));
        CheckAndAddCar(newCars, new car("Shower", false, false, toBeTested, 50, "Small4x4Green.jpg", "Shower", "Comes with its personal rain", 8));
        CheckAndAddCar(newCars, new car("ChineseSuv", false, false, toBeTested, 100, "Small4x4Green.jpg", "4x4", "Beijing Style", 8));
        CheckAndAddCar(newCars, new car("Rover", false, false, toBeTested, 100, "Small4x4Blue.jpg", "Rover", "Rover the land!", 8));
        CheckAndAddCar(newCars, new car("Muscle", false, false, toBeTested, 200, "SedanBlack.jpg", "Muscle", "Muscle around", 8));
        CheckAndAddCar(newCars, new car("Police", false, false, toBeTested, 200, "Cop.jpg", "Police", "Stops traffic!", 8));
        CheckAndAddCar(newCars, new car("Taxi", false, false, toBeTested, 300, "Taxi.jpg", "Taxi", "Accelerates when path is clear", 8));
        CheckAndAddCar(newCars, new car("Tow", false, false, toBeTested, 400, "TowAqua.jpg", "Tow", "Tows nearby car", 8));
        CheckAndAddCar(newCars, new car("Pizza", false, false, toBeTested, 500, "PizzaCar.jpg", "Pizza", "Sends pizzas to nearby car. Collect 1 coin", 8));
        CheckAndAddCar(newCars, new car("UteRed", true, false, toBeTested, 1000, "UteRed.jpg", "Ute", "Blinding exhaust\nBonus +2 coins per crossing", 8));
		CheckAndAddCar(newCars, new car("LimoBlack", true, false, toBeTested, 1000, "LimoBlack.jpg", "Limo", "Streeeeeeeeetches\nBonus +2 coins to crossing cars", car.COMMON, 1, 0));
        CheckAndAddCar(newCars, new car("SedanGreen", true, false, toBeTested, 1000, "SedanGreen.jpg", "Sleepy", "Sleepy but can be woken up\nBonus +2 coins to crossing cars", car.COMMON, 1, 0));
        CheckAndAddCar(newCars, new car("SnowPlow", true, false, toBeTested, 1000, "SnowPlow.jpg", "Snow Plow", "Stops cars around", car.COMMON, 0, 5));
        CheckAndAddCar(newCars, new car("SedanBlue", true, false, toBeTested, 1000, "SedanBlue.jpg", "Hiccup", "Has hiccups\nBonus +1 pt per crossing", car.COMMON, 1, 0));
        cars = newCars;
    }

    void LoadLevels()
    {
        List<level> newLevels = new List<level>();
        CheckAndAddLevel(newLevels, new level("LevelBasic", true, true, 0, 0, "CarRed.jpg", "Intro", "Crashy warmup", "UteRed", 2f));
        CheckAndAddLevel(newLevels, new level("LevelFog", false, false, 0, 100, "CarRed.jpg", "Cloudy", "Nasty clouds", "LimoBlack"));
        CheckAndAddLevel(newLevels, new level("LevelSnow", false, false, 0, 200, "CarRed.jpg", "Snowy", "Slide on the ice!", "SnowPlow"));
        CheckAndAddLevel(newLevels, new level("LevelRain", false, false, 0, 300, "CarRed.jpg", "Rainy", "Rip off the mud", "SedanGreen"));
        CheckAndAddLevel(newLevels, new level("LevelSkyfall", false, false, 0, 400, "CarRed.jpg", "Skyfall", "Watch the fall!", "SedanBlue"));
        levels = newLevels;
    }

    public void Reset(int coins)
    {
        Debug.Log("Reset");

        cars.RemoveAll(e => true);
        levels.RemoveAll(e => true);

        coinBalance = coins;

        lastLevelPlayed = "LevelBasic";
        bestScore = 0;

        LoadCars();
        LoadLevels();

        doneTutos = new Hashtable();



        carSequence.RemoveAll(car => true);
        while (carSequence.Count < 9)
        {
            carSequence.Add("CarRed");
        }

        // Persist
        Store();
        GameObject.Find("Controller").GetComponent<GameController>().UpdateCoinsText();

        AchievementController.instance.Reset();

    }

    public void carSequenceLog()
    {
        // DEBUG
        Debug.Log(">>>>");
        carSequence.ForEach(car => { Debug.Log(car); });
    }

    public void carSequenceAdd(string name)
    {
        // no duplicates
        if (carSequence.Find(n => n == name) != null) return;

        // add to head
        carSequence.Insert(0, name);

        // remove red from tail
        carSequence.Remove("CarRed");

        // DEBUG
        carSequenceLog();
    }
    public void carSequenceRemove(string name)
    {
        // remove from list if existing
        if (carSequence.Find(n => n == name) == null) return;
        carSequence.Remove(name);

        while (carSequence.Count < 9)
        {
            carSequence.Add("CarRed");
        }

        // DEBUG
        carSequenceLog();
    }

    public void Store()
    {
        // for persistent data, saved to disk
        BinaryFormatter bf = new BinaryFormatter();
        FileStream file = File.Open(Application.persistentDataPath + "/persistent.dat", FileMode.Create);

        PersistentSerializable data = new PersistentSerializable();
        data.bestScore = bestScore;
        data.coinBalance = coinBalance;
        data.musicOn = musicOn;
        data.fxOn = fxOn;
        data.lastLevelPlayed = lastLevelPlayed;
        data.cars = cars;
        data.carSequence = carSequence;
        data.levels = levels;
        data.version = 0;
        data.doneTutos = doneTutos;
        bf.Serialize(file, data);
        file.Close();
    }
    public void Load()
    {
        if (File.Exists(Application.persistentDataPath + "/persistent.dat"))
        {
            BinaryFormatter bf = new BinaryFormatter();
            FileStream file = File.Open(Application.persistentDataPath + "/persistent.dat", FileMode.Open);

            try
            {
                PersistentSerializable data = (PersistentSerializable)bf.Deserialize(file);

                bestScore = data.bestScore;
                coinBalance = data.coinBalance;
                doneTutos = data.doneTutos;
                musicOn = data.musicOn;
                fxOn = data.fxOn;
                if (data.lastLevelPlayed != null) lastLevelPlayed = data.lastLevelPlayed;
                if (data.cars != null) cars = data.cars;
                if (data.levels != null) levels = data.levels;
                if (data.carSequence != null) carSequence = data.carSequence;
                else
                {
                    for (int i = 0; i < 9; i++)
                    {
                        carSequence.Add("CarRed");
                    }
                }
            }
            catch (System.Runtime.Serialization.SerializationException s)
            {
                Debug.Log(s);
                bestScore = 0;
                coinBalance = 0;
                musicOn = true;
                fxOn = true;
                cars = new List<car>();
                levels = new List<level>();
                carSequence = new List<string>();
                for (int i = 0; i < 9; i++)
                {
                    carSequence.Add("CarRed");
                }
            }

            file.Close();
        }
        else
        {
            for (int i = 0; i < 9; i++)
            {
                carSequence.Add("CarRed");
            }
        }
    }

}
