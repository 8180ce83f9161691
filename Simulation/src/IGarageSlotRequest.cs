/// <summary>
/// Service request that answers with GarageSlotSnapshot.
/// </summary>
internal interface IGarageSlotRequest : Svelto.ServiceLayer.IAnswerOnComplete<GarageSlotSnapshot>, Svelto.ServiceLayer.IServiceRequest
{
}
