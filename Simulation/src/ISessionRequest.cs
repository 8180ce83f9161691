/// <summary>
/// Service request that answers with QualityLevelResponse.
/// </summary>
internal interface ISessionRequest : Svelto.ServiceLayer.IAnswerOnComplete<QualityLevelResponse>, Svelto.ServiceLayer.IServiceRequest
{
}
