/// <summary>
/// Service request that answers with string.
/// </summary>
internal interface CubeSummaryRequest : Svelto.ServiceLayer.IAnswerOnComplete<string>, Svelto.ServiceLayer.IServiceRequest
{
}
