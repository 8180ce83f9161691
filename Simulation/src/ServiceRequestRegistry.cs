using Svelto.ServiceLayer;

/// <summary>
/// Maps each request interface to its concrete request type for the factory. Where there is a third
/// type argument, it is the answer payload type that the request delivers.
/// </summary>
internal sealed class ServiceRequestRegistry : ServiceRequestFactory, LocalServiceFactory, IServiceRequestFactory
{
  public ServiceRequestRegistry()
  {
    // Each interface may be registered only once. Resolving a type that has no relation here
    // cannot be satisfied by this registry.
    this.AddRelation<ICatalogInjectable, CatalogCacheRequest, System.Collections.Generic.Dictionary<string, AssetHandle>>();
    this.AddRelation<ICachedDataRequest, CachedDataRequest>();
    this.AddRelation<IStatusQueryRequest, StatusQueryRequest>();
    this.AddRelation<PagePayloadRequest, CacheWriteRequest, byte[]>();
    this.AddRelation<BlobPayloadRequest, SaveRequest, byte[]>();
    this.AddRelation<IRequestExecutor, CachedBytesRequest>();
    this.AddRelation<FetchTowersRequest, RawBytesRequest>();
    this.AddRelation<VersionRequest, SetValueServiceRequest, uint>();
    this.AddRelation<ExecutableRequest, UintReplyRequest>();
    this.AddRelation<TokenRequest, TokenServiceRequest, string>();
    this.AddRelation<ValidationRequest, ServiceAnswerTask>();
    this.AddRelation<MetadataRequest, CacheSettingsRequest, System.Collections.Generic.Dictionary<string, string>>();
    this.AddRelation<GameGuidRequest, DictionaryAnswerTask>();
  }
}
