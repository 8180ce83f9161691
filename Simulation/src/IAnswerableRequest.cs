/// <summary>
/// Service request that takes MachineColorResponse and answers when it is done.
/// </summary>
internal interface IAnswerableRequest : Svelto.ServiceLayer.IServiceRequest<MachineColorResponse>, Svelto.ServiceLayer.IAnswerOnComplete, Svelto.ServiceLayer.IServiceRequest, Svelto.Tasks.ITask
{
    void Execute();
}
