/// <summary>
/// Service request that answers with byte[].
/// </summary>
internal interface FetchTowersRequest : Svelto.ServiceLayer.IAnswerOnComplete<byte[]>, Svelto.ServiceLayer.IServiceRequest
{
}
