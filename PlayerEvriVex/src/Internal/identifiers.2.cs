namespace PlayerEvriVex.Internal {
    public abstract partial class Channel {
        /// <summary>
        /// The error body of a failed call (ErrorCode = 1, Message = 2): the fields and writing half of the message
        /// whose reading half is in identifiers.cs.
        /// </summary>
        public partial class identifier139 {
            private object cachedSizeId;
            private int cachedSize;
            public int identifier140 { get; set; }
            public string identifier141 { get; set; }

            public void Serialize(ProtobufWriter writer, object sizeCacheId) {
                if (identifier140 != 0) {
                    writer.WriteTag(1, WireType.Varint); writer.WriteInt32(identifier140);
                }
                if (identifier141 != null) {
                    writer.WriteTag(2, WireType.LengthDelimited); writer.WriteString(identifier141);
                }
            }
        }

        /// <summary>
        /// A key/value pair of strings (Key = 1, Value = 2); dictionaries travel as lists of these.
        /// </summary>
        public class identifier126 : IProtobufMessage {
            private object cachedSizeId;
            private int cachedSize;
            public string identifier127 { get; set; }
            public string identifier128 { get; set; }

            public void Serialize(ProtobufWriter writer, object sizeCacheId) {
                if (identifier127 != null) {
                    writer.WriteTag(1, WireType.LengthDelimited); writer.WriteString(identifier127);
                }
                if (identifier128 != null) {
                    writer.WriteTag(2, WireType.LengthDelimited); writer.WriteString(identifier128);
                }
            }

            public void Deserialize(ProtobufReader reader) {
                int fieldNumber;
                WireType descriptor;
                while (reader.ReadHeader(out fieldNumber, out descriptor)) {
                    switch (fieldNumber) {
                        case 1:
                            if (descriptor == WireType.LengthDelimited) identifier127 = reader.ReadString();
                            else throw new ProtobufException.InvalidProtobufStream(1, "Key");
                            break;
                        case 2:
                            if (descriptor == WireType.LengthDelimited) identifier128 = reader.ReadString();
                            else throw new ProtobufException.InvalidProtobufStream(2, "Value");
                            break;
                        default:
                            reader.Skip(fieldNumber, descriptor);
                            break;
                    }
                }
            }

            public int CalculateSize(object sizeCacheId) {
                if (cachedSizeId == sizeCacheId) return cachedSize;
                var size = 0;
                if (identifier127 != null) size += ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetStringSize(identifier127);
                if (identifier128 != null) size += ProtobufSizeCalculator.GetTagSize(2) + ProtobufSizeCalculator.GetStringSize(identifier128);
                cachedSizeId = sizeCacheId;
                cachedSize = size;
                return size;
            }
        }
    }
}
