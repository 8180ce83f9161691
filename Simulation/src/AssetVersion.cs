/// <summary>
/// Names an asset together with a version number used to pick which data to fetch.
/// </summary>
internal sealed class AssetVersion
{
    public string AssetName;
    public uint Version;

    public AssetVersion(string assetName, uint version)
    {
        AssetName = assetName;
        Version = version;
    }
}
