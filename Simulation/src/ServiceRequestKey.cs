/// <summary>
/// Service request that answers when it is done.
/// </summary>
internal interface ServiceRequestKey : Svelto.ServiceLayer.IAnswerOnComplete, Svelto.ServiceLayer.IServiceRequest
{
}
