/// <summary>
/// Service request that takes SlotUpdate and answers when it is done.
/// </summary>
internal interface SlotUpdateRequest : Svelto.ServiceLayer.IServiceRequest<SlotUpdate>, Svelto.ServiceLayer.IAnswerOnComplete, Svelto.ServiceLayer.IServiceRequest
{
}
