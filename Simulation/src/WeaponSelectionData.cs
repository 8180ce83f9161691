using System.IO;
using ExitGames.Client.Photon;
using Mothership;
using Svelto.ServiceLayer;
using UnityEngine;

internal sealed class WeaponSelectionData : BinaryPayload2
{
    // Methods
    public WeaponSelectionData() : base() { }

    public WeaponSelectionData(byte[] data) : base(data) { }

    public void SetSubCategory(int weaponId, WeaponSubCategory weaponSubCategory)
    {
        index = weaponId;
        subCategory = weaponSubCategory;
    }

    public override byte[] Serialize()
    {
        byte[] bytes;
        using (MemoryStream memoryStream = new MemoryStream())
        {
            using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
            {
                binaryWriter.Write(System.Convert.ToByte(this.index));
                binaryWriter.Write((uint)subCategory.weaponCategory);
                binaryWriter.Write((uint)subCategory.weaponSize);
                bytes = memoryStream.ToArray();
            }
        }
        return bytes;
    }

    public override void Deserialize(byte[] data)
    {
        using (MemoryStream memoryStream = new MemoryStream(data))
        {
            using (BinaryReader binaryReader = new BinaryReader(memoryStream))
            {
                this.index = System.Convert.ToInt32(binaryReader.ReadByte());
                this.subCategory.weaponCategory = (WeaponCategory)binaryReader.ReadUInt32();
                this.subCategory.weaponSize = (WeaponSize)binaryReader.ReadUInt32();
            }
        }
    }
    //Members
    public int index = 0;
    public WeaponSubCategory subCategory = new WeaponSubCategory(WeaponCategory.NotAWeapon, WeaponSize.NotAWeapon);
}
