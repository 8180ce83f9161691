/// <summary>
/// Static checks that classify a GameModeType as ranked or as pit.
/// </summary>
internal static class GameModeChecks
{
	internal static bool IsRankedOrDefault(GameModeType mode)
	{
		// The enum's default value also counts as ranked.
		return mode == default(GameModeType) || mode == GameModeType.Ranked;
	}

	internal static bool IsPitMode(GameModeType mode)
	{
		return mode == GameModeType.Pit;
	}
}
