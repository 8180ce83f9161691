/// <summary>
/// Service request that takes StatusRecord and answers when it is done.
/// </summary>
internal interface IIdentityRequest : Svelto.ServiceLayer.IServiceRequest<StatusRecord>, Svelto.ServiceLayer.IAnswerOnComplete, Svelto.ServiceLayer.IServiceRequest, Svelto.Tasks.ITask
{
    void Execute();
}
