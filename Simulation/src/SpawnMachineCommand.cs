/*
 * Spawns the local player's machines from a BeamSyncPacket. Inject stores the packet, and Execute
 * uses it. Execute registers the player under the packet's slot index and activates the main
 * machine view. It registers that view under the slot's left child id, stores that id as the
 * slot's Player link, and places it at the packet pose snapped to the ground. An optional defender
 * view goes through the same steps under the right child id and is then hidden. Finally the HUD,
 * the persister and the spawn notifier are told.
 */
using System;
using Svelto.Command;
using Svelto.Command.Dispatcher;
using Svelto.ES;
using UnityEngine;
using Utility;

internal sealed class SpawnMachineCommand : IInjectableCommand<object>, IInjectableCommand, ICommand
{
    [Svelto.IoC.Inject]
    public IntCounterMap PlayerStateService
    {
        private get
        {
            return this.playerStateService;
        }
        set
        {
            this.playerStateService = value;
        }
    }

    [Svelto.IoC.Inject]
    public NameIdRegistry PlayerNameRegistry
    {
        private get
        {
            return this.playerNameRegistry;
        }
        set
        {
            this.playerNameRegistry = value;
        }
    }

    [Svelto.IoC.Inject]
    public TargetHierarchyMap SlotRegistry
    {
        private get
        {
            return this.slotRegistry;
        }
        set
        {
            this.slotRegistry = value;
        }
    }

    [Svelto.IoC.Inject]
    public TargetRegistry2 TeamAssigner
    {
        private get
        {
            return this.teamAssigner;
        }
        set
        {
            this.teamAssigner = value;
        }
    }

    [Svelto.IoC.Inject]
    public TargetViewRegistry MachineStatsRegistry
    {
        private get
        {
            return this.machineStatsRegistry;
        }
        set
        {
            this.machineStatsRegistry = value;
        }
    }

    [Svelto.IoC.Inject]
    public TargetRegistry MachineIdProvider
    {
        private get
        {
            return this.machineIdProvider;
        }
        set
        {
            this.machineIdProvider = value;
        }
    }

    [Svelto.IoC.Inject]
    public ComponentAssignService ModuleRegistry
    {
        private get
        {
            return this.moduleRegistry;
        }
        set
        {
            this.moduleRegistry = value;
        }
    }

    [Svelto.IoC.Inject]
    public RigidbodyRegistry WeaponSlotRegistry
    {
        private get
        {
            return this.weaponSlotRegistry;
        }
        set
        {
            this.weaponSlotRegistry = value;
        }
    }

    [Svelto.IoC.Inject]
    public BoardService TransformRegistry
    {
        private get
        {
            return this.transformRegistry;
        }
        set
        {
            this.transformRegistry = value;
        }
    }

    [Svelto.IoC.Inject]
    public WeaponRaycastContainer WeaponRaycasts
    {
        private get
        {
            return this.weaponRaycasts;
        }
        set
        {
            this.weaponRaycasts = value;
        }
    }

    [Svelto.IoC.Inject]
    public OptionsSubmitter HudController
    {
        private get
        {
            return this.hudController;
        }
        set
        {
            this.hudController = value;
        }
    }

    [Svelto.IoC.Inject]
    public EventBus EventDispatcher
    {
        private get
        {
            return this.eventDispatcher;
        }
        set
        {
            this.eventDispatcher = value;
        }
    }

    [Svelto.IoC.Inject]
    public ApplicationEvents MachineSpawner
    {
        private get
        {
            return this.machineSpawner;
        }
        set
        {
            this.machineSpawner = value;
        }
    }

    [Svelto.IoC.Inject]
    public MachineBuilder3 SpawnNotifier
    {
        private get
        {
            return this.spawnNotifier;
        }
        set
        {
            this.spawnNotifier = value;
        }
    }

    [Svelto.IoC.Inject]
    public KeyedRegistry PlayerRoster
    {
        private get
        {
            return this.playerRoster;
        }
        set
        {
            this.playerRoster = value;
        }
    }

    [Svelto.IoC.Inject]
    public EventBroadcaster MachinePersister
    {
        private get
        {
            return this.machinePersister;
        }
        set
        {
            this.machinePersister = value;
        }
    }

    [Svelto.IoC.Inject]
    public MaterialTinter VisibilityController
    {
        private get
        {
            return this.visibilityController;
        }
        set
        {
            this.visibilityController = value;
        }
    }

