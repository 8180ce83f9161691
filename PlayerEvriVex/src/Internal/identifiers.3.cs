namespace PlayerEvriVex.Internal {
    public abstract partial class Channel {
        /// <summary>
        /// Request of call 10 (Connect): GameId 1, ConnectionId 2, UserId 3, Auth 4, PartnerId 5, PlayerInsightSegments 6, ClientAPI 7, ClientInfo 8.
        /// </summary>
        public class identifier117 : IProtobufMessage {
            private object cachedSizeId;
            private int cachedSize;
            public string identifier118 { get; set; }
            public string identifier119 { get; set; }
            public string identifier120 { get; set; }
            public string identifier121 { get; set; }
            public string identifier122 { get; set; }
            public System.Collections.Generic.List<string> identifier123 { get; set; }
            public string identifier124 { get; set; }
            public System.Collections.Generic.List<identifier126> identifier125 { get; set; }

            public void Serialize(ProtobufWriter writer, object sizeCacheId) {
                if (identifier118 != null) { writer.WriteTag(1, WireType.LengthDelimited); writer.WriteString(identifier118); }
                if (identifier119 != null) { writer.WriteTag(2, WireType.LengthDelimited); writer.WriteString(identifier119); }
                if (identifier120 != null) { writer.WriteTag(3, WireType.LengthDelimited); writer.WriteString(identifier120); }
                if (identifier121 != null) { writer.WriteTag(4, WireType.LengthDelimited); writer.WriteString(identifier121); }
                if (identifier122 != null) { writer.WriteTag(5, WireType.LengthDelimited); writer.WriteString(identifier122); }
                if (identifier123 != null) foreach (var val in identifier123) if (val != null) { writer.WriteTag(6, WireType.LengthDelimited); writer.WriteString(val); }
                if (identifier124 != null) { writer.WriteTag(7, WireType.LengthDelimited); writer.WriteString(identifier124); }
                if (identifier125 != null) foreach (var val in identifier125) if (val != null) { writer.WriteTag(8, WireType.LengthDelimited); writer.WriteMessage(val, sizeCacheId); }
            }

            public void Deserialize(ProtobufReader reader) {
                int fieldNumber;
                WireType descriptor;
                while (reader.ReadHeader(out fieldNumber, out descriptor)) {
                    switch (fieldNumber) {
                        case 1:
                            if (descriptor == WireType.LengthDelimited) { identifier118 = reader.ReadString(); } else throw new ProtobufException.InvalidProtobufStream(1, "GameId");
                            break;
                        case 2:
                            if (descriptor == WireType.LengthDelimited) { identifier119 = reader.ReadString(); } else throw new ProtobufException.InvalidProtobufStream(2, "ConnectionId");
                            break;
                        case 3:
                            if (descriptor == WireType.LengthDelimited) { identifier120 = reader.ReadString(); } else throw new ProtobufException.InvalidProtobufStream(3, "UserId");
                            break;
                        case 4:
                            if (descriptor == WireType.LengthDelimited) { identifier121 = reader.ReadString(); } else throw new ProtobufException.InvalidProtobufStream(4, "Auth");
                            break;
                        case 5:
                            if (descriptor == WireType.LengthDelimited) { identifier122 = reader.ReadString(); } else throw new ProtobufException.InvalidProtobufStream(5, "PartnerId");
                            break;
                        case 6:
                            if (descriptor == WireType.LengthDelimited) { if (identifier123 == null) identifier123 = new System.Collections.Generic.List<string>(); identifier123.Add(reader.ReadString()); } else throw new ProtobufException.InvalidProtobufStream(6, "PlayerInsightSegments");
                            break;
                        case 7:
                            if (descriptor == WireType.LengthDelimited) { identifier124 = reader.ReadString(); } else throw new ProtobufException.InvalidProtobufStream(7, "ClientAPI");
                            break;
                        case 8:
                            if (descriptor == WireType.LengthDelimited) { if (identifier125 == null) identifier125 = new System.Collections.Generic.List<identifier126>(); identifier125.Add(reader.ReadMessage(new identifier126())); } else throw new ProtobufException.InvalidProtobufStream(8, "ClientInfo");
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
                if (identifier118 != null) size += ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetStringSize(identifier118);
                if (identifier119 != null) size += ProtobufSizeCalculator.GetTagSize(2) + ProtobufSizeCalculator.GetStringSize(identifier119);
                if (identifier120 != null) size += ProtobufSizeCalculator.GetTagSize(3) + ProtobufSizeCalculator.GetStringSize(identifier120);
                if (identifier121 != null) size += ProtobufSizeCalculator.GetTagSize(4) + ProtobufSizeCalculator.GetStringSize(identifier121);
                if (identifier122 != null) size += ProtobufSizeCalculator.GetTagSize(5) + ProtobufSizeCalculator.GetStringSize(identifier122);
                if (identifier123 != null) foreach (var val in identifier123) if (val != null) size += ProtobufSizeCalculator.GetTagSize(6) + ProtobufSizeCalculator.GetStringSize(val);
                if (identifier124 != null) size += ProtobufSizeCalculator.GetTagSize(7) + ProtobufSizeCalculator.GetStringSize(identifier124);
                if (identifier125 != null) foreach (var val in identifier125) if (val != null) size += ProtobufSizeCalculator.GetTagSize(8) + ProtobufSizeCalculator.GetMessageSize(val, sizeCacheId);
                cachedSizeId = sizeCacheId;
                cachedSize = size;
                return size;
            }
        }

        /// <summary>
        /// Reply of call 10 (Connect): Token 1, UserId 2, ShowBranding 3, GameFSRedirectMap 4, PartnerId 5, PlayerInsightState 6.
        /// </summary>
        public class identifier129 : IProtobufMessage {
            private object cachedSizeId;
            private int cachedSize;
            public string identifier130 { get; set; }
            public string identifier131 { get; set; }
            public bool identifier132 { get; set; }
            public string identifier133 { get; set; }
            public string identifier134 { get; set; }
            public identifier136 identifier135 { get; set; }

            public void Serialize(ProtobufWriter writer, object sizeCacheId) {
                if (identifier130 != null) { writer.WriteTag(1, WireType.LengthDelimited); writer.WriteString(identifier130); }
                if (identifier131 != null) { writer.WriteTag(2, WireType.LengthDelimited); writer.WriteString(identifier131); }
                if (identifier132) { writer.WriteTag(3, WireType.Varint); writer.WriteBool(identifier132); }
                if (identifier133 != null) { writer.WriteTag(4, WireType.LengthDelimited); writer.WriteString(identifier133); }
                if (identifier134 != null) { writer.WriteTag(5, WireType.LengthDelimited); writer.WriteString(identifier134); }
                if (identifier135 != null) { writer.WriteTag(6, WireType.LengthDelimited); writer.WriteMessage(identifier135, sizeCacheId); }
            }

            public void Deserialize(ProtobufReader reader) {
                int fieldNumber;
                WireType descriptor;
                while (reader.ReadHeader(out fieldNumber, out descriptor)) {
                    switch (fieldNumber) {
                        case 1:
                            if (descriptor == WireType.LengthDelimited) { identifier130 = reader.ReadString(); } else throw new ProtobufException.InvalidProtobufStream(1, "Token");
                            break;
                        case 2:
                            if (descriptor == WireType.LengthDelimited) { identifier131 = reader.ReadString(); } else throw new ProtobufException.InvalidProtobufStream(2, "UserId");
                            break;
                        case 3:
                            if (descriptor == WireType.Varint) { identifier132 = reader.ReadBool(); } else throw new ProtobufException.InvalidProtobufStream(3, "ShowBranding");
                            break;
                        case 4:
                            if (descriptor == WireType.LengthDelimited) { identifier133 = reader.ReadString(); } else throw new ProtobufException.InvalidProtobufStream(4, "GameFSRedirectMap");
                            break;
                        case 5:
                            if (descriptor == WireType.LengthDelimited) { identifier134 = reader.ReadString(); } else throw new ProtobufException.InvalidProtobufStream(5, "PartnerId");
                            break;
                        case 6:
                            if (descriptor == WireType.LengthDelimited) { identifier135 = reader.ReadMessage(new identifier136()); } else throw new ProtobufException.InvalidProtobufStream(6, "PlayerInsightState");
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
                if (identifier130 != null) size += ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetStringSize(identifier130);
                if (identifier131 != null) size += ProtobufSizeCalculator.GetTagSize(2) + ProtobufSizeCalculator.GetStringSize(identifier131);
                if (identifier132) size += ProtobufSizeCalculator.GetTagSize(3) + ProtobufSizeCalculator.GetBoolSize(identifier132);
                if (identifier133 != null) size += ProtobufSizeCalculator.GetTagSize(4) + ProtobufSizeCalculator.GetStringSize(identifier133);
                if (identifier134 != null) size += ProtobufSizeCalculator.GetTagSize(5) + ProtobufSizeCalculator.GetStringSize(identifier134);
                if (identifier135 != null) size += ProtobufSizeCalculator.GetTagSize(6) + ProtobufSizeCalculator.GetMessageSize(identifier135, sizeCacheId);
                cachedSizeId = sizeCacheId;
                cachedSize = size;
                return size;
            }
        }

        /// <summary>
        /// Player insight state of a connect reply: PlayersOnline 1, Segments 2.
        /// </summary>
        public class identifier136 : IProtobufMessage {
            private object cachedSizeId;
            private int cachedSize;
            public int identifier137 { get; set; }
            public System.Collections.Generic.List<identifier126> identifier138 { get; set; }

            public void Serialize(ProtobufWriter writer, object sizeCacheId) {
                if (identifier137 != 0) { writer.WriteTag(1, WireType.Varint); writer.WriteInt32(identifier137); }
                if (identifier138 != null) foreach (var val in identifier138) if (val != null) { writer.WriteTag(2, WireType.LengthDelimited); writer.WriteMessage(val, sizeCacheId); }
            }

            public void Deserialize(ProtobufReader reader) {
                int fieldNumber;
                WireType descriptor;
                while (reader.ReadHeader(out fieldNumber, out descriptor)) {
                    switch (fieldNumber) {
                        case 1:
                            if (descriptor == WireType.Varint) { identifier137 = reader.ReadInt32(); } else throw new ProtobufException.InvalidProtobufStream(1, "PlayersOnline");
                            break;
                        case 2:
                            if (descriptor == WireType.LengthDelimited) { if (identifier138 == null) identifier138 = new System.Collections.Generic.List<identifier126>(); identifier138.Add(reader.ReadMessage(new identifier126())); } else throw new ProtobufException.InvalidProtobufStream(2, "Segments");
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
                if (identifier137 != 0) size += ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetInt32Size(identifier137);
                if (identifier138 != null) foreach (var val in identifier138) if (val != null) size += ProtobufSizeCalculator.GetTagSize(2) + ProtobufSizeCalculator.GetMessageSize(val, sizeCacheId);
                cachedSizeId = sizeCacheId;
                cachedSize = size;
                return size;
            }
        }
    }
}
