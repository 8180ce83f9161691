/// <summary>
/// The controller the league screen registers with once its dependencies are injected.
/// </summary>
internal interface ILeagueScreenController
{
	void SetLeagueScreen(Mothership.LeagueScreen screen);
}
