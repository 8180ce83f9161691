/*
 * Holds one player's result row; Team defaults to -1 and Stats starts empty.
 */
using System.Collections.Generic;

internal sealed class PlayerRecord
{
    public string Label;
    public int Rank;
    public bool IsLocal;
    public bool IsAlive;
    public int Team = -1;
    public Dictionary<InGameStatId, uint> Stats = new Dictionary<InGameStatId, uint>();
}
