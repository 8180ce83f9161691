/*
 * The other half of OverclockLevelView: the states of its level bar's animation.
 */
namespace Simulation
{
	public partial class OverclockLevelView
	{
		private enum OverclockerAnimationState
		{
			Ready,
			LevelingUp,
			LevelUpReset
		}
	}
}
