/// <summary>
/// Service request that answers with ItemCounts.
/// </summary>
internal interface IPhotonRequest3 : Svelto.ServiceLayer.IAnswerOnComplete<ItemCounts>, Svelto.ServiceLayer.IServiceRequest
{
}
