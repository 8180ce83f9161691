/// <summary>
/// Holds a major, minor and patch number; the second constructor copies all three from another
/// instance, which must not be null.
/// </summary>
sealed class SemanticVersion
{
    public uint Major;
    public uint Minor;
    public uint Patch;

    public SemanticVersion(uint major, uint minor, uint patch)
    {
        Major = major;
        Minor = minor;
        Patch = patch;
    }

    public SemanticVersion(SemanticVersion cloneThis)
    {
        Major = cloneThis.Major;
        Minor = cloneThis.Minor;
        Patch = cloneThis.Patch;
    }
}
