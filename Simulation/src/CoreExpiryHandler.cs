using Svelto.Command;
using Svelto.IoC;

/// <summary>
/// The protonium core expired on the server: its listeners despawn it. The payload carries nothing.
/// </summary>
internal sealed class CoreExpiryHandler : ICommand
{
    [Inject]
    public GameEventHub CoreEvents { private get; set; }

    public void Execute()
    {
        CoreEvents.RaiseFinished();
    }
}
