// Stand-in for the game's Photon services: one garage slot of an account and the robot saved in it;
// a robot bought in the robot shop names its shop robot (CrfId) and whether the player rated it. The slot's
// first win of a day earns the first-victory bonus: it can be rewarded until it has won today (UTC).
using System;

public sealed class GarageSlot
{
    public readonly int Id;
    public string Name = string.Empty;
    public byte[] RobotData = new byte[0];
    public byte[] ColorData = new byte[0];
    public int[] WeaponOrder = new int[0];
    public int[] MovementCategories = new int[0];
    public int Tier;
    public int Cubes;
    public int ThumbnailVersion;
    public uint CrfId;
    public bool BlueprintRated;
    public DateTime LastWin;

    public bool CanBeRewarded
    {
        get { return LastWin.Date != DateTime.UtcNow.Date; }
    }

    public GarageSlot(int id)
    {
        Id = id;
    }
}
