/// <summary>
/// Service request that takes RobotMap and answers with ResourceDictionaryHolder.
/// </summary>
internal interface IOperationRequest2 : Svelto.ServiceLayer.IServiceRequest<RobotMap>, Svelto.ServiceLayer.IAnswerOnComplete<ResourceDictionaryHolder>, Svelto.ServiceLayer.IServiceRequest
{
}
