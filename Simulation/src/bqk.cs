/// <summary>
/// Service request.
/// </summary>
internal interface bqk : Svelto.ServiceLayer.IServiceRequest
{
}
