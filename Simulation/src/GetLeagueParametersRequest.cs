/// <summary>
/// Service request that answers with uint[].
/// </summary>
internal interface GetLeagueParametersRequest : Svelto.ServiceLayer.IAnswerOnComplete<uint[]>, Svelto.ServiceLayer.IServiceRequest
{
}
