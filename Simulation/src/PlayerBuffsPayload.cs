using System.IO;

internal sealed class PlayerBuffsPayload : BinaryPayload2
{

	private PlayerBuffsData m_buffs;

	private int m_sequence;

	public PlayerBuffsPayload(PlayerBuffsData buffs, int sequence)
	{
		this.SetBuffs(buffs);
		this.SetSequence(sequence);
	}

	public PlayerBuffsPayload(byte[] data)
	{
		this.Deserialize(data);
	}

	public PlayerBuffsData GetBuffs()
	{
		return this.m_buffs;
	}

	private void SetBuffs(PlayerBuffsData buffs)
	{
		this.m_buffs = buffs;
	}

	public int GetSequence()
	{
		return this.m_sequence;
	}

	private void SetSequence(int sequence)
	{
		this.m_sequence = sequence;
	}

	public override byte[] Serialize()
	{
		byte[] array;
		using (MemoryStream memoryStream = new MemoryStream())
		{
			using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
			{
				// The field order here must match Deserialize exactly: an int sequence, then four
				// floats, 20 bytes in all.
				binaryWriter.Write(this.GetSequence());
				binaryWriter.Write(this.GetBuffs().cubeHealthBuff);
				binaryWriter.Write(this.GetBuffs().damageBuff);
				binaryWriter.Write(this.GetBuffs().healingBuff);
				binaryWriter.Write(this.GetBuffs().shieldsBuff);
				array = memoryStream.ToArray();
			}
		}
		return array;
	}

	public override void Deserialize(byte[] data)
	{
		using (MemoryStream memoryStream = new MemoryStream(data))
		{
			using (BinaryReader binaryReader = new BinaryReader(memoryStream))
			{
				// Input shorter than 20 bytes makes the reader throw at end of stream.
				this.SetSequence(binaryReader.ReadInt32());
				this.SetBuffs(new PlayerBuffsData
				{
					cubeHealthBuff = binaryReader.ReadSingle(),
					damageBuff = binaryReader.ReadSingle(),
					healingBuff = binaryReader.ReadSingle(),
					shieldsBuff = binaryReader.ReadSingle()
				});
			}
		}
	}
}
