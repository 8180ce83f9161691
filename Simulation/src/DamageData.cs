using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// One shot's damage as it goes to the battle server and comes back as destroyed cubes: where it
/// was fired from and struck, the shooter's machine, the weapon, the cubes hit and the time of the
/// shot. The time is also the key the timed effects of the shot are kept under. It is the weapon
/// state snapshot the destroy-cube handlers take: the shooter is its slot, the hit point and normal
/// its position and normal, the weapon its sub-category, the parts and time its own.
/// Wire layout: four Vector3 as three floats each, machine id (int), weapon category and
/// size (int each), time (float), the number of cubes hit (int) and per cube its id (int),
/// cell (three bytes), level (int) and active flag (bool).
/// </summary>
class DamageData : WeaponStateSnapshot
{
    public Vector3 origin;
    public Vector3 localHitPoint;

    public Vector3 hitPoint
    {
        get { return position; }
        set { position = value; }
    }

    public Vector3 hitNormal
    {
        get { return normal; }
        set { normal = value; }
    }

    public int shooterMachineId
    {
        get { return slotIndex; }
        set { slotIndex = value; }
    }

    public WeaponSubCategory weaponSubCategory
    {
        get { return subCategory; }
        set { subCategory = value; }
    }

    public DamageData()
    {
    }

    public DamageData(byte[] serializedData) : base(serializedData)
    {
    }

    /// <summary>
    /// Reuses this payload for another shot; the cubes are copied, so the caller may clear its list.
    /// </summary>
    public void Fill(Vector3 origin, Vector3 hitPoint, Vector3 localHitPoint, Vector3 hitNormal, int shooterMachineId, WeaponSubCategory weaponSubCategory, List<ChunkInfo> hits, float time)
    {
        this.origin = origin;
        this.localHitPoint = localHitPoint;
        Configure(shooterMachineId, hitPoint, hitNormal, weaponSubCategory, new List<ChunkInfo>(hits), time);
    }

    public override byte[] Serialize()
    {
        using (MemoryStream stream = new MemoryStream())
        {
            using (BinaryWriter writer = new BinaryWriter(stream))
            {
                Write(writer, origin);
                Write(writer, hitPoint);
                Write(writer, localHitPoint);
                Write(writer, hitNormal);
                writer.Write(shooterMachineId);
                writer.Write((int)weaponSubCategory.weaponCategory);
                writer.Write((int)weaponSubCategory.weaponSize);
                writer.Write(GetReadiness());
                writer.Write(weaponParts.Count);
                for (int i = 0; i < weaponParts.Count; i++)
                {
                    ChunkInfo part = weaponParts[i];
                    writer.Write(part.Id);
                    writer.Write(part.Position.x);
                    writer.Write(part.Position.y);
                    writer.Write(part.Position.z);
                    writer.Write(part.Level);
                    writer.Write(part.IsActive);
                }
            }

            return stream.ToArray();
        }
    }

    public override void Deserialize(byte[] serializedData)
    {
        using (BinaryReader reader = new BinaryReader(new MemoryStream(serializedData)))
        {
            origin = ReadVector3(reader);
            Vector3 struck = ReadVector3(reader);
            localHitPoint = ReadVector3(reader);
            Vector3 struckNormal = ReadVector3(reader);
            int shooter = reader.ReadInt32();
            WeaponSubCategory weapon = new WeaponSubCategory((WeaponCategory)reader.ReadInt32(), (WeaponSize)reader.ReadInt32());
            float time = reader.ReadSingle();
            int count = reader.ReadInt32();
            List<ChunkInfo> weaponParts = new List<ChunkInfo>(count);
            for (int i = 0; i < count; i++)
            {
                ChunkInfo part = new ChunkInfo();
                part.Id = reader.ReadInt32();
                part.Position = new Byte3(reader.ReadByte(), reader.ReadByte(), reader.ReadByte());
                part.Level = reader.ReadInt32();
                part.IsActive = reader.ReadBoolean();
                weaponParts.Add(part);
            }
            Configure(shooter, struck, struckNormal, weapon, weaponParts, time);
        }
    }

    private static void Write(BinaryWriter writer, Vector3 value)
    {
        writer.Write(value.x);
        writer.Write(value.y);
        writer.Write(value.z);
    }

    private static Vector3 ReadVector3(BinaryReader reader)
    {
        return new Vector3(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle());
    }
}
