/// <summary>
/// Service request that answers with UintRange.
/// </summary>
internal interface GetUploadLimitsRequest : Svelto.ServiceLayer.IAnswerOnComplete<UintRange>, Svelto.ServiceLayer.IServiceRequest
{
}
