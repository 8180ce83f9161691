/*
 * Builds the in-scene machines for players, drones, team bases and fusion towers from a cube
 * model, and carries small helpers for per-channel history queues, slot records and a
 * length-prefixed ASCII string payload. At injection, MachineBuilder2 requests a colour palette
 * and stores either the palette or the failure. It reports any stored failure once the framework
 * has initialised. Each spawn method follows the same order: build cubes into a grid, collect
 * their transforms, renderers and batchable parts, set physics layers, create the view and
 * colliders, then merge batchable cubes into one chunk mesh coloured from the palette.
 */
#pragma warning disable 1591
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using ExitGames.Client.Photon;
using Simulation;
using Svelto.Context;
using Svelto.DataStructures;
using Svelto.ES;
using Svelto.Factories;
using Svelto.IoC;
using Svelto.ServiceLayer;
using Svelto.Ticker;
using UnityEngine;

/// <summary>
/// Spawning reads _palette both in ApplyCubeColor and in the chunk mesh build, so it depends on the
/// palette request having answered before any spawn method runs.
/// </summary>
internal sealed class MachineBuilder2 : IDependencyAware, IWaitForFrameworkInitialization
{
    /// <summary>
    /// Set only by OnPaletteLoaded; every spawn path reads it for cube colours.
    /// </summary>
    private ColorPaletteData _palette;
    /// <summary>
    /// Holds a failed palette answer until OnFrameworkInitialized can report it, and is cleared
    /// after that report.
    /// </summary>
    private ServiceBehaviour _paletteFailure;
    /// <summary>
    /// Shared by every MachineBuilder created here, so cube prefabs gathered in one spawn stay
    /// available to later spawns.
    /// </summary>
    private Dictionary<CubeTypeID, GameObject> _cubePrefabs = new Dictionary<CubeTypeID, GameObject>();

    [Inject]
    public ICubeFactory CubeFactory { private get; set; }

    [Inject]
    public ICubeCatalog CubeCatalog { private get; set; }

    [Inject]
    public IMonoBehaviourFactory MonoBehaviourFactory { private get; set; }

    [Inject]
    public IWorldGrid PrefabPool { private get; set; }

    [Inject]
    public ITicker Ticker { private get; set; }

    [Inject]
    public IServiceRequestFactory ServiceRequestFactory { private get; set; }

    [Inject]
    public MachineBuilder3 MachineRegistry { private get; set; }

    [Inject]
    public EventBus EventBus { private get; set; }

    [Inject]
    public ICubeLoader CubeLoader { private get; set; }

    [Inject]
    public CubeCatalog MaterialProvider { private get; set; }

    [Inject]
    public TargetHierarchyMap UserInterface { private get; set; }

    [Inject]
    public LobbyStartCountdown SimulationStatus { private get; set; }

    [Inject]
    public GroundHeight GroundHeightSource { private get; set; }

    [Inject]
    public GameConfigService MachineConfig { private get; set; }

    [Inject]
    public IPlayerBuffs MachineRoster { private get; set; }

    [Inject]
    public UnityEnginesRoot EngineRoot { private get; set; }

    /// <summary>
    /// Subscribes the player-registered handler and sends the palette request; the answer lands in
    /// OnPaletteLoaded or OnPaletteFailed and only sets a field.
    /// </summary>
    void IDependencyAware.OnDependenciesInjected()
    {
        EventBus.RegisterOnPlayerRegistered(new Action<PlayerInfo>(HandleMachineRemoved));
        ColorPaletteRequest2 request = ServiceRequestFactory.Create<ColorPaletteRequest2>();
        request.SetAnswer(new ServiceAnswer<ColorPaletteData>(new Action<ColorPaletteData>(OnPaletteLoaded), new Action<ServiceBehaviour>(OnPaletteFailed)));
        request.Execute();
    }

    void IWaitForFrameworkInitialization.OnFrameworkInitialized()
    {
        // The failure is stored rather than shown at once, so the error window opens only after
        // the framework is up; clearing the field keeps it from showing a second time.
        if (_paletteFailure != null)
        {
            if (_paletteFailure.exceptionThrown != null)
            {
                Debug.LogException(_paletteFailure.exceptionThrown);
            }
            else
            {
                // Used when the failed answer carries no exception, so a log entry is still
                // written.
                Debug.LogException(new Exception(ResourceStrings.Lookup(-700057771)));
            }
            ErrorWindow.ShowStandardErrorWindow(_paletteFailure);
            _paletteFailure = null;
        }
    }

