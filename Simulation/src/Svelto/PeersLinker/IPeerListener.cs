/*
 * Defines a peer that returns the ICommand to run on a notification, selected by the notifier's
 * Type.
 */
using Svelto.Command;
using System;

namespace Svelto.PeersLinker
{
    public interface IPeerListener: IPeer
    {
        ICommand CommandExecutedOnNotification(Type notifierType);
    }
}
