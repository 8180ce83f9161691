/// <summary>
/// Lets callers register actions for a panel's show, hide and idle phases.
/// </summary>
internal interface IAnimatedPanel
{
	void AddShowCallback(System.Action callback);
	void AddHideCallback(System.Action callback);
	void AddIdleCallback(System.Action callback);
}
