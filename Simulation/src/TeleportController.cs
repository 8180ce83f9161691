/*
 * Runs the teleport module: when a local teleport module fires, it aims a ray from the screen
 * centre to choose a destination, slides the rigidbody there kinematically while the machine is
 * hidden and start, trail and end effects play, drives the teleport camera and cloak, vignette and
 * aberration screen effects, then restores physics and layers. Other machines' teleports arrive
 * through PlayTeleportEffects, which only shows the visuals. Per-machine renderers, weapon trails
 * and teleport effects are kept in dictionaries keyed by the machine id from
 * PlayerEntities.GetStored, filled by OnNewTarget and Add. OnFrameworkInitialized must run first,
 * because it allocates the task routines and subscribes the listeners that cut an active teleport
 * short through ClearChain.
 */
using Fabric;
using Simulation;
using Svelto.Context;
using Svelto.ES;
using Svelto.IoC;
using Svelto.Tasks;
using System;
using System.Collections;
using System.Collections.Generic;
using Svelto.DataStructures;
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using Xft;

/// <summary>
/// Receives ModuleNode2 nodes, which carry module controllers, and DataNode nodes, which carry the
/// teleport camera that Teleport uses.
/// </summary>
internal sealed class TeleportController : INodeEngine<INode>, IWaitForFrameworkInitialization, IWaitForFrameworkDestruction
{
    /// <summary>
    /// Set when a DataNode is added and set to null when it is removed; Teleport calls it with no
    /// null check, so a DataNode must be present before a local teleport longer than 6 units
    /// starts.
    /// </summary>
    private TeleportCamera teleportCamera;
    /// <summary>
    /// Local player's teleport module controllers; each one also has OnModeChanged registered as
    /// its level listener.
    /// </summary>
    private List<IModuleController> ownModules = new List<IModuleController>();
    /// <summary>
    /// Keyed by the player id that GetLevel returns, unlike the machine-id keyed dictionaries
    /// below.
    /// </summary>
    private Dictionary<Int32, List<IModuleController>> otherModules = new Dictionary<Int32, List<IModuleController>> ();
    /// <summary>
    /// Keyed by machine id and filled once per target by OnNewTarget; Teleport, PlayTeleportEffects
    /// and EndTeleport index it directly, so the entry must exist before any of them run for that
    /// machine.
    /// </summary>
    private Dictionary<Int32, FasterList<Renderer>> machineRenderers = new Dictionary<int, FasterList<Renderer>>();
    private Dictionary<Int32, FasterList<XWeaponTrail>> machineTrails = new Dictionary<int, FasterList<XWeaponTrail>>();
    /// <summary>
    /// Keyed by machine id; Add overwrites the entry, so the most recent teleport module added for
    /// a machine decides its effect.
    /// </summary>
    private Dictionary<Int32, TeleportEffect> teleportEffects = new Dictionary<int, TeleportEffect>();
    /// <summary>
    /// Filled by OnWeaponEquipped; supplies moduleRange, teleportTime, cameraDelay and cameraTime,
    /// so it must be set before the first teleport.
    /// </summary>
    private WeaponStatsData weaponStats;
    /// <summary>
    /// Runs Teleport; ClearChain stops it partway through.
    /// </summary>
    private ITaskRoutine teleportTask;
    private ITaskRoutine cloakFadeTask;
    /// <summary>
    /// A value of 0 means the trail length has not been captured yet. The first trail renderer seen
    /// supplies it, and later starts write it back, because the end of a teleport sets each trail's
    /// time to -1.
    /// </summary>
    private float localTrailTime = 0f;
    /// <summary>
    /// Same capture rule as localTrailTime, for PlayTeleportEffects; EndTeleport also waits this
    /// long before it clears the trails.
    /// </summary>
    private float remoteTrailTime = 0f;
    private ITaskRoutine vignetteTask;
    private ITaskRoutine aberrationTask;
    private ITaskRoutine teleportEndTask;
    private Camera mainCamera;
    /// <summary>
    /// True from the start of the move until 0.1 s after physics resumes in Teleport, or until
    /// ClearChain runs. While it is true, OnModeChanged dispatches instead of starting a teleport,
    /// and ClearChain only acts while it is true.
    /// </summary>
    private Boolean isTeleporting = false;
    /// <summary>
    /// Written only when the aim ray hits nothing, and read only in that same case when the landing
    /// spot overlaps something.
    /// </summary>
    private Boolean groundBelowTarget = false;
    private BladeManager bladeManager;
    /// <summary>
    /// True when no ground lies within machineRadius below an open-air destination; on arrival it
    /// triggers the OnArrivedInAir calls and is then reset.
    /// </summary>
    private Boolean floatingTarget;
    private HoverController hoverController;
    private TargetRegistry targetSelector;
    private TargetHierarchyMap playerEntities;
    private RigidbodyRegistry playerBodies;
    private ApplicationEvents moduleViews;
    private NetworkSender networkSender;
    private EventBroadcaster eventRegistry;
    private EntityEventHub machineRegistry;
    private ModuleEventDispatcher moduleController;
    private MachineBuilder3 machineEvents;
    private BladeController bladeController;
    private MachineSetup machineSetup;
    private EventBus targetEvents;
    private WeaponStatsProvider weaponData;
    private SwayController boundsProvider;
    private GameEventObserver actionDispatcher;
    /// <summary>
    /// One message is reused; SendTeleportEffect overwrites its state before each send.
    /// </summary>
    private readonly ProjectileStateMessage teleportMessage = new ProjectileStateMessage();

