/*
 * Packs a version number, a set of ship permissions and one toggle into a two-byte payload, and
 * unpacks it again. Serialize writes the version as one byte, then a flag byte built by
 * EncodeFlags. Deserialize reads the same two bytes in the same order and rebuilds permissions and
 * options through DecodeFlags. Speed and turn rate keep only their sign, so they round-trip as -1,
 * 0 or 1.
 */
using System;
using System.IO;

sealed class FriendSaveData : BinaryPayload2
{
	public FriendSaveData(byte[] data) : base(data)
	{
	}

	public FriendSaveData(int version, ShipConfigValues permissions, ToggleState options)
	{
		this.Version = version;
		this.permissions = permissions;
		this.options = options;
	}

	/// <summary>
	/// With this constructor Version stays at the int default of 0.
	/// </summary>
	public FriendSaveData(ShipConfigValues permissions, ToggleState options)
	{
		this.permissions = permissions;
		this.options = options;
	}

	public override byte[] Serialize()
	{
		byte[] result;
		using (MemoryStream memoryStream = new MemoryStream())
		{
			using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
			{
				// The cast keeps only the low eight bits, so a Version of 256 is written as 0.
				binaryWriter.Write((byte)this.Version);
				binaryWriter.Write(this.EncodeFlags());
				result = memoryStream.ToArray();
			}
		}
		
		return result;
	}

	public override void Deserialize(byte[] data)
	{
		using (MemoryStream memoryStream = new MemoryStream(data))
		{
			using (BinaryReader binaryReader = new BinaryReader(memoryStream))
			{
				this.Version = binaryReader.ReadByte();
				this.DecodeFlags(binaryReader.ReadByte());
			}
		}
	}

	/// <summary>
	/// Example: canFire, Enabled and a speed of -2 give 1 | 4 | 32 = 37. A speed or turn rate of
	/// exactly 0 sets neither of its two bits.
	/// </summary>
	private byte EncodeFlags()
	{
		byte flags = 0;
		if (this.permissions.canFire)
		{
			flags |= 1;
		}
		if (this.permissions.canBoost)
		{
			flags |= 2;
		}
		if (this.options.Enabled)
		{
			flags |= 4;
		}
		if (this.permissions.canShield)
		{
			flags |= 8;
		}
		if (this.permissions.speed > 0f)
		{
			flags |= 16;
		}
		else if (this.permissions.speed < 0f)
		{
			flags |= 32;
		}
		if (this.permissions.turnRate > 0f)
		{
			flags |= 64;
		}
		else if (this.permissions.turnRate < 0f)
		{
			flags |= 128;
		}
		return flags;
	}

	/// <summary>
	/// If both bits of a pair are set, the positive value wins because of the else-if. Decoding 37
	/// gives canFire, Enabled and speed -1.
	/// </summary>
	private void DecodeFlags(byte flags)
	{
		this.permissions = new ShipConfigValues();
		this.options = new ToggleState();
		if ((flags & 1) != 0)
		{
			this.permissions.canFire = true;
		}
		if ((flags & 2) != 0)
		{
			this.permissions.canBoost = true;
		}
		if ((flags & 4) != 0)
		{
			this.options.Enabled = true;
		}
		if ((flags & 8) != 0)
		{
			this.permissions.canShield = true;
		}
		if ((flags & 16) != 0)
		{
			this.permissions.speed = 1f;
		}
		else if ((flags & 32) != 0)
		{
			this.permissions.speed = -1f;
		}
		if ((flags & 64) != 0)
		{
			this.permissions.turnRate = 1f;
		}
		else if ((flags & 128) != 0)
		{
			this.permissions.turnRate = -1f;
		}
	}

	public int Version;

	public ShipConfigValues permissions;

	public ToggleState options;
}
