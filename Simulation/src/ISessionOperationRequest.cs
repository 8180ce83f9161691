/// <summary>
/// Service request that takes NamedKind.
/// </summary>
internal interface ISessionOperationRequest : Svelto.ServiceLayer.IServiceRequest<NamedKind>, Svelto.ServiceLayer.IServiceRequest
{
}
