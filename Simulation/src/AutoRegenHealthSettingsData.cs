/// <summary>
/// The server's settings for cubes regaining health over time, kept as the payload it sends; the
/// client reads no field of it.
/// </summary>
internal sealed class AutoRegenHealthSettingsData : BinaryPayload2
{
    public AutoRegenHealthSettingsData(byte[] serializedData) : base(serializedData)
    {
    }
}
