using Svelto.Command;
using Svelto.IoC;

/// <summary>
/// A fusion tower respawned (tower index first, owner id second): the minimap shows it in its owner's colours again; an owner id of -1 marks an unowned tower.
/// The tower joins its owner's group and its change is published, as its spawn's is, to the listeners that count the towers a team holds.
/// </summary>
internal sealed class FusionTowerRespawner : IInjectableCommand<object>, Svelto.Command.Dispatcher.IInjectableCommand, ICommand
{
    CoordinatePayload _payload;

    [Inject]
    public MinimapEngine TowerSkins { private get; set; }

    [Inject]
    public TargetRegistry TowerGroups { private get; set; }

    [Inject]
    public EventBus TowerSpawner { private get; set; }

    public ICommand Inject(object dependency)
    {
        // A payload of any other type leaves the field null, and Execute then throws.
        _payload = dependency as CoordinatePayload;
        return this;
    }

    public void Execute()
    {
        int ownerId = _payload.GetSecondValue();
        if (ownerId != -1)
        {
            TowerSkins.SetTowerTeam(MachineRegistry.GetCurrentMachineId() == ownerId, _payload.GetFirstValue());
        }
        TowerGroups.MoveTarget(TargetType.FusionTower, _payload.GetFirstValue(), ownerId);
        TowerSpawner.Publish(new TargetChangedEvent(_payload.GetFirstValue(), ownerId, MachineRegistry.GetCurrentMachineId() == ownerId, TargetType.FusionTower, null, null));
    }
}
