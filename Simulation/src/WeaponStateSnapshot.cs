/*
 * Serializes and deserializes a weapon's slot, category, compressed position and normal, its list
 * of parts and a readiness value. Serialize groups consecutive parts that share an Id and writes
 * each group as its Id, its part count and then the parts. Deserialize rebuilds the flat list by
 * copying each group's Id onto every part in that group. Both methods walk the same field order
 * and end with the readiness float. Configure sets every field before sending, and the byte-array
 * constructor serves the receiving side.
 */
using System.Collections.Generic;
using UnityEngine;
using Svelto.ServiceLayer;
using Svelto.DataStructures;

internal class WeaponStateSnapshot : BinaryPayload2
{
    public int slotIndex;
    public Vector3 position;
    public Vector3 normal;
    /// <summary>
    /// The default category and size are NotAWeapon until Configure or Deserialize sets them.
    /// </summary>
    public WeaponSubCategory subCategory = new WeaponSubCategory(WeaponCategory.NotAWeapon, WeaponSize.NotAWeapon);
    public List<ChunkInfo> weaponParts = new List<ChunkInfo>();
    /// <summary>
    /// Holds the readiness value that is serialized as the final field and changed only through
    /// setTime.
    /// </summary>
    private float time = 0f;

    public WeaponStateSnapshot()
    {

    }

    public WeaponStateSnapshot(byte[] encoded) : base(encoded)
    {
        //We are the reciever
    }


    public float GetReadiness()
    {
        return time;
    }

    private void setTime(float time)
    {
        this.time = time;
    }

    public void Configure(int id, Vector3 power, Vector3 powerSmooth, WeaponSubCategory category, List<ChunkInfo> dataList, float time)
    {
        this.slotIndex = id;
        // The power vector becomes the position and powerSmooth becomes the normal, and both are
        // written with different compression ranges.
        this.position = power;
        this.normal = powerSmooth;
        this.subCategory = category;
        this.weaponParts = dataList;
        setTime(time);
    }

    public void AdvanceReadiness()
    {
        // Each call raises readiness by a fixed 0.001.
        setTime(GetReadiness() + 0.001f);
    }

    public override byte[] Serialize()
    {
        byte[] results;

        using (var ms = new System.IO.MemoryStream()) {
            using (var writer = new System.IO.BinaryWriter(ms)) {
                // Written as one byte, so slot indices above 255 wrap.
                writer.Write((byte)this.slotIndex);

                writer.Write((int)subCategory.weaponCategory);
                writer.Write((int)subCategory.weaponSize);

                // Deserialize reads each compressed float as an Int16, so CompressFloat's result
                // must be written as two bytes.
                writer.Write(DataCompressor.CompressFloat(position.x, DataCompressor.CompressionType.MachinePosition));
                writer.Write(DataCompressor.CompressFloat(position.y, DataCompressor.CompressionType.MachinePosition));
                writer.Write(DataCompressor.CompressFloat(position.z, DataCompressor.CompressionType.MachinePosition));

                writer.Write(DataCompressor.CompressFloat(normal.x, DataCompressor.CompressionType.NormalRange));
                writer.Write(DataCompressor.CompressFloat(normal.y, DataCompressor.CompressionType.NormalRange));
                writer.Write(DataCompressor.CompressFloat(normal.z, DataCompressor.CompressionType.NormalRange));

                byte currWeaponLevel = 0;
                List<byte> weaponLevelList = new List<byte>();
                List<int> weaceSplit = new List<int>();

                for (int i = 0; i < weaponParts.Count; i++)
                {
                    // The first part always starts a group; without this check a first part with
                    // Id 0 would match the initial currWeaponLevel of 0 and be skipped.
                    if (weaponLevelList.Count != 0)
                    {
                        // Only adjacent equal Ids merge into one group. For Ids 3, 3, 5, 3 the
                        // groups are 3, 5, 3 with start indices 0, 2 and 3.
                        if (currWeaponLevel == weaponParts[i].Id)
                            continue;
                    }
                    // Ids are stored as bytes on the wire, so an Id above 255 is cut to its low
                    // byte.
                    currWeaponLevel = (byte)weaponParts[i].Id;
                    weaponLevelList.Add(currWeaponLevel);
                    weaceSplit.Add(i);
                }

                weaceSplit.Add(weaponParts.Count);


                // A single cursor works across all groups because groups are contiguous runs taken
                // in list order.
                var barrelIndex = 0;
                // Written as one byte, so more than 255 groups wraps the count that Deserialize
                // will read.
                writer.Write((byte)weaponLevelList.Count);
                for (int i = 0; i < weaponLevelList.Count; i++)
                {
                    var currbyte = weaponLevelList[i];
                    writer.Write(currbyte);
                    var weaponLevelCount = (ushort)(weaceSplit[i + 1] - weaceSplit[i]);
                    writer.Write(weaponLevelCount);

                    for (int count = 0; count < weaponLevelCount; count++)
                    {
                        var weaponLevel = weaponParts[barrelIndex++];
                        // Deserialize reads each coordinate as one byte, so these writes must each
                        // produce exactly one byte.
                        writer.Write(weaponLevel.Position.x);
                        writer.Write(weaponLevel.Position.y);
                        writer.Write(weaponLevel.Position.z);
                        writer.Write(weaponLevel.Level);
                        writer.Write(weaponLevel.IsActive);
                    }
                }

                //Always append this to the end
                writer.Write(GetReadiness());

                results = ms.ToArray();
            }

        }

        return results;
    }


