/*
 * Hands out spawn points per player. SetSpawnPoints registers each player's point array once.
 * GetSpawnPoint picks the first index that is neither taken nor outside the fusion shield, marks
 * it taken and returns that point.
 */
using System.Collections.Generic;
using Svelto.IoC;

internal sealed class SpawnPointAllocator : SpawningPointProvider
{
    private Dictionary<int, SpawningPoint[]> _spawnPointsInformationsDictionary = new Dictionary<int, SpawningPoint[]>();
    private Dictionary<int, HashSet<uint>>   _usedSpawnPoints                   = new Dictionary<int, HashSet<uint>>();

    public SpawnPointAllocator()
    {
    }

    [Inject]
    public TargetViewRegistry SpawnPointService { private get; set; }

    public void SetSpawnPoints(int playerId, SpawningPoint[] points)
    {
        // Registering the same player twice throws from Dictionary.Add.
        _spawnPointsInformationsDictionary.Add(playerId, points);
        _usedSpawnPoints.Add(playerId, new HashSet<uint>());
    }

    private SpawningPoint _getRegisteredSpawnPoint(uint index, int playerId)
    {
        if (_spawnPointsInformationsDictionary.ContainsKey(playerId) && _spawnPointsInformationsDictionary[playerId].Length > index)
            return _spawnPointsInformationsDictionary[playerId][index];

        return null;
    }

    public SpawningPoint GetSpawnPoint(int playerId)
    {
        // If every point is taken or outside the shield, or the player is unknown, index 0 is
        // returned. For an unknown player the lookup below then gives null.
        var index = GetRandomIndex(playerId);

        _spawnPointUsingIndex(index, playerId);

        return _getRegisteredSpawnPoint(index, playerId);
    }

    private uint GetRandomIndex(int playerId)
    {
        if (_spawnPointsInformationsDictionary.ContainsKey(playerId))
        {
            var points = _spawnPointsInformationsDictionary[playerId];

            // A linear scan from 0 makes the choice deterministic. For example, with points 0 and
            // 1 taken and point 2 outside the shield, index 3 is returned.
            for (uint i = 0; i < points.Length; i++)
            {
                if (IsSpawningPointBeingUsed(i, playerId)) continue;
                if (points[i].isOutsideFusionShield == true) continue;

                return i;
            }
        }

        return 0;
    }

    private void _spawnPointUsingIndex(uint index, int playerId)
    {
        // Players without a registered set are skipped. Re-adding an index that is already taken
        // changes nothing, because the set holds each index once.
        if (_usedSpawnPoints.ContainsKey(playerId))
            _usedSpawnPoints[playerId].Add(index);
    }

    private void _spawnPointRelease(uint index, int playerId)
    {
        _usedSpawnPoints[playerId].Remove(index);
    }

    private void CleanupSpawnPoints()
    {
        _usedSpawnPoints.Clear();
    }

    private bool IsSpawningPointBeingUsed(uint index, int playerId)
    {
        return _usedSpawnPoints.ContainsKey(playerId) && _usedSpawnPoints[playerId].Contains(index);
    }
}
