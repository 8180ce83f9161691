/// <summary>
/// Service request.
/// </summary>
internal interface ICachedDataRequest : Svelto.ServiceLayer.IServiceRequest
{
}
