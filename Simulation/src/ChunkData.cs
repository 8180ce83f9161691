/*
 * Holds one chunk's metadata and block lists, and converts a block list to and from a compact
 * binary form. WriteBlocks splits the list into runs of equal Id. It writes a group-count byte,
 * then for each run an Id byte and a ushort length. For each block it writes three position values
 * and a ushort that packs level and active flag. ReadBlocks reads the same layout back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;


internal class ChunkData
{
    public int Id;
    public int Layer;
    public Byte3 Size;
    public Vector3 Position;
    public Byte3 Origin;
    public List<ChunkInfo> Blocks;
    public List<ChunkInfo> Faces;
    public bool IsDirty;
    public bool IsVisible;
    public float Weight;

    public ChunkData()
    {
    }

    /// <summary>
    /// Sets every field at once. The lists are stored as references, so later changes to them show
    /// up in this chunk.
    /// </summary>
    public void Initialize(Byte3 size, int layer, bool isDirty, bool isVisible, Vector3 position, int id, Byte3 origin, List<ChunkInfo> blocks, List<ChunkInfo> faces, float weight)
    {
        this.Position = position;
        this.Layer = layer;
        this.Id = id;
        this.Origin = origin;
        this.Size = size;
        this.Blocks = blocks;
        this.Faces = faces;
        this.Weight = weight;
        
        this.IsDirty = isDirty;
        this.IsVisible = isVisible;
    }

    /// <summary>
    /// Scratch lists shared by all instances and cleared at the start of each WriteBlocks call. The
    /// first holds each run's Id; the second holds each run's start index.
    /// </summary>
    static List<byte> oneByteArrayForAll = new List<byte>();
    static List<int> indexForList = new List<int>();

    public void WriteBlocks(BinaryWriter bw, List<ChunkInfo> cubeAll)
    {
        // A null list is written as a zero group count, which ReadBlocks reads back as no blocks.
        if (cubeAll == null)
        {
            bw.Write((byte)0);
            return;
        }

        int currentHash = 0;
        oneByteArrayForAll.Clear();
        indexForList.Clear();

        // use CubeAll to make byte list
        for (int i = 0; i < cubeAll.Count; i++)
        {
            // The empty check lets the first block open a run even when its Id equals the starting
            // value 0. Only neighbouring equal Ids merge. For example, Ids 3,3,7 give runs [3,7]
            // with starts 0 and 2; once the end index 3 is appended, the run lengths are 2 and 1.
            if (oneByteArrayForAll.Count == 0 || currentHash != cubeAll[i].Id)
            {
                currentHash = (byte)cubeAll[i].Id;
                oneByteArrayForAll.Add((byte)currentHash);
                indexForList.Add(i);
            }
        }
        indexForList.Add(cubeAll.Count);    // after setup the initial index, add the index as stop lines


        int cubeIndex = 0;
        // Byte count: 256 or more groups cannot be stored and throw. Group sizes are ushort, so more than 65535
        // cubes in one group overflow.
        if (oneByteArrayForAll.Count > byte.MaxValue)
            throw new InvalidOperationException("Too many block groups to write: " + oneByteArrayForAll.Count);
        bw.Write((byte)oneByteArrayForAll.Count);
        for (int j = 0; j < oneByteArrayForAll.Count; j++)
        {
            bw.Write(oneByteArrayForAll[j]);
            ushort num = (ushort)(indexForList[j + 1] - indexForList[j]);
            bw.Write(num);
            for (int k = 0; k < num; k++)
            {
                ChunkInfo tempCube = cubeAll[cubeIndex++];
                bw.Write(tempCube.Position.x);
                bw.Write(tempCube.Position.y);
                bw.Write(tempCube.Position.z);
                ushort temp = (ushort)tempCube.Level;
                // Bit 15 marks the block active and the low 15 bits hold the level. For example,
                // level 5 active is written as 32773 (0x8005).
                if (tempCube.IsActive == true)
                    temp |= 32768;
                bw.Write(temp);
            }
        }
    }

    public void ReadBlocks(BinaryReader br, List<ChunkInfo> cubeAll)
    {
        byte oneByteArrayCounts = br.ReadByte();
        for (int i = 0; i < oneByteArrayCounts; i++)
        {
            int type = br.ReadByte();
            ushort subListCounts = br.ReadUInt16();
            for (int j = 0; j < subListCounts; j++)
            {
                ChunkInfo temp = new ChunkInfo();
                temp.Id = type;
                temp.Position.x = br.ReadByte();
                temp.Position.y = br.ReadByte();
                temp.Position.z = br.ReadByte();
                ushort num = br.ReadUInt16();
                // Undoes the write-side packing: 0x8005 gives level 5, active true.
                temp.Level = num & 0x7fff;
                temp.IsActive = (((num >> 15) & 1) != 0);
                // Blocks are appended, so entries already in the list are kept.
                cubeAll.Add(temp);
            }
        }
    }
}
