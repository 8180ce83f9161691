/// <summary>
/// Service request.
/// </summary>
internal interface bwq : Svelto.ServiceLayer.IServiceRequest
{
}
