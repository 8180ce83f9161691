using Svelto.Command;
using Svelto.ES;
using Svelto.IoC;

/// <summary>
/// Registers a machine the game built itself (an AI opponent) as a player of the battle: its name,
/// its kill count, its team, its being alive, its machine slot and view, its root object, its body and collider cache, its weapon
/// raycast, its input (the AI's control reaches its weapons), its entity, and finally tells the player listeners it
/// was registered. Inject must run first.
/// </summary>
internal sealed class SpawnMachineCommand2 : ICommand
{
    int _playerId;
    int _teamId;
    string _playerName;
    MachineViewContext _machine;

    [Inject]
    public NameIdRegistry PlayerNameRegistry { private get; set; }

    [Inject]
    public IntCounterMap KillCounts { private get; set; }

    [Inject]
    public TargetRegistry TeamAssigner { private get; set; }

    [Inject]
    public TargetHierarchyMap SlotRegistry { private get; set; }

    [Inject]
    public TargetViewRegistry MachineStatsRegistry { private get; set; }

    [Inject]
    public RigidbodyRegistry RigidbodyRegistry { private get; set; }

    [Inject]
    public BoardService RootRegistry { private get; set; }

    [Inject]
    public TargetRegistry2 LivePlayers { private get; set; }

    [Inject]
    public ComponentAssignService ColliderCaches { private get; set; }

    [Inject]
    public WeaponRaycastContainer WeaponRaycasts { private get; set; }

    [Inject]
    public EventBus EventDispatcher { private get; set; }

    [Inject]
    public UnityEnginesRoot EngineRoot { private get; set; }

    public SpawnMachineCommand2 Inject(int playerId, int teamId, string playerName, MachineViewContext machine)
    {
        _playerId = playerId;
        _teamId = teamId;
        _playerName = playerName;
        _machine = machine;
        return this;
    }

    public void Execute()
    {
        int machineId = TargetHierarchyMap.GetLeftChild(_playerId);
        _machine.activeIndex = machineId;

        PlayerNameRegistry.Register(_playerId, _playerName);
        KillCounts.Add(_playerId, 0);
        TeamAssigner.AddTarget(TargetType.Player, _playerId, _teamId);
        LivePlayers.AddTarget(TargetType.Player, _playerId);
        SlotRegistry.Register(TargetType.Player, _playerId, machineId);
        SlotRegistry.SetStored(TargetType.Player, _playerId, machineId);
        MachineStatsRegistry.RegisterView(TargetType.Player, machineId, _machine.modelSource);
        RigidbodyRegistry.Register(TargetType.Player, machineId, _machine.moduleList[0].rigidBody);
        RootRegistry.Register(TargetType.Player, machineId, _machine.machineObject);
        ColliderCaches.Assign(TargetType.Player, machineId, _machine.graphRoot);
        WeaponRaycasts.RegisterWeaponRaycast(machineId, _machine.machineObject.GetComponentInChildren<WeaponRaycast>());
        _machine.machineObject.AddComponent<Simulation.MachineInputMonoBehaviour>();
        _machine.machineObject.AddComponent<Simulation.MachineInputNodeHolder>();
        EngineRoot.BuildEntity(machineId, _machine.machineObject);

        EventDispatcher.RaisePlayerRegistered(new PlayerInfo(_playerId, _playerName, _teamId, false, _machine, true));
    }
}
