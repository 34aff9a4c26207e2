using System;
using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

// The scene and the game's singletons are process-wide, as in Unity: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Setup
{
    /// <summary>Progress goes to a fresh temporary folder, never to the player's own; a script's exception fails the test.</summary>
    [ModuleInitializer]
    internal static void FreshDataFolder()
    {
        string dir = Path.Combine(Path.GetTempPath(), "car-crossing-tests-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable(Application.DataPathVariable, dir);
        Engine.StopOnException = true;
    }
}
