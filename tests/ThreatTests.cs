using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class ThreatTests
{
    /// <summary>A returning player's game after Play: the tap hints, which freeze time, are done.</summary>
    static void Started() =>
        Play.Started(Play.TutorialsDone);

    /// <summary>The threat prefab that the example gives a level.</summary>
    static GameObject Threat(string level) => GameObject.Find("Levels").transform.Find(level).GetComponent<Level>().threat;

    /// <summary>A clone of the prefab after its Start (which drops it at a random spot).</summary>
    static GameObject Spawn(GameObject prefab)
    {
        GameObject go = Object.Instantiate(prefab);
        Engine.Frame();
        return go;
    }

    /// <summary>Taps until a car on the field rushes (a tap may first send a car that already left the road).</summary>
    static CarController Rushed(float wait = 0.3f)
    {
        Play.Run(wait);
        for (int i = 0; i < 10; i++)
        {
            Play.Tap();
            CarController car = Play.Cars().FirstOrDefault(c => c.GetState() == CarController.STATE_OK);
            if (car != null) return car;
            Play.Run(0.5f);
        }
        throw new InvalidOperationException("no car rushed");
    }

    /// <summary>Puts the object on the ground d ahead of the car on its lane, side to its right.</summary>
    static void Ahead(GameObject go, CarController car, float d, float side = 0)
    {
        Vector3 dir = car.GetRushVector().normalized, p = car.transform.position;
        go.transform.position = new Vector3(p.x, 0, p.z) + dir * d + Vector3.Cross(Vector3.up, dir) * side;
    }

    /// <summary>An objective on the game counter, completed once the named event is sent.</summary>
    static Objective Watch(string name)
    {
        var objective = new Objective(CounterController.Instance, name, 1, "");
        CounterController.Instance.DetachObjective(name, objective);
        objective.Attach();
        return objective;
    }

    /// <summary>The signed turn about y, in degrees, from one heading to the other.</summary>
    static float Turn(Vector3 from, Vector3 to) => Mathf.Sign(Vector3.Cross(from, to).y) * Vector3.Angle(from, to);

    // A car touching the cloud pops it; a cloud left alone drifts and turns back at the field's edges.
    [Fact]
    public void FogDriftsInsideTheFieldAndPopsOnACar()
    {
        Started();
        Objective popped = Watch("cartype>cloud");
        GameObject fog = Object.Instantiate(Threat("LevelFog"));
        GameObject popper = fog.transform.Find("Popper").gameObject;
        popper.SetActive(false);
        CarController car = Rushed();
        Ahead(fog, car, 5);
        popper.SetActive(true);
        Assert.True(Play.Until(() => fog == null, 1));
        Assert.True(popped.Completed);
        Assert.NotNull(GameObject.Find("Puff(Clone)"));

        GameObject drift = Object.Instantiate(Threat("LevelFog"));
        drift.transform.Find("Popper").gameObject.SetActive(false);
        drift.GetComponent<Fog>().interval = 1000; // one random turn at first, then straight on
        Play.Run(0.1f);
        Rigidbody body = drift.GetComponent<Rigidbody>();
        Vector3 v = body.velocity;
        bool turned = false;
        for (int i = 0; i < 600; i++)
        {
            Engine.Frame();
            Assert.InRange(Mathf.Abs(drift.transform.position.x), 0, GameScene.PlayW + 1);
            Assert.InRange(Mathf.Abs(drift.transform.position.z), 0, GameScene.PlayH + 1);
            turned |= Vector3.Dot(body.velocity, v) < 0;
        }
        Assert.True(turned);
    }

    // Ice skids a slowable car (the direction alternates from one patch to the next) and melts.
    [Fact]
    public void IceSkidsCarsToAlternateSides()
    {
        Started();
        Objective skid = Watch("cartype>ice");
        CarController car = Rushed();
        Rigidbody body = car.GetComponent<Rigidbody>();
        float[] turns = new float[2];
        for (int i = 0; i < 2; i++)
        {
            GameObject ice = Spawn(Threat("LevelSnow"));
            Ahead(ice, car, 3);
            Assert.True(Play.Until(() => car.GetState() == CarController.STATE_BANANA, 1));
            // The skid sound plays on the patch, which goes once it has played.
            Assert.True(ice != null && ice.GetComponent<AudioSource>().isPlaying);
            turns[i] = Turn(car.GetRushVector(), body.velocity);
            Assert.True(Play.Until(() => ice == null, 1));
            Assert.True(Play.Until(() => car.GetState() == CarController.STATE_OK, 1));
        }
        Assert.Equal(10, Mathf.Abs(turns[0]), 1);
        Assert.Equal(-turns[0], turns[1], 1);
        Assert.True(skid.Completed);
    }

    // Mud cuts a car to 30% of its speed and gives its rush speed back as it leaves.
    [Fact]
    public void MudSlowsACarThenGivesBackItsRushSpeed()
    {
        Started();
        Objective stuck = Watch("cartype>mud");
        CarController car = Rushed();
        Rigidbody body = car.GetComponent<Rigidbody>();
        float rush = car.GetRushVector().magnitude;
        GameObject mud = Spawn(Threat("LevelRain"));
        Ahead(mud, car, 3);
        Assert.True(Play.Until(() => body.velocity.magnitude < rush * 0.5f, 1));
        Assert.Equal(rush * 0.3f, body.velocity.magnitude, 1);
        Assert.True(stuck.Completed);
        Assert.True(Play.Until(() => mud == null, 1));
        Assert.Equal(rush, body.velocity.magnitude, 1);
    }

    // Love draws a car toward its centre; the car touching the switch sends it up and resets it.
    [Fact]
    public void LoveAttractsACarAndItsSwitchResetsIt()
    {
        Started();
        // A placeholder as the prefab carries it: Love.Reset moves its parent, the switch on top.
        GameObject zone = GameScene.Make("LoveZone", null, typeof(AudioSource), typeof(SphereCollider), typeof(LoveSwitch));
        zone.GetComponent<SphereCollider>().isTrigger = true;
        zone.GetComponent<SphereCollider>().radius = 1;
        GameObject heart = GameScene.Make("Love", zone.transform, typeof(SphereCollider));
        heart.GetComponent<SphereCollider>().isTrigger = true;
        Love love = heart.AddComponent<Love>();
        love.hearts = GameScene.Make("Hearts", heart.transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
        zone.GetComponent<LoveSwitch>().trigger = love;
        CarController car = Rushed(1);
        Assert.Equal(4, heart.GetComponent<SphereCollider>().radius, 2);

        Ahead(zone, car, 5, 2);
        zone.transform.position += new Vector3(0, 2, 0);
        Rigidbody body = car.GetComponent<Rigidbody>();
        Vector3 rush = car.GetRushVector();
        Assert.True(Play.Until(() => Turn(rush, body.velocity) > 0.5f, 0.5f));
        Assert.Equal(rush.magnitude, body.velocity.magnitude, 1);

        // The car leaving ends the zone until the switch brings it back.
        zone.transform.position += new Vector3(0, 20, 0);
        Assert.True(Play.Until(() => !heart.activeSelf, 0.5f));
        Assert.Equal(rush, body.velocity);

        Ahead(zone, car, 2);
        Assert.True(Play.Until(() => zone.transform.position.y > 30, 0.5f));
        Assert.True(heart.activeSelf);
        Assert.Equal(rush, body.velocity);
        Assert.Equal(0, heart.GetComponent<SphereCollider>().radius);
        Play.Run(0.5f);
        Assert.InRange(zone.transform.position.y, 2, 35);
    }

    // Wind pushes a car sideways while it is inside, then gives back its rush speed.
    [Fact]
    public void WindPushesACarSideways()
    {
        Started();
        CarController car = Rushed();
        Rigidbody body = car.GetComponent<Rigidbody>();
        Vector3 rush = car.GetRushVector();
        GameObject wind = Spawn(Threat("LevelWind"));
        Ahead(wind, car, 7);
        Assert.True(Play.Until(() => body.velocity.x < rush.x - 20, 1));
        Assert.Equal(rush.x - 30, body.velocity.x, 1);
        Assert.Equal(rush.z, body.velocity.z, 1);
        Assert.True(Play.Until(() => wind == null, 1));
        Assert.Equal(rush.x, body.velocity.x, 1);
    }

    // The speaker, once grown, sends a rushing car back and is used up.
    [Fact]
    public void SpeakerSendsACarBack()
    {
        Started();
        GameObject speaker = Spawn(Threat("LevelAlarm"));
        CarController car = Rushed(3);
        Ahead(speaker, car, 3);
        Assert.True(Play.Until(() => Vector3.Dot(car.GetComponent<Rigidbody>().velocity, car.GetRushVector()) < 0, 1));
        Assert.Equal(-car.GetRushVector().z, car.GetComponent<Rigidbody>().velocity.z, 1);
        // Its sound plays on, and the speaker goes once it has played.
        Assert.True(speaker != null && speaker.GetComponent<AudioSource>().isPlaying);
        Assert.True(Play.Until(() => speaker == null, 1));
    }

    // A grown pod moves a car to its pair once, then the pair is gone.
    [Fact]
    public void TeleportPodMovesACarToItsPair()
    {
        Started();
        GameObject pair = Spawn(Threat("LevelTeleport"));
        CarController car = Rushed(5.2f);
        Transform a = pair.transform.Find("PodA"), b = pair.transform.Find("PodB");
        Ahead(b.gameObject, car, 0, 20);
        Vector3 target = b.position;
        Ahead(a.gameObject, car, 7);
        Assert.True(Play.Until(() => car.transform.position == target, 1));
        // The ray and the sound play on, and the pair goes once they have.
        Assert.True(pair != null && a.GetComponent<AudioSource>().isPlaying);
        Assert.True(Play.Until(() => pair == null, 2));
    }

    // The meteor lands and stays; a car passing beside it makes it vaporize.
    [Fact]
    public void FallingCrossLandsAndVaporizesAfterACarPasses()
    {
        Started();
        Objective landed = Watch("meteor:exe"), cleared = Watch("cartype>meteor");
        GameObject prefab = Threat("LevelSkyfall");
        prefab.GetComponent<FallingCross>().zone = new Rect(-20, -35, 40, 70); // the example's road ends at z ±41
        GameObject cross = Spawn(prefab);
        Assert.True(Play.Until(() => cross.GetComponent<Rigidbody>().isKinematic, 10));
        Assert.Equal(0, cross.transform.position.y);
        Assert.False(cross.transform.Find("Aim").gameObject.activeSelf);
        Assert.True(landed.Completed);

        CarController car = Rushed(0);
        Ahead(cross, car, 5, 2.2f);
        Assert.True(Play.Until(() => cross == null, 2));
        Assert.True(cleared.Completed);
        Assert.Equal(CarController.STATE_OK, car.GetState());
    }

    // A car hitting a banana skids and the banana disappears.
    [Fact]
    public void BananaSkidsACarAndDisappears()
    {
        Started();
        GameObject prefab = Engine.Prefab("Banana");
        prefab.AddComponent<BoxCollider>();
        prefab.AddComponent<Banana>();
        CarController car = Rushed();
        GameObject banana = Object.Instantiate(prefab);
        Ahead(banana, car, 3);
        Assert.True(Play.Until(() => banana == null, 1));
        Assert.Equal(CarController.STATE_BANANA, car.GetState());
    }

    // The ground builds its tile grid; tiles flip to show each group's material, then flip again.
    [Fact]
    public void LevelGroundBuildsTilesThatFlipToNewMaterials()
    {
        Started();
        GameObject tile = Engine.Prefab("Tile");
        GameScene.Make("Side1", tile.transform, typeof(MeshRenderer));
        GameScene.Make("Side2", tile.transform, typeof(MeshRenderer));
        tile.AddComponent<LevelTile>();
        Material[] m = Enumerable.Range(0, 8).Select(i => new Material { name = "m" + i }).ToArray();
        LevelGround ground = GameScene.Make("Ground", null).AddComponent<LevelGround>();
        (ground.Tile, ground.asphalt, ground.crossingVertical, ground.crossingHorizontal, ground.building) = (tile, m[0], m[1], m[2], m[3]);
        Play.Run(1);
        Assert.Equal(162, ground.transform.childCount);
        Transform corner = Enumerable.Range(0, ground.transform.childCount).Select(ground.transform.GetChild).Single(t => t.position == new Vector3(40, 0, 85));
        Assert.Same(m[3], corner.Find("Side2").GetComponent<MeshRenderer>().material);
        Assert.False(corner.Find("Side1").gameObject.activeSelf);
        Assert.Equal(270, corner.eulerAngles.x, 1);

        ground.Switch(m[4], m[5], m[6], m[7]);
        Play.Run(1);
        Assert.Same(m[7], corner.Find("Side1").GetComponent<MeshRenderer>().material);
        Assert.False(corner.Find("Side2").gameObject.activeSelf);
        Assert.Equal(90, corner.eulerAngles.x, 1);
    }

    // The breakout wall holds 99 bricks and a car knocks one out.
    [Fact]
    public void BreakoutBuildsBricksThatACarDestroys()
    {
        Started();
        GameObject brick = Engine.Prefab("Brick");
        brick.AddComponent<BoxCollider>().size = new Vector3(3.9f, 5, 1);
        brick.AddComponent<Brick>();
        GameScene.Make("Breakout", null).AddComponent<BreakoutController>().brick = brick;
        Engine.Frame();
        Assert.Equal(99, Object.FindObjectsOfType<Brick>().Length);
        CarController car = Rushed();
        Assert.True(Play.Until(() => Object.FindObjectsOfType<Brick>().Length < 99, 2));
        Assert.Equal(CarController.STATE_OK, car.GetState());
    }

    // The sun circles through the day and parks below at night; the moon light follows DayTime.
    [Fact]
    public void SunAndMoonFollowDayTime()
    {
        Play.Start();
        Transform sun = GameObject.Find("Sun").transform;
        Light moon = GameScene.Make("Moon", null, typeof(Light), typeof(MoonCycle)).GetComponent<Light>();
        GameController.DayTime = 0.25f;
        Engine.Frame();
        Assert.Equal(30, sun.position.y, 2);
        Assert.Equal(0.25f, moon.intensity, 3);
        GameController.DayTime = 0.75f;
        Engine.Frame();
        Assert.Equal(-3000, sun.position.y, 2);
        Assert.Equal(0, moon.intensity, 3);
    }
}
