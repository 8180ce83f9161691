/// <summary>
/// Service request that takes string and answers with ChannelInfo.
/// </summary>
internal interface IChatAnswer : Svelto.ServiceLayer.IServiceRequest<string>, Svelto.ServiceLayer.IAnswerOnComplete<ChannelInfo>, Svelto.ServiceLayer.IServiceRequest
{
}
