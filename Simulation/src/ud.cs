/// <summary>
/// Service request.
/// </summary>
internal interface ud : Svelto.ServiceLayer.IServiceRequest
{
}
