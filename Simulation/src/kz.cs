/// <summary>
/// Service request.
/// </summary>
internal interface kz : Svelto.ServiceLayer.IServiceRequest
{
}
