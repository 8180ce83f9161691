/// <summary>
/// Service request that takes uint.
/// </summary>
internal interface DeleteSlotRequest : Svelto.ServiceLayer.IServiceRequest<uint>, Svelto.ServiceLayer.IServiceRequest
{
}
