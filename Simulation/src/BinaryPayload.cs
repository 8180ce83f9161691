/// <summary>
/// Constructor ignores the given bytes and stores nothing.
/// </summary>
internal sealed class BinaryPayload
{
    public BinaryPayload(byte[] data)
    {
    }
}
