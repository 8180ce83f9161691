/// <summary>
/// Service request that answers with IntBox.
/// </summary>
internal interface DeathInfoRequest : Svelto.ServiceLayer.IAnswerOnComplete<IntBox>, Svelto.ServiceLayer.IServiceRequest
{
}
