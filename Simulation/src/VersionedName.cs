/// <summary>
/// Holds an item name with major and minor version numbers as plain public fields.
/// </summary>
internal sealed class VersionedName
{
    public string ItemName;
    public uint MajorVersion;
    public uint MinorVersion;
}
