/// <summary>
/// One player's robot in a match, as the lobby hands it out: its key (the player's name, which the
/// robot dictionaries upper-case) and the name shown for it. Only the members the service requests
/// read are here; the constructors that fill a handle come with the classes that build one.
/// </summary>
internal sealed class AssetHandle
{
    string _key;

    public string displayName;

    public string GetKey()
    {
        return _key;
    }
}
