/// <summary>
/// Service request.
/// </summary>
internal interface bcb : Svelto.ServiceLayer.IServiceRequest
{
}
