using System;
using System.Collections.Generic;

/// <summary>
/// What a cube type is, as every cube of that type shares it: identity and category, combat
/// stats, the faces that select, occlude and accept placement, and the connection points that
/// join it to its neighbours.
/// </summary>
[Serializable]
public sealed class PersistentCubeData
{
    /// <summary>
    /// One flag per face of the cube.
    /// </summary>
    [Serializable]
    public sealed class Faces
    {
        public bool back;
        public bool front;
        public bool up;
        public bool down;
        public bool left;
        public bool right;
    }

    public CubeTypeID cubeType;
    public CubeCategory category;
    public WeaponCategory weaponCategory;
    public WeaponSubCategory weaponSubCategory;
    public bool isBatchable;
    public bool isGoReused;
    public bool isALeagueBadge;
    public bool canRotate;
    public int health;
    public int shields;
    public int cpuRating;
    public float robotRating;
    public float healRate;
    public string descriptionStrKey;
    public bool localiseSprite;
    public Dictionary<string, object> displayStats;
    public Faces selectableFaces = new Faces();
    public Faces occludingFaces = new Faces();
    public Faces placementFaces = new Faces();
    public List<ConnectionPoint> connectionPoints = new List<ConnectionPoint>();
}
