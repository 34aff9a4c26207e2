using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public partial class CarBehaviourTests
{
    // About dateIn after the rush the car stops upside down; the next car to come near wakes it.
    [Fact]
    public void ExtraSleepStopsUpsideDownUntilACarComes()
    {
        CarController car = Rushed(p =>
        {
            ExtraSleep sleep = Part<ExtraSleep>(p, "Sleep");
            sleep.prefab = Asset("Zzz", typeof(ParticleSystem));
            sleep.prefabBells = Asset("Bells", typeof(ParticleSystem));
            sleep.dateIn = 0.5f;
            sleep.jitter = 0;
        });
        Play.Run(1);
        Assert.True((car.transform.rotation * Vector3.up).y < -0.9f);
        Assert.Equal(0, Speed(car));
        Assert.True(car.transform.Find("Sleep/Zzz(Clone)").gameObject.activeSelf);
        Assert.False(car.Exhaust.activeSelf);
        Assert.True(Play.Until(() => Speed(car) > 0, 2));
        Assert.NotSame(car, Play.CurrentCar());
        Assert.True((car.transform.rotation * Vector3.up).y > 0.9f);
        Assert.Equal(car.GetRushVector(), Flat(V(car)));
        Assert.True(car.Exhaust.activeSelf);
    }

    // The car stops between dateIn and dateOut after the rush, then goes on at rush speed.
    [Fact]
    public void ExtraStopHaltsThenGoesOn()
    {
        CarController car = Rushed(p =>
        {
            ExtraStop stop = p.AddComponent<ExtraStop>();
            stop.dateIn = 0.3f;
            stop.dateOut = 0.8f;
            stop.jitter = 0;
        });
        Play.Run(0.5f);
        Assert.Equal(0, Speed(car));
        Play.Run(0.5f);
        Assert.Equal(car.GetRushVector(), V(car));
    }

    // A car launched inside the alarm car's radius is slowed to a tenth with its danger sign, and gets its speed back on leaving.
    [Fact]
    public void ExtraStopTrafficSlowsCarsAround()
    {
        var (alarm, other) = Pair(p =>
        {
            ExtraStopTraffic stop = Part<ExtraStopTraffic>(p, "Alarm");
            stop.alarm = Fx(stop.gameObject);
        }, -12, false);
        Assert.Equal(other.GetLaunchVector().magnitude / 10, Speed(other), 2);
        Assert.True(other.transform.Find("Danger(Clone)").gameObject.activeSelf);
        Assert.EndsWith(">stop", other.History);
        Assert.True(Fx(alarm, "Alarm/Fx").isPlaying);
        Assert.True(Play.Until(() => Speed(other) > 10, 2));
        Assert.Equal(other.GetLaunchVector(), V(other));
        Assert.False(other.transform.Find("Danger(Clone)").gameObject.activeSelf);
    }

    // While rushing, the car stretches: the body scales up along z, the rear moves back and the collider follows.
    [Fact]
    public void ExtraStretchLengthensTheCar()
    {
        CarController car = Rushed(p =>
        {
            ExtraStretch stretch = p.AddComponent<ExtraStretch>();
            stretch.front = Fx(p, "FrontFx");
            stretch.back = Fx(p, "BackFx");
            foreach (string part in new[] { "CarBack", "CarFront", "BackTires" }) Part(p, part);
        });
        Assert.True(Fx(car, "FrontFx").isPlaying);
        Play.Run(0.5f);
        Assert.Equal(250, car.transform.Find("Car").localScale.z, 1);
        Assert.Equal(1.5f, car.transform.Find("CarBack").localPosition.z, 2);
        Assert.Equal(11.5f, car.GetComponent<BoxCollider>().size.z, 2);
        Assert.Equal(0.75f, car.GetComponent<BoxCollider>().center.z, 2);
    }

    // The tow car hooks a rushing car that comes near and drags it behind, with its beam.
    [Fact]
    public void ExtraTowTowsACarBehind()
    {
        var (tow, other) = Pair(p =>
        {
            ExtraTow t = Part<ExtraTow>(p, "Tow", typeof(AudioSource));
            t.src = Fx(t.gameObject, "Src").gameObject;
            t.dst = Fx(t.gameObject, "Dst").gameObject;
            t.ray = Fx(t.gameObject, "Ray").gameObject;
            var shape = t.dst.GetComponent<ParticleSystem>().shape;
            shape.radius = 4;
        });
        Play.Run(0.3f);
        Assert.True(other.IsTowed);
        Vector3 behind = tow.transform.position - 8 * V(tow).normalized;
        Assert.True((other.transform.position - behind).magnitude < 0.01f);
        Assert.True(tow.transform.Find("Tow/Ray").gameObject.activeSelf);
        Assert.True(tow.transform.Find("Tow").GetComponent<AudioSource>().isPlaying);
    }

    // With no car ahead the car speeds up with its boost on; a car ahead cuts the boost.
    [Fact]
    public void AiAccelerateSpeedsUpWhileTheWayIsClear()
    {
        CarController car = Rushed(p => p.AddComponent<AiAccelerate>().boost = Part(p, "Boost"));
        float rush = car.GetRushVector().magnitude;
        Play.Run(0.5f);
        Assert.Equal(rush + 3, Speed(car), 1);
        GameObject boost = car.transform.Find("Boost").gameObject;
        Assert.True(boost.activeSelf);
        Parked(car, 14);
        Play.Run(0.05f);
        Assert.False(boost.activeSelf);
    }

    // A car entering the radius gets a pizza thrown at it: +1 coin when it lands.
    [Fact]
    public void AiFoodThrowsPizzaForACoin()
    {
        GameObject pizza = Food();
        Play.Started(s => Part<AiFood>(CarRed(), "Oven").foodPrefab = pizza);
        Parked(Play.CurrentCar().transform.position + new Vector3(10, 0, 10));
        Assert.True(Play.Until(() => SimplePersistent.theSimplePersistent.coinBalance == 1, 2));
        Assert.NotNull(GameObject.Find("CollisionCoins(Clone)"));
    }

    // Every interval on the ground the car hops up by power and drops back, then drives on at rush speed.
    [Fact]
    public void AiHiccupHops()
    {
        CarController car = Rushed(p => p.AddComponent<AiHiccup>().hiccup = Fx(p));
        Assert.True(Play.Until(() => car.transform.position.y > 15, 1));
        Assert.True(Fx(car).isPlaying);
        Assert.True(Play.Until(() => car.transform.position.y < 0.5f, 0.5f));
        Play.Run(0.05f);
        Assert.Equal(car.GetRushVector(), V(car));
    }

    // A rushing car near the love car bends toward it at the same speed.
    [Fact]
    public void AiLoveBendsALoverTowardTheCar() => BendsALover(p => Part<AiLove>(p, "Love").prefab = Asset("Hearts", typeof(ParticleSystem)));

    // A car ahead (box cast): the car noses up with sparks and brakes.
    [Fact]
    public void AiSimpleBrakeBrakesBehindACar()
    {
        CarController car = Rushed(p => p.AddComponent<AiSimpleBrake>().prefab = Asset("BrakeSparks", typeof(ParticleSystem)));
        Parked(car, 25);
        GameObject sparks = car.transform.Find("BrakeSparks(Clone)").gameObject;
        Assert.True(Play.Until(() => sparks.activeSelf, 0.5f));
        Assert.Equal(30, car.transform.eulerAngles.x, 1);
        Assert.Equal(RigidbodyConstraints.FreezeRotationX, car.GetComponent<Rigidbody>().constraints);
        float speed = Speed(car);
        Play.Run(0.05f);
        Assert.True(Speed(car) < speed && speed < car.GetRushVector().magnitude);
    }

    // A car ahead (ray): the car turns by deviate degrees on each frame the car is in its path, at rush speed.
    [Fact]
    public void AiSimpleDeviateTurnsAwayFromACar()
    {
        CarController car = Rushed(p => p.AddComponent<AiSimpleDeviate>().deviate = 0.5f);
        Parked(car, 14);
        Assert.True(Play.Until(() => Vector3.Angle(car.GetRushVector(), V(car)) > 0, 0.5f));
        for (int turns = 1; turns <= 5; turns++, Engine.Frame())
            Assert.Equal(0.5f * turns, Vector3.Angle(car.GetRushVector(), V(car)), 1);
        Assert.Equal(car.GetRushVector().magnitude, Speed(car), 1);
    }

    // A car coming head-on is turned away from too.
    [Fact]
    public void AiSimpleDeviateTurnsAwayFromAHeadOnCar()
    {
        CarController car = Rushed(p => p.AddComponent<AiSimpleDeviate>().deviate = 5);
        Parked(car, 14).GetComponent<Rigidbody>().velocity = -car.GetRushVector();
        Assert.True(Play.Until(() => Vector3.Angle(car.GetRushVector(), V(car)) > 0, 0.5f));
        Assert.Equal(5, Vector3.Angle(car.GetRushVector(), V(car)), 1);
    }

    // A car ahead (ray): the car jumps with a puff.
    [Fact]
    public void AiSimpleJumpHopsOverACar() => HopsOverACar(p => p.AddComponent<AiSimpleJump>().prefab = Asset("JumpPuff", typeof(ParticleSystem)));

    // A rushing car entering the radius is slowed to a tenth, and gets its rush speed back on leaving.
    [Fact]
    public void AiSlowTrafficSlowsCarsAround()
    {
        var (slow, other) = Pair(p => Part<AiSlowTraffic>(p, "Slow"));
        Play.Run(0.1f);
        Assert.Equal(other.GetRushVector().magnitude / 10, Speed(other), 1);
        Assert.True(Play.Until(() => Speed(other) > 10, 2));
        Assert.Equal(other.GetRushVector(), V(other));
    }

    // On the global 6 s clock the car crosses straight, steps aside for half a second, then back.
    [Fact]
    public void AiZigzagCrossStepsAside()
    {
        CarController car = Rushed(p => p.AddComponent<AiZigzagCross>(), 0.9f);
        Play.Run(0.1f);
        Assert.Equal(car.GetRushVector(), V(car));
        Assert.True(Play.Until(() => Time.time > 2.05f));
        Assert.Equal(Quaternion.Euler(0, 90, 0) * car.GetRushVector(), V(car));
        Assert.True(Play.Until(() => Time.time > 2.55f));
        Assert.Equal(Quaternion.Euler(0, -90, 0) * car.GetRushVector(), V(car));

        // A jumping car keeps its jump: only a car in the normal state zigzags.
        car.GetComponent<Rigidbody>().velocity += new Vector3(0, 20, 0);
        car.jump();
        Engine.Frame();
        Assert.True(V(car).y > 0);
    }

    // The body hops (height 0..10) and the shell widens and narrows with the speed.
    [Fact]
    public void DirtyHopAndDirtyWideShakeTheBody()
    {
        CarController car = Rushed(p => { Part<DirtyHop>(p, "Hop"); Part<DirtyWide>(p, "Wide"); });
        Transform hop = car.transform.Find("Hop"), wide = car.transform.Find("Wide");
        var heights = new List<float>();
        var widths = new List<float>();
        for (int i = 0; i < 20; i++)
        {
            Engine.Frame();
            heights.Add(hop.localPosition.y);
            widths.Add(wide.localScale.x);
        }
        Assert.True(heights.Min() >= 0 && heights.Max() > 5 && heights.Max() <= 10);
        Assert.True(widths.Min() < 0 && widths.Max() > 2);
    }

    // Touching a car sparks and pushes the cars apart; the sparks stop after contact.
    [Fact]
    public void SparksPushCarsApart()
    {
        CarController car = Rushed(p =>
        {
            Sparks sparks = Part<Sparks>(p, "Bumper", typeof(BoxCollider));
            BoxCollider box = sparks.GetComponent<BoxCollider>();
            box.isTrigger = true;
            box.size = new Vector3(3, 2, 3);
            sparks.sparks = Fx(p, "SparksFx").gameObject;
        });
        Parked(car, 10, 1.5f);
        ParticleSystem fx = Fx(car, "SparksFx");
        Assert.True(Play.Until(() => fx.isPlaying, 0.5f));
        float x = car.transform.position.x;
        Play.Run(0.1f);
        Assert.True(car.transform.position.x < x - 0.1f);
        Assert.True(Play.Until(() => !fx.isPlaying, 1));
        Assert.False(Play.Game.IsGameOver);
    }

    // A car launched near a rushing car sets off its warning and the tap hint; the warning stops once it rushes.
    [Fact]
    public void WarningWarnsOfALaunchingCar()
    {
        var (car, launching) = Pair(p =>
        {
            SphereCollider zone = Part<SphereCollider>(p, "Warning", typeof(ParticleSystem), typeof(Warning));
            zone.isTrigger = true;
            zone.radius = 15;
        }, -26, false);
        ParticleSystem fx = Fx(car, "Warning");
        Assert.True(Play.Until(() => fx.isPlaying, 0.2f));
        Tutorial tutorial = Play.Scene.Controller.GetComponent<Tutorial>();
        Assert.True(tutorial.hand.activeSelf);
        Assert.Equal("! ! ! ! !", tutorial.tutoText.GetComponent<UnityEngine.UI.Text>().text);
        Play.Run(0.3f);
        Play.Tap();
        Play.Run(0.05f);
        Assert.False(fx.isPlaying);
    }

    // The medic plays its death animation at once.
    [Fact]
    public void MedicPlaysDeath()
    {
        Play.Started(s => Part<Medic>(CarRed(), "Medic", typeof(Animator)));
        Assert.True(Play.CurrentCar().transform.Find("Medic").GetComponent<Animator>().GetBool("Death_b"));
    }

    // The garage door opens for a car going its way and closes behind it; a garage facing across stays shut.
    [Fact]
    public void GarageOpensForACarGoingItsWay()
    {
        Animator along = null, across = null;
        Play.Started(s =>
        {
            GameObject door = Asset("Garage", typeof(BoxCollider), typeof(Animator), typeof(Garage));
            door.GetComponent<Garage>().animator = door.GetComponent<Animator>();
            door.GetComponent<BoxCollider>().isTrigger = true;
            door.GetComponent<BoxCollider>().size = new Vector3(4, 4, 4);
            along = Object.Instantiate(door, new Vector3(-15, 0, 26), Quaternion.Euler(0, 270, 0)).GetComponent<Animator>();
            across = Object.Instantiate(door, new Vector3(-5, 0, 26), Quaternion.identity).GetComponent<Animator>();
        });
        Assert.True(Play.Until(() => along.GetBool("isOpen"), 1));
        Assert.True(Play.Until(() => !along.GetBool("isOpen"), 1));
        Assert.False(Play.Until(() => across.GetBool("isOpen"), 1));
        Assert.True(Play.CurrentCar().transform.position.x > 0);
    }
}
