/// <summary>
/// Service request that takes RobotShopTransaction2 and answers with PurchaseResponse.
/// </summary>
internal interface IPurchaseRequest : Svelto.ServiceLayer.IServiceRequest<RobotShopTransaction2>, Svelto.ServiceLayer.IAnswerOnComplete<PurchaseResponse>, Svelto.ServiceLayer.IServiceRequest
{
}
