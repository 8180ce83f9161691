/// <summary>
/// Service request that answers with byte[].
/// </summary>
internal interface IRequestExecutor : Svelto.ServiceLayer.IAnswerOnComplete<byte[]>, Svelto.ServiceLayer.IServiceRequest
{
}
