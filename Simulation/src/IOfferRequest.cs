/// <summary>
/// Service request that takes OfferEntry and answers with Party.
/// </summary>
internal interface IOfferRequest : Svelto.ServiceLayer.IServiceRequest<OfferEntry>, Svelto.ServiceLayer.IAnswerOnComplete<Party>, Svelto.ServiceLayer.IServiceRequest
{
}
