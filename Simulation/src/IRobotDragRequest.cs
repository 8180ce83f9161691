/// <summary>
/// Service request.
/// </summary>
internal interface IRobotDragRequest : Svelto.ServiceLayer.IServiceRequest
{
}
