/// <summary>
/// Service request that answers with uint.
/// </summary>
internal interface GarageSlotLimitRequest : Svelto.ServiceLayer.IAnswerOnComplete<uint>, Svelto.ServiceLayer.IServiceRequest
{
}
