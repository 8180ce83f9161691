/// <summary>
/// Service request that takes string and answers with PayloadHolder.
/// </summary>
internal interface IRequestTag : Svelto.ServiceLayer.IServiceRequest<string>, Svelto.ServiceLayer.IAnswerOnComplete<PayloadHolder>, Svelto.ServiceLayer.IServiceRequest
{
}
