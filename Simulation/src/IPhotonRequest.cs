/// <summary>
/// Service request that answers with RangeRecord.
/// </summary>
internal interface IPhotonRequest : Svelto.ServiceLayer.IAnswerOnComplete<RangeRecord>, Svelto.ServiceLayer.IServiceRequest
{
}
