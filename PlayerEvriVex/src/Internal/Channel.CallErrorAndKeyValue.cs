namespace PlayerEvriVex.Internal {
    public abstract partial class Channel {
        /// <summary>
        /// The error body of a failed call (ErrorCode = 1, Message = 2): the fields and writing half of the message
        /// whose reading half is in Channel.Authenticate.cs.
        /// </summary>
        public partial class CallError {
            private object cachedSizeId;
            private int cachedSize;
            public int ErrorCode { get; set; }
            public string Message { get; set; }

            public void Serialize(ProtobufWriter writer, object sizeCacheId) {
                if (ErrorCode != 0) {
                    writer.WriteTag(1, WireType.Varint); writer.WriteInt32(ErrorCode);
                }
                if (Message != null) {
                    writer.WriteTag(2, WireType.LengthDelimited); writer.WriteString(Message);
                }
            }
        }

        /// <summary>
        /// A key/value pair of strings (Key = 1, Value = 2); dictionaries travel as lists of these.
        /// </summary>
        public class KeyValue : IProtobufMessage {
            private object cachedSizeId;
            private int cachedSize;
            public string Key { get; set; }
            public string Value { get; set; }

            public void Serialize(ProtobufWriter writer, object sizeCacheId) {
                if (Key != null) {
                    writer.WriteTag(1, WireType.LengthDelimited); writer.WriteString(Key);
                }
                if (Value != null) {
                    writer.WriteTag(2, WireType.LengthDelimited); writer.WriteString(Value);
                }
            }

            public void Deserialize(ProtobufReader reader) {
                int fieldNumber;
                WireType descriptor;
                while (reader.ReadHeader(out fieldNumber, out descriptor)) {
                    switch (fieldNumber) {
                        case 1:
                            if (descriptor == WireType.LengthDelimited) Key = reader.ReadString();
                            else throw new ProtobufException.InvalidProtobufStream(1, "Key");
                            break;
                        case 2:
                            if (descriptor == WireType.LengthDelimited) Value = reader.ReadString();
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
                if (Key != null) size += ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetStringSize(Key);
                if (Value != null) size += ProtobufSizeCalculator.GetTagSize(2) + ProtobufSizeCalculator.GetStringSize(Value);
                cachedSizeId = sizeCacheId;
                cachedSize = size;
                return size;
            }
        }
    }
}
