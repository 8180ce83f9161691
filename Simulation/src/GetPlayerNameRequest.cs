/// <summary>
/// Service request that answers with string.
/// </summary>
internal interface GetPlayerNameRequest : Svelto.ServiceLayer.IAnswerOnComplete<string>, Svelto.ServiceLayer.IServiceRequest
{
}
