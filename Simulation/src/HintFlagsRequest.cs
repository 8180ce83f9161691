/// <summary>
/// Service request that takes byte[] and answers with byte[].
/// </summary>
internal interface HintFlagsRequest : Svelto.ServiceLayer.IServiceRequest<byte[]>, Svelto.ServiceLayer.IAnswerOnComplete<byte[]>, Svelto.ServiceLayer.IServiceRequest
{
}
