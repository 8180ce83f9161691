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
    /// <summary>
    /// Levels of the timed effects and buffs on the cube; its chunk level is their sum.
    /// </summary>
    public int EffectLevel;
    public int BuffLevel;
    public int upgradeLevel;
    /// <summary>
    /// Health a hit left on the cube, counted up while its destruction is processed.
    /// </summary>
    public int playerStats;
    /// <summary>
    /// Wheel physics: the weight of the cube's mass in the machine's centre of mass (whole unless
    /// set), its own mass and inertia, and the local offset of its centre of mass.
    /// </summary>
    public float centerOfMassWeight = 1f;
    public float eos;
    public float eot;
    public Vector3 centerOfMassOffset;

    private readonly BuildingNode _node;
    private readonly PersistentCubeData _data;
    private CubeInstance _instance;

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
    /// Whether the cube is short of its full health, destroyed ones included.
    /// </summary>
    public bool isPendingHealable()
    {
        return health < maxHealth;
    }

    /// <summary>
    /// The shields of the cube's type.
    /// </summary>
    public int MaxShields
    {
        get { return _data.shields; }
    }

    /// <summary>
    /// The mass of the object built for the cube; 0 until it is set.
    /// </summary>
    public float mass
    {
        get { return _instance != null ? _instance.mass : 0f; }
    }

    public void SetCubeInstance(CubeInstance instance)
    {
        _instance = instance;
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
