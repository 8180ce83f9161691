// Stand-in for the Rewired input system: a joystick's controller map to save.
using System;

namespace Rewired
{
    public class JoystickMapSaveData : ControllerMapSaveData
    {
        public Guid joystickHardwareTypeGuid { get; internal set; }
    }
}
