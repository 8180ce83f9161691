/// <summary>
/// Service request that takes string and answers with LabeledStrings.
/// </summary>
internal interface IRoomCacheRequest : Svelto.ServiceLayer.IServiceRequest<string>, Svelto.ServiceLayer.IAnswerOnComplete<LabeledStrings>, Svelto.ServiceLayer.IServiceRequest
{
}
