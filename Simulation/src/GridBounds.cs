/*
 * Integer grid bounds that start inverted, with min at int.MaxValue and max at int.MinValue on
 * each axis; the copy constructor copies both.
 */
using UnityEngine;

internal sealed class GridBounds
{
  public Int3 MinBounds = Int3.one * 2147483647;

  public Int3 MaxBounds = Int3.one * -2147483648;

  public GridBounds ()
  {
  }

  public GridBounds (GridBounds other)
  {
    this.MinBounds = other.MinBounds;
    this.MaxBounds = other.MaxBounds;
  }
}
