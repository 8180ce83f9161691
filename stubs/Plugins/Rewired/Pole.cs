// Stand-in for the Rewired input system: the direction an element moves an action's axis.
namespace Rewired
{
    public enum Pole
    {
        Positive,
        Negative
    }
}