    /// <summary>
    /// Passes the registered player's id, profile and ready flag on to AssignPlayerEntities.
    /// </summary>
    public void HandleMachineRemoved(PlayerInfo player)
    {
        AssignPlayerEntities(player.playerId, player.profile, player.isReady);
    }

    /// <summary>
    /// Builds the local player's machine into the shared PrefabPool grid rather than a new
    /// MachineGrid, as the other spawn methods do. The cube list that BuildMachine fills sets the
    /// starting size of the transform and batched lists.
    /// </summary>
    public void SpawnPlayerMachine(ref MachineViewContext context, Vector3 position, Quaternion rotation, bool isLocal, out MachineWeaponSet weapons, out CharacterView view)
    {
        MachineBuilder builder = new MachineBuilder(CubeFactory, CubeCatalog, MaterialProvider, _cubePrefabs, MachineConfig);
        context.pendingEvents = new FasterList<Cube>();
        context.modelSource = PrefabPool;
        weapons = builder.BuildMachine(context.machineModel.GetCubes(), PrefabPool, context.machineInfo, context.pendingEvents, TargetType.Player);
        int cubeCount = context.pendingEvents.Count;
        context.transforms = new FasterList<Transform>(cubeCount);
        FasterList<RobotShopEntryBinding> batched = new FasterList<RobotShopEntryBinding>(cubeCount);
        context.renderers = new FasterList<Renderer>();
        // CollectCubes must run before layer setting and view creation, since it fills
        // context.transforms and context.renderers, which both of those read.
        CollectCubes(context, batched, TargetType.Player);
        SetPlayerLayers(context.transforms);
        // The movement parts take their keys from their facing and place while the machine still
        // stands in its build pose.
        new Simulation.AutomaticButtonAssignment().PopulateCubeControls(context.transforms);
        view = CreateMachineView(context, context.transforms, context.pendingEvents, position, rotation, context.modelSource, true, TargetType.Player);
        // Colliders go on the local player layer with 1.5 as the third argument, while the drone,
        // team base and fusion tower paths pass 4.
        weapons.graphRoot.BuildColliders(PhysicsLayers.LocalPlayerLayer, 1.5f, view.rigidBody.transform);
        GameObject root = view.rigidBody.gameObject;
        CreateMachinePivots(root.transform, context.machineInfo);
        // Pivots are created before physics is switched on, so machineInfo already holds its
        // center and camera transforms when the body starts to move.
        EnablePhysicsWhenReady(root);
        GameObject chunk = ChunkMeshBuilder.BuildChunkObject(_palette, root.transform, batched, TargetType.Player);
        // The merged chunk's renderers, inactive ones too, are appended after the non-batchable
        // cube renderers so the context holds both.
        context.renderers.AddRange(chunk.GetComponentsInChildren<Renderer>(true));
        MachineRegistry.BuildMachine(view, context.machineInfo, isLocal);
    }

    /// <summary>
    /// Same build order as the player path, but with its own MachineGrid, remote-player layers, no
    /// button assignment and no registry entry. The ticker-driven remote managers take the place of
    /// the deferred physics switch.
    /// </summary>
    public void SpawnDroneMachine(ref MachineViewContext context, Vector3 position, Quaternion rotation, out MachineWeaponSet weapons, out CharacterView view)
    {
        MachineBuilder builder = new MachineBuilder(CubeFactory, CubeCatalog, MaterialProvider, _cubePrefabs, MachineConfig);
        context.modelSource = new MachineGrid();
        context.pendingEvents = new FasterList<Cube>();
        weapons = builder.BuildMachine(context.machineModel.GetCubes(), context.modelSource, context.machineInfo, context.pendingEvents, TargetType.Player);
        int cubeCount = context.pendingEvents.Count;
        context.transforms = new FasterList<Transform>(cubeCount);
        FasterList<RobotShopEntryBinding> batched = new FasterList<RobotShopEntryBinding>(cubeCount);
        context.renderers = new FasterList<Renderer>();
        CollectCubes(context, batched, TargetType.Player);
        SetDroneLayers(context.transforms);
        view = CreateMachineView(context, context.transforms, context.pendingEvents, position, rotation, context.modelSource, false, TargetType.Player);
        weapons.graphRoot.BuildColliders(PhysicsLayers.RemotePlayerLayer, 4f, view.rigidBody.transform);
        GameObject root = view.rigidBody.gameObject;
        CreateMachinePivots(root.transform, context.machineInfo);
        InitialiseRemoteComponents(view.rigidBody);
        GameObject chunk = ChunkMeshBuilder.BuildChunkObject(_palette, root.transform, batched, TargetType.Player);
        context.renderers.AddRange(chunk.GetComponentsInChildren<Renderer>(true));
    }

