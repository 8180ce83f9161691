/*
 * Registers this object's inspector-assigned spawning points under its team id with an injected
 * provider when Unity calls Start; if injection left the provider null, nothing is registered.
 */
#region

using Svelto.IoC;
using UnityEngine;

#endregion

public sealed class SpawnPoints : MonoBehaviour
{
    public SpawningPoint[] spawningPoints;
    public int teamId;

    [Inject]
    internal SpawningPointProvider spawnPointManager { private get; set; }

    private void Start()
    {
        AddSpawnPoints();
    }

    private void AddSpawnPoints()
    {
        if (spawnPointManager != null) spawnPointManager.SetSpawnPoints(teamId, spawningPoints);
    }
}
