using UnityEngine;

/// <summary>
/// Holds the explosion effect the scene hands over at start, which cube effects play when a
/// protonium cube is destroyed.
/// </summary>
internal sealed class MachineTeleporter
{
    public GameObject deadCubeProtonumPrefab;
}
