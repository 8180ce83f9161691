// Stand-in for the Rewired input system: a controller map of a Joystick.
namespace Rewired
{
    public class JoystickMap : ControllerMap
    {
    }
}
