/// <summary>
/// Service request.
/// </summary>
internal interface aad : Svelto.ServiceLayer.IServiceRequest
{
}
