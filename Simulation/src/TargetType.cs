/// <summary>
/// Kinds of target: player, environment, team base, fusion shield and fusion tower; BuildCube takes
/// one.
/// </summary>
public enum TargetType
{
	Player,
	Environment,
	TeamBase,
	FusionShield,
	FusionTower,
	Preview
}
