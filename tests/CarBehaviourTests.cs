using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

/// <summary>Car behaviours carried by the CarRed prefab, played through the example's scene.</summary>
public partial class CarBehaviourTests
{
    static GameObject Part(GameObject parent, string name, params Type[] types) => GameScene.Make(name, parent.transform, types);

    static T Part<T>(GameObject parent, string name, params Type[] types) where T : Component =>
        Part(parent, name, types.Append(typeof(T)).ToArray()).GetComponent<T>();

    /// <summary>The CarRed prefab, as GameController loads it.</summary>
    static GameObject CarRed() => (GameObject)Resources.Load("Cars/CarRed", typeof(GameObject));

    static GameObject Asset(string name, params Type[] types)
    {
        GameObject go = Engine.Prefab(name);
        foreach (Type t in types) go.AddComponent(t);
        return go;
    }

    /// <summary>A particle system child that does not play on awake.</summary>
    static ParticleSystem Fx(GameObject parent, string name = "Fx")
    {
        ParticleSystem fx = Part<ParticleSystem>(parent, name);
        fx.Stop();
        return fx;
    }

    static ParticleSystem Fx(CarController car, string path = "Fx") => car.transform.Find(path).GetComponent<ParticleSystem>();

    static Vector3 Flat(Vector3 v) => new Vector3(v.x, 0, v.z);

    static float Speed(CarController car) => Flat(car.GetComponent<Rigidbody>().velocity).magnitude;

    static Vector3 V(CarController car) => car.GetComponent<Rigidbody>().velocity;

    /// <summary>Plays with every CarRed carrying what equip adds, lets the first car drive wait seconds, taps it across.</summary>
    static CarController Rushed(Action<GameObject> equip, float wait = 0.1f)
    {
        Random.InitState(3);
        Play.Started(s => equip(CarRed()));
        Play.Run(wait);
        CarController car = Play.CurrentCar();
        Play.Tap();
        Assert.Equal(CarController.STATE_OK, car.GetState());
        return car;
    }

    /// <summary>
    /// The first car (CarRed, equipped) is tapped once past x1; the level launches the next car (a plain
    /// Mini) at once, and it is tapped 0.3 s later when rush2.
    /// </summary>
    static (CarController, CarController) Pair(Action<GameObject> equip, float x1 = -8, bool rush2 = true)
    {
        Random.InitState(3);
        Play.Started(s =>
        {
            equip(CarRed());
            SimplePersistent.theSimplePersistent.carSequence[1] = "Mini";
            SimplePersistent.theSimplePersistent.levels[0].launchDelay = 0;
        });
        CarController first = Play.CurrentCar();
        Assert.True(Play.Until(() => first.transform.position.x >= x1));
        Play.Tap();
        Play.Run(0.05f);
        CarController second = Play.CurrentCar();
        Assert.StartsWith("Mini", second.name);
        if (rush2)
        {
            Play.Run(0.3f);
            Play.Tap();
        }
        return (first, second);
    }

    /// <summary>A car standing still (kinematic body) at a place, its box on the ground as a car's is.</summary>
    static GameObject Parked(Vector3 at)
    {
        GameObject go = GameScene.Make("Parked", null, typeof(Rigidbody));
        go.tag = "Car";
        go.GetComponent<Rigidbody>().isKinematic = true;
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.center = new Vector3(0, 1, 0);
        box.size = new Vector3(1, 2, 1);
        go.transform.position = at;
        return go;
    }

    /// <summary>A car parked ahead units along the car's rush, side units to its left.</summary>
    static GameObject Parked(CarController car, float ahead, float side = 0)
    {
        Vector3 d = car.GetRushVector().normalized;
        return Parked(Flat(car.transform.position) + d * ahead + Vector3.Cross(d, Vector3.up) * side);
    }

    static GameObject Food() => Asset("Pizza", typeof(Rigidbody), typeof(BoxCollider), typeof(Food));

    // Delay after the rush the car turns one full circle over duration, at half speed, with flashes.
    [Fact]
    public void ExtraCirclesTurnsOneCircleAtHalfSpeed()
    {
        CarController car = Rushed(p =>
        {
            ExtraCircles c = p.AddComponent<ExtraCircles>();
            c.flashes = Fx(p);
            c.delay = 0.5f;
            c.duration = 1;
        });
        Play.Run(0.25f);
        Assert.Equal(car.GetRushVector(), V(car));
        Assert.False(Fx(car).isPlaying);
        Play.Run(0.75f);
        Assert.True(Vector3.Angle(car.GetRushVector(), V(car)) > 170);
        Assert.Equal(car.GetRushVector().magnitude / 2, V(car).magnitude, 1);
        Assert.True(Fx(car).isPlaying);
    }

    // The drunk car swings amplitude degrees to one side, then to the other after interval.
    [Fact]
    public void ExtraDrunkSwingsFromSideToSide()
    {
        CarController car = Rushed(p => p.AddComponent<ExtraDrunk>().drunk = Fx(p));
        Vector3 rush = car.GetRushVector();
        Assert.Equal(30, Vector3.Angle(rush, V(car)), 1);
        float side = Vector3.Cross(rush, V(car)).y;
        Assert.True(Fx(car).isPlaying);
        Play.Run(0.55f);
        Assert.Equal(30, Vector3.Angle(rush, V(car)), 1);
        Assert.True(Vector3.Cross(rush, V(car)).y * side < 0);
    }

