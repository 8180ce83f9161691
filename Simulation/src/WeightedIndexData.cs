/*
 * Binary payload of two parallel lists, item indices and item weights. Serialize writes a count
 * byte, then for each item one index byte followed by its weight as a 4-byte float. Deserialize
 * reads the same layout back into new lists. For example, two items take 1 + 2 × 5 = 11 bytes.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class WeightedIndexData : BinaryPayload2
{
    public System.Collections.Generic.List<int> ItemIndices;
    public System.Collections.Generic.List<float> ItemWeights;

    public WeightedIndexData(System.Collections.Generic.List<int> indices, System.Collections.Generic.List<float> weights)
    {
        ItemIndices = indices;
        ItemWeights = weights;
    }

    public WeightedIndexData(byte[] data) : base(data)
    {
    }

    public override byte[] Serialize()
    {
        using (MemoryStream ms = new MemoryStream())
        {
            using (BinaryWriter bw = new BinaryWriter(ms))
            {
                // Convert.ToByte throws OverflowException for a count above 255, so at most 255
                // items can be written.
                bw.Write(Convert.ToByte(ItemIndices.Count));

                if (ItemIndices.Count > 0)
                {
                    for (int i = 0; i < ItemIndices.Count; i++)
                    {
                        // Each index must be in 0 to 255, or Convert.ToByte throws. ItemWeights
                        // must hold at least as many entries as ItemIndices.
                        bw.Write(Convert.ToByte(ItemIndices[i]));
                        bw.Write(ItemWeights[i]);
                    }
                }

                return ms.ToArray();
            }
        }
    }

    public override void Deserialize(byte[] data)
    {
        using (MemoryStream ms = new MemoryStream(data))
        {
            using (BinaryReader br = new BinaryReader(ms))
            {
                // The count byte decides how many pairs are read. If the data ends before that,
                // BinaryReader throws EndOfStreamException.
                int count = Convert.ToInt32(br.ReadByte());

                // A count of zero leaves both lists empty.
                ItemIndices = new System.Collections.Generic.List<int>(count);
                ItemWeights = new System.Collections.Generic.List<float>(count);

                if (count > 0)
                {
                    for (int i = 0; i < count; i++)
                    {
                        ItemIndices.Add(Convert.ToInt32(br.ReadByte()));
                        ItemWeights.Add(br.ReadSingle());
                    }
                }
            }
        }
    }
}
