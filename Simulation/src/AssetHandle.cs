using System.IO;
using Svelto.DataStructures;

/// <summary>
/// One player's robot in a match, as the lobby hands it out: its key (the player's name, which the
/// robot dictionaries upper-case) and the name shown for it. The lobby's match message carries
/// one handle per player as bytes, read in this order: key and display name (strings), robot id
/// (int), order and team order (uint), level (int), robot data and encrypted robot data (an int
/// length, -1 for none, then the bytes), the weapon order and the movement categories (an int
/// count, then the ints). The resource is filled in later, by the handle's name.
/// </summary>
internal sealed class AssetHandle
{
    string _key;

    public string displayName;

    public int piw;

    public uint piu;

    public uint piy;

    public int level;

    public byte[] robotData;

    public byte[] pjf;

    public WeaponOrder weaponOrder;

    public FasterList<MovementCategory> movementCategories;

    public byte[] colorMapData;

    public float rank;

    public object bonusConfiguration;

    /// <summary>
    /// The practice handle's robot data, the colour data and the second robot's data: the same
    /// fields the registry reads as the robot data, the colour resource and the other model.
    /// </summary>
    public byte[] startData { get { return robotData; } set { robotData = value; } }

    public byte[] weaponboardData { get { return colorMapData; } set { colorMapData = value; } }

    public byte[] finalData { get { return pjf; } set { pjf = value; } }

    public string robotId;

    /// <summary>
    /// The practice robot, which has no lobby message: the local player's own, so it stands under
    /// the player's name, where the registry's and the catalog's readers look for the player's
    /// robot; with its name, its id (the garage slot), its tier (the order the registry reads) and
    /// its ranking.
    /// </summary>
    public AssetHandle(string robotName, string slotId, uint tier, float robotRank)
    {
        _key = ServiceLocator.GetInstance().GetUserName();
        robotId = slotId;
        displayName = robotName;
        piu = tier;
        rank = robotRank;
        movementCategories = new FasterList<MovementCategory>();
    }

    /// <summary>
    /// An AI robot of a practice match, registered under its name with its level and movement kinds.
    /// </summary>
    public AssetHandle(string key, uint level, FasterList<MovementCategory> movementCategories)
    {
        _key = key;
        displayName = key;
        this.level = (int)level;
        this.movementCategories = movementCategories;
    }

    public AssetHandle(byte[] data)
    {
        using (BinaryReader reader = new BinaryReader(new MemoryStream(data)))
        {
            _key = reader.ReadString();
            displayName = reader.ReadString();
            piw = reader.ReadInt32();
            piu = reader.ReadUInt32();
            piy = reader.ReadUInt32();
            level = reader.ReadInt32();
            robotData = ReadBytes(reader);
            pjf = ReadBytes(reader);
            weaponOrder = new WeaponOrder(ReadInts(reader));
            int[] categories = ReadInts(reader);
            movementCategories = new FasterList<MovementCategory>();
            for (int i = 0; i < categories.Length; i++)
            {
                movementCategories.Add((MovementCategory)categories[i]);
            }
        }
    }

    public string GetKey()
    {
        return _key;
    }

    /// <summary>
    /// The player's bonus configuration, which the lobby's player lists hand to a team list with the
    /// player's colour (GetPremiumRewardEnumArray is the same, under the name the pit's list reads).
    /// </summary>
    public object GetPlayerConfig()
    {
        return bonusConfiguration;
    }

    public object GetPremiumRewardEnumArray()
    {
        return bonusConfiguration;
    }

    static byte[] ReadBytes(BinaryReader reader)
    {
        int length = reader.ReadInt32();
        return length < 0 ? null : reader.ReadBytes(length);
    }

    static int[] ReadInts(BinaryReader reader)
    {
        int[] values = new int[reader.ReadInt32()];
        for (int i = 0; i < values.Length; i++)
        {
            values[i] = reader.ReadInt32();
        }
        return values;
    }
}
