/*
 * Declares with CanDispatch attributes the two notification types it may send. It exposes a notify
 * event whose add and remove accessors are synchronized, and it raises each notification by
 * calling the delegate with the notification type and an argument array.
 */
using System.Runtime.CompilerServices;
using Svelto.PeersLinker;

[CanDispatch(typeof(TestItNotification))]
[CanDispatch(typeof(TestItNotificationDependency))]
public class WidgetTestDispatcher : IPeer, IPeerDispatcher
{
    private PeersLinker.NotificationDelegate _notify;

    public event PeersLinker.NotificationDelegate notify
    {
        // Synchronized makes the accessor lock on this instance.
        [MethodImpl(MethodImplOptions.Synchronized)]
        add
        {
            _notify += value;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove
        {
            _notify -= value;
        }
    }

    public void TestNotify()
    {
        // This throws NullReferenceException if no handler has subscribed to notify.
        _notify(typeof(TestItNotification), new object[0]);
    }

    public void TestNotifyDependency()
    {
        _notify(typeof(TestItNotificationDependency), new object[] { 1000 });
    }
}
