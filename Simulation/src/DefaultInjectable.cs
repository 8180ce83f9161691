/// <summary>
/// PlayerLevelAnalytics subclass whose injection hook only runs the base behaviour.
/// </summary>
internal sealed class DefaultInjectable : PlayerLevelAnalytics
{
	public override void OnDependenciesInjected()
	{
		base.OnDependenciesInjected();
	}
}