    /// <summary>
    /// Allocates the five reusable routines, caches the main camera and subscribes every handler;
    /// WhenInitialized is what eventually fills weaponStats.
    /// </summary>
    public void OnFrameworkInitialized()
    {
        teleportTask = TaskRunner.Instance.AllocateNewTask();
        cloakFadeTask = TaskRunner.Instance.AllocateNewTask();
        vignetteTask = TaskRunner.Instance.AllocateNewTask();
        aberrationTask = TaskRunner.Instance.AllocateNewTask();
        teleportEndTask = TaskRunner.Instance.AllocateNewTask();
        mainCamera = Camera.main;
        EventRegistry.AddListener(OnNewTarget);
        MachineRegistry.SubscribeEntitiesAddedFlagged(OnCubesChanged);
        MachineRegistry.SubscribeAllCleared(OnMatchRestarted);
        MachineEvents.AddMachineCreatedListener(OnMachineCreated);
        TargetEvents.AddPlayerResetListener(OnPlayerEvent);
        WeaponData.WhenInitialized(OnWeaponEquipped);
        ActionDispatcher.AddAction(new Action<HoverController>(OnHoverControllerSet));
    }

    /// <summary>
    /// Unsubscribes the same handlers. The new Action built for RemoveAction still matches the one
    /// that was added, because delegates to the same method on the same instance compare equal.
    /// </summary>
    public void OnFrameworkDestroyed()
    {
        EventRegistry.RemoveListener(OnNewTarget);
        MachineRegistry.UnsubscribeEntitiesAddedFlagged(OnCubesChanged);
        MachineRegistry.UnsubscribeAllCleared(OnMatchRestarted);
        MachineEvents.RemoveMachineCreatedListener(OnMachineCreated);
        TargetEvents.RemovePlayerResetListener(OnPlayerEvent);
        WeaponData.RemoveWhenInitialized(OnWeaponEquipped);
        ActionDispatcher.RemoveAction(new Action<HoverController>(OnHoverControllerSet));
    }

    /// <summary>
    /// The injector fills these through their setters; the getters are private to this class.
    /// </summary>
    [Inject]
    internal TargetRegistry TargetSelector { private get { return targetSelector; } set { targetSelector = value; } }

    [Inject]
    internal TargetHierarchyMap PlayerEntities { private get { return playerEntities; } set { playerEntities = value; } }

    [Inject]
    internal RigidbodyRegistry PlayerBodies { private get { return playerBodies; } set { playerBodies = value; } }

    [Inject]
    internal ApplicationEvents ModuleViews { private get { return moduleViews; } set { moduleViews = value; } }

    [Inject]
    internal NetworkSender NetworkSender { private get { return networkSender; } set { networkSender = value; } }

    [Inject]
    internal EventBroadcaster EventRegistry { private get { return eventRegistry; } set { eventRegistry = value; } }

    [Inject]
    internal EntityEventHub MachineRegistry { private get { return machineRegistry; } set { machineRegistry = value; } }

    [Inject]
    internal ModuleEventDispatcher ModuleController { private get { return moduleController; } set { moduleController = value; } }

    [Inject]
    internal MachineBuilder3 MachineEvents { private get { return machineEvents; } set { machineEvents = value; } }

    [Inject]
    internal BladeController BladeController { private get { return bladeController; } set { bladeController = value; } }

    [Inject]
    internal MachineSetup MachineSetup { private get { return machineSetup; } set { machineSetup = value; } }

    [Inject]
    internal EventBus TargetEvents { private get { return targetEvents; } set { targetEvents = value; } }

    [Inject]
    internal WeaponStatsProvider WeaponData { private get { return weaponData; } set { weaponData = value; } }

    [Inject]
    internal SwayController BoundsProvider { private get { return boundsProvider; } set { boundsProvider = value; } }

    [Inject]
    internal GameEventObserver ActionDispatcher { private get { return actionDispatcher; } set { actionDispatcher = value; } }

    private void OnHoverControllerSet(HoverController hover)
    {
        hoverController = hover;
    }

    /// <summary>
    /// The lookup always uses the medium teleport category, whichever module is fitted.
    /// </summary>
    private void OnWeaponEquipped()
    {
        var subCat = new WeaponSubCategory(WeaponCategory.TeleportModule, WeaponSize.Medium);
        weaponStats = WeaponData.GetWeaponStats(subCat);
    }

    /// <summary>
    /// Keeps the blade manager of the most recently created machine, local or remote, that has a
    /// CubeHoverBlade child; machines without one leave the previous value. Teleport uses it to add
    /// hover height and to flatten velocity after landing.
    /// </summary>
    private void OnMachineCreated(GameObject machine, MachineInfo machineInfo, bool isLocal)
    {
        CubeHoverBlade hoverBlade = machine.GetComponentInChildren<CubeHoverBlade>();
        if (hoverBlade != null)
        {
            bladeManager = hoverBlade.manager;
        }
    }

    private void OnPlayerEvent(PlayerInfo playerInfo)
    {
        int playerId = playerInfo.playerId;
        if (TargetSelector.IsPlayer(TargetType.Player, playerId))
        {
            ClearChain(playerId);
        }
    }

    /// <summary>
    /// Passes the local id, so ClearChain's player check passes and only the teleporting state
    /// decides.
    /// </summary>
    private void OnMatchRestarted()
    {
        ClearChain(TargetSelector.GetPlayerId());
    }

