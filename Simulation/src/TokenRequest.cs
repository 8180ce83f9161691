/// <summary>
/// Service request that takes string and answers when it is done.
/// </summary>
internal interface TokenRequest : Svelto.ServiceLayer.IServiceRequest<string>, Svelto.ServiceLayer.IAnswerOnComplete, Svelto.ServiceLayer.IServiceRequest
{
}
