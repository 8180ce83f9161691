/// <summary>
/// Service request that takes uint.
/// </summary>
internal interface cck : Svelto.ServiceLayer.IServiceRequest<uint>, Svelto.ServiceLayer.IServiceRequest
{
}