    /// <summary>
    /// Only flagged additions end a teleport; unflagged ones are ignored.
    /// </summary>
    private void OnCubesChanged(Int32 curPlayerID, FasterList<Cube> cubes, bool flagged)
    {
        if (flagged)
        {
            ClearChain(curPlayerID);
        }
    }

    /// <summary>
    /// This only acts while the local machine is teleporting, and only when the id refers to the
    /// local player. It stops the move, starts the shared end sequence for that machine and broadcasts
    /// the stop state.
    /// </summary>
    private void ClearChain(Int32 curPlayerID)
    {
        if (!isTeleporting || curPlayerID != TargetSelector.GetPlayerId())
        {
            return;
        }

        // Converts the player id to the machine id that keys the effect, renderer and trail
        // dictionaries.
        Int32 machineTimerID = PlayerEntities.GetStored(TargetType.Player, curPlayerID);

        if (!teleportEffects.ContainsKey(machineTimerID))
        {
            return;
        }

        Rigidbody rigidBody = PlayerBodies.Get(TargetType.Player, machineTimerID);

        // The running Teleport routine is stopped mid-step, so its own restore code after the move
        // never runs. Physics is resumed here and EndTeleport restores visibility and layers.
        teleportTask.Stop();
        rigidBody.isKinematic = false;
        // Runs on the dedicated end routine. A second ClearChain cannot start it again, because
        // isTeleporting is cleared below.
        teleportEndTask.Start(EndTeleport(teleportEffects[machineTimerID], machineTimerID, rigidBody), true);

        // The stop broadcast carries timer id 0, not the id that Teleport sent at start.
        SendTeleportEffect(false, TargetSelector.GetPlayerId(), 0);

        // The stopped Teleport routine never reaches its own reset, so the flag is cleared here.
        isTeleporting = false;
    }

    /// <summary>
    /// Caches the machine's renderers from its view and the XWeaponTrail components under its
    /// rigidbody. Both use Dictionary.Add, so each machine id may be registered only once; a second
    /// call for the same id throws.
    /// </summary>
    private void OnNewTarget(String prefab, Int32 cl_tgid)
    {
        Int32 playerTimerId = PlayerEntities.GetStored(TargetType.Player, cl_tgid);
        Rigidbody rb = PlayerBodies.Get(TargetType.Player, playerTimerId);
        MachineViewContext assets = ModuleViews.GetMachineView(playerTimerId);

        machineRenderers.Add(playerTimerId, assets.renderers);
        var trails = rb.gameObject.GetComponentsInChildren<XWeaponTrail>();
        machineTrails.Add(playerTimerId, new FasterList<XWeaponTrail>(trails));
    }

    /// <summary>
    /// The framework routes only these two node types to Add and Remove.
    /// </summary>
    public Type[] AcceptedNodes()
    {
        return new[] {typeof(ModuleNode2), typeof(DataNode)};
    }

    /// <summary>
    /// Teleport modules are keyed by machine id, and a machine's last teleport module added gives
    /// its effect. The local player's and teammates' effects come from the icon object, and
    /// opponents' effects come from the model object.
    /// </summary>
    public void Add(INode node)
    {
        if (node is ModuleNode2)
        {
            var moduleNode = node as ModuleNode2;
            var weapon = moduleNode.moduleController;

            // GetLevel is used as the owning player's id in both branches.
            if (TargetSelector.IsPlayer(TargetType.Player, weapon.GetLevel()))
            {
                if (weapon.GetModuleType() == ModuleType.TeleportModule)
                {
                    var clientTimeID = PlayerEntities.GetStored(TargetType.Player, weapon.GetLevel());
                    ownModules.Add(weapon);
                    // Firing this module raises its level event, which starts a teleport through
                    // OnModeChanged.
                    weapon.AddModuleLevelListener(OnModeChanged);

                    var t = weapon.GetIconObject();
                    TeleportEffect teleportEffect = t.GetComponent<TeleportEffect>();
                    teleportEffects[clientTimeID] = teleportEffect;
                }
            }
            else if (weapon.GetModuleType() == ModuleType.TeleportModule)
            {
                var playerID = weapon.GetLevel();
                var clientTimeID = PlayerEntities.GetStored(TargetType.Player, playerID);

                // Creates the per-player list the first time that player's module appears; later
                // modules are appended to it.
                if (!otherModules.ContainsKey(playerID))
                {
                    otherModules.Add(playerID, new List<IModuleController>());
                }
                otherModules[playerID].Add(weapon);

                TeleportEffect teleportEffect;
                if (TargetSelector.IsSameGroupAsPlayer(TargetType.Player, playerID))
                {
                    var t = weapon.GetIconObject();
                    teleportEffect = t.GetComponent<TeleportEffect>();
                }
                else
                {
                    var t = weapon.GetModelObject();
                    teleportEffect = t.GetComponent<TeleportEffect>();
                }

                teleportEffects[clientTimeID] = teleportEffect;
            }
        }
        else if (node is DataNode)
        {
            teleportCamera = ((DataNode)node).data;
        }
    }

