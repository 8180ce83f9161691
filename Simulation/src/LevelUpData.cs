/// <summary>
/// Pairs a minimum point count for the current level with a CPU power value; the parameterless
/// constructor leaves both at zero.
/// </summary>
public sealed class LevelUpData
{
	public uint minimumPointsForCurrentLevel;
	public uint cpuPower;

	public LevelUpData()
	{
	}

	public LevelUpData(uint min, uint cpu)
	{
		minimumPointsForCurrentLevel = min;
		cpuPower = cpu;
	}
}
