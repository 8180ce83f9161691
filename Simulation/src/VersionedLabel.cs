/// <summary>
/// Plain holder pairing a uint version with a label string.
/// </summary>
internal sealed class VersionedLabel {
    public uint version;
    public string label;
    public VersionedLabel(uint version, string label) {
        this.version = version;
        this.label = label;
    }
}