    /// <summary>
    /// Builds a static structure: no pivots, no physics switch and no weapons wiring beyond
    /// colliders. The chunk renderers are not added to context.renderers.
    /// </summary>
    public void SpawnTeamBaseMachine(ref MachineViewContext context, Vector3 position, Quaternion rotation, out MachineWeaponSet weapons)
    {
        MachineBuilder builder = new MachineBuilder(CubeFactory, CubeCatalog, MaterialProvider, _cubePrefabs, MachineConfig);
        context.modelSource = new MachineGrid();
        context.pendingEvents = new FasterList<Cube>();
        weapons = builder.BuildMachine(context.machineModel.GetCubes(), context.modelSource, context.machineInfo, context.pendingEvents, TargetType.TeamBase);
        int cubeCount = context.pendingEvents.Count;
        context.transforms = new FasterList<Transform>(cubeCount);
        FasterList<RobotShopEntryBinding> batched = new FasterList<RobotShopEntryBinding>(cubeCount);
        context.renderers = new FasterList<Renderer>();
        CollectCubes(context, batched, TargetType.TeamBase);
        SetTeamBaseLayers(context.transforms);
        // A fresh list replaces any earlier one, so after this call the context's module list
        // holds only this base's view.
        context.moduleList = new List<CharacterView>();
        CharacterView view = CreateMachineView(context, context.transforms, context.pendingEvents, position, rotation, context.modelSource, false, TargetType.TeamBase);
        context.moduleList.Add(view);
        weapons.graphRoot.BuildColliders(PhysicsLayers.TeamBaseLayer, 4f, view.rigidBody.transform);
        ChunkMeshBuilder.BuildChunkObject(_palette, view.rigidBody.transform, batched, TargetType.TeamBase);
        // Runs after the chunk mesh is built, so any objects on the zxr layer that the chunk build
        // adds are reparented too.
        ReparentLayerObjects(view.machineRoot);
    }

    /// <summary>
    /// Placed at the world origin with identity rotation. It appends its view to the existing
    /// context.moduleList instead of creating one.
    /// </summary>
    public void SpawnFusionTower(ref MachineViewContext context, out MachineWeaponSet weapons, out CharacterView view)
    {
        MachineBuilder builder = new MachineBuilder(CubeFactory, CubeCatalog, MaterialProvider, _cubePrefabs, MachineConfig);
        context.modelSource = new MachineGrid();
        context.pendingEvents = new FasterList<Cube>();
        weapons = builder.BuildMachine(context.machineModel.GetCubes(), context.modelSource, context.machineInfo, context.pendingEvents, TargetType.FusionTower);
        int cubeCount = context.pendingEvents.Count;
        context.transforms = new FasterList<Transform>(cubeCount);
        FasterList<RobotShopEntryBinding> batched = new FasterList<RobotShopEntryBinding>(cubeCount);
        context.renderers = new FasterList<Renderer>();
        CollectCubes(context, batched, TargetType.FusionTower);
        SetFusionTowerLayers(context.transforms);
        view = CreateMachineView(context, context.transforms, context.pendingEvents, Vector3.zero, Quaternion.identity, context.modelSource, false, TargetType.FusionTower);
        context.moduleList.Add(view);
        weapons.graphRoot.BuildColliders(PhysicsLayers.FusionTowerLayer, 4f, view.rigidBody.transform);
        ChunkMeshBuilder.BuildChunkObject(_palette, view.rigidBody.transform, batched, TargetType.FusionTower);
        ReparentLayerObjects(view.machineRoot);
    }

