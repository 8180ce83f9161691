using System.Collections.Generic;

internal sealed class ItemGroupTable
{
    public ItemGroupTable()
    {
    }

    /// <summary>
    /// Deep copy: each group list is rebuilt, so edits to the copy leave the source lists
    /// untouched. The source must have non-null groups.
    /// </summary>
    public ItemGroupTable(ItemGroupTable source)
    {
        this.groups = new Dictionary<uint, List<uint>>();
        using (Dictionary<uint, List<uint>>.Enumerator enumerator = source.groups.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                KeyValuePair<uint, List<uint>> current = enumerator.Current;
                List<uint> list = new List<uint>();
                for (int i = 0; i < current.Value.Count; i++)
                {
                    list.Add(current.Value[i]);
                }
                this.groups.Add(current.Key, list);
            }
        }
        this.minimumScore = source.minimumScore;
    }

    internal Dictionary<uint, List<uint>> groups;

    /// <summary>
    /// Starts at float.MinValue, so any score clears the minimum until one is set.
    /// </summary>
    internal float minimumScore = float.MinValue;
}
