/// <summary>
/// Service request that answers with ReadOnlyDictionary&lt;string, AssetHandle&gt;.
/// </summary>
internal interface FusionShieldTierDataRequestCommand : Svelto.ServiceLayer.IAnswerOnComplete<ReadOnlyDictionary<string, AssetHandle>>, Svelto.ServiceLayer.IServiceRequest
{
}
