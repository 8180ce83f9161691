using System;
using System.Collections.Generic;
using System.Threading;
using Svelto.Tasks;
using UnityEngine;
using Xunit;

// The log-in's loading (jobs 1-2): once the player is connected, the loading routine's two batches of data
// requests, made by RequestRelationsFactory, are all answered by the game's services and complete without an
// error.
namespace Tests.Services
{
public class LoadingTests : IDisposable
{
    public LoadingTests()
    {
        GameServicesServer.Start();
        PlayerEvriVexServer.Start();
        EngineHost.Reset();
    }

    public void Dispose()
    {
        GameConnections.CloseAll();
    }

    [Fact]
    public void LoadingBatchesCompleteAgainstTheServices()
    {
        // The log-in names the build and connects the player before it starts the loading.
        string user = "loading-user-" + Guid.NewGuid().ToString("N");
        AchievementTracker.SetBuild("test", user);
        bool connected = false;
        ServiceLocator.GetInstance().BasicConnect(user, "secret", c => connected = true, e => Assert.Fail(e.Message));
        Assert.True(Frames.RunUntil(() => connected, 20), "not connected");

        List<string> errors = new List<string>();
        GenericLoadingScreen screen = new GameObject().AddComponent<GenericLoadingScreen>();
        SerialTaskCollection loading = LoadingScreenController.CreateLoadingTasks(failure => errors.Add(failure.errorTitle + ": " + failure.errorBody), false, screen);
        bool done = false;
        loading.onComplete += () => done = true;
        TaskRunner.Instance.Run(loading.GetEnumerator());

        Assert.True(Frames.RunUntil(() => done || errors.Count > 0, 20), "the loading did not finish");
        Assert.Empty(errors);
        Assert.True(done);
    }
}
}
