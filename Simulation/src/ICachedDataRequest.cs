/// <summary>
/// Service request that answers with the catalog entries kept by key.
/// </summary>
internal interface ICachedDataRequest : Svelto.ServiceLayer.IAnswerOnComplete<Svelto.DataStructures.ReadOnlyDictionary<string, AssetHandle>>, Svelto.ServiceLayer.IServiceRequest
{
}
