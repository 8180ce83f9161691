/// <summary>
/// Service request.
/// </summary>
internal interface bmj : Svelto.ServiceLayer.IServiceRequest
{
}
