// Stand-in for the game's Photon services: one garage slot of an account and the robot saved in it.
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

    public GarageSlot(int id)
    {
        Id = id;
    }
}