    /// <summary>
    /// The first loop moves child objects on the Cubes layer to zxg; the collider loop then runs
    /// and overwrites that. A collider object on Cubes therefore ends on LocalPlayerLayer, while a
    /// non-collider child on Cubes ends on zxg.
    /// </summary>
    private void SetPlayerLayers(FasterList<Transform> transforms)
    {
        for (int i = 0; i < transforms.Count; i++)
        {
            Transform cubeTransform = transforms[i];
            // GetComponentsInChildren includes the cube's own transform as well as its
            // descendants.
            foreach (Transform child in cubeTransform.GetComponentsInChildren<Transform>())
            {
                if (child.gameObject.layer == PhysicsLayers.Cubes)
                {
                    child.gameObject.layer = PhysicsLayers.zxg;
                }
            }
            // Without the includeInactive argument, colliders on inactive objects are skipped and
            // keep their layer.
            foreach (Collider collider in cubeTransform.GetComponentsInChildren<Collider>())
            {
                if (collider.gameObject.layer != PhysicsLayers.ExcludedColliders)
                {
                    collider.gameObject.layer = PhysicsLayers.LocalPlayerLayer;
                }
            }
        }
    }

    /// <summary>
    /// If the simulation is already stopped, the body becomes dynamic with gravity straight away.
    /// Otherwise the same two settings are queued on StopAction through a closure over this body. A
    /// root without a Rigidbody is left as it is.
    /// </summary>
    private void EnablePhysicsWhenReady(GameObject root)
    {
        Rigidbody body = root.GetComponent<Rigidbody>();
        if (body != null)
        {
            if (SimulationStatus.IsStopped())
            {
                body.isKinematic = false;
                body.useGravity = true;
            }
            else
            {
                SimulationStatus.StopAction += () =>
                {
                    body.isKinematic = false;
                    body.useGravity = true;
                };
            }
        }
    }

    /// <summary>
    /// Adds two empty child objects under the machine root and stores their transforms on
    /// machineInfo. The first carries MachineCenter and sits at MachineCenter. The camera pivot
    /// sits forward along local z by a sixth of the machine's depth.
    /// </summary>
    private void CreateMachinePivots(Transform root, MachineInfo machineInfo)
    {
        GameObject centerObject = new GameObject(ResourceStrings.Lookup(-700059517));
        centerObject.AddComponent<MachineCenter>();
        Transform pivot = centerObject.transform;
        pivot.parent = root;
        pivot.localPosition = machineInfo.MachineCenter;
        machineInfo.centerTransform = pivot;
        GameObject cameraObject = new GameObject(ResourceStrings.Lookup(-700059398));
        pivot = cameraObject.transform;
        pivot.parent = root;
        // Example: a MachineSize.z of 12 gives an offset of 12 × 0.1666 = 1.9992 along z.
        Vector3 cameraOffset = new Vector3(0f, 0f, machineInfo.MachineSize.z * 0.1666f);
        pivot.localPosition = machineInfo.MachineCenter + cameraOffset;
        machineInfo.cameraPivotTransform = pivot;
    }

    /// <summary>
    /// Only collider objects are moved here; unlike the player and team base paths, children on the
    /// Cubes layer keep that layer.
    /// </summary>
    private void SetDroneLayers(FasterList<Transform> transforms)
    {
        foreach (Transform cubeTransform in transforms)
        {
            foreach (Collider collider in cubeTransform.GetComponentsInChildren<Collider>())
            {
                if (collider.gameObject.layer != PhysicsLayers.ExcludedColliders)
                {
                    collider.gameObject.layer = PhysicsLayers.RemotePlayerLayer;
                }
            }
        }
    }

    /// <summary>
    /// Same two-pass relayering as the player path, but both passes use TeamBaseLayer. Cubes
    /// carrying the looked-up tag are skipped whole, children included.
    /// </summary>
    private void SetTeamBaseLayers(FasterList<Transform> transforms)
    {
        for (int i = 0; i < transforms.Count; i++)
        {
            Transform cubeTransform = transforms[i];
            if (cubeTransform.CompareTag(ResourceStrings.Lookup(-700059426)))
            {
                continue;
            }
            foreach (Transform child in cubeTransform.GetComponentsInChildren<Transform>())
            {
                if (child.gameObject.layer == PhysicsLayers.Cubes)
                {
                    child.gameObject.layer = PhysicsLayers.TeamBaseLayer;
                }
            }
            foreach (Collider collider in cubeTransform.GetComponentsInChildren<Collider>())
            {
                if (collider.gameObject.layer != PhysicsLayers.ExcludedColliders)
                {
                    collider.gameObject.layer = PhysicsLayers.TeamBaseLayer;
                }
            }
        }
    }

