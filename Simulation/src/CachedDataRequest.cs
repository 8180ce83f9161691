using Svelto.DataStructures;
using Svelto.ServiceLayer;

/// <summary>
/// Answers with the catalog entries the catalog cache request stored in ServiceCache, read-only.
/// </summary>
internal sealed class CachedDataRequest : IAnswerOnComplete<ReadOnlyDictionary<string, AssetHandle>>, ICachedDataRequest, IServiceRequest
{
    IServiceAnswer<ReadOnlyDictionary<string, AssetHandle>> _answer;

    public IServiceRequest SetAnswer(IServiceAnswer<ReadOnlyDictionary<string, AssetHandle>> answer)
    {
        _answer = answer;

        return this;
    }

    public void Execute()
    {
        if (_answer.succeed != null)
            _answer.succeed(new ReadOnlyDictionary<string, AssetHandle>(ServiceCache.EntriesByKey));
    }
}
