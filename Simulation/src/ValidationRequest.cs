/// <summary>
/// Service request that answers with string.
/// </summary>
internal interface ValidationRequest : Svelto.ServiceLayer.IAnswerOnComplete<string>, Svelto.ServiceLayer.IServiceRequest, Svelto.Tasks.ITask
{
}
