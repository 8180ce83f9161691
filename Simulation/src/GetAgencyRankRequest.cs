/// <summary>
/// Service request that answers with uint[].
/// </summary>
internal interface GetAgencyRankRequest : Svelto.ServiceLayer.IAnswerOnComplete<uint[]>, Svelto.ServiceLayer.IServiceRequest
{
}
