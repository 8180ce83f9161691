/// <summary>
/// Identifies each GUI screen or dialog. None is value 12, not zero, so a default field reads as
/// CubeSelector. Compare against None explicitly, and add new screens at the end so existing values
/// keep their meaning.
/// </summary>
public enum GuiScreens
{
	CubeSelector,
	CubeDepot,
	TechTree,
	PauseMenu,
	SettingsScreen,
	Garage,
	GalaxyCash,
	ControlsScreen,
	BuyPremium,
	TopBar,
	EnterPlanetDialogue,
	BattleCountdown,
	None,
	AutoRepairDialogue,
	DailyPlayBonus,
	LevelRewards,
	PracticeMode,
	Social,
	Chat,
	Info,
	RobotShop,
	LastBattleScore,
	EnterCodeScreen,
	TutorialScreen,
	BattleStatsScreen,
	WelcomeScreen,
	LevelUpScreen,
	BuildMode,
	TestMode,
	NOLONGERUSED_PlayerStatsScreen,
	LeagueScreen,
	LeagueRewardsScreen,
	DebugScreen,
	LeagueBadgeRewardsScreen,
	PaintColorSelector,
	ManageLoadoutScreen,
	BundleAwardDialog
}
