/*
 * Orders queue entries by status with later statuses first, then by player id. For example,
 * InBattle sorts before Invited, and two Ready entries sort in the order of their ids.
 */
using System;

internal struct QueueSlot : IComparable
{
    public enum QueueStatus
    {
        Invited,
        Ready,
        InQueue,
        InBattle
    }

    public readonly string playerId;
    public readonly QueueStatus status;

    public QueueSlot(string playerId, QueueStatus status)
    {
        this.playerId = playerId;
        this.status = status;
    }

    public int CompareTo(object obj)
    {
        // Null counts as smaller, so nulls sort first.
        if(obj == null)
            return 1;

        if(obj.GetType() != typeof(QueueSlot))
            throw new ArgumentException(ResourceStrings.Lookup(-700078980));

        var queueSlot = (QueueSlot)obj;
        var compare = -status.CompareTo(queueSlot.status);

        if(compare == 0)
            return playerId.CompareTo(queueSlot.playerId);

        return compare;
    }
}
