/*
 * Wraps one boolean flag and converts it to and from a byte array with BinaryWriter and
 * BinaryReader.
 */
using System.IO;

internal sealed class FlagMessage : BinaryPayload2
{
    bool _togglePrefference;
    public FlagMessage(bool togglePREfference)
    {
        SetSettingToggle(togglePREfference);
    }

    public FlagMessage(byte[] raw)
        : base(raw)
    {
    }
    public bool GetFlag()
    {
        return _togglePrefference;
    }
    void SetSettingToggle(bool togglePreference)
    {
        _togglePrefference = togglePreference;
    }
    #region MiniData implementation
    /// <summary>
    /// BinaryWriter stores a bool as a single byte, 1 or 0. ReadBoolean in Deserialize turns any
    /// nonzero byte back into true, and it throws if raw is empty.
    /// </summary>
    public override byte[] Serialize()
    {
        using (MemoryStream m = new MemoryStream())
        {
            using (BinaryWriter writer = new BinaryWriter(m))
            {
                writer.Write(GetFlag());
                return m.ToArray();
            }
        }
    }
    public override void Deserialize(byte[] raw)
    {
        using (MemoryStream m = new MemoryStream(raw))
        {
            using (BinaryReader reader = new BinaryReader(m))
            {
                SetSettingToggle(reader.ReadBoolean());
            }
        }
    }
    #endregion             
}
