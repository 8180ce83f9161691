/*
 * Match outcome. Quit is 0 and is therefore the default value.
 */
namespace Simulation
{
	public enum GameStateResult
	{
		Quit,
		Won,
		Lost
	}
}
