/// <summary>
/// Service request that takes float and answers when it is done.
/// </summary>
internal interface IAmountRequest : Svelto.ServiceLayer.IServiceRequest<float>, Svelto.ServiceLayer.IAnswerOnComplete, Svelto.ServiceLayer.IServiceRequest
{
}
