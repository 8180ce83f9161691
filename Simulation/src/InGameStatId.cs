/// <summary>
/// Battle statistic kinds, from destroyed cubes and healing to kill streaks; None is zero.
/// </summary>
public enum InGameStatId
{
	None,
	DestroyedCubes,
	DestroyedCubesInProtection,
	DestroyedCubesDefendingTheBase,
	Kill,
	KillAssist,
	HealCubes,
	HealAssist,
	DestroyedProtoniumCubes,
	Scout,
	Spot,
	BaseCaptureClassicMode,
	RobotDestroyed,
	Score,
	HealthPercentageBonusClassicMode,
	Points,
	CurrentKillStreak,
	BestKillStreak
}
