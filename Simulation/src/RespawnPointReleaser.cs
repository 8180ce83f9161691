using Svelto.Command;
using Svelto.IoC;

/// <summary>
/// The server freed a respawn point: the machine of the player it names settles there.
/// </summary>
internal sealed class RespawnPointReleaser : IInjectableCommand<object>, Svelto.Command.Dispatcher.IInjectableCommand, ICommand
{
    MachineStateData _payload;

    [Inject]
    public PhysicsEngine MachinePlacer { private get; set; }

    public ICommand Inject(object dependency)
    {
        // A payload of any other type leaves the field null, and Execute then throws.
        _payload = dependency as MachineStateData;
        return this;
    }

    public void Execute()
    {
        MachinePlacer.BeginSettle(_payload);
    }
}
