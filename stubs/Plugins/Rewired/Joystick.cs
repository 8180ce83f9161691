// Stand-in for the Rewired input system: a joystick. The engine stand-in has no joystick input, so
// none is ever connected.
using System;

namespace Rewired
{
    public class Joystick : Controller
    {
        internal Joystick(int id, string name) : base(id, ControllerType.Joystick, name, "JoystickMap")
        {
        }

        public Guid hardwareTypeGuid { get; internal set; }

        internal override float ElementValue(ActionElementMap map)
        {
            return 0f;
        }

        internal override ControllerPollingInfo PollFirstButton()
        {
            return default(ControllerPollingInfo);
        }
    }
}
