/*
 * Encodes one machine's owner, type, label, health, compressed pose and component table into
 * bytes, and decodes them back. Both methods must keep the same order and widths: a byte for
 * owner, a byte for type, a length-prefixed string, an int for health, three shorts for position,
 * three shorts for rotation, an int count, then key-value pairs.
 */
using System.Collections.Generic;
using System.IO;

internal sealed class MachineSaveData : BinaryPayload2
{
	/// <summary>
	/// Created by the field initializer, so it exists before any constructor body runs, and
	/// Deserialize adds entries into it.
	/// </summary>
	public Dictionary<uint, int> ComponentValues = new Dictionary<uint, int>();
	public int MachineType;
	public int OwnerId;
	public UnityEngine.Vector3 Position;
	public UnityEngine.Quaternion Rotation;
	public string Label;
	public int Health;

	public MachineSaveData(byte[] serialized) : base(serialized)
	{

	}

	public MachineSaveData(Dictionary<uint, int> componentValues, int ownerId, int machineType, 
		UnityEngine.Vector3 pos, UnityEngine.Quaternion rot, string name, int health)
	{
		this.ComponentValues = componentValues;
		this.OwnerId = ownerId;
		this.MachineType = machineType;

		this.Label = name;
		this.Health = health;
		this.Position = pos;
		this.Rotation = rot;
	}

	public override byte[] Serialize()
	{
		var memStream = new MemoryStream();
		var binWriter = new BinaryWriter(memStream);

		// Only the low 8 bits survive the byte cast, so owner and type must lie in 0–255 to
		// round-trip; 300 reads back as 44.
		binWriter.Write((byte) OwnerId);
		binWriter.Write((byte) MachineType);
		// BinaryWriter writes a length prefix and then the string's bytes; a null Label throws
		// here.
		binWriter.Write(Label);
		binWriter.Write(Health);

		DataCompressor.V3Compressed posCompressed = DataCompressor.CompressVector3(Position, DataCompressor.CompressionType.MachinePosition);
		// Deserialize reads each of these components as a 16-bit integer, so the compressed fields
		// must be written at that width.
		binWriter.Write(posCompressed.x);
		binWriter.Write(posCompressed.y);
		binWriter.Write(posCompressed.z);

		DataCompressor.Q3Compressed rotCompressed = DataCompressor.CompressQuaternion(Rotation, DataCompressor.CompressionType.MachineRotation);
		binWriter.Write(rotCompressed.x);
		binWriter.Write(rotCompressed.y);
		binWriter.Write(rotCompressed.z);
		binWriter.Write(ComponentValues.Count);
		
		foreach(KeyValuePair<uint, int> pair in ComponentValues)
		{
			binWriter.Write(pair.Key);
			binWriter.Write(pair.Value);
		}
		return memStream.ToArray();
	}
	
	public override void Deserialize(byte[] buffer)
	{
		var membuffer = new MemoryStream(buffer);
		var binReader = new BinaryReader(membuffer);
		
		this.OwnerId = binReader.ReadByte();
		this.MachineType = binReader.ReadByte();
		this.Label = binReader.ReadString();
		this.Health = binReader.ReadInt32();
		DataCompressor.V3Compressed posCompressed = new DataCompressor.V3Compressed();
		posCompressed.x = binReader.ReadInt16();
		posCompressed.y = binReader.ReadInt16();
		posCompressed.z = binReader.ReadInt16();
		this.Position = DataCompressor.DecompressVector3(posCompressed, DataCompressor.CompressionType.MachinePosition);

		DataCompressor.Q3Compressed rotCompressed = new DataCompressor.Q3Compressed();
		rotCompressed.x = binReader.ReadInt16();
		rotCompressed.y = binReader.ReadInt16();
		rotCompressed.z = binReader.ReadInt16();
		this.Rotation = DataCompressor.DecompressQuaternion(rotCompressed, DataCompressor.CompressionType.MachineRotation);
		int entries =  binReader.ReadInt32();

		for( int n = 0; n < entries; ++n)
		{
			uint key = binReader.ReadUInt32();
			int value = binReader.ReadInt32();
			// Dictionary.Add throws on a key already present, so decoding into an instance that
			// already holds that key fails.
			ComponentValues.Add(key, value);
		}
	}
}
