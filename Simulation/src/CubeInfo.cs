using System.Collections.Generic;

/// <summary>
/// A cube type as the server lists it for the player: its id, hot-bar slot, cell on the tech tree
/// (none when the type is unique to no cell), expiry, purchase time and costs, the level that
/// unlocks it, and the tech-tree cells next to it.
/// </summary>
internal sealed class CubeInfo
{
    public CubeTypeID ID;
    public uint HotBarSlotID;
    public bool IsUnique;
    public Int3 Location2d;
    public float ExpirationTime;
    public uint ExpirationCost;
    public uint PurchaseTime;
    public uint level;
    public uint playerLevel;
    public uint techPointValue;
    public bool isDeadHex;
    public List<CubeInfo> adjacents = new List<CubeInfo>();
}
