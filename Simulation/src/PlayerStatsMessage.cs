/*
 * Binary network message carrying a target's category, id, timestamp, health and shield. Serialize
 * writes an 11-byte record: the category as one byte, the target id and timestamp as four-byte
 * unsigned integers, then health and shield as one byte each. Deserialize reads the same fields in
 * the same order, so the two methods must change together.
 */
using System.IO;

class PlayerStatsMessage : BinaryPayload2
{
	public PlayerStatsMessage(int category, uint targetId, uint timestamp, int health, int shield)
	{
		SetCategory(category);
		SetTargetId(targetId);
		SetTimestamp(timestamp);
		SetHealth(health);
		SetShield(shield);
	}

	public PlayerStatsMessage(byte[] rawData) : base(rawData)
	{
	}

	public int GetCategory()
	{
		return _category;
	}

	private void SetCategory(int value)
	{
		_category = value;
	}

	public uint GetTargetId()
	{
		return _target_id;
	}

	private void SetTargetId(uint value)
	{
		_target_id = value;
	}

	public uint GetTimestamp()
	{
		return _timestamp;
	}

	private void SetTimestamp(uint value)
	{
		_timestamp = value;
	}

	public int GetHealth()
	{
		return _health;
	}

	private void SetHealth(int value)
	{
		_health = value;
	}

	public int GetShield()
	{
		return _shield;
	}

	private void SetShield(int value)
	{
		_shield = value;
	}

	public override byte[] Serialize()
	{
		using (MemoryStream memoryStream = new MemoryStream())
		{
			using (BinaryWriter writer = new BinaryWriter(memoryStream))
			{
				// The byte casts keep only the low 8 bits, so category, health and shield must lie
				// between 0 and 255 to survive a round trip; a health of 300 is written as 44.
				writer.Write((byte)GetCategory());
				writer.Write(GetTargetId());
				writer.Write(GetTimestamp());
				writer.Write((byte)GetHealth());
				writer.Write((byte)GetShield());
			}
			return memoryStream.ToArray();
		}
	}

	public override void Deserialize(byte[] data)
	{
		using (MemoryStream memoryStream = new MemoryStream(data))
		{
			using (BinaryReader reader = new BinaryReader(memoryStream))
			{
				SetCategory(reader.ReadByte());
				SetTargetId(reader.ReadUInt32());
				SetTimestamp(reader.ReadUInt32());
				SetHealth(reader.ReadByte());
				SetShield(reader.ReadByte());
			}
		}
	}

	private int _category;
	private uint _target_id;
	private uint _timestamp;
	private int _health;
	private int _shield;
}
