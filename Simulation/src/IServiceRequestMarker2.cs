/// <summary>
/// Service request that takes int and answers with TimedSequence.
/// </summary>
internal interface IServiceRequestMarker2 : Svelto.ServiceLayer.IServiceRequest<int>, Svelto.ServiceLayer.IAnswerOnComplete<TimedSequence>, Svelto.ServiceLayer.IServiceRequest
{
}
