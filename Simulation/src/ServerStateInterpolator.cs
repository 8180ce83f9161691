/// <summary>
/// Moves remote character bodies and the weapon target point along buffered server snapshots, using
/// a local clock.
/// </summary>
internal sealed class ServerStateInterpolator : IMachineUpdater
{
    private PlayerHistoryBuffer<PlayerPhysicsHistory> history;

    private System.Collections.Generic.List<CharacterView> characters;

    private WeaponRaycast weaponRaycast;

    private float currentTime;

    private int playerId = -1;

    public ServerStateInterpolator
    (
            int id,
            PlayerHistoryBuffer<PlayerPhysicsHistory> historyBuffer,
            System.Collections.Generic.List<CharacterView> characterViews,
            WeaponRaycast raycast,
            IServerTimeClient timeClient
    )
    {
        playerId = id;
        history = historyBuffer;
        characters = characterViews;
        weaponRaycast = raycast;
        currentTime = timeClient.time;
    }

    public void SetPing(float ping)
    {
    }

    public void OnEnable()
    {
    }

    public float GetCurrentTime()
    {
        return currentTime;
    }

    /// <summary>
    /// Ratio of the observed snapshot spacing to Unity's send interval. With a 1 s span, 20
    /// snapshots and sendRate 20, it gives 0.05/0.05 = 1. Returns 1 when the span is at most 1 ms
    /// or there is at most one snapshot.
    /// </summary>
    public float GetTimeScale()
    {
        float scale = 1f;
        float newest = GetNewestTimeStamp();
        float oldest = GetOldestTimeStamp();
        int count = CountSnapshots();
        float span = newest - oldest;
        if (span > 0.001f && count > 1)
        {
            float averageInterval = span / count;
            float sendInterval = 1f / UnityEngine.Network.sendRate;
            scale = averageInterval / sendInterval;
        }

        return scale;
    }

    public void FixedTick(float deltaTime)
    {
        if (history == null || characters == null)
        {
            return;
        }

        float newest = GetNewestTimeStamp();
        float oldest = GetOldestTimeStamp();
        // Fewer than 20 valid snapshots: log and leave the bodies where they are.
        if (CountSnapshots() < 20)
        {
            EdsConsole.Print(ResourceStrings.Lookup(-700058858) + playerId);
            return;
        }

        // If the clock runs past either end of the buffer, it snaps to one second after the oldest
        // snapshot.
        if (currentTime > newest)
        {
            currentTime = oldest + 1f;
        }

        if (currentTime < oldest)
        {
            currentTime = oldest + 1f;
        }

        int index = 0;
        foreach (CharacterView character in characters)
        {
            // The index counts only characters that have a body, so the snapshot slot order must
            // match that filtered order.
            if (character.rigidBody != null)
            {
                UnityEngine.Vector3 position = InterpolatePosition(index, currentTime);
                UnityEngine.Quaternion rotation = InterpolateRotation(index, currentTime);
                // Non-kinematic bodies move through the physics API; kinematic ones have their
                // pose set directly.
                if (!character.rigidBody.isKinematic)
                {
                    character.rigidBody.MovePosition(position);
                    character.rigidBody.MoveRotation(rotation);
                }
                else
                {
                    character.rigidBody.position = position;
                    character.rigidBody.rotation = rotation;
                }

                index++;
            }
        }

        weaponRaycast.targetPoint = InterpolateTargetPoint(currentTime);
    }

    private UnityEngine.Vector3 InterpolatePosition(int index, float time)
    {
        PlayerPhysicsHistory previous = null;
        PlayerPhysicsHistory next = null;
        // Finds the nearest snapshot at or before the time and the nearest one after it. With one
        // side missing, that side's value is used, and with neither, zero.
        float previousTime = float.MinValue;
        float nextTime = float.MaxValue;
        int capacity = history.Capacity();
        for (int i = 0; i < capacity; i++)
        {
            PlayerPhysicsHistory snapshot = history.Get(i);
            if (snapshot.timeStamp > time && snapshot.timeStamp < nextTime)
            {
                next = snapshot;
                nextTime = snapshot.timeStamp;
            }

            if (snapshot.timeStamp <= time && snapshot.timeStamp > previousTime)
            {
                previous = snapshot;
                previousTime = snapshot.timeStamp;
            }
        }

        // Only used when both ends exist; otherwise the sentinels could produce inf or NaN.
        float progress = (time - previousTime) / (nextTime - previousTime);
        if (previous == null && next != null)
        {
            return next.Snapshots[index].WorldCenterOfMass;
        }

        if (previous != null && next == null)
        {
            return previous.Snapshots[index].WorldCenterOfMass;
        }

        if (next == null && previous == null)
        {
            return UnityEngine.Vector3.zero;
        }

        return UnityEngine.Vector3.Lerp(previous.Snapshots[index].WorldCenterOfMass, next.Snapshots[index].WorldCenterOfMass, progress);
    }

