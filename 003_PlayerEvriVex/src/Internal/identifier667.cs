namespace PlayerEvriVex.Internal {
    public abstract partial class identifier114 {
        /// <summary>
        /// Request of call 421 (SteamConnect): GameId 1, SteamAppId 2, SteamSessionTicket 3, PlayerInsightSegments 4, ClientAPI 5, ClientInfo 6.
        /// </summary>
        public class identifier667 : identifier1044 {
            private object cachedSizeId;
            private int cachedSize;
            public string identifier668 { get; set; }
            public string identifier669 { get; set; }
            public string identifier670 { get; set; }
            public System.Collections.Generic.List<string> identifier671 { get; set; }
            public string identifier672 { get; set; }
            public System.Collections.Generic.List<identifier126> identifier673 { get; set; }

            public void Serialize(identifier1070 writer, object sizeCacheId) {
                if (identifier668 != null) { writer.WriteTag(1, identifier1048.LengthDelimited); writer.WriteString(identifier668); }
                if (identifier669 != null) { writer.WriteTag(2, identifier1048.LengthDelimited); writer.WriteString(identifier669); }
                if (identifier670 != null) { writer.WriteTag(3, identifier1048.LengthDelimited); writer.WriteString(identifier670); }
                if (identifier671 != null) foreach (var val in identifier671) if (val != null) { writer.WriteTag(4, identifier1048.LengthDelimited); writer.WriteString(val); }
                if (identifier672 != null) { writer.WriteTag(5, identifier1048.LengthDelimited); writer.WriteString(identifier672); }
                if (identifier673 != null) foreach (var val in identifier673) if (val != null) { writer.WriteTag(6, identifier1048.LengthDelimited); writer.WriteMessage(val, sizeCacheId); }
            }

            public void Deserialize(identifier1068 reader) {
                int fieldNumber;
                identifier1048 descriptor;
                while (reader.ReadHeader(out fieldNumber, out descriptor)) {
                    switch (fieldNumber) {
                        case 1:
                            if (descriptor == identifier1048.LengthDelimited) { identifier668 = reader.ReadString(); } else throw new identifier1063.identifier1064(1, "GameId");
                            break;
                        case 2:
                            if (descriptor == identifier1048.LengthDelimited) { identifier669 = reader.ReadString(); } else throw new identifier1063.identifier1064(2, "SteamAppId");
                            break;
                        case 3:
                            if (descriptor == identifier1048.LengthDelimited) { identifier670 = reader.ReadString(); } else throw new identifier1063.identifier1064(3, "SteamSessionTicket");
                            break;
                        case 4:
                            if (descriptor == identifier1048.LengthDelimited) { if (identifier671 == null) identifier671 = new System.Collections.Generic.List<string>(); identifier671.Add(reader.ReadString()); } else throw new identifier1063.identifier1064(4, "PlayerInsightSegments");
                            break;
                        case 5:
                            if (descriptor == identifier1048.LengthDelimited) { identifier672 = reader.ReadString(); } else throw new identifier1063.identifier1064(5, "ClientAPI");
                            break;
                        case 6:
                            if (descriptor == identifier1048.LengthDelimited) { if (identifier673 == null) identifier673 = new System.Collections.Generic.List<identifier126>(); identifier673.Add(reader.ReadMessage(new identifier126())); } else throw new identifier1063.identifier1064(6, "ClientInfo");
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
                if (identifier668 != null) size += identifier1069.GetTagSize(1) + identifier1069.GetStringSize(identifier668);
                if (identifier669 != null) size += identifier1069.GetTagSize(2) + identifier1069.GetStringSize(identifier669);
                if (identifier670 != null) size += identifier1069.GetTagSize(3) + identifier1069.GetStringSize(identifier670);
                if (identifier671 != null) foreach (var val in identifier671) if (val != null) size += identifier1069.GetTagSize(4) + identifier1069.GetStringSize(val);
                if (identifier672 != null) size += identifier1069.GetTagSize(5) + identifier1069.GetStringSize(identifier672);
                if (identifier673 != null) foreach (var val in identifier673) if (val != null) size += identifier1069.GetTagSize(6) + identifier1069.GetMessageSize(val, sizeCacheId);
                cachedSizeId = sizeCacheId;
                cachedSize = size;
                return size;
            }
        }
    }
}
