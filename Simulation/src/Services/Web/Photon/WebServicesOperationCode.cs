/*
 * Byte-backed operation codes. Each explicit value starts a run, and every member without one is
 * the previous value plus one.
 */
namespace Services.Web.Photon
{
	public enum WebServicesOperationCode : byte
	{
		GetTechTreeLayout,
		GetGalaxyCashPricePoints,
		GetCubeList,
		GetPlayerLevelData,
		GetCubeCatalog,
		GetIncomeScales,
		GetSpecialItemList,
		GetTierData,
		GetDevMessage,
		/// <summary>
		/// GetDevMessage is 8, so 9 is unused; this run goes from 10 up to GetMaintenanceMode at
		/// 20.
		/// </summary>
		GetInitialRobotSinglePlayer = 10,
		GetNextRobotSinglePlayer,
		SinglePlayerGameEnded,
		SinglePlayerGameStarted,
		GetAccountRights,
		GetPremiumTimespan,
		GetCubesInventory,
		GetMegabotData,
		GetChatSettings,
		SaveChatSettings,
		/// <summary>
		/// C# accepts duplicate enum values silently: ten members added after this one would make
		/// the tenth 30, the same as ValidateGarages.
		/// </summary>
		GetMaintenanceMode,
		/// <summary>
		/// Codes 21 to 29 are unused; this run ends at GetWeaponStats, which is 47.
		/// </summary>
		ValidateGarages = 30,
		GetDefaultColorPalette,
		SetRobotColorData,
		GetRobotColorData,
		GetGameClientSettings,
		GetAutoRegenHealthSettings,
		GetMutiplePlayerRobotColorData,
		ValidateEACRequest,
		AddNewGarageSlotRequest,
		DeleteGarageSlotRequest,
		GetGarageSlotsRequest,
		SaveRobotRequest,
		LoadCurrentMachineRequest,
		LoadMachineRequest,
		SetSelectedRobotRequest,
		UpdateThumbnailVersionRequest,
		SetRobotNameRequest,
		GetWeaponStats,
		/// <summary>
		/// Codes 48 to 50 are unused; this run ends at LoadBoosterStatsData, which is 73, well
		/// under the byte limit of 255.
		/// </summary>
		GetPowerBarSettings = 51,
		CheckPromotions,
		GetOverclockerLevelData,
		LoadOverclockerAdvancementData,
		LoadFusionTowerUpgradeData,
		LoadRespawnTimeData,
		LoadLeagueBattleParameters,
		LoadCurrentLeagueAndStars,
		LoadLastGameLeagueChange,
		LoadGarageSlotLimit,
		UpdateLeagueBadgesAwarded,
		LoadNumGamesPlayedNewUser,
		LoadSignupDate,
		BuyCubes,
		BuyPremium,
		LoadWallet,
		LoadPremiumPacks,
		LoadLastGameResults,
		LoadLastGameAwards,
		LoadPlayerLevelUpRequest,
		ResetDemoAccount,
		GetMegabotRefundInfo,
		LoadBoosterStatsData
	}
}
