/// <summary>
/// A serializable asset name and size in bytes. ToString shows the size divided by 1024 with
/// integer division, so 3000 shows as 2.
/// </summary>
[System.Serializable]
public sealed class AssetData
{
    public string assetName;
    public long assetSize;

    public override string ToString()
    {
        return "AssetData(progress: " + assetName + ", status: (downloaded:" + (assetSize / 1024);
    }
}
