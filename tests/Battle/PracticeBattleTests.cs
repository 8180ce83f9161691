using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Simulation.SinglePlayer;
using UnityEngine;
using Xunit;
using Hashtable = ExitGames.Client.Photon.Hashtable;

// Practice battle against the AI (job 15): the practice scene's root starts, asks the single-player
// service for an opponent, and the robot the service sends is built into the level at the start of one
// of the level's paths, driven by an AI mind and registered under its name.
namespace Tests.Battle
{
public class PracticeBattleTests : IDisposable
{
    readonly Dictionary<CubeTypeID, WeaponStats> _savedStats = CachedGameData.cubeStats;
    readonly ColorPaletteData _savedPalette = CachedGameData.colorPalette;

    public PracticeBattleTests()
    {
        GameServicesServer.Start();
        PlayerEvriVexServer.Start();
        EngineHost.Reset();
    }

    public void Dispose()
    {
        GameConnections.CloseAll();
        EngineHost.Reset();
        CachedGameData.cubeStats = _savedStats;
        CachedGameData.colorPalette = _savedPalette;
    }

    /// <summary>
    /// What the log-in's loading leaves cached (a laser and a chassis cube type, a one-colour palette),
    /// the cube assets (a collider to build with), and the player's selected garage robot: two chassis
    /// cubes.
    /// </summary>
    static void PrepareOpponent(string user)
    {
        CachedGameData.cubeStats = CubeStatsFactory.ConvertStatsTable(new Dictionary<string, Hashtable>
        {
            { "A1", new Hashtable { { ResourceStrings.Lookup(-700084814), 100 } } },
            { "A3", new Hashtable() }
        });
        CachedGameData.colorPalette = new ColorPaletteData(new byte[] { 1, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0 });
        foreach (uint cubeType in new uint[] { 0xA1, 0xA3 })
        {
            GameObject simulationCube = new GameObject("cube");
            simulationCube.AddComponent<BoxCollider>();
            simulationCube.SetActive(false);
            UnityEngine.Object.DontDestroyOnLoad(simulationCube);
            Resources.Load<GameObject>(new CubeTypeID(cubeType).ToString()).AddComponent<CubeInstance>().simulationCube = simulationCube;
        }

        MemoryStream robot = new MemoryStream();
        BinaryWriter writer = new BinaryWriter(robot);
        writer.Write(2);
        foreach (byte y in new byte[] { 1, 2 })
        {
            writer.Write(0xA3u);
            writer.Write((byte)1); writer.Write(y); writer.Write((byte)1);
            writer.Write((byte)0);
        }
        PlayerAccount account = GameServicesServer.State.AccountOf(user);
        // The stand-in's garage slot (its name is also one of the game's classes).
        dynamic slot = Activator.CreateInstance(account.Slots.GetType().GetGenericArguments()[1], 2);
        slot.Name = "opponent";
        slot.RobotData = robot.ToArray();
        slot.ColorData = new byte[0];
        lock (account.Slots) ((System.Collections.IDictionary)account.Slots)[2] = slot;
        account.SelectedSlot = 2;
    }

    /// <summary>
    /// The level's AI path, two nodes long, in the scene under the context, as a level would carry it.
    /// </summary>
    static void AddPath(UnityContext context)
    {
        object root = context.GetType().BaseType.GetField("_applicationRoot", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(context);
        var sceneObjects = (global::Svelto.Context.Legacy.IUnityContextHierarchyChangedListener)root;
        GameObject level = new GameObject("path");
        level.transform.SetParent(context.transform);
        PathNode start = level.AddComponent<PathNode>();
        GameObject next = new GameObject("node");
        next.transform.SetParent(level.transform);
        next.transform.position = new Vector3(0f, 0f, 10f);
        start.NextNode = next.AddComponent<PathNode>();
        PathController path = level.AddComponent<PathController>();
        path.StartingNode = start;
        sceneObjects.OnMonobehaviourAdded(start);
        sceneObjects.OnMonobehaviourAdded(start.NextNode);
        sceneObjects.OnMonobehaviourAdded(path);
    }

    [Fact]
    public void ThePracticeBattleBuildsTheOpponentTheServiceSendsOnTheLevelsPath()
    {
        string user = "practice-" + Guid.NewGuid().ToString("N");
        Tests.Garage.GaragePlayer.SignIn(user);
        typeof(ConnectionBase).GetField("client", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(ConnectionService.GetInstance(), null);
        PrepareOpponent(user);

        EngineHost.SceneTable["practice"] = "SimulationContextSinglePlayerAI";
        EngineHost.LoadScene("practice");
        AddPath(UnityEngine.Object.FindObjectOfType<UnityContext>());

        Assert.True(Frames.RunUntil(() => UnityEngine.Object.FindObjectOfType<AIMind>() != null, 10), "no AI opponent");
        AIMind mind = UnityEngine.Object.FindObjectOfType<AIMind>();
        Assert.Equal(1, mind.aiIndex);
        Assert.Equal("opponent", MachineRegistry.GetDisplayName("opponent"));
    }
}
}
