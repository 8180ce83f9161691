/// <summary>
/// Service request that answers with ItemListHolder.
/// </summary>
internal interface GetGarageSlotsRequest : Svelto.ServiceLayer.IAnswerOnComplete<ItemListHolder>, Svelto.ServiceLayer.IServiceRequest, Svelto.Tasks.ITask
{
    void Execute();
}
