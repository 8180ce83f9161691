using Svelto.Command;

/// Sent when hit failed to land on a valid target
internal sealed class FireMissCommand : IInjectableCommand<FireShotMessage>
{
    // Dependencies
    [Svelto.IoC.Inject]
    public NetworkSender EventDispatcher { private get; set; }
    [Svelto.IoC.Inject]
    public TargetViewRegistry DataProvider { private get; set; }

    public ICommand Inject(FireShotMessage message)
    {
        fireShot = message;
        return this;
    }

    public void Execute()
    {
        EventDispatcher.SendEvent(NetworkEvents.NetworkEvent.FireMiss, fireShot);
    } // Method

    private FireShotMessage fireShot;
} // Class
