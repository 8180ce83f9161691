// Stand-in for the Rewired input system: the kinds of controller.
namespace Rewired
{
    public enum ControllerType
    {
        Keyboard,
        Mouse,
        Joystick
    }
}
