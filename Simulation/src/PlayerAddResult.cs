/// <summary>
/// Outcome of adding a player: Success at zero, or the reason the player was refused.
/// </summary>
public enum PlayerAddResult
{
	Success,
	Invalid,
	GarageInvalid,
	PlatoonRequirementsInvalid,
	RankTooLow,
	MegabotCpuTooLow,
	MegabotCannotPlatoon,
	MegabotNotAllowed,
	PlatoonNotAllowed,
	PlayerLevelTooLow
}
