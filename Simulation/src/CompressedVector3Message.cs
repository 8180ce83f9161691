/*
 * Carries one Vector3 position as a binary payload. Serialize compresses it with the
 * MachinePosition scheme into three components and writes them to a byte array. Deserialize reads
 * the components back and decompresses them into position. Deserialize reads three Int16 values in
 * x, y, z order, so Serialize must write the same count, order and width for the two sides to
 * agree.
 */
using System;
using UnityEngine;

sealed class CompressedVector3Message : BinaryPayload2
{
	public Vector3 position;

	public CompressedVector3Message(Vector3 position)
	{
		this.position= position;
	}

	public CompressedVector3Message(byte[] data):base(data)
	{
	}

	#region SERIALIZATION

	public override byte[] Serialize()
	{
		var memory = new System.IO.MemoryStream();
		try
		{
			var writer= new System.IO.BinaryWriter(memory);
			// The nested try/finally pairs dispose the writer and then the stream, the same order
			// two nested using blocks would give.
			try
			{
				var compressedData = DataCompressor.CompressVector3(this.position, DataCompressor.CompressionType.MachinePosition);
				writer.Write(compressedData.x);
				writer.Write(compressedData.y);
				writer.Write(compressedData.z);
				Utility.Console.Log($"Sending {position} and {compressedData}");
				// The byte array is copied out of the stream before the finally blocks dispose the
				// writer and the stream.
				return memory.ToArray();
			}
			finally 
			{
				((IDisposable)writer).Dispose();
			}
		}
		finally 
		{
			((IDisposable)memory).Dispose();
		}
		
	}
	
	public override void Deserialize(byte[] data)
	{
		var stream= new System.IO.MemoryStream(data);
		try
		{
			var reader= new System.IO.BinaryReader(stream);
			try
			{
				// The components are read in the order Serialize wrote them; a shorter array makes
				// ReadInt16 throw before position is changed.
				var compressedData = new DataCompressor.V3Compressed();
				compressedData.x = reader.ReadInt16();
				compressedData.y = reader.ReadInt16();
				compressedData.z = reader.ReadInt16();
				// Decompression must use the same CompressionType as Serialize, or the rebuilt
				// position will not match the one that was sent.
				this.position = DataCompressor.DecompressVector3(compressedData, DataCompressor.CompressionType.MachinePosition);
				Utility.Console.Log($"Sending {position} and {compressedData}");
			}
			finally
			{
				((IDisposable)reader).Dispose();
			}
		}
		finally
		{
			((IDisposable) stream).Dispose();
		}
	}
	#endregion
}
