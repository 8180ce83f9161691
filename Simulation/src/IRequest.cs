/// <summary>
/// Service request.
/// </summary>
internal interface IRequest : Svelto.ServiceLayer.IServiceRequest
{
}
