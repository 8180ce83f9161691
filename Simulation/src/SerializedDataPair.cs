/// <summary>
/// Holds two byte arrays, named primary and secondary, with no behaviour.
/// </summary>
internal sealed class SerializedDataPair
{
    public byte[] primaryBytes;
    public byte[] secondaryBytes;
}
