/// <summary>
/// Service request that takes uint and answers with bool.
/// </summary>
internal interface RestoreFeaturedRequest : Svelto.ServiceLayer.IServiceRequest<uint>, Svelto.ServiceLayer.IAnswerOnComplete<bool>, Svelto.ServiceLayer.IServiceRequest
{
}
