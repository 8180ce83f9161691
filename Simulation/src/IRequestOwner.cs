/// <summary>
/// Service request that answers with HistoryData.
/// </summary>
internal interface IRequestOwner : Svelto.ServiceLayer.IAnswerOnComplete<HistoryData>, Svelto.ServiceLayer.IServiceRequest
{
}
