/// <summary>
/// Service request that takes Dictionary&lt;string, AssetHandle&gt;.
/// </summary>
internal interface ICatalogInjectable : Svelto.ServiceLayer.IServiceRequest<System.Collections.Generic.Dictionary<string, AssetHandle>>, Svelto.ServiceLayer.IServiceRequest
{
}
