// Stand-in for the Rewired input system: the kinds of element on a controller.
namespace Rewired
{
    public enum ControllerElementType
    {
        Axis,
        Button
    }
}
