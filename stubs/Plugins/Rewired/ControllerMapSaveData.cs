// Stand-in for the Rewired input system: a controller map to save, with what identifies its
// controller.
using System;

namespace Rewired
{
    public class ControllerMapSaveData
    {
        public ControllerMap map { get; internal set; }

        public Type mapType { get; internal set; }

        public string mapTypeString { get; internal set; }

        public string controllerHardwareIdentifier { get; internal set; }
    }
}
