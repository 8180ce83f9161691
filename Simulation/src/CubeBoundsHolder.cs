using UnityEngine;

/// <summary>
/// The bounds of all the collider groups of a robot, grown as groups are added; the nodes and
/// entries of the bounds hierarchy share it to weigh their own bounds against the whole.
/// </summary>
internal sealed class CubeBoundsHolder
{
    public Bounds cubeBounds;
}
