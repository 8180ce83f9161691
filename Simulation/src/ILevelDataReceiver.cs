/// <summary>
/// Service request that takes ItemRecord and answers with bool.
/// </summary>
internal interface ILevelDataReceiver : Svelto.ServiceLayer.IServiceRequest<ItemRecord>, Svelto.ServiceLayer.IAnswerOnComplete<bool>, Svelto.ServiceLayer.IServiceRequest
{
}
