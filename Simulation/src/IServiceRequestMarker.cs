/// <summary>
/// Service request that takes TaggedText and answers when it is done.
/// </summary>
internal interface IServiceRequestMarker : Svelto.ServiceLayer.IServiceRequest<TaggedText>, Svelto.ServiceLayer.IAnswerOnComplete, Svelto.ServiceLayer.IServiceRequest
{
}
