/*
 * Replays recorded physics snapshots onto character rigidbodies. Each FixedTick blends positions
 * and rotations between two consecutive entries of the history ring buffer. It accumulates elapsed
 * time within the current interval and moves to the next entry once the interval is used up. The
 * other IMachineUpdater members do nothing, and GetCurrentTime always returns 0.
 */
using System.Collections.Generic;
using Simulation;
using UnityEngine;

internal sealed class TransformInterpolator : IMachineUpdater
{
    private PlayerHistoryBuffer<PlayerPhysicsHistory> history;

    private List<CharacterView> characters;

    private int currentIndex;

    private float elapsed;

    public TransformInterpolator(PlayerHistoryBuffer<PlayerPhysicsHistory> history, List<CharacterView> characters)
    {
        this.history = history;
        this.characters = characters;
    }

    public void SetPing(float ping)
    {
    }

    public float GetCurrentTime()
    {
        return 0f;
    }

    public void OnEnable()
    {
    }

    public void FixedTick(float deltaTime)
    {
        if (history != null && characters != null)
        {
            int capacity = history.Capacity();
            int writeIndex = history.WriteIndex();
            int nextIndex = (currentIndex + 1) % capacity;
            // Playback stops while the current or next slot is the write index, so it never reads
            // the slot being written.
            if (nextIndex != writeIndex && currentIndex != writeIndex)
            {
                PlayerPhysicsHistory firstState = history.Get(currentIndex);
                PlayerPhysicsHistory secondState = history.Get(nextIndex);
                // The interval between the two snapshots. Elapsed divided by it is the blend
                // factor.
                float t = secondState.timeStamp - firstState.timeStamp;
                // The snapshot index advances only for characters that have a rigidbody, so
                // snapshots line up with those characters in list order.
                int index = 0;
                foreach (CharacterView character in characters)
                {
                    if (!((global::UnityEngine.Object)character.rigidBody == (global::UnityEngine.Object)null))
                    {
                        Vector3 position = Vector3.Lerp(firstState.Snapshots[index].Position, secondState.Snapshots[index].Position, elapsed / t);
                        Quaternion rotation = Quaternion.Slerp(firstState.Snapshots[index].Rotation, secondState.Snapshots[index].Rotation, elapsed / t);
                        character.rigidBody.MovePosition(position);
                        character.rigidBody.MoveRotation(rotation);
                        index++;
                    }
                }
                elapsed += deltaTime;
                // Leftover time carries into the next interval. For example, t = 0.1 and elapsed =
                // 0.12 move one entry forward with elapsed = 0.02.
                if (elapsed >= t && currentIndex + 1 != writeIndex)
                {
                    elapsed -= t;
                    currentIndex++;
                    // Wraps the index back to 0 at capacity, matching the modulo used for
                    // nextIndex.
                    if (currentIndex >= history.Capacity())
                    {
                        currentIndex = 0;
                    }
                }
            }
        }
    }

    public void Tick(float deltaTime)
    {
    }
}
