// Stand-in for the Rewired input system: whether an action is an axis or a button.
namespace Rewired
{
    public enum InputActionType
    {
        Axis,
        Button
    }
}
