/// <summary>
/// Service request that answers with bool.
/// </summary>
internal interface uc : Svelto.ServiceLayer.IAnswerOnComplete<bool>, Svelto.ServiceLayer.IServiceRequest
{
}
