/// <summary>
/// Service request that answers with FiringStub.
/// </summary>
internal interface ConfigRequest : Svelto.ServiceLayer.IAnswerOnComplete<FiringStub>, Svelto.ServiceLayer.IServiceRequest
{
}
