namespace PlayerEvriVex.Internal {
    public abstract partial class Channel {
        /// <summary>
        /// Request of call 10 (Connect): GameId 1, ConnectionId 2, UserId 3, Auth 4, PartnerId 5, PlayerInsightSegments 6, ClientAPI 7, ClientInfo 8.
        /// </summary>
        public class ConnectArgs : IProtobufMessage {
            private object cachedSizeId;
            private int cachedSize;
            public string GameId { get; set; }
            public string ConnectionId { get; set; }
            public string UserId { get; set; }
            public string Auth { get; set; }
            public string PartnerId { get; set; }
            public System.Collections.Generic.List<string> PlayerInsightSegments { get; set; }
            public string ClientAPI { get; set; }
            public System.Collections.Generic.List<KeyValue> ClientInfo { get; set; }

            public void Serialize(ProtobufWriter writer, object sizeCacheId) {
                if (GameId != null) { writer.WriteTag(1, WireType.LengthDelimited); writer.WriteString(GameId); }
                if (ConnectionId != null) { writer.WriteTag(2, WireType.LengthDelimited); writer.WriteString(ConnectionId); }
                if (UserId != null) { writer.WriteTag(3, WireType.LengthDelimited); writer.WriteString(UserId); }
                if (Auth != null) { writer.WriteTag(4, WireType.LengthDelimited); writer.WriteString(Auth); }
                if (PartnerId != null) { writer.WriteTag(5, WireType.LengthDelimited); writer.WriteString(PartnerId); }
                if (PlayerInsightSegments != null) foreach (var val in PlayerInsightSegments) if (val != null) { writer.WriteTag(6, WireType.LengthDelimited); writer.WriteString(val); }
                if (ClientAPI != null) { writer.WriteTag(7, WireType.LengthDelimited); writer.WriteString(ClientAPI); }
                if (ClientInfo != null) foreach (var val in ClientInfo) if (val != null) { writer.WriteTag(8, WireType.LengthDelimited); writer.WriteMessage(val, sizeCacheId); }
            }

