/// <summary>
/// Service request.
/// </summary>
internal interface IStatusQueryRequest : Svelto.ServiceLayer.IServiceRequest
{
}
