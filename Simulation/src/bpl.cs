/// <summary>
/// Service request that answers with StatsSnapshot.
/// </summary>
internal interface bpl : Svelto.ServiceLayer.IAnswerOnComplete<StatsSnapshot>, Svelto.ServiceLayer.IServiceRequest
{
}