    /// <summary>
    /// The child array is gathered before the loop, so reparenting during iteration does not change
    /// which transforms are visited. Matching objects become direct children of root and keep no
    /// deeper nesting.
    /// </summary>
    private void ReparentLayerObjects(GameObject root)
    {
        foreach (Transform child in root.GetComponentsInChildren<Transform>())
        {
            if (child.gameObject.layer == PhysicsLayers.zxr)
            {
                child.gameObject.transform.parent = root.transform;
            }
        }
    }

    /// <summary>
    /// Same as SetTeamBaseLayers but with FusionTowerLayer, and it skips cubes with the same tag.
    /// </summary>
    private void SetFusionTowerLayers(FasterList<Transform> transforms)
    {
        for (int i = 0; i < transforms.Count; i++)
        {
            Transform cubeTransform = transforms[i];
            if (cubeTransform.CompareTag(ResourceStrings.Lookup(-700059426)))
            {
                continue;
            }
            foreach (Transform child in cubeTransform.GetComponentsInChildren<Transform>())
            {
                if (child.gameObject.layer == PhysicsLayers.Cubes)
                {
                    child.gameObject.layer = PhysicsLayers.FusionTowerLayer;
                }
            }
            foreach (Collider collider in cubeTransform.GetComponentsInChildren<Collider>())
            {
                if (collider.gameObject.layer != PhysicsLayers.ExcludedColliders)
                {
                    collider.gameObject.layer = PhysicsLayers.FusionTowerLayer;
                }
            }
        }
    }

    /// <summary>
    /// Walks the built cubes from last to first and looks up each cube's object in the grid by its
    /// grid position. Batchable cubes are queued for the chunk mesh. Non-batchable cubes add their
    /// renderers to the context, and those with a WheelColliderCreator are also registered as
    /// engine entities keyed by instance id. Every cube's transform is added whichever branch it
    /// takes.
    /// </summary>
    private void CollectCubes(MachineViewContext context, FasterList<RobotShopEntryBinding> batched, TargetType targetType)
    {
        IWorldGrid grid = context.modelSource;
        FasterList<Cube> cubes = context.pendingEvents;
        FasterList<Transform> transforms = context.transforms;
        FasterList<Renderer> renderers = context.renderers;
        // Because of the reverse walk, context.transforms ends in the opposite order to
        // pendingEvents, and the layer and button code later sees that order.
        for (int i = cubes.Count - 1; i >= 0; i--)
        {
            Cube cube = cubes[i];
            GameObject cubeObject = grid.GetChunkObject(cube.gridPosition);
            Transform cubeTransform = cubeObject.transform;
            if (cube.GetPersistentCubeData().isBatchable)
            {
                batched.Add(new RobotShopEntryBinding(cubeTransform, cube));
            }
            else
            {
                renderers.AddRange(cubeObject.GetComponentsInChildren<Renderer>(true));
                if (cubeObject.GetComponent<WheelColliderCreator>() != null)
                {
                    EngineRoot.BuildEntity(cubeObject.GetInstanceID(), cubeObject);
                }
            }
            transforms.Add(cubeTransform);
            ApplyCubeColor(cubeObject, cube, targetType);
        }
    }

    /// <summary>
    /// Batchable cubes only get their Color set to the palette entry's diffuse, which the chunk
    /// mesh build later uses. Non-batchable cubes get a colour updater component on player machines
    /// only, and on other target types they get no colour here.
    /// </summary>
    private void ApplyCubeColor(GameObject cubeObject, Cube cube, TargetType targetType)
    {
        if (cube.GetPersistentCubeData().isBatchable)
        {
            cube.Color = (Color)_palette[cube.PaletteIndex].diffuse;
        }
        else if (targetType == TargetType.Player)
        {
            MachinePartColorUpdater colorUpdater = cubeObject.AddComponent<MachinePartColorUpdater>();
            colorUpdater.Initialize(_palette[cube.PaletteIndex]);
        }
    }

