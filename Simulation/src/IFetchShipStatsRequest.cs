/// <summary>
/// Service request that answers with StatsSnapshot.
/// </summary>
internal interface IFetchShipStatsRequest : Svelto.ServiceLayer.IAnswerOnComplete<StatsSnapshot>, Svelto.ServiceLayer.IServiceRequest
{
}
