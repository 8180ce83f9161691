/// <summary>
/// Service request that answers with CounterSet.
/// </summary>
internal interface IStatsListener : Svelto.ServiceLayer.IAnswerOnComplete<CounterSet>, Svelto.ServiceLayer.IServiceRequest
{
}
