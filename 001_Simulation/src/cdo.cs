/// <summary>
/// Service request.
/// </summary>
internal interface cdo : Svelto.ServiceLayer.IServiceRequest
{
}
