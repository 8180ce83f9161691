/// <summary>
/// Service request that answers with GameConstant.
/// </summary>
internal interface IGetGarageSlotRequest : Svelto.ServiceLayer.IAnswerOnComplete<GameConstant>, Svelto.ServiceLayer.IServiceRequest
{
}