    public override void Deserialize(byte[] encoded)
    {
        using (var ms = new System.IO.MemoryStream(encoded)) {
            using (var reader = new System.IO.BinaryReader(ms)) {
                slotIndex = reader.ReadByte();
                subCategory.weaponCategory = (WeaponCategory)reader.ReadInt32();
                subCategory.weaponSize = (WeaponSize)reader.ReadInt32();

                position.x = DataCompressor.DecompressFloat(reader.ReadInt16(), DataCompressor.CompressionType.MachinePosition);
                position.y = DataCompressor.DecompressFloat(reader.ReadInt16(), DataCompressor.CompressionType.MachinePosition);
                position.z = DataCompressor.DecompressFloat(reader.ReadInt16(), DataCompressor.CompressionType.MachinePosition);

                normal.x = DataCompressor.DecompressFloat(reader.ReadInt16(), DataCompressor.CompressionType.NormalRange);
                normal.y = DataCompressor.DecompressFloat(reader.ReadInt16(), DataCompressor.CompressionType.NormalRange);
                normal.z = DataCompressor.DecompressFloat(reader.ReadInt16(), DataCompressor.CompressionType.NormalRange);

                // Mirrors the group header written by Serialize: a group count byte, then for each
                // group an Id byte and a UInt16 part count.
                var weaponLevelCount = reader.ReadByte();

                for (int i = 0; i < weaponLevelCount; i++)
                {
                    int weaponLvl = reader.ReadByte();
                    var dataCount = reader.ReadUInt16();

                    for (int p = 0; p < dataCount; p++)
                    {
                        ChunkInfo weaponData = new ChunkInfo();
                        weaponData.Id = weaponLvl;
                        weaponData.Position.x = reader.ReadByte();
                        weaponData.Position.y = reader.ReadByte();
                        weaponData.Position.z = reader.ReadByte();
                        weaponData.Level = reader.ReadInt32();
                        weaponData.IsActive = reader.ReadBoolean();
                        // Parts are appended to whatever weaponParts already holds, so decoding
                        // into a fresh instance yields only the decoded parts.
                        weaponParts.Add(weaponData);
                    }
                }

                //Always append this to the end
                setTime(reader.ReadSingle());
            }
        }
    }
}
