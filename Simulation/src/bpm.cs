/// <summary>
/// Service request.
/// </summary>
internal interface bpm : Svelto.ServiceLayer.IServiceRequest
{
}
