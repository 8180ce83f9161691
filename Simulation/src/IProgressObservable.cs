/// <summary>
/// Service request that takes bool and answers with uint[].
/// </summary>
internal interface IProgressObservable : Svelto.ServiceLayer.IServiceRequest<bool>, Svelto.ServiceLayer.IAnswerOnComplete<uint[]>, Svelto.ServiceLayer.IServiceRequest, Svelto.Tasks.ITask
{
    void Execute();
}
