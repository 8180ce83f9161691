/// <summary>
/// Service request that answers with ComponentListHolder.
/// </summary>
internal interface IOperationSource : Svelto.ServiceLayer.IAnswerOnComplete<ComponentListHolder>, Svelto.ServiceLayer.IServiceRequest
{
}
