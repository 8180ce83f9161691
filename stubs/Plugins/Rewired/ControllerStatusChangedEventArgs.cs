// Stand-in for the Rewired input system: a controller that connected or disconnected.
using System;

namespace Rewired
{
    public class ControllerStatusChangedEventArgs : EventArgs
    {
        public int controllerId { get; internal set; }

        public ControllerType controllerType { get; internal set; }
    }
}