    public void Remove(INode node)
    {
        if (node is ModuleNode2)
        {
            ModuleNode2 moduleNode = node as ModuleNode2;
            var weapon = moduleNode.moduleController;

            // Only the local list and listener are cleaned up. Entries in teleportEffects and
            // otherModules stay; a module added again for the machine replaces its effect.
            if (weapon.GetModuleType() == ModuleType.TeleportModule)
            {
                ownModules.Remove(weapon);
                weapon.RemoveModuleLevelListener(OnModeChanged);
            }
        }
        else if (node is DataNode)
        {
            // Later teleports fail on the null camera until another DataNode arrives.
            teleportCamera = null;
        }
    }

    /// <summary>
    /// Visual-only counterpart of a teleport for any machine, given a player id. When param is true
    /// it hides the machine, plays the start effect, attaches the trail and moves the body's
    /// colliders to ExcludedColliders. When false it starts EndTeleport on a newly allocated
    /// routine. The same three lookups must exist as for Teleport.
    /// </summary>
    public void PlayTeleportEffects(Boolean param, Int32 playerId, Int32 playerTimerID)
    {
        var playerClientTimerID = PlayerEntities.GetStored(TargetType.Player, playerId);

        Rigidbody rigidBody = PlayerBodies.Get(TargetType.Player, playerClientTimerID);

        if (param)
        {
            foreach (Renderer renderer in machineRenderers[playerClientTimerID])
            {
                renderer.enabled = false;
            }

            foreach (XWeaponTrail weaponTrail in machineTrails[playerClientTimerID])
            {
                weaponTrail.enabled = false;
            }

            var teleportEffect = teleportEffects[playerClientTimerID];

            if (TargetSelector.IsSameGroupAsPlayer(TargetType.Player, playerId))
            {
                // For machines in the player's group, the start effect's sound event name is
                // replaced with a resource string.
                teleportEffect.startEffect.GetComponent<EventTrigger>()._eventName = ResourceStrings.Lookup(-700157797);
            }

            teleportEffect.startEffect.SetActive(true);
            teleportEffect.startEffect.GetComponent<ParticleSystem>().Play();

            // Detaching the start effect leaves it at the departure point while the body moves on.
            teleportEffect.startEffect.transform.parent = null;
            teleportEffect.startEffect.transform.position = rigidBody.worldCenterOfMass;

            // The trail effect follows the body, placed at its local centre of mass.
            teleportEffect.trailEffect.transform.parent = rigidBody.transform;
            teleportEffect.trailEffect.transform.localPosition = rigidBody.centerOfMass;

            teleportEffect.trailEffect.SetActive(true);
            teleportEffect.trailEffectParticleRenderer.enabled = true;
            teleportEffect.trailEffectParticleSystem.Play();

            TrailRenderer[] trails = teleportEffect.trailRenderers;

            foreach (TrailRenderer trailRenderer in trails)
            {
                trailRenderer.enabled = true;

                // On the first start the original trail length is captured; on later starts it is
                // written back after EndTeleport set it to -1.
                if (remoteTrailTime == 0f)
                {
                    remoteTrailTime = trailRenderer.time;
                }
                else
                {
                    trailRenderer.time = remoteTrailTime;
                }
            }

            Transform rbTransform = rigidBody.transform;
            // Only the body and its direct children change layer; deeper descendants keep theirs.
            // EndTeleport restores them.
            rbTransform.gameObject.layer = PhysicsLayers.ExcludedColliders;

            Int32 iChild;

            for (iChild = 0; iChild < rbTransform.childCount; iChild++)
            {
                rbTransform.GetChild(iChild).gameObject.layer = PhysicsLayers.ExcludedColliders;
            }
        }
        else
        {
            var teleportEffect = teleportEffects[playerClientTimerID];

            if (TargetSelector.IsSameGroupAsPlayer(TargetType.Player, playerId))
            {
                teleportEffect.endEffect.GetComponent<EventTrigger>()._eventName = ResourceStrings.Lookup(-700157701);
            }

            // A fresh routine per call lets several machines' end sequences run at once;
            // ClearChain's end sequence uses teleportEndTask instead.
            TaskRunner.Instance.AllocateNewTask().Start(EndTeleport(teleportEffect, playerClientTimerID, rigidBody), true);
        }
    }

    /// <summary>
    /// Level listener of the local teleport modules. When idle it starts Teleport for the local
    /// machine, whatever player_id says. When busy it dispatches the module event straight away, as
    /// Teleport also does when the jump is too short.
    /// </summary>
    private void OnModeChanged(ModuleType weapon, Int32 player_id)
    {
        if (!isTeleporting)
        {
            var playerTimeID = PlayerEntities.GetStored(TargetType.Player, TargetSelector.GetPlayerId());
            var moduleView = ModuleViews.GetMachineView(playerTimeID);
            var rigidbody = PlayerBodies.Get(TargetType.Player, playerTimeID);

            teleportTask.Start(Teleport(player_id, mainCamera, rigidbody, moduleView, playerTimeID), true);
        }
        else
        {
            ModuleController.Dispatch(ModuleType.TeleportModule, player_id);
        }
    }

    /// <summary>
    /// Broadcasts the start or stop state so other clients can run PlayTeleportEffects.
    /// </summary>
    private void SendTeleportEffect(Boolean param, int playerId, Int32 timerId)
    {
        teleportMessage.SetState(param, playerId, timerId);
        NetworkSender.SendEvent(NetworkEvents.NetworkEvent.BroadcastActivateTeleportEffect, teleportMessage);
    }

