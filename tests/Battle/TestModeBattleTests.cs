using System;
using System.Reflection;
using UnityEngine;
using Xunit;

// Test-mode battle (job 16): the scene the garage's test mode screen switches to (its token, as the host's
// scene table maps it) starts the test-mode root: every engine and service of the battle is built and
// wired, and the battle runs its frames without an error.
namespace Tests.Battle
{
public class TestModeBattleTests : IDisposable
{
    // The battle scenes' set-up and clean-up (servers, engine, the game's caches restored after).
    readonly PracticeBattle _battle = new PracticeBattle();

    public TestModeBattleTests()
    {
        // No cube list loaded yet: the battle's cube catalog waits for it.
        CachedGameData.cubeStats = null;
    }

    public void Dispose()
    {
        _battle.Dispose();
    }

    [Fact]
    public void TheTestModeBattleStartsAndRuns()
    {
        Tests.Garage.GaragePlayer.SignIn("testmode-" + Guid.NewGuid().ToString("N"));
        string scene = ResourceStrings.Lookup(-700069508);
        EngineHost.SceneTable[scene] = "SimulationContextTestMode";
        EngineHost.LoadScene(scene);
        UnityContext context = UnityEngine.Object.FindObjectOfType<UnityContext>();
        object root = context.GetType().BaseType.GetField("_applicationRoot", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(context);
        Assert.IsType<MainSimulationTestMode>(root);
        Frames.RunUntil(() => false, 1);

        lock (EngineHost.Log) Assert.DoesNotContain(EngineHost.Log, line => line.StartsWith("Error"));
    }
}
}
