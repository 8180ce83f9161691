/// <summary>
/// Service request that answers with the fusion towers' data.
/// </summary>
internal interface ILoadFusionTowerUpgradeDataRequest : Svelto.ServiceLayer.IAnswerOnComplete<FusionTowersData>, Svelto.ServiceLayer.IServiceRequest
{
}
