/// <summary>
/// Service request that takes GarageSlotRequestData and answers with GarageSlotSnapshot.
/// </summary>
internal interface IPhotonOperation2 : Svelto.ServiceLayer.IServiceRequest<GarageSlotRequestData>, Svelto.ServiceLayer.IAnswerOnComplete<GarageSlotSnapshot>, Svelto.ServiceLayer.IServiceRequest
{
}
