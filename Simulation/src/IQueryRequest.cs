/// <summary>
/// Service request.
/// </summary>
internal interface IQueryRequest : Svelto.ServiceLayer.IServiceRequest
{
}