    /// <summary>
    /// Entities are handed to the roster only while the player is not yet ready; a ready player's
    /// registration adds none.
    /// </summary>
    private void AssignPlayerEntities(int playerId, MachineViewContext profile, bool isReady)
    {
        if (!isReady)
        {
            MachineRoster.AssignEntities(profile.pendingEvents, playerId);
        }
    }

    /// <summary>
    /// Lowers the machine center by half its height to find the bottom-center point, then takes the
    /// offset from that point to the spawn position. Example: center (1,3,2) with height 2 gives
    /// (1,2,2), so spawning at (5,0,5) gives an offset of (4,-2,3). The flag passed to
    /// CubeLoader.Attach is true only on the local player path.
    /// </summary>
    private CharacterView CreateMachineView(MachineViewContext context, FasterList<Transform> transforms, FasterList<Cube> cubes, Vector3 position, Quaternion rotation, IWorldGrid grid, bool isPlayerMachine, TargetType targetType)
    {
        Vector3 groundedCenter = context.machineInfo.MachineCenter;
        groundedCenter.y = groundedCenter.y - context.machineInfo.MachineSize.y * 0.5f;
        Vector3 offset = position - groundedCenter;
        CharacterView view = MachineFactory.CreateMachine(context, transforms, cubes, offset, position, rotation, MonoBehaviourFactory, grid, targetType);
        CubeLoader.Attach(view.rigidBody, grid, isPlayerMachine);
        return view;
    }

    /// <summary>
    /// Each remote manager is created locally and bound to the body and the ticker. No reference is
    /// kept here, so their later updates rely on that binding.
    /// </summary>
    private void InitialiseRemoteComponents(Rigidbody body)
    {
        TankTrackRemoteManager tankTracks = new TankTrackRemoteManager();
        tankTracks.InitialiseMachineTankTracks(body, Ticker);
        SkiRemoteManager skis = new SkiRemoteManager();
        skis.InitialiseMachineSkis(body, Ticker);
        LegManager legs = new LegManager();
        legs.InitializeRemote(body, Ticker);
        RemoteComponentBinder binder = new RemoteComponentBinder();
        binder.Bind(body, Ticker);
        LevelUpRequestFallback altitude = new LevelUpRequestFallback();
        // Ground height is read once at spawn and passed in as a fixed value.
        altitude.Initialize(body, GroundHeightSource.GetGroundHeight(), Ticker);
    }

    private void OnPaletteLoaded(ColorPaletteData palette)
    {
        _palette = palette;
    }

    private void OnPaletteFailed(ServiceBehaviour behaviour)
    {
        _paletteFailure = behaviour;
    }
}

/// <summary>
/// Static initialisers resolve all seven lookups together before the class is first used, and the
/// results stay fixed after that.
/// </summary>
internal sealed class LookupKeys2
{
    public static string Key0 = ResourceStrings.Lookup(-700056512);
    public static string Key1 = ResourceStrings.Lookup(-700056155);
    public static string Key2 = ResourceStrings.Lookup(-700056166);
    public static string Key3 = ResourceStrings.Lookup(-700056080);
    public static string Key4 = ResourceStrings.Lookup(-700056081);
    public static string Key5 = ResourceStrings.Lookup(-700056103);
    public static string Key6 = ResourceStrings.Lookup(-700056270);
}

/// <summary>
/// Keeps two maps of history buffers: one keyed by channel id, one keyed by request id.
/// </summary>
internal sealed class PendingQueues
{
    public Dictionary<int, PlayerHistoryBuffer<PlayerPhysicsHistory>> channelQueues = new Dictionary<int, PlayerHistoryBuffer<PlayerPhysicsHistory>>();
    public Dictionary<int, PlayerHistoryBuffer<ConnectionRequest>> requestQueues = new Dictionary<int, PlayerHistoryBuffer<ConnectionRequest>>();

