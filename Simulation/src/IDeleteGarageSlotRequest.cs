/// <summary>
/// Service request that takes uint.
/// </summary>
internal interface IDeleteGarageSlotRequest : Svelto.ServiceLayer.IServiceRequest<uint>, Svelto.ServiceLayer.IServiceRequest
{
}
