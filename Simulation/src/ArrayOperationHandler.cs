/// <summary>
/// All of its behaviour comes from CallbackHolder.
/// </summary>
internal sealed class ArrayOperationHandler : CallbackHolder<AssetHandle[]>, IEventHandler<AssetHandle[]>, IEventHandler2, IAssetLoadHandler
{
}
