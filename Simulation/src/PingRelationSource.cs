/// <summary>
/// Service request that takes ProgressState and answers with bool.
/// </summary>
internal interface PingRelationSource : Svelto.ServiceLayer.IServiceRequest<ProgressState>, Svelto.ServiceLayer.IAnswerOnComplete<bool>, Svelto.ServiceLayer.IServiceRequest
{
}
