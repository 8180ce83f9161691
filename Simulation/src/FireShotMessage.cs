/*
 * Carries one weapon shot's result between peers as a compact byte array. Callers fill the public
 * fields directly or through the SetShotData/CopyShotData overloads. Serialize packs the fields in
 * a fixed order, and Deserialize reads them back in that same order. The miss position and hit
 * normal go through DataCompressor with two different ranges, so they come back quantized rather
 * than exact.
 */
using System.IO;

using UnityEngine;

internal sealed class FireShotMessage : BinaryPayload2
{
	public int FireIndex;
	/// <summary>
	/// Starts as NotAWeapon in both category and size, so a message whose sub-category is never set
	/// serializes those values.
	/// </summary>
	public WeaponSubCategory SubCategory = new WeaponSubCategory(WeaponCategory.NotAWeapon, WeaponSize.NotAWeapon);
	public Vector3 MissPosition;
	public Vector3 HitNormal;
	public bool IsCritical;
	public bool HasHit;
	public TargetType TargetKind;
	public float Spread;

	private const DataCompressor.CompressionType MissRangeCompression = DataCompressor.CompressionType.FireMissRange;
	private const DataCompressor.CompressionType NormalCompression = DataCompressor.CompressionType.NormalRange;

	public FireShotMessage() { }

	public FireShotMessage(byte[] bytes) : base(bytes) { }

	/// <summary>
	/// SetShotData and CopyShotData assign the same fields the same way. The overloads without a
	/// spread argument take Spread from MachineRegistry.GetElapsedSeconds() at call time.
	/// </summary>
	public void SetShotData(int fireIndex, WeaponSubCategory subCategory, Vector3 missPosition, Vector3 hitNormal, bool hasHit, bool isCritical, TargetType targetKind)
	{
		FireIndex = fireIndex;
		SubCategory = subCategory;
		MissPosition = missPosition;
		HitNormal = hitNormal;
		HasHit = hasHit;
		IsCritical = isCritical;
		Spread = MachineRegistry.GetElapsedSeconds();
		TargetKind = targetKind;
	}
	public void SetShotData(int fireIndex, WeaponSubCategory subCategory, Vector3 missPosition, Vector3 hitNormal, bool hasHit, bool isCritical, float spread, TargetType targetKind)
	{
		FireIndex = fireIndex;
		SubCategory = subCategory;
		MissPosition = missPosition;
		HitNormal = hitNormal;
		HasHit = hasHit;
		IsCritical = isCritical;
		Spread = spread;
		TargetKind = targetKind;
	}
	public void CopyShotData(int fireIndex, WeaponSubCategory subCategory, Vector3 missPosition, Vector3 hitNormal, bool hasHit, bool isCritical, TargetType targetKind)
	{
		FireIndex = fireIndex;
		SubCategory = subCategory;
		MissPosition = missPosition;
		HitNormal = hitNormal;
		HasHit = hasHit;
		IsCritical = isCritical;
		Spread = MachineRegistry.GetElapsedSeconds();
		TargetKind = targetKind;
	}
	public void CopyShotData(int fireIndex, WeaponSubCategory subCategory, Vector3 missPosition, Vector3 hitNormal, bool hasHit, bool isCritical, float spread, TargetType targetKind)
	{
		FireIndex = fireIndex;
		SubCategory = subCategory;
		MissPosition = missPosition;
		HitNormal = hitNormal;
		HasHit = hasHit;
		IsCritical = isCritical;
		Spread = spread;
		TargetKind = targetKind;
	}

	public sealed override byte[] Serialize()
	{
		using (var m = new MemoryStream())
		{
			using (var writer = new BinaryWriter(m))
			{
				// Only the low byte of FireIndex is kept, so values above 255 wrap: 256 is read
				// back as 0.
				writer.Write((byte)FireIndex);
				// Each compressed component must match the Int16 that Deserialize reads back. The
				// write order here is the read order there, so changing one side alone misaligns
				// every later field.
				writer.Write(DataCompressor.CompressFloat(MissPosition.x, MissRangeCompression));
				writer.Write(DataCompressor.CompressFloat(MissPosition.y, MissRangeCompression));
				writer.Write(DataCompressor.CompressFloat(MissPosition.z, MissRangeCompression));
				writer.Write(DataCompressor.CompressFloat(HitNormal.x, NormalCompression));
				writer.Write(DataCompressor.CompressFloat(HitNormal.y, NormalCompression));
				writer.Write(DataCompressor.CompressFloat(HitNormal.z, NormalCompression));
				// Spread goes out as a raw 4-byte float with no compression.
				writer.Write(this.Spread);
				// HasHit is bit 0 and IsCritical is bit 1, so a critical hit packs as 3 and a
				// critical miss as 2.
				byte bitfield = 0;
				bitfield |= (byte)(this.HasHit ? 1 : 0);
				bitfield |= (byte)((this.IsCritical ? 1 : 0) << 1);
				m.WriteByte(bitfield);
				writer.Write((byte)this.TargetKind);
				// Category and size take four bytes each and are read back with ReadInt32 in the
				// same order.
				writer.Write((int)this.SubCategory.weaponCategory);
				writer.Write((int)this.SubCategory.weaponSize);

				return m.ToArray();
			}
		}
	}

	public sealed override void Deserialize(byte[] bytes)
	{
		using (var m = new MemoryStream(bytes))
		{
			using (var reader = new BinaryReader(m))
			{
				// If the array is too short, BinaryReader throws EndOfStreamException, and the
				// fields read up to that point stay overwritten.
				this.FireIndex = reader.ReadByte();
				this.MissPosition.x = DataCompressor.DecompressFloat(reader.ReadInt16(), MissRangeCompression);
				this.MissPosition.y = DataCompressor.DecompressFloat(reader.ReadInt16(), MissRangeCompression);
				this.MissPosition.z = DataCompressor.DecompressFloat(reader.ReadInt16(), MissRangeCompression);
				this.HitNormal.x = DataCompressor.DecompressFloat(reader.ReadInt16(), NormalCompression);
				this.HitNormal.y = DataCompressor.DecompressFloat(reader.ReadInt16(), NormalCompression);
				this.HitNormal.z = DataCompressor.DecompressFloat(reader.ReadInt16(), NormalCompression);
				this.Spread = reader.ReadSingle();
				byte bitfield = reader.ReadByte();
				// Only bits 0 and 1 are inspected; any other bits in the flag byte are ignored.
				this.HasHit = ((bitfield & 1) != 0);
				this.IsCritical = (((bitfield >> 1) & 1) != 0);
				this.TargetKind = (TargetType)reader.ReadByte();
				this.SubCategory.weaponCategory = (WeaponCategory)reader.ReadInt32();
				this.SubCategory.weaponSize = (WeaponSize)reader.ReadInt32();
			}
		}
	}
}
