/*
 * Plain data record for one garage slot's vehicle, with no behaviour; callers fill and read the
 * public fields directly.
 */
using Svelto.DataStructures;

public sealed class GarageSlotData
{
    public string name;
    public MachineModel machineModel;
    public FasterList<MovementCategory> movementCategories;
    public uint robotTier;
    public uint cubesNumber;
    public float robotRanking;
    public byte[] colorMap;
    public UniqueSlotIdentifier uniqueId;
    public WeaponOrder weaponOrder;
}
