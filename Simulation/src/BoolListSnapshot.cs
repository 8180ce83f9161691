using Svelto.DataStructures;

    /// <summary>
    /// Binary layout: an int32 version, an int32 count, then one byte per bool.
    /// </summary>
    internal sealed class BoolListSnapshot : BinaryPayload2
    {
        public int GetVersion()
        {
            return version;
        }

        private void Set(int value)
        {
            version = value;
        }

        public FasterList<bool> GetFlags()
        {
            return flags;
        }

        private void Set(FasterList<bool> value)
        {
            flags = value;
        }

        public BoolListSnapshot(int playerId, FasterList<bool> bitArray)
        {
            // The playerId argument is stored as the version.
            Set(playerId);
            Set(bitArray);
        }

        public BoolListSnapshot(byte[] byteArray) : base(byteArray)
        {
        }

        public override byte[] Serialize()
        {
            using (var ms = new System.IO.MemoryStream())
            {
                using (var writer = new System.IO.BinaryWriter(ms))
                {
                    writer.Write(GetVersion());
                    writer.Write(GetFlags().Count);

                    for (var i = 0; i < GetFlags().Count; i++)
                    {
                        writer.Write(GetFlags()[i]);
                    }

                    return ms.ToArray();
                }
            }
        }

        public override void Deserialize(byte[] data)
        {
            // Resets the list before reading so repeated calls do not append to old data.
            Set(new FasterList<bool>());

            using (var ms = new System.IO.MemoryStream(data))
            {
                using (var reader = new System.IO.BinaryReader(ms))
                {
                    Set(reader.ReadInt32());

                    // A truncated stream throws during the reads that follow.
                    var BoolsCount = reader.ReadInt32();

                    for (var i = 0; i < BoolsCount; i++)
                    {
                        GetFlags().Add(reader.ReadBoolean());
                    }
                }
            }
        }

        private int version;
        private FasterList<bool> flags;
    }