    private UnityEngine.Quaternion InterpolateRotation(int index, float time)
    {
        PlayerPhysicsHistory previous = null;
        PlayerPhysicsHistory next = null;
        float previousTime = float.MinValue;
        float nextTime = float.MaxValue;
        int capacity = history.Capacity();
        for (int i = 0; i < capacity; i++)
        {
            PlayerPhysicsHistory snapshot = history.Get(i);
            if (snapshot.timeStamp > time && snapshot.timeStamp < nextTime)
            {
                next = snapshot;
                nextTime = snapshot.timeStamp;
            }

            if (snapshot.timeStamp <= time && snapshot.timeStamp > previousTime)
            {
                previous = snapshot;
                previousTime = snapshot.timeStamp;
            }
        }

        float progress = (time - previousTime) / (nextTime - previousTime);
        if (previous == null && next != null)
        {
            return next.Snapshots[index].Rotation;
        }

        if (previous != null && next == null)
        {
            return previous.Snapshots[index].Rotation;
        }

        if (next == null && previous == null)
        {
            return UnityEngine.Quaternion.identity;
        }

        return UnityEngine.Quaternion.Slerp(previous.Snapshots[index].Rotation, next.Snapshots[index].Rotation, progress);
    }

    private UnityEngine.Vector3 InterpolateTargetPoint(float time)
    {
        PlayerPhysicsHistory previous = null;
        PlayerPhysicsHistory next = null;
        float previousTime = float.MinValue;
        float nextTime = float.MaxValue;
        int capacity = history.Capacity();
        for (int i = 0; i < capacity; i++)
        {
            PlayerPhysicsHistory snapshot = history.Get(i);
            if (snapshot.timeStamp > time && snapshot.timeStamp < nextTime)
            {
                next = snapshot;
                nextTime = snapshot.timeStamp;
            }

            if (snapshot.timeStamp <= time && snapshot.timeStamp > previousTime)
            {
                previous = snapshot;
                previousTime = snapshot.timeStamp;
            }
        }

        float progress = (time - previousTime) / (nextTime - previousTime);
        if (previous == null && next != null)
        {
            return next.Owner.velocity;
        }

        if (previous != null && next == null)
        {
            return previous.Owner.velocity;
        }

        if (next == null && previous == null)
        {
            return UnityEngine.Vector3.zero;
        }

        return UnityEngine.Vector3.Lerp(previous.Owner.velocity, next.Owner.velocity, progress);
    }

    /// <summary>
    /// Negative time stamps mark empty slots. Returns -1 when no slot is valid; GetNewestTimeStamp
    /// works the same way.
    /// </summary>
    private float GetOldestTimeStamp()
    {
        float oldest = float.MaxValue;
        bool found = false;
        int capacity = history.Capacity();
        for (int i = 0; i < capacity; i++)
        {
            PlayerPhysicsHistory snapshot = history.Get(i);
            if (snapshot.timeStamp >= 0f && snapshot.timeStamp < oldest)
            {
                oldest = snapshot.timeStamp;
                found = true;
            }
        }

        if (found)
        {
            return oldest;
        }

        return -1f;
    }

    private float GetNewestTimeStamp()
    {
        float newest = float.MinValue;
        bool found = false;
        int capacity = history.Capacity();
        for (int i = 0; i < capacity; i++)
        {
            PlayerPhysicsHistory snapshot = history.Get(i);
            if (snapshot.timeStamp >= 0f && snapshot.timeStamp > newest)
            {
                newest = snapshot.timeStamp;
                found = true;
            }
        }

        if (found)
        {
            return newest;
        }

        return -1f;
    }

    /// <summary>
    /// The local clock advances each frame; FixedTick reads it and clamps it to the buffer.
    /// </summary>
    public void Tick(float deltaTime)
    {
        currentTime += deltaTime;
    }

    private int CountSnapshots()
    {
        int found = 0;
        int capacity = history.Capacity();
        for (int i = 0; i != capacity; i++)
        {
            PlayerPhysicsHistory snapshot = history.Get(i);
            if (snapshot.timeStamp >= 0f)
            {
                found++;
            }
        }

        return found;
    }
}
