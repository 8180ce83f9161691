using System.Collections.Generic;

/// <summary>
/// Optional level bounds and count limit; null means unset.
/// </summary>
internal sealed class SearchFilter
{
    public List<VersionedName> entries;

    public int? levelMin;

    public int? levelMax;

    public int? countLimit;

    /// <summary>
    /// MaxValue defaults mean no timeout and no last update.
    /// </summary>
    public System.TimeSpan timeout = System.TimeSpan.MaxValue;

    public System.DateTime lastUpdate = System.DateTime.MaxValue;
}
