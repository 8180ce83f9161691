/// <summary>
/// Service request that answers with TimeWindow.
/// </summary>
internal interface ILoadLevelUpRequest : Svelto.ServiceLayer.IAnswerOnComplete<TimeWindow>, Svelto.ServiceLayer.IServiceRequest
{
}
