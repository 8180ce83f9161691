/// <summary>
/// Service request that answers with BalanceSnapshot.
/// </summary>
internal interface BalanceItemCatalog : Svelto.ServiceLayer.IAnswerOnComplete<BalanceSnapshot>, Svelto.ServiceLayer.IServiceRequest
{
}
