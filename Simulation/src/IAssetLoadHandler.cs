/// <summary>
/// Marks the handler of the asset-list event (the robots of a match arriving as handles).
/// </summary>
internal interface IAssetLoadHandler
{
}