    /// <summary>
    /// A new channel gets a buffer built with 20 and filled with a history entry for the given
    /// views and a null body state. A known channel has its existing buffer refilled the same way.
    /// The request buffer is created only the first time a request id appears and is never reset by
    /// later calls.
    /// </summary>
    public void Enqueue(int requestId, int channelId, List<CharacterView> views)
    {
        if (!channelQueues.ContainsKey(channelId))
        {
            PlayerHistoryBuffer<PlayerPhysicsHistory> buffer = new PlayerHistoryBuffer<PlayerPhysicsHistory>(20);
            buffer.FillWith(new PlayerPhysicsHistory(views, (BodyState)null));
            channelQueues.Add(channelId, buffer);
        }
        else
        {
            channelQueues[channelId].FillWith(new PlayerPhysicsHistory(views, (BodyState)null));
        }
        if (!requestQueues.ContainsKey(requestId))
        {
            requestQueues.Add(requestId, new PlayerHistoryBuffer<ConnectionRequest>(20));
        }
    }

    /// <summary>
    /// An id that is not present leaves the map unchanged.
    /// </summary>
    public void RemoveChannel(int channelId)
    {
        if (channelQueues.ContainsKey(channelId))
        {
            channelQueues.Remove(channelId);
        }
    }

    public void RemoveRequests(int requestId)
    {
        if (requestQueues.ContainsKey(requestId))
        {
            requestQueues.Remove(requestId);
        }
    }

    /// <summary>
    /// Returns null for an unknown channel, so callers must check the result before using it.
    /// </summary>
    public PlayerHistoryBuffer<PlayerPhysicsHistory> GetChannelQueue(int channelId)
    {
        if (channelQueues.ContainsKey(channelId))
        {
            return channelQueues[channelId];
        }
        return null;
    }

    /// <summary>
    /// Returns null for an unknown request id.
    /// </summary>
    public PlayerHistoryBuffer<ConnectionRequest> GetRequestQueue(int requestId)
    {
        if (requestQueues.ContainsKey(requestId))
        {
            return requestQueues[requestId];
        }
        return null;
    }
}

/// <summary>
/// Holds an owner, a slot index and a state object behind plain getters and setters, with no checks
/// on the values.
/// </summary>
internal sealed class MachineSlot
{
    private FlagKind _owner;
    private int _slotIndex;
    private DataSourceBase _stateInfo;

    public FlagKind GetOwner()
    {
        return _owner;
    }

    public void SetOwner(FlagKind owner)
    {
        _owner = owner;
    }

    public int GetSlotIndex()
    {
        return _slotIndex;
    }

    public void SetSlotIndex(int slotIndex)
    {
        _slotIndex = slotIndex;
    }

    public DataSourceBase GetStateInfo()
    {
        return _stateInfo;
    }

    public void SetStateInfo(DataSourceBase stateInfo)
    {
        _stateInfo = stateInfo;
    }
}

/// <summary>
/// The wire form is a 4-byte Int32 length followed by one ASCII byte per character. Example: "abc"
/// serialises to the length 3 as a little-endian Int32, then three bytes, seven bytes in all.
/// </summary>
internal sealed class StringPayload : BinaryPayload2
{
    public string text;

    /// <summary>
    /// Passes the raw bytes to the base constructor and does not fill text itself here.
    /// </summary>
    public StringPayload(byte[] data) : base(data)
    {
    }

    public StringPayload(string value)
    {
        text = value;
    }

    public override byte[] Serialize()
    {
        using (MemoryStream stream = new MemoryStream())
        {
            using (BinaryWriter writer = new BinaryWriter(stream))
            {
                // The length written is the character count; it equals the byte count only because
                // ASCII encodes each character as one byte, and non-ASCII characters become '?'.
                writer.Write(text.Length);
                writer.Write(Encoding.ASCII.GetBytes(text));
            }
            // The array is taken after the writer's block closes, so the writer has flushed
            // everything into the stream.
            return stream.ToArray();
        }
    }

    public override void Deserialize(byte[] data)
    {
        using (MemoryStream stream = new MemoryStream(data))
        {
            using (BinaryReader reader = new BinaryReader(stream))
            {
                // Reads the same Int32 prefix that Serialize writes; if fewer bytes follow than
                // the prefix states, ReadBytes returns only what is there and text comes out
                // shorter.
                int length = reader.ReadInt32();
                text = Encoding.ASCII.GetString(reader.ReadBytes(length));
            }
        }
    }
}
#pragma warning restore 1591
