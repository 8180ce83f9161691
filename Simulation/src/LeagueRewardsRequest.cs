/// <summary>
/// Service request that answers with PlayerStats.
/// </summary>
internal interface LeagueRewardsRequest : Svelto.ServiceLayer.IAnswerOnComplete<PlayerStats>, Svelto.ServiceLayer.IServiceRequest
{
}
