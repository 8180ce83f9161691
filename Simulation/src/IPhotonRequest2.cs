/// <summary>
/// Service request that answers with ShieldData.
/// </summary>
internal interface IPhotonRequest2 : Svelto.ServiceLayer.IAnswerOnComplete<ShieldData>, Svelto.ServiceLayer.IServiceRequest, Svelto.Tasks.ITask
{
    void Execute();
}