    /// <summary>
    /// Picks a destination from the aim ray, backs off from overlaps and clamps height. A move of 6
    /// units or less is not performed; the module event is dispatched instead. Otherwise the body
    /// is moved kinematically at constant speed while effects and camera run, and it waits for the
    /// camera to finish. It then restores layers and velocity, steadies blade machines for 0.1 s
    /// and clears trails after about 1 s.
    /// </summary>
    private IEnumerator Teleport(Int32 playerId, Camera camera, Rigidbody body, MachineViewContext moduleView, Int32 machineId)
    {
        MachineInfo machineInfo = moduleView.machineInfo;
        floatingTarget = false;

        Single moveDistance = weaponStats.moduleRange;
        // machineRadius is half the largest machine extent; a size of (4, 2, 6) gives 3.
        Single machineRadius = machineInfo.MachineSize.x;

        if (machineInfo.MachineSize.z > machineRadius)
        {
            machineRadius = machineInfo.MachineSize.z;
        }
        if (machineInfo.MachineSize.y > machineRadius)
        {
            machineRadius = machineInfo.MachineSize.y;
        }
        machineRadius /= 2f;

        // Aims through the middle of the screen; the integer division floors odd sizes.
        Vector3 screenCenter = new Vector3(Screen.width / 2, Screen.height / 2, 1);
        Ray aimRay = camera.ScreenPointToRay(screenCenter);

        RaycastHit groundHit = new RaycastHit();
        Vector3 surfaceNormal = Vector3.up;
        Quaternion targetRotation = body.rotation;

        RaycastHit wallHit;
        // Only surfaces in the zye mask within module range count, and trigger colliders are
        // ignored.
        bool hasWallHit = Physics.Raycast(aimRay, out wallHit, weaponStats.moduleRange, PhysicsLayers.zye, QueryTriggerInteraction.Ignore);
        Boolean hasGroundHit = false;

        Vector3 destination;
        Vector3 finalPosition;

        if (hasWallHit)
        {
            destination = wallHit.point;
            surfaceNormal = wallHit.normal;
            // The ground probe starts one machine height above the hit, so it can find the ground
            // under a wall hit.
            var hoverPoint = destination + Vector3.up * machineInfo.MachineSize.y;

            var localCenterOfMass = body.centerOfMass;
            var baseHeight = machineInfo.MachineCenter.y - machineInfo.MachineSize.y * 0.5f;
            var heightOffset = localCenterOfMass.y - baseHeight;
            // This leaves localCenterOfMass.y at baseHeight - 0.2. For example, a centre y of 1
            // and a size y of 2 give a baseHeight of 0; a centre of mass y of 0.7 gives an offset
            // of 0.7, so y becomes -0.2.
            localCenterOfMass.y -= 0.2f + heightOffset;

            // Searches up to 16 units down for ground in GroundMask.
            hasGroundHit = Physics.Raycast(hoverPoint, Vector3.down, out groundHit, 16, PhysicsLayers.GroundMask);

            // A hit normal more than 90 degrees from up faces downward, so no ground landing is
            // used under it.
            if (Vector3.Angle(Vector3.up, wallHit.normal) > 90)
            {
                hasGroundHit = false;
            }

            if (hasGroundHit)
            {
                // Tilts the current orientation so the machine's up follows the ground normal.
                Quaternion alignRotation = Quaternion.FromToRotation(Vector3.up, groundHit.normal);
                targetRotation = alignRotation * body.rotation;

                destination = groundHit.point;
                surfaceNormal = groundHit.normal;
            }

            // Turns the contact point into a body position. The machine's base lands 0.2 units
            // above the point along the rotated up, with the centre of mass directly over it.
            destination = destination - targetRotation * localCenterOfMass;

            // finalPosition is only the overlap probe point. On surfaces tilted more than 30
            // degrees from the body's up, the destination itself moves out 2.5 radii along the
            // normal and the probe stays at the hit. Otherwise the destination stays and the probe
            // sits 2.5 radii out. A radius of 2 gives 5 units.
            if (hasGroundHit)
            {
                if (Vector3.Angle(body.transform.up, groundHit.normal) > 30)
                {
                    destination = destination + groundHit.normal * machineRadius * 2.5f;
                    finalPosition = groundHit.point;
                }
                else
                {
                    finalPosition = groundHit.point + groundHit.normal * machineRadius * 2.5f;
                }
            }
            else if (Vector3.Angle(body.transform.up, wallHit.normal) > 30)
            {
                destination = destination + wallHit.normal * machineRadius * 2.5f;
                finalPosition = wallHit.point;
            }
            else
            {
                finalPosition = wallHit.point + wallHit.normal * machineRadius * 2.5f;
            }
        }
        else
        {
            // With nothing hit, the destination is the full module range along the aim ray.
            destination = aimRay.origin + aimRay.direction * moveDistance;

            // Ground within machineRadius below puts the probe 2.5 radii above; no ground marks an
            // arrival in the air.
            if (Physics.Raycast(destination, Vector3.down, machineRadius, PhysicsLayers.GroundMask))
            {
                finalPosition = destination + Vector3.up * machineRadius * 2.5f;
                groundBelowTarget = true;
            }
            else
            {
                finalPosition = destination;
                groundBelowTarget = false;
                floatingTarget = true;
            }
        }

        var direction = (destination - body.position).normalized;
        Collider[] overlaps;
        // The probe sphere has the machine's radius and tests the zye and zyk masks.
        var overlapCount = PhysicsOverlapUtility.OverlapSphereNonAlloc(ref finalPosition, machineRadius, PhysicsLayers.zye | PhysicsLayers.zyk, out overlaps);
        moveDistance = Vector3.Distance(body.position, destination);

        // When the landing spot overlaps, the direction is taken from a start offset 2.5 radii
        // along the surface normal. The destination then steps back 2.5 radii at a time until the
        // sphere is clear or the distance runs out. For example, a radius of 2 over 20 units
        // allows at most 4 steps of 5; a run-out distance then falls below 6 and the teleport is
        // not performed.
        if (overlapCount > 0)
        {
            if (hasWallHit)
            {
                if (hasGroundHit)
                {
                    direction = (destination - (body.position + groundHit.normal * machineRadius * 2.5f)).normalized;
                }
                else
                {
                    direction = (destination - (body.position + wallHit.normal * machineRadius * 2.5f)).normalized;
                }
            }
            else if (groundBelowTarget)
            {
                direction = (destination - (body.position + Vector3.up * machineRadius * 2.5f)).normalized;
            }

            while (overlapCount > 0 && moveDistance > 0)
            {
                destination -= direction * machineRadius * 2.5f;
                moveDistance -= machineRadius * 2.5f;
                finalPosition = destination;
                overlapCount = PhysicsOverlapUtility.OverlapSphereNonAlloc(ref finalPosition, machineRadius,
                    PhysicsLayers.zye | PhysicsLayers.zyk, out overlaps);
            }
        }

        // The height used for the limit may be scaled by the hover controller; the excess measured
        // on that value is subtracted from the unscaled y. A limit of 100 and a height of 112
        // lower y by 12.
        var groundLimit = BoundsProvider.GetRange();
        float groundHeight;

        if (hoverController == null)
        {
            groundHeight = destination.y;
        }
        else
        {
            groundHeight = hoverController.ScaleByHeightModifier(destination.y);
        }

        if (groundHeight > groundLimit)
        {
            var heightExcess = groundHeight - groundLimit;
            destination.y -= heightExcess;
            moveDistance = Vector3.Distance(body.position, destination);
        }

        // Jumps of 6 units or less are not performed; the module event is dispatched as if the
        // module were busy.
        if (moveDistance > 6f)
        {
            body.rotation = targetRotation;

            if (bladeManager != null)
            {
                // Lifts the destination along the surface normal by the blade hover height, so
                // blade machines arrive at hover height.
                destination = destination + surfaceNormal * bladeManager.GetHoverHeight(null);
            }

            // Set before the body leaves, so OnModeChanged and ClearChain see the teleport from
            // here on.
            isTeleporting = true;
            Transform bodyTransform = body.transform;
            bodyTransform.gameObject.layer = PhysicsLayers.ExcludedColliders;
            Int32 childIndex;

            for (childIndex = 0; childIndex < bodyTransform.childCount; childIndex++)
            {
                bodyTransform.GetChild(childIndex).gameObject.layer = PhysicsLayers.ExcludedColliders;
            }

            // Recomputed after the hover lift; the camera target below is offset along it.
            direction = (destination - body.position).normalized;
            // Velocities are kept for after landing. Kinematic mode keeps physics from fighting
            // the scripted move.
            var savedVelocity = body.velocity;
            var savedAngularVelocity = body.angularVelocity;
            body.isKinematic = true;
            // The routine's playerId argument is sent as the timer id.
            SendTeleportEffect(true, TargetSelector.GetPlayerId(), playerId);

            var renderers = machineRenderers[machineId];
            foreach (Renderer renderer in renderers)
            {
                renderer.enabled = false;
            }

            var trails = machineTrails[machineId];
            foreach (XWeaponTrail weaponTrail in trails)
            {
                weaponTrail.enabled = false;
            }

            var effect = teleportEffects[machineId];
            effect.startEffect.SetActive(true);
            effect.startEffect.GetComponent<ParticleSystem>().Play();
            effect.startEffect.transform.parent = null;
            effect.startEffect.transform.position = body.worldCenterOfMass;

            effect.trailEffect.transform.parent = body.transform;
            effect.trailEffect.transform.localPosition = body.centerOfMass;

            effect.trailEffect.SetActive(true);
            effect.trailEffectParticleRenderer.enabled = true;
            effect.trailEffectParticleSystem.Play();

            TrailRenderer[] trailRenderers = effect.trailRenderers;

            foreach (TrailRenderer trailRenderer in trailRenderers)
            {
                trailRenderer.enabled = true;

                if (localTrailTime == 0f)
                {
                    localTrailTime = trailRenderer.time;
                }
                else
                {
                    trailRenderer.time = localTrailTime;
                }
            }

            teleportCamera.SetLocked(false);
            var startPosition = teleportCamera.GetPosition();
            var elapsed = 0f;

            moveDistance = Vector3.Distance(body.position, destination);

            // Constant speed of moveDistance / teleportTime per second, so the trip lasts about
            // teleportTime. For example, 30 units over 0.5 s gives 60 units per second. It stops
            // within 0.1 units of the destination.
            while (Vector3.SqrMagnitude(destination - body.position) > 0.010000001f)
            {
                body.position = Vector3.MoveTowards(body.position, destination, moveDistance / weaponStats.teleportTime * Time.deltaTime);
                elapsed += Time.deltaTime;

                // The camera and screen effects start once, after cameraDelay, aimed at the start
                // position moved along the travel direction by the full distance.
                if (elapsed >= weaponStats.cameraDelay && !teleportCamera.IsEnabled())
                {
                    teleportCamera.SetEnabled(true);
                    teleportCamera.SetSpeed(weaponStats.cameraTime);

                    var cameraPosition = startPosition + direction * moveDistance;
                    teleportCamera.SetPosition(cameraPosition);
                    mainCamera.GetComponent<CloakCameraEffect>().cloakCameraEffect.SetActive(true);

                    cloakFadeTask.Start(FadeCloak(), true);
                    vignetteTask.Start(AnimateVignette(), true);
                    aberrationTask.Start(AnimateAberration(), true);
                }

                yield return null;
            }

            // A trip shorter than cameraDelay still gets the camera and screen effects, started on
            // arrival.
            if (elapsed < weaponStats.cameraDelay)
            {
                teleportCamera.SetEnabled(true);
                teleportCamera.SetSpeed(weaponStats.cameraTime);

                var cameraTarget = startPosition + direction * moveDistance;
                teleportCamera.SetPosition(cameraTarget);
                Camera.main.GetComponent<CloakCameraEffect>().cloakCameraEffect.SetActive(true);

                cloakFadeTask.Start(FadeCloak(), true);
                vignetteTask.Start(AnimateVignette(), true);
                aberrationTask.Start(AnimateAberration(), true);
            }

            if (floatingTarget)
            {
                BladeController.OnArrivedInAir();
                MachineSetup.OnArrivedInAir();
                floatingTarget = false;
            }

            // Stop is broadcast on arrival, before waiting for the camera.
            SendTeleportEffect(false, TargetSelector.GetPlayerId(), playerId);

            foreach (Renderer renderer in renderers)
            {
                renderer.enabled = true;
            }

            foreach (XWeaponTrail weaponTrail in trails)
            {
                weaponTrail.enabled = true;
            }

            effect.trailEffect.transform.parent = null;
            effect.trailEffectParticleSystem.Stop();

            effect.endEffect.SetActive(true);
            effect.endEffect.GetComponent<ParticleSystem>().Play();
            effect.endEffect.transform.parent = null;
            effect.endEffect.transform.position = body.worldCenterOfMass;

            // The body stays kinematic and its colliders stay excluded until the teleport camera
            // disables itself.
            while (teleportCamera.IsEnabled())
            {
                yield return null;
            }

            // The body goes to zxm and its direct children to the local player layer.
            bodyTransform.gameObject.layer = PhysicsLayers.zxm;

            for (childIndex = 0; childIndex < bodyTransform.childCount; childIndex++)
            {
                bodyTransform.GetChild(childIndex).gameObject.layer = PhysicsLayers.LocalPlayerLayer;
            }

            // Saved motion is reapplied only when no zye surface lies within 8 units along it;
            // otherwise the saved velocities are not reapplied.
            if (!Physics.Raycast(body.worldCenterOfMass, savedVelocity.normalized, 8, PhysicsLayers.zye))
            {
                body.velocity = savedVelocity;
                body.angularVelocity = savedAngularVelocity;
            }

            body.isKinematic = false;
            elapsed = 0;

            // For about 0.1 s, blade machines lose angular and vertical velocity each frame, which
            // settles the landing.
            while (elapsed <= 0.1f)
            {
                if (bladeManager != null)
                {
                    body.angularVelocity = Vector3.zero;

                    body.velocity = Vector3.right * body.velocity.x +
                              Vector3.up * 0f +
                              Vector3.forward * body.velocity.z;
                }

                elapsed += Time.deltaTime;
                yield return null;
            }

            // Cleared before the trail hold, so a new teleport may begin while the old trails
            // fade.
            isTeleporting = false;

            // elapsed continues from about 0.1, so this holds about 0.9 s more.
            while (elapsed <= 1f)
            {
                elapsed += Time.deltaTime;
                yield return null;
            }

            foreach (TrailRenderer trailRenderer in trailRenderers)
            {
                // A negative time clears the trails; the next start restores localTrailTime.
                trailRenderer.time = -1;
            }

            effect.trailEffect.SetActive(false);
        }
        else
        {
            ModuleController.Dispatch(ModuleType.TeleportModule, playerId);
        }
    }

