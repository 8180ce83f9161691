#pragma warning disable 109
using System;
using System.Collections.Generic;
		 
/// <summary>
/// Replaces the global ServiceCache entries with a shallow copy of the injected catalog.
/// </summary>
internal sealed class CatalogCacheRequest : global::Svelto.ServiceLayer.IServiceRequest<System.Collections.Generic.Dictionary<System.String, global::AssetHandle>>, global::ICatalogInjectable, global::Svelto.ServiceLayer.IServiceRequest
{
    private Dictionary<String, global::AssetHandle> catalog;

    public void Inject( Dictionary<String, global::AssetHandle> inventoryDict )
    {
        this.catalog = inventoryDict;
    }

    public void Execute()
    {
        // The dictionary is copied, but the AssetHandle values are shared; a null catalog throws
        // here.
        global::ServiceCache.EntriesByKey = new Dictionary<string, global::AssetHandle>(this.catalog);
    }
}
