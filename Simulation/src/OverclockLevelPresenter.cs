/*
 * Holds the overclock level view only while it is shown, and switches it to not-active mode as
 * soon as it appears.
 */
using Simulation;

internal sealed class OverclockLevelPresenter : IOverclockLevelListener
{
	public OverclockLevelPresenter()
	{
	}

	public void OnLevelShown(OverclockLevelView levelView)
	{
		this.overclockLevelView = levelView;
		levelView.SwitchToNotActiveMode();
	}

	public void OnLevelHidden(OverclockLevelView levelView)
	{
		this.overclockLevelView = null;
	}

	protected OverclockLevelView overclockLevelView;
}
