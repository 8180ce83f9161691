using System.Collections.Generic;
using Svelto.DataStructures;

/// <summary>
/// What the garage knows of one robot slot besides the robot: its name, tier, cube count and the
/// cubes it holds by type, its movement kinds, whether it can be rewarded or rated, its community
/// shop id, its unique id and thumbnail version, and its ranking.
/// </summary>
public sealed class GarageSlotDependency
{
    public GarageSlotDependency(uint garageSlot)
    {
        this.garageSlot = garageSlot;
    }

    public uint garageSlot;
    public string name;
    public uint robotTier;
    public uint numberCubes;
    public bool canBeRewarded;
    public bool canBeRated;
    public uint crfId;
    public Dictionary<uint, uint> sunkCubes;
    public FasterList<MovementCategory> movementCategories;
    public UniqueSlotIdentifier uniqueSlotId;
    public uint remoteThumbnailVersionNumber;
    public float robotRanking;
}
