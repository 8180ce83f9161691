/// <summary>
/// Service request that answers with uint[].
/// </summary>
internal interface PlayerLevelRequest : Svelto.ServiceLayer.IAnswerOnComplete<uint[]>, Svelto.ServiceLayer.IServiceRequest
{
}
