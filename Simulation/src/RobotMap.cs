using System.Collections.Generic;

/// <summary>
/// Wraps a token-to-robot dictionary. It keeps the caller's instance rather than copying it.
/// </summary>
internal sealed class RobotMap
{
	public Dictionary<string, AssetHandle> Robots;

	public RobotMap(Dictionary<string, AssetHandle> robots)
	{
		Robots = robots;
	}
}
