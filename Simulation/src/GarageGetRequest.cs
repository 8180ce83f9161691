/// <summary>
/// Service request that answers with GarageSlotSet.
/// </summary>
internal interface GarageGetRequest : Svelto.ServiceLayer.IAnswerOnComplete<GarageSlotSet>, Svelto.ServiceLayer.IServiceRequest, Svelto.Tasks.ITask
{
    void Execute();
}
