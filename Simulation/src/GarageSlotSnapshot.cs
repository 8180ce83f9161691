using Svelto.DataStructures;

/// <summary>
/// One garage slot as the server sends it: the slot, its robot, the robot's tier and cube count,
/// its weapon order and its movement kinds.
/// </summary>
internal sealed class GarageSlotSnapshot
{
    public uint SlotId;
    public MachineModel RobotData;
    public uint robotTier;
    public uint cubesNumber;
    public WeaponOrder weaponOrder;
    public FasterList<MovementCategory> movementCategories;
    public object bonusConfiguration;
}
