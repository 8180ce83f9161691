/// <summary>
/// Service request that takes StampedMessage.
/// </summary>
internal interface IPhotonOperation : Svelto.ServiceLayer.IServiceRequest<StampedMessage>, Svelto.ServiceLayer.IServiceRequest
{
}
