/// <summary>
/// Notified when an OverclockLevelView is shown or hidden.
/// </summary>
internal interface IOverclockLevelListener
{
	void OnLevelShown(Simulation.OverclockLevelView view);
	void OnLevelHidden(Simulation.OverclockLevelView view);
}
