namespace PlayerEvriVex.Internal {
    public abstract partial class Channel {
        /// <summary>
        /// Fields of the request of call 311: the events it sends.
        /// </summary>
        public partial class PlayerInsightTrackEventsArgs {
            private object cachedSizeId;
            private int cachedSize;
            public System.Collections.Generic.List<PlayerInsightEvent> Events { get; set; }
        }

        /// <summary>
        /// Reading and sizing half of the message whose fields and writing half are in Channel.CreateObjects.cs.
        /// </summary>
        public partial class identifier271 {
            public void Deserialize(ProtobufReader reader) {
                int fieldNumber;
                WireType descriptor;
                while (reader.ReadHeader(out fieldNumber, out descriptor)) {
                    switch (fieldNumber) {
                        case 1:
                            if (descriptor == WireType.LengthDelimited) {
                                if (Objects == null) Objects = new System.Collections.Generic.List<BigDBObject>();
                                Objects.Add(reader.ReadMessage(new BigDBObject()));
                            } else throw new ProtobufException.InvalidProtobufStream(1, "Objects");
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
                if (Objects != null) foreach (var item in Objects) if (item != null) size += ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetMessageSize(item, sizeCacheId);
                cachedSizeId = sizeCacheId;
                cachedSize = size;
                return size;
            }
        }

        /// <summary>
        /// Fields and writing half of the request of call 85 (LoadObjects), whose reading half is in Channel.DatabaseObjects.cs.
        /// </summary>
        public partial class LoadObjectsRequest {
            private object cachedSizeId;
            private int cachedSize;
            public System.Collections.Generic.List<DatabaseObjectId> ObjectIds { get; set; }

            public void Serialize(ProtobufWriter writer, object sizeCacheId) {
                if (ObjectIds != null) foreach (var item in ObjectIds) if (item != null) { writer.WriteTag(1, WireType.LengthDelimited); writer.WriteMessage(item, sizeCacheId); }
            }
        }
        /// <summary>
        /// Fields and writing half of the reply of call 524 (ClusterAccessKey = 1, Username = 2), whose reading half is in
        /// Client.Game.cs.
        /// </summary>
        public partial class DevServerLoginOutput {
            private object cachedSizeId;
            private int cachedSize;
            public string ClusterAccessKey { get; set; }
            public string Username { get; set; }

            public void Serialize(ProtobufWriter writer, object sizeCacheId) {
                if (ClusterAccessKey != null) { writer.WriteTag(1, WireType.LengthDelimited); writer.WriteString(ClusterAccessKey); }
                if (Username != null) { writer.WriteTag(2, WireType.LengthDelimited); writer.WriteString(Username); }
            }
        }

        /// <summary>
        /// Size cache of the (empty) reply of call 203, whose methods are in Channel.PartnerPayAndNotifications.cs.
        /// </summary>
        public partial class PartnerPaySetTagOutput {
            private object cachedSizeId;
            private int cachedSize;
        }



        /// <summary>
        /// Writing, reading and sizing half of the message whose field is in Channel.AchievementsAndPlayerInsight.cs.
        /// </summary>
        public partial class GetAchievementsMessagesOutput {
            public void Serialize(ProtobufWriter writer, object sizeCacheId) {
                if (Messages != null) foreach (var val in Messages) if (val != null) { writer.WriteTag(1, WireType.LengthDelimited); writer.WriteMessage(val, sizeCacheId); }
            }

            public void Deserialize(ProtobufReader reader) {
                int fieldNumber;
                WireType descriptor;
                while (reader.ReadHeader(out fieldNumber, out descriptor)) {
                    switch (fieldNumber) {
                        case 1:
                            if (descriptor == WireType.LengthDelimited) { if (Messages == null) Messages = new System.Collections.Generic.List<AchievementsMessage>(); Messages.Add(reader.ReadMessage(new AchievementsMessage())); } else throw new ProtobufException.InvalidProtobufStream(1, "Messages");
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
                if (Messages != null) foreach (var val in Messages) if (val != null) size += ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetMessageSize(val, sizeCacheId);
                cachedSizeId = sizeCacheId;
                cachedSize = size;
                return size;
            }
        }

        /// <summary>
        /// Reading and sizing half of the message whose fields and writing half are in PlayerEvriVexUnity34_CSharp_Refactored_Library.hs.cs.
        /// </summary>
        public partial class TextPair {
            public void Deserialize(ProtobufReader reader) {
                int fieldNumber;
                WireType descriptor;
                while (reader.ReadHeader(out fieldNumber, out descriptor)) {
                    switch (fieldNumber) {
                        case 1:
                            if (descriptor == WireType.LengthDelimited) { First = reader.ReadString(); } else throw new ProtobufException.InvalidProtobufStream(1, "First");
                            break;
                        case 2:
                            if (descriptor == WireType.LengthDelimited) { Second = reader.ReadString(); } else throw new ProtobufException.InvalidProtobufStream(2, "Second");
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
                if (First != null) size += ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetStringSize(First);
                if (Second != null) size += ProtobufSizeCalculator.GetTagSize(2) + ProtobufSizeCalculator.GetStringSize(Second);
                cachedSizeId = sizeCacheId;
                cachedSize = size;
                return size;
            }
        }

        /// <summary>
        /// Writing, reading and sizing half of the empty reply whose declaration is in PlayerIO.GamePlayConnectLib.cs; nothing sets or reads a field of it, so it has none.
        /// </summary>
        public partial class VaultEmpty {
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
