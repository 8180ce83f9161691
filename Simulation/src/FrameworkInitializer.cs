/// <summary>
/// Overrides the framework-initialized hook with an empty body, so nothing runs then.
/// </summary>
internal sealed class FrameworkInitializer : TooltipController
{
	public override void OnFrameworkInitialized()
	{
	}
}
