/// <summary>
/// Lock reason for a game mode; Enabled is last, so a zero value means PlatoonLocked.
/// </summary>
public enum GameModeAvailabilityState
{
	PlatoonLocked,
	RankingTooLowLocked,
	PlayerLevelTooLow,
	Enabled
}
