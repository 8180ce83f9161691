/*
 * Packs a list of ints as an Int32 count followed by one byte per value, and unpacks it into a
 * fresh list. For example, [3, 200] becomes a 4-byte count of 2 followed by bytes 3 and 200, six
 * bytes in all.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class IntListPacket : BinaryPayload2
{
	private List<int> state;
	
	public IntListPacket(List<int> serverState)
	{
		SetServerState (serverState);
	}
	
	public IntListPacket(byte[] serialized) : base(serialized)
	{
		
	}
	
	public List<int> GetValues()
	{
		return state;
	}
	
	// SERIALIZATION
	private void SetServerState(List<int> serverState)
	{
		// Stores the caller's list itself, so later changes to that list show up in GetValues and
		// Serialize.
		state = serverState;
	}
	
	public override byte[] Serialize ()
	{
		var memStream = new MemoryStream();
		var binWriter = new BinaryWriter(memStream);
		
		binWriter.Write(GetValues().Count);
		for(int i = 0; i < GetValues().Count; ++i)
		{
			// Convert.ToByte throws OverflowException for any value outside 0–255.
			binWriter.Write(Convert.ToByte(GetValues()[i]));
		}
		
		return memStream.ToArray();
	}
	
	public override void Deserialize (byte[] buffer)
	{
		SetServerState(new List<int>() );
		
		var membuffer = new MemoryStream(buffer);
		var binReader = new BinaryReader(membuffer);
		
		int noBytes = binReader.ReadInt32();
		
		for(int i = 0; i < noBytes; ++i)
		{
			GetValues().Add(Convert.ToInt32(binReader.ReadByte()));
		}
	}
}
