/// <summary>
/// Service request that answers with MatchResult.
/// </summary>
internal interface IRequestTask2 : Svelto.ServiceLayer.IAnswerOnComplete<MatchResult>, Svelto.ServiceLayer.IServiceRequest
{
}
