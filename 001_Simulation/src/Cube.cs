using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One placed cube of a machine: its type data, grid cell, orientation and colour, the extra cells
/// its connection points cover, its place in the building graph and its health in battle.
/// </summary>
internal sealed class Cube
{
    public Byte3 gridPosition;
    public int rotationIndex;
    public byte PaletteIndex;
    public PaletteColor paletteColor;
    /// <summary>
    /// The colour before the last paint, kept so the paint can be undone.
    /// </summary>
    public byte previousPaletteIndex;
    public PaletteColor previousPaletteColor;
    /// <summary>
    /// The diffuse colour of the cube's palette entry, for cubes drawn in a batched mesh.
    /// </summary>
    public Color Color;
    /// <summary>
    /// Cells other than gridPosition that the cube's connection points reach, filled by the grid
    /// that places it.
    /// </summary>
    public List<Byte3> occupiedPositions = new List<Byte3>();
    public bool isConnected;
    public int health;
    public int maxHealth;
    public int shields;
    public int reviveProgress;
    public int lastHealAmount;
    public int tilePendingHealing;
    public int queuedHealing;
    public int pendingDamage;
    public int hitCount;
    public int accumulatedDamage;
    public float lastHeatupTime;
    public uint baseValue;
    public uint currentValue;
    public bool isWheel;
    public Vector3 massDistAngle;
    public ModelBoundsInfo[] colliderInfos;

    private readonly BuildingNode _node;
    private readonly PersistentCubeData _data;

    public Cube(BuildingNode node, PersistentCubeData data, Byte3 gridPosition, int rotationIndex)
    {
        _node = node;
        _data = data;
        this.gridPosition = gridPosition;
        this.rotationIndex = rotationIndex;
        health = data.health;
        maxHealth = data.health;
    }

    public BuildingNode GetNode()
    {
        return _node;
    }

    public PersistentCubeData GetPersistentCubeData()
    {
        return _data;
    }

    public bool IsDestroyed()
    {
        return health <= 0;
    }

    /// <summary>
    /// Whether the cube's type has a connection point at offset facing direction once the given
    /// rotation is applied.
    /// </summary>
    public bool HasConnectionPoint(Quaternion rotation, Vector3 direction, Vector3 offset)
    {
        return _data.HasConnectionPoint(rotation, direction, offset);
    }
}
