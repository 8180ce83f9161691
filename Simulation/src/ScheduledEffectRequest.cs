/*
 * A timed effect or buff to schedule on a target: who sent it, when it ends (the scheduler's key)
 * and the chunks whose blocks it modifies.
 */
using System.Collections.Generic;

internal sealed class ScheduledEffectRequest
{
    public int sourceId;
    public float time;

    readonly List<ChunkData> _chunks = new List<ChunkData>();

    public List<ChunkData> GetChunks()
    {
        return _chunks;
    }

    /// <summary>
    /// Moves the end time on by the same step as a weapon state's readiness, so a taken key is
    /// left for the next free one.
    /// </summary>
    public void IncrementTime()
    {
        time += 0.001f;
    }
}
