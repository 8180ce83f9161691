/*
 * Holds a spawn point's index, position and rotation, set once through private setters in the
 * constructor, plus a static FeatureFlags switch that starts enabled.
 */
using UnityEngine;

internal sealed class SpawnPlacement {
    private int spawnIndex;
    private Vector3 spawnPosition;
    private Quaternion spawnRotation;
    public SpawnPlacement(int index, Vector3 position, Quaternion rotation) {
        SetSpawnPosition(position);
        SetSpawnRotation(rotation);
        SetSpawnIndex(index);
    }
    public int GetSpawnIndex() {
        return spawnIndex;
    }
    private void SetSpawnIndex(int index) {
        spawnIndex = index;
    }
    public Vector3 GetSpawnPosition() {
        return spawnPosition;
    }
    private void SetSpawnPosition(Vector3 position) {
        spawnPosition = position;
    }
    public Quaternion GetSpawnRotation() {
        return spawnRotation;
    }
    private void SetSpawnRotation(Quaternion rotation) {
        spawnRotation = rotation;
    }
}
internal static class FeatureFlags {
    /// <summary>
    /// Internal, static and writable, so all code in the assembly reads and sets this one shared
    /// value; it starts true.
    /// </summary>
    internal static bool enabled = true;
}
