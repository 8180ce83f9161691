using Svelto.Command;
using Svelto.IoC;

internal sealed class LockOnNotificationCommand : IInjectableCommand<object>
{
    WeaponLoadout notification;
    [Inject]
    public NetworkSender Dispatcher { private get; set; }
    
    /// <summary>
    /// If the data is not a WeaponLoadout, null is sent.
    /// </summary>
    public ICommand Inject(object data_) { notification = data_ as WeaponLoadout; return this; }

    public void Execute()
    {
        Dispatcher.SendEvent(NetworkEvents.NetworkEvent.LockOnNotification, notification);
    }
}
