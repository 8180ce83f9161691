using System;

/// <summary>
/// Stores an array of SpawningPoint for an Int32 and fetches one SpawningPoint by an Int32.
/// </summary>
internal interface SpawningPointProvider
{
    SpawningPoint GetSpawnPoint(global::System.Int32 p0);

    void SetSpawnPoints(global::System.Int32 p0, SpawningPoint[] p1);
}
