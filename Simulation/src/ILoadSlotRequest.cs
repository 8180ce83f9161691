/// <summary>
/// Service request that takes LoadSlotRequestInput and answers with uint.
/// </summary>
internal interface ILoadSlotRequest : Svelto.ServiceLayer.IServiceRequest<LoadSlotRequestInput>, Svelto.ServiceLayer.IAnswerOnComplete<uint>, Svelto.ServiceLayer.IServiceRequest
{
}
