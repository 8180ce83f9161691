/// <summary>
/// Service request that answers when it is done.
/// </summary>
internal interface ReadRepairingPriceAnswerRequest : Svelto.ServiceLayer.IAnswerOnComplete, Svelto.ServiceLayer.IServiceRequest
{
}
