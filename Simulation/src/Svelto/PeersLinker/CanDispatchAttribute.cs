/*
 * Names a notification type that a dispatcher peer raises.
 */
using System;

namespace Svelto.PeersLinker
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class CanDispatchAttribute : Attribute
    {
        public CanDispatchAttribute(Type notificationType)
        {
            this.notificationType = notificationType;
        }

        public Type notificationType { get; private set; }
    }
}
