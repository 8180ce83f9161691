/// <summary>
/// Service request that takes SlotEntry and answers with uint.
/// </summary>
internal interface SlotIndexRequest : Svelto.ServiceLayer.IServiceRequest<SlotEntry>, Svelto.ServiceLayer.IAnswerOnComplete<uint>, Svelto.ServiceLayer.IServiceRequest
{
}
