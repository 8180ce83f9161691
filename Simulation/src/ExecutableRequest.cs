/// <summary>
/// Service request that answers with uint.
/// </summary>
internal interface ExecutableRequest : Svelto.ServiceLayer.IAnswerOnComplete<uint>, Svelto.ServiceLayer.IServiceRequest
{
}
