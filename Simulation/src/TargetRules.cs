/// <summary>
/// What a collider's layer says about the target behind it, and which kinds of target are
/// machines (players, team bases and fusion towers are built from cubes and can be damaged).
/// </summary>
internal static class TargetRules
{
	/// <summary>
	/// The player layers (local, other, waiting for a switch) give Player; a layer no target uses
	/// gives Environment.
	/// </summary>
	public static TargetType LayerToTargetType(int layer)
	{
		if (layer == PhysicsLayers.LocalPlayerLayer || layer == PhysicsLayers.RemotePlayerLayer || layer == PhysicsLayers.SwitchingPlayerLayer)
		{
			return TargetType.Player;
		}
		if (layer == PhysicsLayers.TeamBaseLayer)
		{
			return TargetType.TeamBase;
		}
		if (layer == PhysicsLayers.FusionTowerLayer)
		{
			return TargetType.FusionTower;
		}
		if (layer == PhysicsLayers.LAYER_FUSION_SHIELD)
		{
			return TargetType.FusionShield;
		}
		return TargetType.Environment;
	}

	public static bool IsPlayerType(TargetType targetType)
	{
		return targetType == TargetType.Player;
	}

	public static bool IsMachine(TargetType targetType)
	{
		return targetType == TargetType.Player || targetType == TargetType.TeamBase || targetType == TargetType.FusionTower;
	}
}
