using Svelto.Command;
using Svelto.IoC;

/// <summary>
/// Another player's lock-on state changed (shooter in Slot, target in Level, lock stage in Tier): the lock-on listeners hear it, a full lock being stage 3.
/// </summary>
internal sealed class LockOnBroadcaster : IInjectableCommand<object>, Svelto.Command.Dispatcher.IInjectableCommand, ICommand
{
    WeaponLoadout _payload;

    [Inject]
    internal Simulation.LockOnStateObservable LockOnState { private get; set; }

    [Inject]
    internal TargetHierarchyMap MachineIds { private get; set; }

    public ICommand Inject(object dependency)
    {
        // A payload of any other type leaves the field null, and Execute then throws.
        _payload = dependency as WeaponLoadout;
        return this;
    }

    public void Execute()
    {
        Simulation.LockOnData data = new Simulation.LockOnData(_payload.Slot, _payload.Level, MachineIds.GetStored(TargetType.Player, _payload.Level), _payload.Tier == 3);
        LockOnState.Dispatch(ref data);
    }
}