    [Svelto.IoC.Inject]
    public UnityEnginesRoot EngineRoot
    {
        get
        {
            return this.engineRoot;
        }
        private set
        {
            this.engineRoot = value;
        }
    }

    /// <summary>
    /// The as-cast leaves packet null for any argument that is not a BeamSyncPacket, and Execute
    /// reads the packet straight away.
    /// </summary>
    public ICommand Inject(object obj)
    {
        this.packet = (obj as BeamSyncPacket);
        return this;
    }

    public void Execute()
    {
        Utility.Console.Log("JoinDropshipCommand.Execute");
        int slotIndex = this.packet.slotIndex;
        this.MachineIdProvider.SetPlayerId(slotIndex);
        string macId = ServiceLocator.GetInstance().GetUserName();
        MachineViewContext machineStats = this.MachineSpawner.GetMachineView(macId);
        MachineViewContext machineStats2 = this.MachineSpawner.GetDefenderMachineView(macId);
        // The current machine id is registered with the player and also becomes the reference
        // carried in each PlayerInfo raised by PlaceMachine.
        int num = MachineRegistry.GetCurrentMachineId();
        this.RegisterPlayer(slotIndex, num, macId);
        machineStats.machineObject.SetActive(true);
        // Each slot gets two derived ids from TargetHierarchyMap: the left child for the main
        // machine and the right child for the defender. The stored link set just below makes
        // Player lookups for the slot resolve to the main machine.
        int num2 = TargetHierarchyMap.GetLeftChild(slotIndex);
        GameObject gameObject = machineStats.moduleList[0].rigidBody.gameObject;
        this.RegisterMachine(slotIndex, num2, machineStats, gameObject);
        this.SlotRegistry.SetStored(TargetType.Player, slotIndex, num2);
        int num3 = machineStats.machineModel.GetCubes().GetCubeCount();
        AnalyticsTracker.TrackChoiceResult(num3, WorldSwitcher.IsPendingSwitch());
        AnalyticsTracker.TrackOptInChoice(WorldSwitcher.IsPendingSwitch());
        this.PlaceMachine(slotIndex, num, machineStats);
        // The defender view is optional. It is active only while it is registered and placed, then
        // it is deactivated.
        if (machineStats2 != null)
        {
            num2 = TargetHierarchyMap.GetRightChild(slotIndex);
            GameObject gameObject2 = machineStats2.moduleList[0].rigidBody.gameObject;
            machineStats2.machineObject.SetActive(true);
            this.RegisterMachine(slotIndex, num2, machineStats2, gameObject2);
            this.PlaceMachine(slotIndex, num, machineStats2);
            machineStats2.machineObject.SetActive(false);
        }
        this.HudController.SubmitOptions(WorldSwitcher.IsPendingSwitch(), WorldSwitcher.IsFinalized(), false);
        this.MachinePersister.Notify(macId, slotIndex);
        this.OnAssemblyCompleted(slotIndex, machineStats);
        this.SpawnNotifier.RaiseIndexSelected(slotIndex);
    }

    private void RegisterPlayer(int ctId, int pId, string macId)
    {
        this.PlayerNameRegistry.Register(ctId, macId);
        this.PlayerStateService.Add(ctId, this.packet.ownerId);
        this.MachineIdProvider.AddTarget(TargetType.Player, ctId, pId);
        this.TeamAssigner.AddTarget(TargetType.Player, ctId);
        this.PlayerRoster.Add(ctId, macId);
    }

    private void OnAssemblyCompleted(int ctId, MachineViewContext machine)
    {
    }