    /// <summary>
    /// Shared end sequence for remote effects and for ClearChain. It shows the machine again, plays
    /// the end effect at the body, waits remoteTrailTime, clears the trails, then restores the body
    /// to zxm and its children to the local or remote player layer by comparing the machine id with
    /// the local one.
    /// </summary>
    private IEnumerator EndTeleport(TeleportEffect effect, Int32 machineId, Rigidbody body)
    {
        var renderers = machineRenderers[machineId];
        foreach (Renderer renderer in renderers)
        {
            renderer.enabled = true;
        }

        var trails = machineTrails[machineId];

        if (trails != null)
        {
            foreach (XWeaponTrail weaponTrail in trails)
            {
                weaponTrail.enabled = true;
            }
        }

        effect.trailEffect.transform.parent = null;
        effect.trailEffectParticleSystem.Stop();

        effect.endEffect.SetActive(true);
        effect.endEffect.GetComponent<ParticleSystem>().Play();
        effect.endEffect.transform.parent = null;
        effect.endEffect.transform.position = body.worldCenterOfMass;

        float elapsed = 0f;
        // With remoteTrailTime still 0, this waits exactly one frame, since 0 <= 0.
        while (elapsed <= remoteTrailTime)
        {
            elapsed += Time.deltaTime;
            yield return null;
        }

        TrailRenderer[] trailRenderers = effect.trailRenderers;
        foreach (TrailRenderer trailRenderer in trailRenderers)
        {
            trailRenderer.time = -1;
        }

        // One frame passes between clearing the trails and deactivating the trail effect.
        yield return null;

        effect.trailEffect.SetActive(false);

        Transform bodyTransform = body.transform;
        bodyTransform.gameObject.layer = PhysicsLayers.zxm;

        Int32 currentPlayerId = PlayerEntities.GetStored(TargetType.Player, TargetSelector.GetPlayerId());

        if (machineId != currentPlayerId)
        {
            for (Int32 childIndex = 0; childIndex < bodyTransform.childCount; childIndex++)
            {
                bodyTransform.GetChild(childIndex).gameObject.layer = PhysicsLayers.RemotePlayerLayer;
            }
        }
        else
        {
            for (Int32 childIndex = 0; childIndex < bodyTransform.childCount; childIndex++)
            {
                bodyTransform.GetChild(childIndex).gameObject.layer = PhysicsLayers.LocalPlayerLayer;
            }
        }
    }

