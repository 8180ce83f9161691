/*
 * The widget test's listener peer: it listens to both test notifications and runs, for each, the
 * notification's own command.
 */
using System;
using Svelto.Command;
using Svelto.PeersLinker;

[CanListen(typeof(TestItNotification))]
[CanListen(typeof(TestItNotificationDependency))]
public class WidgetTestListener : IPeerListener
{
    public ICommand CommandExecutedOnNotification(Type notifierType)
    {
        return (ICommand)Activator.CreateInstance(notifierType);
    }
}