    /// <summary>
    /// Registers one machine view under ctRef with the collider, transform, view, rigidbody and
    /// weapon raycast services, using the first module's rigidbody to stand for the whole machine.
    /// It then marks the machine as locally owned through an added input component and builds its
    /// entity under ctRef.
    /// </summary>
    private void RegisterMachine(int ctId, int ctRef, MachineViewContext machineStats, GameObject machineEquipmentPart)
    {
        GameObject machineObject = machineStats.machineObject;
        machineStats.activeIndex = ctRef;
        this.SlotRegistry.Register(TargetType.Player, ctId, ctRef);
        this.ModuleRegistry.AssignColliderCache(TargetType.Player, ctRef, machineStats.graphRoot);
        this.TransformRegistry.Register(TargetType.Player, ctRef, machineObject);
        this.MachineStatsRegistry.RegisterView(TargetType.Player, ctRef, machineStats.modelSource);
        this.WeaponSlotRegistry.Register(TargetType.Player, ctRef, machineStats.moduleList[0].rigidBody);
        // GetComponentInChildren returns null when the part has no WeaponRaycast, and that value
        // is registered as it is.
        WeaponRaycast componentInChildren = machineEquipmentPart.GetComponentInChildren<WeaponRaycast>();
        this.WeaponRaycasts.RegisterWeaponRaycast(ctRef, componentInChildren);
        ((Simulation.IMachineOwnerComponent)machineObject.AddComponent<Simulation.MachineInputMonoBehaviour>()).isOwnedByMe = true;
        machineObject.AddComponent<Simulation.MachineInputNodeHolder>();
        this.EngineRoot.BuildEntity(ctRef, machineObject);
    }

    /// <summary>
    /// Poses the machine, applies colours with the first argument false, and raises a
    /// player-registered event. This runs once per placed view, so a machine with a defender raises
    /// the event twice for the same slot.
    /// </summary>
    private void PlaceMachine(int ctId, int ctRef, MachineViewContext machine)
    {
        this.SetSpawnPose(machine.moduleList[0].rigidBody, machine.machineInfo);
        this.VisibilityController.ApplyTeamColors(false, machine.machineObject);
        PlayerInfo message = new PlayerInfo(ctId, ServiceLocator.GetInstance().GetUserName(), ctRef, true, machine, false);
        this.EventDispatcher.RaisePlayerRegistered(message);
        this.OnAssemblyCompleted(ctId, machine);
    }

    /// <summary>
    /// Casts a ray down to 16 units against the ground, starting one machine height above the
    /// packet position. On a hit, the packet rotation is tilted onto the ground normal and the hit
    /// point becomes the target. On a miss, the packet pose is used.
    /// </summary>
    private void SetSpawnPose(Rigidbody mm, MachineInfo bb)
    {
        Quaternion quaternion = this.packet.rotation;
        Vector3 vector = this.packet.position;
        Vector3 vector2 = vector + Vector3.up * bb.MachineSize.y;
        // Vector3 is a struct, so the adjustments below change only this local copy, not the
        // rigidbody's own centre of mass.
        Vector3 centerOfMass = mm.centerOfMass;
        float num = bb.MachineCenter.y - bb.MachineSize.y * 0.5f;
        float num2 = centerOfMass.y - num;
        // This sets the offset's height to 0.2 below the machine's bottom; the horizontal centre
        // of mass stays the same. For example, MachineCenter.y 1 and MachineSize.y 2 give a bottom
        // of 0. A centre of mass at 0.8 is 0.8 above that bottom, so the offset y becomes 0.8 -
        // 1.0 = -0.2.
        centerOfMass.y -= 0.2f + num2;
        RaycastHit raycastHit;
        bool flag = Physics.Raycast(vector2, Vector3.down, out raycastHit, 16f, PhysicsLayers.GroundMask);
        if (flag)
        {
            Quaternion lhs = Quaternion.FromToRotation(Vector3.up, raycastHit.normal);
            quaternion = lhs * quaternion;
            vector = raycastHit.point;
        }
        // Continuing the example with no rotation and ground at y 5, the body goes to 5.2, so the
        // machine's bottom rests 0.2 above the ground, with the centre of mass directly over the
        // target point.
        mm.position = vector - quaternion * centerOfMass;
        mm.rotation = quaternion;
    }

    private BeamSyncPacket packet;

    private IntCounterMap playerStateService;

    private NameIdRegistry playerNameRegistry;

    private TargetHierarchyMap slotRegistry;

    private TargetRegistry2 teamAssigner;

    private TargetViewRegistry machineStatsRegistry;

    private TargetRegistry machineIdProvider;

    private ComponentAssignService moduleRegistry;

    private RigidbodyRegistry weaponSlotRegistry;

    private BoardService transformRegistry;

    private WeaponRaycastContainer weaponRaycasts;

    private OptionsSubmitter hudController;

    private EventBus eventDispatcher;

    private ApplicationEvents machineSpawner;

    private MachineBuilder3 spawnNotifier;

    private KeyedRegistry playerRoster;

    private EventBroadcaster machinePersister;

    private MaterialTinter visibilityController;

    private UnityEnginesRoot engineRoot;
}
