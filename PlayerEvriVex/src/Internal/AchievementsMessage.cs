namespace PlayerEvriVex.Internal {
    public abstract partial class Channel {
        /// <summary>
        /// The list item of GetAchievementsMessagesOutput.Messages; nothing sets or reads a field of it, so it has none.
        /// </summary>
        public class AchievementsMessage : IProtobufMessage {
            private object cachedSizeId;
            private int cachedSize;

            public void Serialize(ProtobufWriter writer, object sizeCacheId) {
            }

            public void Deserialize(ProtobufReader reader) {
                int fieldNumber;
                WireType descriptor;
                while (reader.ReadHeader(out fieldNumber, out descriptor)) {
                    switch (fieldNumber) {
                        default:
                            reader.Skip(fieldNumber, descriptor);
                            break;
                    }
                }
            }

            public int CalculateSize(object sizeCacheId) {
                if (cachedSizeId == sizeCacheId) return cachedSize;
                var size = 0;
                cachedSizeId = sizeCacheId;
                cachedSize = size;
                return size;
            }
        }
    }
}
