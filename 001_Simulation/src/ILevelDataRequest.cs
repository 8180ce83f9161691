/// <summary>
/// Service request that answers with ReadOnlyDictionary&lt;string, AssetHandle&gt;.
/// </summary>
internal interface ILevelDataRequest : Svelto.ServiceLayer.IAnswerOnComplete<ReadOnlyDictionary<string, AssetHandle>>, Svelto.ServiceLayer.IServiceRequest
{
}
