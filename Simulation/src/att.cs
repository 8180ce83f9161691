/// <summary>
/// Service request.
/// </summary>
internal interface att : Svelto.ServiceLayer.IServiceRequest
{
}
