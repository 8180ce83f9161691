/// <summary>
/// Service request that answers when it is done.
/// </summary>
internal interface IPhotonOperation3 : Svelto.ServiceLayer.IAnswerOnComplete, Svelto.ServiceLayer.IServiceRequest
{
}
