/// <summary>
/// Battle outcome for a player: win, loss or destroyed.
/// </summary>
public enum ResultType
{
	Win,
	Loss,
	Destroyed
}
