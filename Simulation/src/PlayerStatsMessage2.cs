using Svelto.Context;
using Svelto.DataStructures;
using Svelto.ES.Legacy;
using Svelto.Factories;
using Svelto.IoC;
using System;

/// <summary>
/// Network payload laid out as a 4-byte id, a 1-byte kind and a 4-byte tick count, 9 bytes in
/// total.
/// </summary>
internal sealed class PlayerStatsMessage2 : BinaryPayload2
{
    private int identifier;
    private int kind;
    private uint ticks;

    public PlayerStatsMessage2(int id)
    {
        this.SetIdentifier(id);
    }

    public PlayerStatsMessage2(byte[] data) : base(data)
    {
    }

    public int GetIdentifier()
    {
        return identifier;
    }

    private void SetIdentifier(int value)
    {
        identifier = value;
    }

    public int GetKind()
    {
        return kind;
    }

    private void SetKind(int value)
    {
        kind = value;
    }

    public uint GetTicks()
    {
        return ticks;
    }

    private void SetTicks(uint value)
    {
        ticks = value;
    }

    public void UpdateTicks(uint value)
    {
        this.SetTicks(value);
    }

    public void UpdateIdentifier(int value)
    {
        this.SetIdentifier(value);
    }

    public void UpdateKind(int value)
    {
        this.SetKind(value);
    }

    public override byte[] Serialize()
    {
        System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
        using (System.IO.BinaryWriter binaryWriter = new System.IO.BinaryWriter(memoryStream))
        {
            binaryWriter.Write(this.GetIdentifier());
            // Convert.ToByte throws OverflowException if kind is outside 0 to 255.
            binaryWriter.Write(System.Convert.ToByte(this.GetKind()));
            binaryWriter.Write(this.GetTicks());
            return memoryStream.ToArray();
        }
    }

    public override void Deserialize(byte[] data)
    {
        System.IO.MemoryStream memoryStream = new System.IO.MemoryStream(data);
        using (System.IO.BinaryReader binaryReader = new System.IO.BinaryReader(memoryStream))
        {
            this.SetIdentifier(binaryReader.ReadInt32());
            // Fields are read back in the same order and widths as they were written; data shorter
            // than 9 bytes throws.
            this.SetKind(System.Convert.ToInt32(binaryReader.ReadByte()));
            this.SetTicks(binaryReader.ReadUInt32());
        }
    }
}
