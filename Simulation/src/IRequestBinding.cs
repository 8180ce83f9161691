/// <summary>
/// Service request that takes uint and answers with CounterSet.
/// </summary>
internal interface IRequestBinding : Svelto.ServiceLayer.IServiceRequest<uint>, Svelto.ServiceLayer.IAnswerOnComplete<CounterSet>, Svelto.ServiceLayer.IServiceRequest
{
}
