/// <summary>
/// Holds the visibility optimization settings that VisibleOnScreenData assigns after injection.
/// </summary>
public sealed class VisibleOnScreenManager
{
	public OptimizationsOnVisibilitySettings toggleOptimizationsSettings;
}