    /// <summary>
    /// Raises the cloak material value from 0 to 1 over openTime, holds it until cameraTime minus
    /// closeTime, counted from the start, then lowers it to 0 over closeTime. For example, open
    /// 0.2, close 0.3 and camera 1.0 give a ramp up over 0–0.2, a hold until 0.7 and a fade from
    /// 0.7 to 1.0.
    /// </summary>
    private IEnumerator FadeCloak()
    {
        var cloakEffect = Camera.main.GetComponent<CloakCameraEffect>();
        var elapsed = 0f;
        var alpha = 0f;
        var closeAlpha = 0f;

        while (elapsed < cloakEffect.openTime)
        {
            alpha = Mathf.Lerp(0f, 1f, elapsed / cloakEffect.openTime);
            cloakEffect.cloakEffectMaterial.material.SetFloat(ResourceStrings.Lookup(-700158934), alpha);

            elapsed += Time.deltaTime;
            yield return null;
        }

        while (elapsed < weaponStats.cameraTime - cloakEffect.closeTime)
        {
            elapsed += Time.deltaTime;
            yield return null;
        }

        elapsed = 0f;

        while (elapsed < cloakEffect.closeTime)
        {
            closeAlpha = Mathf.Lerp(1f, 0f, elapsed / cloakEffect.closeTime);
            cloakEffect.cloakEffectMaterial.material.SetFloat(ResourceStrings.Lookup(-700158934), closeAlpha);

            elapsed += Time.deltaTime;
            yield return null;
        }
    }

