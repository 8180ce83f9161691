/// <summary>
/// Service request that takes NamedValue and answers with bool.
/// </summary>
internal interface IRequestAnswerHandler : Svelto.ServiceLayer.IServiceRequest<NamedValue>, Svelto.ServiceLayer.IAnswerOnComplete<bool>, Svelto.ServiceLayer.IServiceRequest
{
}
