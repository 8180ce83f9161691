using Svelto.Command;
using Svelto.IoC;

/// <summary>
/// First of the commands run when a machine spawns: records the spawned slot as the local player's before the machine is built.
/// </summary>
internal sealed class RegisterMachineCommand : IInjectableCommand<object>, Svelto.Command.Dispatcher.IInjectableCommand, ICommand
{
    BeamSyncPacket _payload;

    [Inject]
    public TargetRegistry PlayerTargets { private get; set; }

    public ICommand Inject(object dependency)
    {
        // A payload of any other type leaves the field null, and Execute then throws.
        _payload = dependency as BeamSyncPacket;
        return this;
    }

    public void Execute()
    {
        PlayerTargets.SetPlayerId(_payload.slotIndex);
    }
}
