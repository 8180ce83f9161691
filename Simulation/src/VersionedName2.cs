internal sealed class VersionedName2
{
    public string Name;
    public string Checksum;
    public uint Version;

    public VersionedName2(string _name, string _checksum, uint _version)
    {
        Name = _name;
        Checksum = _checksum;
        Version = _version;
    }
}
