/*
 * Serializes Revision then Score as four raw bytes each, in BitConverter's machine byte order, and
 * reads them back in the same order.
 */
using System;
using PlayerEvriVex;
using Svelto.ServiceLayer;

internal sealed class SavedState : BinaryPayload2
{
    public uint Revision;
    public int Score;
    public SavedState(uint method, int option) 
    {
        Revision = method;
        Score = option;
    }
    public SavedState(byte[] bytes) : base(bytes)
    {
    }

    public override byte[] Serialize()
    {
        using (var ms = new System.IO.MemoryStream())
        using (var bw = new System.IO.BinaryWriter(ms))
        {
            // BinaryWriter writes a byte array without a length prefix, so the payload is exactly
            // 8 bytes.
            bw.Write(BitConverter.GetBytes(Revision));
            bw.Write(BitConverter.GetBytes(Score));
            return ms.ToArray();
        }
    }

    public override void Deserialize(byte[] message)
    {
        using (var ms = new System.IO.MemoryStream(message))
        using (var br = new System.IO.BinaryReader(ms))
        {
            // A message shorter than 8 bytes yields a short array, and BitConverter then throws.
            Revision = BitConverter.ToUInt32(br.ReadBytes(4), 0);
            Score = BitConverter.ToInt32(br.ReadBytes(4), 0);
        }
    }
}
