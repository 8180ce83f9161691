/// <summary>
/// Service request.
/// </summary>
internal interface bqn : Svelto.ServiceLayer.IServiceRequest
{
}
