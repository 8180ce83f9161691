/// <summary>
/// Gets a callback once its dependencies have been injected.
/// </summary>
internal interface IDependencyAware
{
	void OnDependenciesInjected();
}
