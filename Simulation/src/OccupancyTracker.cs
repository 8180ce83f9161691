/*
 * For each batch, counts the tracked ids in the owner's group, keeps the other ids in a list, and
 * fires edge events when that mix changes. Callers call Track for each id, then Flush once. Flush
 * compares the batch with the previous one, raises OnStarted or OnStopped, may pass the other ids
 * to OnBatchReady, and resets for the next batch.
 */
using UnityEngine;

internal sealed class OccupancyTracker
{
    TargetRegistry targetRegistry;

    public System.Action<int, System.Collections.Generic.List<int>, float> OnBatchReady;

    public System.Action<int> OnStarted;

    public System.Action<int> OnStopped;

    int ownerIndex;

    System.Collections.Generic.List<int> otherIds;
    int previousOtherCount;
    int ownCount;
    int previousOwnCount;
    Vector3 origin;

    float radius;

    public OccupancyTracker(TargetRegistry mapConnection, int index, Vector3 center, float radius)
    {
        OnBatchReady = IgnoreBatch;
        otherIds = new System.Collections.Generic.List<int>();
        targetRegistry = mapConnection;
        ownerIndex = index;
        SetOrigin(center);
        SetRadius(radius);
    }

    public Vector3 GetOrigin()
    {
        return origin;
    }

    void SetOrigin(Vector3 value)
    {
        origin = value;
    }

    public float GetRadius()
    {
        return radius;
    }

    void SetRadius(float value)
    {
        radius = value;
    }

    int GetOtherCount()
    {
        return otherIds.Count;
    }

    public void Track(int id)
    {
        // The group lookup chooses the bucket: ids in the owner's group only increment a count,
        // while other ids are stored. Tracking an id twice counts it twice.
        int playerIndex = targetRegistry.GetGroup(TargetType.Player, id);

        if (IsOtherGroup(playerIndex))
        {
            otherIds.Add(id);
        }
        else
        {
            ownCount++;
        }
    }

    public void Flush(float delta)
    {
        // Started takes precedence over stopped. For example, with the previous batch at 0 own and
        // 0 other and this batch at 0 own and 2 other, OthersArrived is true and there is no own,
        // so OnStarted fires. If the next batch is 1 own and 2 other, OwnArrived with others
        // present fires OnStopped.
        if (OthersArrived() && !HasOwn() || OwnLeft() && HasOthers())
        {
            OnStarted(ownerIndex);
        }
        else if (OthersLeft() && !HasOwn() || OwnArrived() && HasOthers())
        {
            OnStopped(ownerIndex);
        }

        // Runs whenever the batch is not mixed, including when it is empty or holds only the
        // owner's ids. It receives the live list, which is cleared right after, so a handler has
        // to copy it to keep the ids.
        if (!HasOwn() || !HasOthers())
        {
            OnBatchReady(ownerIndex, otherIds, delta);
        }

        // The current counts become the previous ones before the reset; the arrived and left
        // checks compare against them on the next Flush.
        previousOtherCount = GetOtherCount();
        otherIds.Clear();
        previousOwnCount = ownCount;
        ownCount = 0;
    }

    bool OthersArrived()
    {
        return previousOtherCount == 0 && GetOtherCount() > 0;
    }

    bool IsOtherGroup(int playerIndexTemp)
    {
        return !(playerIndexTemp == ownerIndex);
    }

    bool HasOwn()
    {
        return ownCount > 0;
    }

    bool OthersLeft()
    {
        return GetOtherCount() == 0 && previousOtherCount > 0;
    }


    bool OwnLeft()
    {
        return ownCount == 0 && previousOwnCount > 0;
    }

    bool HasOthers()
    {
        return GetOtherCount() > 0;
    }

    bool OwnArrived()
    {
        return previousOwnCount == 0 && ownCount > 0;
    }

    private static void IgnoreBatch(int index, System.Collections.Generic.List<int> ids, float delta)
    {
    }
}
