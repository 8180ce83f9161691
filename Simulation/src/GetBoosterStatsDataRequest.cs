/// <summary>
/// Service request that answers with Dictionary&lt;uint, BoosterStatsData&gt;.
/// </summary>
internal interface GetBoosterStatsDataRequest : Svelto.ServiceLayer.IAnswerOnComplete<System.Collections.Generic.Dictionary<uint, BoosterStatsData>>, Svelto.ServiceLayer.IServiceRequest
{
}
