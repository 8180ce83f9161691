/// <summary>
/// Service request that takes uint and answers when it is done.
/// </summary>
internal interface VersionRequest : Svelto.ServiceLayer.IServiceRequest<uint>, Svelto.ServiceLayer.IAnswerOnComplete, Svelto.ServiceLayer.IServiceRequest
{
}
