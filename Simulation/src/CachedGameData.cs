using System.Collections.Generic;
using ExitGames.Client.Photon;

/// <summary>
/// What the service requests keep of the server's answers for the session, so a later request can
/// answer from it without asking again. Null until the first answer arrives; the garage slots and
/// the room data caches start empty.
/// </summary>
internal static class CachedGameData
{
    public static Dictionary<uint, GarageSlotData> garageSlots = new Dictionary<uint, GarageSlotData>();
    public static SearchFilter profileData;
    public static Dictionary<string, Hashtable> propertyTables;
    public static List<float> multipliers;
    public static List<uint> costs;
    public static List<string> names;
    public static List<uint> unlockedIds;
    public static AudioBufferData mapData;
    public static Dictionary<CubeTypeID, WeaponStats> cubeStats;
    public static ItemGroupTable roomSettings;
    public static uint[] itemIds;
    public static List<uint> ownedIds;
    public static List<LevelUpData> levelUps;
    public static Dictionary<uint, VersionedName2> itemsById;
    public static float? selectedValue;
    public static Dictionary<uint, OverclockerLevelData> overclockerLevels;
    public static Dictionary<uint, uint> idMap;
    public static uint[] idList;
    public static FloatValue eventData;
    public static Dictionary<uint, byte[]> dataCache = new Dictionary<uint, byte[]>();
    public static Dictionary<uint, byte[]> blobCache = new Dictionary<uint, byte[]>();
    public static Dictionary<CubeTypeID, CubeInfo> cubeInfos;
    public static ColorPaletteData colorPalette;
    public static RequestOptions audioData;
    public static SemanticVersion skinData;
    public static CallerRoles? lastState;
    public static StatsSnapshot gameConfig;
    public static uint? lastSlotId;
    public static uint? lastRewardId;
    public static List<DamageCalculator> itemList;
    public static Dictionary<CubeTypeID, Balance> cubeBalances;
    public static AutoRegenHealthSettingsData autoRegenSettings;
    public static Dictionary<WeaponSubCategory, WeaponStatsData> weaponStats;
    public static PowerBarSettingsData powerBarSettings;
}
