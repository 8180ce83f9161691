/// <summary>
/// The controller the league badge unlock screen registers with once its dependencies are injected.
/// </summary>
internal interface ILeagueBadgeAwardsController
{
	void SetBadgeScreen(Mothership.LeagueRewardBadgeUnlockScreen screen);
}
