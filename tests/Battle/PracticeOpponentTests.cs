using System;
using System.Reflection;
using Svelto.ServiceLayer;
using UnityEngine;
using Xunit;

// Single-player battle (job 15): the practice battle asks the single-player service for its first
// opponent, and the robot the service sends back (the player's selected garage robot, its colours and
// name) reaches the spawn listener on the single-player connection.
namespace Tests.Battle
{
public class PracticeOpponentTests : IDisposable
{
    public PracticeOpponentTests()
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
    public void TheFirstOpponentRequestedArrivesAtTheSpawnListener()
    {
        string user = "practice-" + Guid.NewGuid().ToString("N");
        Tests.Garage.GaragePlayer.SignIn(user);
        typeof(ConnectionBase).GetField("client", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(ConnectionService.GetInstance(), null);
        PlayerAccount account = GameServicesServer.State.AccountOf(user);
        // The stand-in's garage slot (its name is also one of the game's classes).
        dynamic slot = Activator.CreateInstance(account.Slots.GetType().GetGenericArguments()[1], 2);
        slot.Name = "opponent";
        slot.RobotData = new byte[] { 1, 2, 3 };
        slot.ColorData = new byte[] { 4 };
        lock (account.Slots) ((System.Collections.IDictionary)account.Slots)[2] = slot;
        account.SelectedSlot = 2;

        IDataProvider events = new DataProvider(new SinglePlayerListenerFactory());
        RobotSpawnData robot = null;
        events.Bind<IRobotSpawnListener, RobotSpawnData>(r => robot = r);
        ServiceBehaviour failure = null;
        new ServiceRelationFactory().Create<IRequestMarker>().SetAnswer(new ServiceAnswer(() => { }, b => failure = b)).Execute();

        Assert.True(Frames.RunUntil(() => robot != null || failure != null, 10), "no opponent sent");
        events.UnbindAll();
        Assert.Null(failure);
        Assert.Equal(new byte[] { 1, 2, 3 }, robot.robotData);
        Assert.Equal(new byte[] { 4 }, robot.colorData);
        Assert.Equal("opponent", robot.robotName);
    }
}
}