    /// <summary>
    /// Same three phases as FadeCloak, applied to vignette intensity. The component is enabled for
    /// the run and disabled at the end.
    /// </summary>
    private IEnumerator AnimateVignette()
    {
        var cloakEffect = Camera.main.GetComponent<CloakCameraEffect>();
        var elapsed = 0f;
        var vignette = Camera.main.GetComponent<VignetteAndChromaticAberration>();
        vignette.enabled = true;

        while (elapsed < cloakEffect.durationUpTransitionVignetting)
        {
            var intensity = Mathf.Lerp(cloakEffect.startValueVignetting, cloakEffect.endValueVignetting, elapsed / cloakEffect.durationUpTransitionVignetting);
            vignette.intensity = intensity;

            elapsed += Time.deltaTime;
            yield return null;
        }

        while (elapsed < weaponStats.cameraTime - cloakEffect.durationDownTransitionVignetting)
        {
            elapsed += Time.deltaTime;
            yield return null;
        }

        elapsed = 0f;
        while (elapsed < cloakEffect.durationDownTransitionVignetting)
        {
            var downIntensity = Mathf.Lerp(cloakEffect.endValueVignetting, cloakEffect.startValueVignetting, elapsed / cloakEffect.durationDownTransitionVignetting);
            vignette.intensity = downIntensity;

            elapsed += Time.deltaTime;
            yield return null;
        }

        vignette.enabled = false;
    }

    /// <summary>
    /// Unlike the other two, the rise and fall loops end when the value reaches its target rather
    /// than by time; Lerp clamps, so the rise stops once elapsed reaches the up duration. The hold
    /// uses elapsed from the rise, and the component's enabled state is left to AnimateVignette.
    /// </summary>
    private IEnumerator AnimateAberration()
    {
        var cloakEffect = Camera.main.GetComponent<CloakCameraEffect>();
        var elapsed = 0f;
        var vignette = Camera.main.GetComponent<VignetteAndChromaticAberration>();
        float aberration = cloakEffect.startValueAberration;

        while (aberration < cloakEffect.endValueAberration)
        {
            aberration = Mathf.Lerp(cloakEffect.startValueAberration, cloakEffect.endValueAberration, elapsed / cloakEffect.durationUpTransitionAberration);
            vignette.chromaticAberration = aberration;

            elapsed += Time.deltaTime;
            yield return null;
        }

        while (elapsed < weaponStats.cameraTime - cloakEffect.durationDownTransitionAberration)
        {
            elapsed += Time.deltaTime;
            yield return null;
        }

        elapsed = 0f;
        while (aberration > cloakEffect.startValueAberration)
        {
            aberration =
                Mathf.Lerp(cloakEffect.endValueAberration, cloakEffect.startValueAberration, elapsed / cloakEffect.durationDownTransitionAberration);
            vignette.chromaticAberration = aberration;

            elapsed += Time.deltaTime;
            yield return null;
        }
    }
}
