public enum BSMode
{
	ShowBattleStats,
	HideBattleStats,
	undefined
}
