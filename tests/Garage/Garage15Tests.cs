using System;
using UnityEngine;
using Xunit;

// Practice from the garage (issue 10, jobs 13 and 15): in the garage, the planet dialogue's practice button opens the
// practice screen, which saves the robot and switches to the
// practice battle's scene (the practice mode's name, which the host maps to the practice root).
namespace Tests.Garage
{
public class Garage15Tests : IDisposable
{
    public Garage15Tests()
    {
        GarageLogIn.Start(typeof(Mothership.EnterPlanetDialogue), typeof(EnterPlanetSinglePlayerButton));
        EngineHost.SceneTable[GameModeType.PraticeMode.ToString()] = "SimulationContextSinglePlayerAI";
    }

    public void Dispose()
    {
        UnityContext context = UnityEngine.Object.FindObjectOfType<UnityContext>();
        if (context != null) UnityEngine.Object.DestroyImmediate(context.gameObject);
        GameConnections.CloseAll();
        EngineHost.Reset();
        // the chat rooms the battle kept, which a battle's end lets go of (the tests that follow start anew)
        foreach (var room in ChatRoomCache.zdk()) ChatRoomCache.Remove(room.Key);
    }

    [Fact]
    public void ThePracticeButtonStartsThePracticeBattle()
    {
        GarageLogIn.LogIn("practice-" + Guid.NewGuid().ToString("N"));
        EditorContext garage = UnityEngine.Object.FindObjectOfType<EditorContext>();
        EnterPlanetSinglePlayerButton practice = garage.GetComponentInChildren<EnterPlanetSinglePlayerButton>(true);

        UIStandIn.Click(practice.gameObject);

        Assert.True(Frames.RunUntil(() => UnityEngine.Object.FindObjectOfType<SimulationContextSinglePlayerAI>() != null, 40), EngineHost.CurrentScene + "\n" + string.Join("\n", EngineHost.Log.FindAll(l => l.StartsWith("Error") || l.StartsWith("Exception"))));
        Assert.Equal(GameModeType.PraticeMode, WorldSwitcher.GetGameMode());
    }
}
}
