/// <summary>
/// Service request that answers when it is done.
/// </summary>
internal interface IRequestMarker : Svelto.ServiceLayer.IAnswerOnComplete, Svelto.ServiceLayer.IServiceRequest
{
}
