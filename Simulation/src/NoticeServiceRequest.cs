/// <summary>
/// Service request that takes ClientInfo and answers when it is done.
/// </summary>
internal interface NoticeServiceRequest : Svelto.ServiceLayer.IServiceRequest<ClientInfo>, Svelto.ServiceLayer.IAnswerOnComplete, Svelto.ServiceLayer.IServiceRequest
{
}
