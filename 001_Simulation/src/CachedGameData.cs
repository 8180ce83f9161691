using System.Collections.Generic;
using ExitGames.Client.Photon;

/// <summary>
/// Process-wide cache shared by all callers. Null means not yet loaded. The two LRU caches keep at
/// most 20 entries each.
/// </summary>
internal static class CachedGameData
{
	internal static uint[] itemIds = null;

	internal static Dictionary<uint, GarageSlotData> garageSlots = new Dictionary<uint, GarageSlotData>();

	internal static LruCache<uint, byte[]> dataCache = new LruCache<uint, byte[]>(20);

	internal static LruCache<uint, byte[]> blobCache = new LruCache<uint, byte[]>(20);

	internal static List<DamageCalculator> itemList;

	internal static byte[] rawData = null;

	internal static uint[] idList = null;

	internal static Dictionary<CubeTypeID, Balance> cubeBalances = null;

	internal static Dictionary<CubeTypeID, WeaponStats> cubeStats = null;

	internal static Dictionary<CubeTypeID, CubeInfo> cubeInfos = null;

	internal static Dictionary<uint, VersionedName2> itemsById = null;

	internal static uint? selectedId = null;

	internal static float? selectedValue = null;

	internal static Dictionary<uint, uint> idMap = null;

	internal static List<uint> ownedIds = null;

	internal static List<LevelUpData> levelUps = null;

	internal static List<float> multipliers = null;

	internal static List<uint> costs = null;

	internal static List<string> names = null;

	internal static List<uint> unlockedIds = null;

	internal static SearchFilter profileData = null;

	internal static ItemGroupTable roomSettings = null;

	internal static RequestOptions audioData = null;

	internal static Dictionary<uint, uint> upgradeMap = null;

	internal static Dictionary<string, Hashtable> propertyTables = null;

	internal static Dictionary<uint, OverclockerLevelData> overclockerLevels = null;

	internal static FusionTowersData fusionTowers = null;

	internal static StatsSnapshot gameConfig = null;

	internal static AudioBufferData mapData = null;

	internal static SemanticVersion skinData = null;

	internal static bool? hasPendingPurchase = null;

	internal static uint? lastRewardId = null;

	internal static uint? lastSlotId = null;

	internal static InventoryData inventory = null;

	internal static CallerRoles? lastState = null;

	internal static List<string> messageList = null;

	internal static FloatValue eventData = null;

	internal static ColorPaletteData colorPalette = null;

	internal static AutoRegenHealthSettingsData autoRegenSettings = null;

	internal static Dictionary<WeaponSubCategory, WeaponStatsData> weaponStats = null;

	internal static PowerBarSettingsData powerBarSettings = null;

	internal static Dictionary<uint, BoosterStatsData> boosterStats = null;
}
