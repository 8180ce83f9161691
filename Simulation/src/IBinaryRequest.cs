/// <summary>
/// Service request that takes byte[] and answers when it is done.
/// </summary>
internal interface IBinaryRequest : Svelto.ServiceLayer.IServiceRequest<byte[]>, Svelto.ServiceLayer.IAnswerOnComplete, Svelto.ServiceLayer.IServiceRequest
{
}