            public void Deserialize(ProtobufReader reader) {
                int fieldNumber;
                WireType descriptor;
                while (reader.ReadHeader(out fieldNumber, out descriptor)) {
                    switch (fieldNumber) {
                        case 1:
                            if (descriptor == WireType.LengthDelimited) { GameId = reader.ReadString(); } else throw new ProtobufException.InvalidProtobufStream(1, "GameId");
                            break;
                        case 2:
                            if (descriptor == WireType.LengthDelimited) { ConnectionId = reader.ReadString(); } else throw new ProtobufException.InvalidProtobufStream(2, "ConnectionId");
                            break;
                        case 3:
                            if (descriptor == WireType.LengthDelimited) { UserId = reader.ReadString(); } else throw new ProtobufException.InvalidProtobufStream(3, "UserId");
                            break;
                        case 4:
                            if (descriptor == WireType.LengthDelimited) { Auth = reader.ReadString(); } else throw new ProtobufException.InvalidProtobufStream(4, "Auth");
                            break;
                        case 5:
                            if (descriptor == WireType.LengthDelimited) { PartnerId = reader.ReadString(); } else throw new ProtobufException.InvalidProtobufStream(5, "PartnerId");
                            break;
                        case 6:
                            if (descriptor == WireType.LengthDelimited) { if (PlayerInsightSegments == null) PlayerInsightSegments = new System.Collections.Generic.List<string>(); PlayerInsightSegments.Add(reader.ReadString()); } else throw new ProtobufException.InvalidProtobufStream(6, "PlayerInsightSegments");
                            break;
                        case 7:
                            if (descriptor == WireType.LengthDelimited) { ClientAPI = reader.ReadString(); } else throw new ProtobufException.InvalidProtobufStream(7, "ClientAPI");
                            break;
                        case 8:
                            if (descriptor == WireType.LengthDelimited) { if (ClientInfo == null) ClientInfo = new System.Collections.Generic.List<KeyValue>(); ClientInfo.Add(reader.ReadMessage(new KeyValue())); } else throw new ProtobufException.InvalidProtobufStream(8, "ClientInfo");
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
                if (GameId != null) size += ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetStringSize(GameId);
                if (ConnectionId != null) size += ProtobufSizeCalculator.GetTagSize(2) + ProtobufSizeCalculator.GetStringSize(ConnectionId);
                if (UserId != null) size += ProtobufSizeCalculator.GetTagSize(3) + ProtobufSizeCalculator.GetStringSize(UserId);
                if (Auth != null) size += ProtobufSizeCalculator.GetTagSize(4) + ProtobufSizeCalculator.GetStringSize(Auth);
                if (PartnerId != null) size += ProtobufSizeCalculator.GetTagSize(5) + ProtobufSizeCalculator.GetStringSize(PartnerId);
                if (PlayerInsightSegments != null) foreach (var val in PlayerInsightSegments) if (val != null) size += ProtobufSizeCalculator.GetTagSize(6) + ProtobufSizeCalculator.GetStringSize(val);
                if (ClientAPI != null) size += ProtobufSizeCalculator.GetTagSize(7) + ProtobufSizeCalculator.GetStringSize(ClientAPI);
                if (ClientInfo != null) foreach (var val in ClientInfo) if (val != null) size += ProtobufSizeCalculator.GetTagSize(8) + ProtobufSizeCalculator.GetMessageSize(val, sizeCacheId);
                cachedSizeId = sizeCacheId;
                cachedSize = size;
                return size;
            }
        }

        /// <summary>
        /// Reply of call 10 (Connect): Token 1, UserId 2, ShowBranding 3, GameFSRedirectMap 4, PartnerId 5, PlayerInsightState 6.
        /// </summary>
        public class ConnectOutput : IProtobufMessage {
            private object cachedSizeId;
            private int cachedSize;
            public string Token { get; set; }
            public string UserId { get; set; }
            public bool ShowBranding { get; set; }
            public string GameFSRedirectMap { get; set; }
            public string PartnerId { get; set; }
            public PlayerInsightState PlayerInsightState { get; set; }

            public void Serialize(ProtobufWriter writer, object sizeCacheId) {
                if (Token != null) { writer.WriteTag(1, WireType.LengthDelimited); writer.WriteString(Token); }
                if (UserId != null) { writer.WriteTag(2, WireType.LengthDelimited); writer.WriteString(UserId); }
                if (ShowBranding) { writer.WriteTag(3, WireType.Varint); writer.WriteBool(ShowBranding); }
                if (GameFSRedirectMap != null) { writer.WriteTag(4, WireType.LengthDelimited); writer.WriteString(GameFSRedirectMap); }
                if (PartnerId != null) { writer.WriteTag(5, WireType.LengthDelimited); writer.WriteString(PartnerId); }
                if (PlayerInsightState != null) { writer.WriteTag(6, WireType.LengthDelimited); writer.WriteMessage(PlayerInsightState, sizeCacheId); }
            }

            public void Deserialize(ProtobufReader reader) {
                int fieldNumber;
                WireType descriptor;
                while (reader.ReadHeader(out fieldNumber, out descriptor)) {
                    switch (fieldNumber) {
                        case 1:
                            if (descriptor == WireType.LengthDelimited) { Token = reader.ReadString(); } else throw new ProtobufException.InvalidProtobufStream(1, "Token");
                            break;
                        case 2:
                            if (descriptor == WireType.LengthDelimited) { UserId = reader.ReadString(); } else throw new ProtobufException.InvalidProtobufStream(2, "UserId");
                            break;
                        case 3:
                            if (descriptor == WireType.Varint) { ShowBranding = reader.ReadBool(); } else throw new ProtobufException.InvalidProtobufStream(3, "ShowBranding");
                            break;
                        case 4:
                            if (descriptor == WireType.LengthDelimited) { GameFSRedirectMap = reader.ReadString(); } else throw new ProtobufException.InvalidProtobufStream(4, "GameFSRedirectMap");
                            break;
                        case 5:
                            if (descriptor == WireType.LengthDelimited) { PartnerId = reader.ReadString(); } else throw new ProtobufException.InvalidProtobufStream(5, "PartnerId");
                            break;
                        case 6:
                            if (descriptor == WireType.LengthDelimited) { PlayerInsightState = reader.ReadMessage(new PlayerInsightState()); } else throw new ProtobufException.InvalidProtobufStream(6, "PlayerInsightState");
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
                if (Token != null) size += ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetStringSize(Token);
                if (UserId != null) size += ProtobufSizeCalculator.GetTagSize(2) + ProtobufSizeCalculator.GetStringSize(UserId);
                if (ShowBranding) size += ProtobufSizeCalculator.GetTagSize(3) + ProtobufSizeCalculator.GetBoolSize(ShowBranding);
                if (GameFSRedirectMap != null) size += ProtobufSizeCalculator.GetTagSize(4) + ProtobufSizeCalculator.GetStringSize(GameFSRedirectMap);
                if (PartnerId != null) size += ProtobufSizeCalculator.GetTagSize(5) + ProtobufSizeCalculator.GetStringSize(PartnerId);
                if (PlayerInsightState != null) size += ProtobufSizeCalculator.GetTagSize(6) + ProtobufSizeCalculator.GetMessageSize(PlayerInsightState, sizeCacheId);
                cachedSizeId = sizeCacheId;
                cachedSize = size;
                return size;
            }
        }

        /// <summary>
        /// Player insight state of a connect reply: PlayersOnline 1, Segments 2.
        /// </summary>
        public class PlayerInsightState : IProtobufMessage {
            private object cachedSizeId;
            private int cachedSize;
            public int PlayersOnline { get; set; }
            public System.Collections.Generic.List<KeyValue> Segments { get; set; }

            public void Serialize(ProtobufWriter writer, object sizeCacheId) {
                if (PlayersOnline != 0) { writer.WriteTag(1, WireType.Varint); writer.WriteInt32(PlayersOnline); }
                if (Segments != null) foreach (var val in Segments) if (val != null) { writer.WriteTag(2, WireType.LengthDelimited); writer.WriteMessage(val, sizeCacheId); }
            }

            public void Deserialize(ProtobufReader reader) {
                int fieldNumber;
                WireType descriptor;
                while (reader.ReadHeader(out fieldNumber, out descriptor)) {
                    switch (fieldNumber) {
                        case 1:
                            if (descriptor == WireType.Varint) { PlayersOnline = reader.ReadInt32(); } else throw new ProtobufException.InvalidProtobufStream(1, "PlayersOnline");
                            break;
                        case 2:
                            if (descriptor == WireType.LengthDelimited) { if (Segments == null) Segments = new System.Collections.Generic.List<KeyValue>(); Segments.Add(reader.ReadMessage(new KeyValue())); } else throw new ProtobufException.InvalidProtobufStream(2, "Segments");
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
                if (PlayersOnline != 0) size += ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetInt32Size(PlayersOnline);
                if (Segments != null) foreach (var val in Segments) if (val != null) size += ProtobufSizeCalculator.GetTagSize(2) + ProtobufSizeCalculator.GetMessageSize(val, sizeCacheId);
                cachedSizeId = sizeCacheId;
                cachedSize = size;
                return size;
            }
        }
    }
}
