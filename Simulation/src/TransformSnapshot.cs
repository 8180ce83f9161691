/*
 * Binary network payload for a body's position, velocity, rotation and two small integers.
 * Serialize compresses each vector and the rotation through DataCompressor, then writes Stage and
 * Level as single bytes. Deserialize reads the same fields back in the same order and decompresses
 * them. Set fills all fields and returns the instance for chaining.
 */
using System;
using System.IO;
using UnityEngine;

internal sealed class TransformSnapshot : BinaryPayload2
{
  public Vector3 Position;

  public Vector3 Velocity;

  public Quaternion Rotation;

  public int Stage;

  public int Level;

  public TransformSnapshot ()
  {
  }

  public TransformSnapshot (byte[] data) : base(data)
  {
  }

  public TransformSnapshot Set (Vector3 position, Vector3 velocity, Quaternion rotation, int stage, int level)
  {
    this.Position = position;
    this.Velocity = velocity;
    this.Rotation = rotation;
    this.Stage = stage;
    this.Level = level;
    return this;
  }

  public override byte[] Serialize ()
  {
    MemoryStream memoryStream = new MemoryStream();
    byte[] result;
    try
    {
      BinaryWriter binaryWriter = new BinaryWriter(memoryStream);
      try
      {
        // Velocity is compressed with the position setting too; Deserialize must use the same
        // setting for each field.
        DataCompressor.V3Compressed v3Compressed = DataCompressor.CompressVector3(this.Position, DataCompressor.CompressionType.MachinePosition);
        binaryWriter.Write(v3Compressed.x);
        binaryWriter.Write(v3Compressed.y);
        binaryWriter.Write(v3Compressed.z);
        v3Compressed = DataCompressor.CompressVector3(this.Velocity, DataCompressor.CompressionType.MachinePosition);
        binaryWriter.Write(v3Compressed.x);
        binaryWriter.Write(v3Compressed.y);
        binaryWriter.Write(v3Compressed.z);
        // Only three components are stored; DecompressQuaternion rebuilds the rotation from them.
        DataCompressor.Q3Compressed q3Compressed = DataCompressor.CompressQuaternion(this.Rotation, DataCompressor.CompressionType.MachineRotation);
        binaryWriter.Write(q3Compressed.x);
        binaryWriter.Write(q3Compressed.y);
        binaryWriter.Write(q3Compressed.z);
        // Truncated to a byte, so values must stay within 0..255; for example, a Stage of 300 is
        // sent as 44.
        binaryWriter.Write((byte)this.Stage);
        binaryWriter.Write((byte)this.Level);
        // Copied out before the finally blocks dispose the writer and the stream.
        result = memoryStream.ToArray();
      }
      finally
      {
        if (binaryWriter != null)
        {
          ((IDisposable)binaryWriter).Dispose();
        }
      }
    }
    finally
    {
      if (memoryStream != null)
      {
        ((IDisposable)memoryStream).Dispose();
      }
    }
    return result;
  }

  public override void Deserialize (byte[] data)
  {
    // Consumes 20 bytes: nine Int16 values (position, velocity and rotation, each x then y then z)
    // and then two bytes. Shorter input makes BinaryReader throw EndOfStreamException.
    MemoryStream memoryStream = new MemoryStream(data);
    try
    {
      BinaryReader binaryReader = new BinaryReader(memoryStream);
      try
      {
        DataCompressor.V3Compressed v3Compressed;
        v3Compressed = new DataCompressor.V3Compressed();
        v3Compressed.x = binaryReader.ReadInt16();
        v3Compressed.y = binaryReader.ReadInt16();
        v3Compressed.z = binaryReader.ReadInt16();
        this.Position = DataCompressor.DecompressVector3(v3Compressed, DataCompressor.CompressionType.MachinePosition);
        // The compressed struct is reused; each component is overwritten before the next
        // decompress.
        v3Compressed.x = binaryReader.ReadInt16();
        v3Compressed.y = binaryReader.ReadInt16();
        v3Compressed.z = binaryReader.ReadInt16();
        this.Velocity = DataCompressor.DecompressVector3(v3Compressed, DataCompressor.CompressionType.MachinePosition);
        DataCompressor.Q3Compressed q3Compressed;
        q3Compressed = new DataCompressor.Q3Compressed();
        q3Compressed.x = binaryReader.ReadInt16();
        q3Compressed.y = binaryReader.ReadInt16();
        q3Compressed.z = binaryReader.ReadInt16();
        this.Rotation = DataCompressor.DecompressQuaternion(q3Compressed, DataCompressor.CompressionType.MachineRotation);
        // Bytes read back as 0..255, so a negative value written by Serialize returns as a
        // positive one; for example, -1 becomes 255.
        this.Stage = binaryReader.ReadByte();
        this.Level = binaryReader.ReadByte();
      }
      finally
      {
        if (binaryReader != null)
        {
          ((IDisposable)binaryReader).Dispose();
        }
      }
    }
    finally
    {
      if (memoryStream != null)
      {
        ((IDisposable)memoryStream).Dispose();
      }
    }
  }
}
