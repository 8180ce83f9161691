// Stand-in for the Rewired input system: the modifier keys held with a bound key.
namespace Rewired
{
    [System.Flags]
    public enum ModifierKeyFlags
    {
        None = 0,
        Control = 1,
        Shift = 2,
        Alt = 4
    }
}
