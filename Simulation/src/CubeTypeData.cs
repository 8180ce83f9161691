using UnityEngine;

/// <summary>
/// A cube type as the client shows and builds it: its shared data, the prefab placed on the grid,
/// the string-table keys of its name and sprite, and whether it can still be used.
/// </summary>
public sealed class CubeTypeData
{
    public PersistentCubeData cubeData;
    public GameObject prefab;
    public string nameStrKey;
    public string spriteName;
    public bool active;
}
