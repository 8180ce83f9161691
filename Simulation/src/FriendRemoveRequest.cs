/// <summary>
/// Service request that takes string and answers with MessageOptions.
/// </summary>
internal interface FriendRemoveRequest : Svelto.ServiceLayer.IServiceRequest<string>, Svelto.ServiceLayer.IAnswerOnComplete<MessageOptions>, Svelto.ServiceLayer.IServiceRequest
{
}
