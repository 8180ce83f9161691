/// <summary>
/// Service request.
/// </summary>
internal interface bsw : Svelto.ServiceLayer.IServiceRequest
{
}
