/// <summary>
/// Service request.
/// </summary>
internal interface df : Svelto.ServiceLayer.IServiceRequest
{
}
