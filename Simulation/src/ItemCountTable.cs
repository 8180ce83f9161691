using System;
using System.Collections.Generic;

/// <summary>
/// Maps an item id to its count and starts out empty.
/// </summary>
sealed class ItemCountTable
{
    public Dictionary<UInt32, UInt32> ItemCounts;

    public ItemCountTable()
    {
        ItemCounts                   = new Dictionary<UInt32, UInt32>();
    }
}
