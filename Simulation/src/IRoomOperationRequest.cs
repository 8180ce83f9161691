/// <summary>
/// Service request that answers when it is done.
/// </summary>
internal interface IRoomOperationRequest : Svelto.ServiceLayer.IAnswerOnComplete, Svelto.ServiceLayer.IServiceRequest
{
}
