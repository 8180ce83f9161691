/// <summary>
/// Service request that takes string and answers with PurchaseAnswer.
/// </summary>
internal interface PurchaseRequest : Svelto.ServiceLayer.IServiceRequest<string>, Svelto.ServiceLayer.IAnswerOnComplete<PurchaseAnswer>, Svelto.ServiceLayer.IServiceRequest
{
}
