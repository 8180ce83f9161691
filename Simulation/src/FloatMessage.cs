using Svelto.Command;
using Svelto.IoC;
using Svelto.Tasks;
using Svelto.Tasks.ExtraLean;
using UnityEngine;

/// <summary>
/// Network payload carrying a single float as four bytes.
/// </summary>
internal sealed class FloatMessage : BinaryPayload2
{
    public float Value2;

    public FloatMessage(byte[] data) : base(data)
    {
    }

    public FloatMessage(float value)
    {
        this.Value2 = value;
    }

    public override byte[] Serialize()
    {
        System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
        using (System.IO.BinaryWriter binaryWriter = new System.IO.BinaryWriter(memoryStream))
        {
            binaryWriter.Write(this.Value2);
            return memoryStream.ToArray();
        }
    }

    /// <summary>
    /// Throws EndOfStreamException if the data is shorter than four bytes.
    /// </summary>
    public override void Deserialize(byte[] data)
    {
        System.IO.MemoryStream memoryStream = new System.IO.MemoryStream(data);
        using (System.IO.BinaryReader binaryReader = new System.IO.BinaryReader(memoryStream))
        {
            this.Value2 = binaryReader.ReadSingle();
        }
    }
}
