using Svelto.Command;
using Svelto.IoC;

/// <summary>
/// The server placed the two team bases: both positions are marked on the minimap, and each team's base,
/// built hidden from the match's page payload, is registered as the team's base target and stands where the
/// server placed it.
/// </summary>
internal sealed class TeamBaseHandler : IInjectableCommand<object>, Svelto.Command.Dispatcher.IInjectableCommand, ICommand
{
    ProjectileSnapshot _payload;

    [Inject]
    public MinimapEngine Minimap { private get; set; }

    [Inject]
    public MachineBootstrap Bases { private get; set; }

    [Inject]
    public TargetHierarchyMap BaseSlots { private get; set; }

    [Inject]
    public ComponentAssignService BasePlacement { private get; set; }

    [Inject]
    public BoardService BaseObjects { private get; set; }

    [Inject]
    public RigidbodyRegistry BaseBodies { private get; set; }

    [Inject]
    public TargetViewRegistry BaseViews { private get; set; }

    [Inject]
    public TargetRegistry2 BaseTargets { private get; set; }

    [Inject]
    public TargetRegistry BaseTeams { private get; set; }

    public ICommand Inject(object dependency)
    {
        // A payload of any other type leaves the field null, and Execute then throws.
        _payload = dependency as ProjectileSnapshot;
        return this;
    }

    public void Execute()
    {
        for (int i = 0; i < _payload.positions.Length; i++)
        {
            Minimap.SetBasePosition(_payload.positions[i], false);
            PlaceBase(i);
        }
    }

    // the team's base is the team's target: its id is the team's number
    void PlaceBase(int team)
    {
        MachineViewContext context = Bases.GetMachine(team);
        BaseSlots.Register(TargetType.TeamBase, team, team);
        BaseSlots.SetStored(TargetType.TeamBase, team, team);
        BasePlacement.Assign(TargetType.TeamBase, team, context.graphRoot);
        BaseObjects.RegisterObject(TargetType.TeamBase, team, context.machineObject);
        BaseBodies.Register(TargetType.TeamBase, team, context.moduleList[0].rigidBody);
        BaseViews.RegisterView(TargetType.TeamBase, team, context.modelSource);
        BaseTargets.AddTarget(TargetType.TeamBase, team);
        BaseTeams.AddTarget(TargetType.TeamBase, team, team);
        context.machineObject.transform.position = _payload.positions[team];
        context.machineObject.transform.rotation = _payload.rotations[team];
        context.machineObject.SetActive(true);
    }
}
