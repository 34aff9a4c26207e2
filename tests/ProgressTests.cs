/*
 * Checks that player progress and the total counter survive a store and reload. The progress tests
 * rebuild the scene so that `SimplePersistent.theSimplePersistent` is read again from
 * `persistent.dat`, then assert on coins and the nine-slot car sequence. The counter test checks
 * the same round trip on `TotalCounter.Instance` without a scene.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class ProgressTests
{
    // A stored progress comes back on the next start.
    [Fact]
    public void StoredProgressLoadsBack()
    {
        GameScene.Build();
        SimplePersistent progress = SimplePersistent.theSimplePersistent;
        progress.coinBalance = 321;
        progress.carSequenceAdd("Taxi");
        progress.Store();

        // The second build reads back the file stored above, so these asserts see the reloaded
        // values.
        GameScene.Build();
        Assert.Equal(321, SimplePersistent.theSimplePersistent.coinBalance);
        Assert.Equal("Taxi", SimplePersistent.theSimplePersistent.carSequence[0]);
        Assert.Equal(9, SimplePersistent.theSimplePersistent.carSequence.Count);
    }

    // A damaged file falls back to the defaults.
    [Fact]
    public void DamagedFileFallsBackToDefaults()
    {
        // Replaces the progress file with unparseable text before the build reads it.
        File.WriteAllText(Application.persistentDataPath + "/persistent.dat", "not a progress file");
        GameScene.Build();
        SimplePersistent progress = SimplePersistent.theSimplePersistent;
        Assert.Equal(0, progress.coinBalance);
        Assert.All(progress.carSequence, c => Assert.Equal("CarRed", c));
        Assert.True(progress.cars.Find(c => c.name == "CarRed").owned);
    }

    // Reset(coins) starts over; adding and removing keep nine entries with CarRed filling.
    [Fact]
    public void ResetAndCarSequenceKeepNineEntries()
    {
        GameScene.Build();
        SimplePersistent progress = SimplePersistent.theSimplePersistent;
        progress.Reset(50);
        Assert.Equal(50, progress.coinBalance);
        progress.carSequenceAdd("Mini");
        // Adding the same car twice still leaves one "Mini" entry.
        progress.carSequenceAdd("Mini");
        Assert.Equal(9, progress.carSequence.Count);
        Assert.Single(progress.carSequence, c => c == "Mini");
        progress.carSequenceRemove("Mini");
        Assert.Equal(9, progress.carSequence.Count);
        Assert.DoesNotContain("Mini", progress.carSequence);
    }

    // TotalCounter stores its values and loads them back.
    [Fact]
    public void TotalCounterRoundTrip()
    {
        // Level 2 is the key that `Get(2, "score")` reads below.
        TotalCounter.Instance.Level = 2;
        TotalCounter.Instance.Reset();
        TotalCounter.Instance.Event("score", 7);
        TotalCounter.Instance.Store();
        TotalCounter.Instance.Event("score", 5);
        // Load drops the unstored 5 and restores the stored 7.
        TotalCounter.Instance.Load();
        Assert.Equal(7, TotalCounter.Instance.Get(2, "score"));
    }
}
