/// <summary>
/// Service request that answers with CounterSet.
/// </summary>
internal interface CollectEarningsRequest : Svelto.ServiceLayer.IAnswerOnComplete<CounterSet>, Svelto.ServiceLayer.IServiceRequest
{
}
