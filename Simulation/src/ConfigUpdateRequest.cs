/// <summary>
/// Service request that takes FiringStub.
/// </summary>
internal interface ConfigUpdateRequest : Svelto.ServiceLayer.IServiceRequest<FiringStub>, Svelto.ServiceLayer.IServiceRequest
{
}
