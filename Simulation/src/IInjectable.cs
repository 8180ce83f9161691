/// <summary>
/// Service request that takes AuthCredentials and answers when it is done.
/// </summary>
internal interface IInjectable : Svelto.ServiceLayer.IServiceRequest<AuthCredentials>, Svelto.ServiceLayer.IAnswerOnComplete, Svelto.ServiceLayer.IServiceRequest
{
}
