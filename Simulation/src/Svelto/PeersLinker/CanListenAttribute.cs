/*
 * Names a notification type that a listener peer runs a command for.
 */
using System;

namespace Svelto.PeersLinker
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class CanListenAttribute : Attribute
    {
        public CanListenAttribute(Type notificationType)
        {
            this.notificationType = notificationType;
        }

        public Type notificationType { get; private set; }
    }
}
