// Stand-in for the Rewired input system: a controller map of a Keyboard.
namespace Rewired
{
    public class KeyboardMap : ControllerMap
    {
    }
}
