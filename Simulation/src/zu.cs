/// <summary>
/// Service request.
/// </summary>
internal interface zu : Svelto.ServiceLayer.IServiceRequest
{
}
