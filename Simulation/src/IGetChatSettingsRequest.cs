/// <summary>
/// Service request that answers with RequestOptions.
/// </summary>
internal interface IGetChatSettingsRequest : Svelto.ServiceLayer.IAnswerOnComplete<RequestOptions>, Svelto.ServiceLayer.IServiceRequest
{
}
