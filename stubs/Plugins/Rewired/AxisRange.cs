// Stand-in for the Rewired input system: the part of an axis an element map uses.
namespace Rewired
{
    public enum AxisRange
    {
        Full,
        Positive,
        Negative
    }
}
