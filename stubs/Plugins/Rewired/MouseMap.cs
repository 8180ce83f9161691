// Stand-in for the Rewired input system: a controller map of a Mouse.
namespace Rewired
{
    public class MouseMap : ControllerMap
    {
    }
}
