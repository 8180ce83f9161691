/// <summary>
/// Service request that takes LoginData and answers with bool.
/// </summary>
internal interface ServiceRequestMarker : Svelto.ServiceLayer.IServiceRequest<LoginData>, Svelto.ServiceLayer.IAnswerOnComplete<bool>, Svelto.ServiceLayer.IServiceRequest
{
}
