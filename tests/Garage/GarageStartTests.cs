using System;
using UnityEngine;
using Xunit;

// Entering the garage: a log-in ends in the garage scene, whose start (EditorContext)
// builds the garage root and runs its frames without an error logged (a root that can't be built logs one).
namespace Tests.Garage
{
public class GarageStartTests : IDisposable
{
    public void Dispose()
    {
        GameConnections.CloseAll();
    }

    [Fact]
    public void ALogInStartsTheGarage()
    {
        GarageLogIn.Start();
        GarageLogIn.LogIn("pilot-" + Guid.NewGuid().ToString("N"));

        lock (EngineHost.Log) Assert.DoesNotContain(EngineHost.Log, line => line.StartsWith("Error:") || line.StartsWith("Exception:"));
    }
}
}
