/*
 * Fills a new WeaponTimingData from injected sources. Tick comes from the selection source, and
 * Cooldown and Delay from the robo data's level and rank out-parameters. Both injected properties
 * must be set before BuildRobotState runs.
 */
using Svelto.IoC;

internal sealed class RobotStateBuilder
{
	private ISelectionSource selectionSource;

	private Mothership.RoboData roboData;

	[Inject]
	public ISelectionSource Catalog
	{
		private get
		{
			return selectionSource;
		}
		set
		{
			selectionSource = value;
		}
	}

	[Inject]
	public Mothership.RoboData RoboData
	{
		private get
		{
			return roboData;
		}
		set
		{
			roboData = value;
		}
	}

	public WeaponTimingData BuildRobotState()
	{
		WeaponTimingData result = new WeaponTimingData();
		result.Tick = Catalog.GetSelection();
		RoboData.GetLevel(out result.Cooldown);
		RoboData.GetRank(out result.Delay);
		return result;
	}
}
