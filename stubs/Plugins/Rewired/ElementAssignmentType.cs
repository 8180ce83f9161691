// Stand-in for the Rewired input system: the kind of element an assignment binds.
namespace Rewired
{
    public enum ElementAssignmentType
    {
        KeyboardButton,
        MouseButton,
        MouseAxis,
        JoystickButton,
        JoystickAxis
    }
}
