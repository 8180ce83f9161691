using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Simulation.SinglePlayer;
using UnityEngine;
using Xunit;
using Hashtable = ExitGames.Client.Photon.Hashtable;

// Practice battle against the AI (job 15): the practice scene's root starts, builds the player's own robot
// (saved and registered for practice) and, over the practice loopback, places it on the level's spawn point;
// it asks the single-player service for an opponent, and the robot the service sends is built into the level
// at the start of one of the level's paths, driven by an AI mind and registered under its name.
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
        // The battle scene is left as a switch back to the garage leaves it: destroyed, so its
        // root lets go of what it listened to.
        UnityContext context = UnityEngine.Object.FindObjectOfType<UnityContext>();
        if (context != null) UnityEngine.Object.DestroyImmediate(context.gameObject);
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
    static byte[] PrepareOpponent(string user)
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
        return robot.ToArray();
    }

    /// <summary>
    /// The level's content, in the scene under the context as a level would carry it: an AI path two nodes
    /// long, a spawn point, the dead-cube effects and the teleport's explosion.
    /// </summary>
    static void AddLevel(UnityContext context)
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
        GameObject spawn = new GameObject("spawn");
        spawn.transform.SetParent(context.transform);
        spawn.transform.position = new Vector3(40f, 0f, 60f);
        SpawnPoints points = spawn.AddComponent<SpawnPoints>();
        points.spawningPoints = new[] { spawn.AddComponent<SpawningPoint>() };
        sceneObjects.OnMonobehaviourAdded(points);
        DeadCubeEffectData deadCubes = spawn.AddComponent<DeadCubeEffectData>();
        deadCubes.debrisPrefabPlayer = new GameObject("debris");
        deadCubes.deadCubePrefabPlayer = new GameObject("dead");
        deadCubes.protoniumDestroy = new GameObject("protonium");
        deadCubes.protoniumDestroy_N = new GameObject("protoniumN");
        deadCubes.protoniumDestroy_E = new GameObject("protoniumE");
        sceneObjects.OnMonobehaviourAdded(deadCubes);
        ((MainSimulation)root).container.Build<MachineTeleporter>().deadCubeProtonumPrefab = new GameObject("explosion");
    }

    [Fact]
    public void ThePracticeBattleBuildsTheOpponentTheServiceSendsOnTheLevelsPath()
    {
        string user = "practice-" + Guid.NewGuid().ToString("N");
        Tests.Garage.GaragePlayer.SignIn(user);
        typeof(ConnectionBase).GetField("client", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(ConnectionService.GetInstance(), null);
        byte[] robot = PrepareOpponent(user);
        // The player's robot as the practice command registers it after saving.
        MachineRegistry.Clear();
        MachineRegistry.Register(new AssetHandle("mine", "00000002", 1u, 0f) { startData = robot });

        EngineHost.SceneTable["practice"] = "SimulationContextSinglePlayerAI";
        EngineHost.LoadScene("practice");
        AddLevel(UnityEngine.Object.FindObjectOfType<UnityContext>());

        Assert.True(Frames.RunUntil(() => UnityEngine.Object.FindObjectOfType<AIMind>() != null, 10), "no AI opponent");
        Frames.RunUntil(() => false, 1);
        AIMind mind = UnityEngine.Object.FindObjectOfType<AIMind>();
        Assert.Equal(1, mind.aiIndex);
        Assert.Equal("opponent", MachineRegistry.GetDisplayName("opponent"));
        UnityContext context = UnityEngine.Object.FindObjectOfType<UnityContext>();
        MainSimulation root = (MainSimulation)context.GetType().BaseType.GetField("_applicationRoot", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(context);
        MachineViewContext mine = root.container.Build<ApplicationEvents>().GetMachineView(user);
        Assert.NotNull(mine);
        // Placed on the level's spawn point by the practice loopback's spawn chain.
        Vector3 placed = mine.moduleList[0].rigidBody.position;
        Assert.Equal(40f, placed.x, 0);
        Assert.Equal(60f, placed.z, 0);
    }
}
}
