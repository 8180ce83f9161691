// Stand-in for the Rewired input system: a joystick's calibration to save (no joystick connects to
// the stand-in, so there is none).
using System;

namespace Rewired
{
    public class JoystickCalibrationMapSaveData : CalibrationMapSaveData
    {
        public Guid joystickHardwareTypeGuid { get; internal set; }
    }
}