    // The nozzle waters a fire ahead: +10, the fire dies (collider off, dry soon) and the car drives through.
    [Fact]
    public void ExtraFireWatersTheFire()
    {
        GameObject fireAsset = Asset("Fire", typeof(ParticleSystem), typeof(SphereCollider), typeof(Fire));
        fireAsset.tag = "Fire";
        CarController car = Rushed(p => Part<ExtraFire>(p, "Nozzle", typeof(ParticleSystem)).prefab = fireAsset);
        Fire fire = Object.FindObjectOfType<Fire>();
        fire.transform.position = Flat(car.transform.position) + car.GetRushVector().normalized * 20;
        Play.Run(0.8f);
        Assert.Equal(10, Play.Game.score);
        Assert.True(fire.IsDying);
        Assert.False(fire.GetComponent<SphereCollider>().enabled);
        Assert.False(Play.Game.IsGameOver);
        Play.Run(0.5f);
        Assert.True(fire.IsDry);
    }

    // A car enters the pizza car's radius: a pizza flies to it (+1 coin when it lands) and the car squashes.
    [Fact]
    public void ExtraFoodThrowsPizzaForACoin()
    {
        GameObject pizza = Food();
        CarController car = Rushed(p => Part<ExtraFood>(p, "Oven").prefab = pizza);
        Parked(car, 15, 10);
        Play.Run(0.1f);
        Assert.True(car.transform.Find("Car").localScale.x > 1.5f);
        Assert.True(Play.Until(() => SimplePersistent.theSimplePersistent.coinBalance == 1, 2));
        Assert.NotNull(GameObject.Find("CollisionCoins(Clone)"));
    }

    // Each trick lifts the car by 4 and tilts it 45 degrees, with sparks.
    [Fact]
    public void ExtraFreestyleTiltsTheCar()
    {
        CarController car = Rushed(p => p.AddComponent<ExtraFreestyle>().prefab = Asset("Sparks", typeof(ParticleSystem)));
        Assert.True(car.transform.position.y > 3.5f);
        Assert.Equal(45, Vector3.Angle(car.transform.rotation * Vector3.up, Vector3.up), 1);
        Assert.True(car.transform.Find("Sparks(Clone)").gameObject.activeSelf);
        Assert.NotEqual(RigidbodyConstraints.None, car.GetComponent<Rigidbody>().constraints);
    }

    // A car ahead: the car jumps over it with a puff.
    [Fact]
    public void ExtraJumpHopsOverACar() => HopsOverACar(p => p.AddComponent<ExtraJump>().prefab = Asset("JumpPuff", typeof(ParticleSystem)));

    /// <summary>A car ahead makes the rushed car jump with a puff, and it does not crash.</summary>
    static void HopsOverACar(Action<GameObject> carries)
    {
        CarController car = Rushed(carries);
        Parked(car, 12);
        Engine.Frame();
        Assert.Equal(CarController.STATE_JUMP, car.GetState());
        Assert.True(V(car).y > 0);
        Assert.True(GameObject.Find("JumpPuff(Clone)").GetComponent<ParticleSystem>().isPlaying);
        Play.Run(0.5f);
        Assert.False(Play.Game.IsGameOver);
    }

    /// <summary>A rushing car near the car carrying love bends its way toward it.</summary>
    static (CarController, CarController) BendsALover(Action<GameObject> equip)
    {
        var (love, lover) = Pair(equip);
        Vector3 rush = lover.GetRushVector();
        Play.Run(0.5f);
        Assert.True(Vector3.Angle(rush, V(lover)) > 5);
        Assert.True(Vector3.Dot(V(lover) - rush, love.transform.position - lover.transform.position) > 0);
        return (love, lover);
    }

    // A rushing car near the love car bends toward it at the same speed; hearts show.
    [Fact]
    public void ExtraLoveBendsALoverTowardTheCar()
    {
        var (love, lover) = BendsALover(p => Part<ExtraLove>(p, "Love").prefab = Asset("Hearts", typeof(ParticleSystem)));
        Assert.Equal(lover.GetRushVector().magnitude, Speed(lover), 1);
        Assert.True(love.transform.Find("Love/Hearts(Clone)").gameObject.activeSelf);
    }

    // Mails are dropped along the rush; the car chases them, +4 each.
    [Fact]
    public void ExtraMailChasesMails()
    {
        CarController car = Rushed(p => p.AddComponent<ExtraMail>().prefab = Asset("Mail", typeof(Rigidbody), typeof(BoxCollider)));
        Func<int> mails = () => Object.FindObjectsOfType<Rigidbody>().Count(b => b.name == "Mail(Clone)");
        Assert.Equal(4, mails());
        Play.Run(1.5f);
        Assert.True(mails() < 4);
        Assert.Equal(4 * (4 - mails()), Play.Game.score - (car.transform.position.z < -31 ? 1 : 0));
    }

    // A polluting car launches without its exhaust.
    [Fact]
    public void ExtraPolluteHidesTheExhaust()
    {
        Play.Started(s => CarRed().AddComponent<ExtraPollute>());
        Assert.False(Play.CurrentCar().Exhaust.activeSelf);
    }

    // The car shoots a cannon ball every 0.5 s, 16 ahead, at 80 within 30 degrees of its heading.
    [Fact]
    public void ExtraShootFiresCannonBalls()
    {
        CarController car = Rushed(p => p.AddComponent<ExtraShoot>().prefab = Asset("Ball", typeof(Rigidbody)));
        Play.Run(0.8f);
        Rigidbody[] balls = Object.FindObjectsOfType<Rigidbody>().Where(b => b.name == "Ball(Clone)").ToArray();
        Assert.Equal(2, balls.Length);
        Assert.All(balls, b => Assert.True(Vector3.Angle(Flat(b.velocity), car.GetRushVector()) <= 30));
        Assert.All(balls, b => Assert.Equal(80, Flat(b.velocity).magnitude, 1));
    }
}
