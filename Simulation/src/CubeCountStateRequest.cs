/// <summary>
/// Service request that answers with FloatValue.
/// </summary>
internal interface CubeCountStateRequest : Svelto.ServiceLayer.IAnswerOnComplete<FloatValue>, Svelto.ServiceLayer.IServiceRequest, Svelto.Tasks.ITask
{
    void Execute();
}
