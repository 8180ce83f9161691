/// <summary>
/// Service request that answers with GarageSlotSnapshot.
/// </summary>
internal interface GarageSlotGet : Svelto.ServiceLayer.IAnswerOnComplete<GarageSlotSnapshot>, Svelto.ServiceLayer.IServiceRequest, Svelto.Tasks.ITask
{
}
