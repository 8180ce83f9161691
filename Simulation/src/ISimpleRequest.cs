/// <summary>
/// Service request that answers when it is done.
/// </summary>
internal interface ISimpleRequest : Svelto.ServiceLayer.IAnswerOnComplete, Svelto.ServiceLayer.IServiceRequest
{
}
