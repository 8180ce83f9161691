using PlayerEvriVex.Internal;

namespace PlayerEvriVex.Internal
{
    public abstract partial class Channel
    {
        public partial class identifier202 : IProtobufMessage
        {
            public bool identifier207
            {
                get { return ga; }
                set { ga = value; }
            }

            /// <summary>
            /// Writes only fields that differ from their defaults, so a null string, a zero int, a
            /// false bool or an empty list costs no bytes and reads back as the default on the
            /// other side. Field numbers and wire types here must stay in step with Deserialize and
            /// CalculateSize, or the receiver will misread the stream.
            /// </summary>
            public void Serialize(ProtobufWriter writer, object sizeCacheId)
            {
                if (identifier203 != null)
                {
                    writer.WriteTag(1, WireType.LengthDelimited);
                    writer.WriteString(identifier203);
                }
                // Each non-null entry goes out as its own repeated field 2. Null entries are
                // dropped silently, so a list of three with one null reads back as two entries.
                if (identifier204 != null && identifier204.Count > 0)
                {
                    foreach (var item in identifier204)
                    {
                        if (item != null)
                        {
                            writer.WriteTag(2, WireType.LengthDelimited);
                            writer.WriteMessage(item, sizeCacheId);
                        }
                    }
                }
                if (identifier205 != default(int))
                {
                    writer.WriteTag(3, WireType.Varint);
                    writer.WriteInt32(identifier205);
                }
                if (identifier206 != default(int))
                {
                    writer.WriteTag(4, WireType.Varint);
                    writer.WriteInt32(identifier206);
                }
                // A false flag is omitted entirely. Writing it would still decode as false, but it
                // would make the output larger than CalculateSize reports.
                if (identifier207)
                {
                    writer.WriteTag(5, WireType.Varint);
                    writer.WriteBool(identifier207);
                }
            }

            /// <summary>
            /// Reads field headers until the reader reports no more. A known field number arriving
            /// with the wrong wire type is treated as corrupt and throws, while an unknown field
            /// number is skipped so newer senders can add fields.
            /// </summary>
            public void Deserialize(ProtobufReader reader)
            {
                int fieldNumber;
                WireType wireType;
                while (reader.ReadHeader(out fieldNumber, out wireType))
                {
                    switch (fieldNumber)
                    {
                        case 1:
                            if (wireType == WireType.LengthDelimited)
                            {
                                identifier203 = reader.ReadString();
                                // Continue returns straight to the next header read. A field that
                                // appears more than once simply overwrites the earlier value.
                                continue;
                            }
                            else
                                throw new ProtobufException.InvalidProtobufStream(1, "RoomType");
                        case 2:
                            if (wireType == WireType.LengthDelimited)
                            {
                                // The list is created lazily, so a message with no entries leaves
                                // it null rather than empty. Callers must handle null.
                                if (identifier204 == null)
                                    identifier204 = new System.Collections.Generic.List<Channel.identifier126>();
                                identifier204.Add(reader.ReadMessage<Channel.identifier126>(new Channel.identifier126()));
                                continue;
                            }
                            else
                                throw new ProtobufException.InvalidProtobufStream(2, "SearchCriteria");
                        case 3:
                            if (wireType == WireType.Varint)
                            {
                                identifier205 = reader.ReadInt32();
                                continue;
                            }
                            else
                                throw new ProtobufException.InvalidProtobufStream(3, "ResultLimit");
                        case 4:
                            if (wireType == WireType.Varint)
                            {
                                identifier206 = reader.ReadInt32();
                                continue;
                            }
                            else
                                throw new ProtobufException.InvalidProtobufStream(4, "ResultOffset");
                        case 5:
                            if (wireType == WireType.Varint)
                            {
                                identifier207 = reader.ReadBool();
                                continue;
                            }
                            else
                                throw new ProtobufException.InvalidProtobufStream(5, "OnlyDevRooms");
                        default:
                            reader.Skip(fieldNumber, wireType);
                            break;
                    }
                }
            }

            /// <summary>
            /// The result is cached per sizeCacheId, compared by reference. Passing the same id
            /// again returns the old size even if fields have changed since, so a new id object is
            /// needed after any change. The sum must match exactly what Serialize writes, because
            /// length-delimited nesting relies on it.
            /// </summary>
            public int CalculateSize(object sizeCacheId)
            {
                if (this.cachedSizeId == sizeCacheId)
                    return cachedSize;
                int size = 0;
                if (identifier203 != null)
                    size += ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetStringSize(identifier203);
                if (identifier204 != null && identifier204.Count > 0)
                {
                    foreach (var item in identifier204)
                    {
                        // Skips null items just as Serialize does. If these two ever disagree, the
                        // length prefix will not match the bytes written.
                        if (item != null)
                            size += ProtobufSizeCalculator.GetTagSize(2) + ProtobufSizeCalculator.GetMessageSize(item, sizeCacheId);
                    }
                }
                if (identifier205 != default(int))
                {
                    size += ProtobufSizeCalculator.GetTagSize(3) + ProtobufSizeCalculator.GetInt32Size(identifier205);
                }
                if (identifier206 != default(int))
                {
                    size += ProtobufSizeCalculator.GetTagSize(4) + ProtobufSizeCalculator.GetInt32Size(identifier206);
                }
                if (identifier207)
                {
                    size += ProtobufSizeCalculator.GetTagSize(5) + ProtobufSizeCalculator.GetBoolSize(identifier207);
                }
                this.cachedSizeId = sizeCacheId;
                this.cachedSize = size;
                return size;
            }
        }
        /// <summary>
        /// The reply message holding the list of rooms. Field 1 repeats, and each occurrence holds
        /// one nested room message.
        /// </summary>
        public class identifier208 : IProtobufMessage
        {
            private object cachedSizeId;
            private int cachedSize;
            private System.Collections.Generic.List<Channel.identifier210> rooms;

            public System.Collections.Generic.List<Channel.identifier210> identifier209
            {
                get {
                    return rooms;
                }
                set {
                    rooms = value;
                }
            }
            /// <summary>
            /// An empty or null list writes nothing, and Deserialize then leaves the list null
            /// rather than empty.
            /// </summary>
            public void Serialize(ProtobufWriter writer, object sizeCacheId)
            {
                if (identifier209 != null && identifier209.Count > 0)
                {
                    foreach (var item in identifier209)
                    {
                        if (item != null)
                        {
                            writer.WriteTag(1, WireType.LengthDelimited);
                            writer.WriteMessage(item, sizeCacheId);
                        }
                    }
                }
            }

            public void Deserialize(ProtobufReader reader)
            {
                int fieldNumber;
                WireType wireType;
                while (reader.ReadHeader(out fieldNumber, out wireType))
                {
                    switch (fieldNumber)
                    {
                        case 1:
                            if (wireType == WireType.LengthDelimited)
                            {
                                // Entries are appended in wire order, so the room order the sender
                                // chose is kept.
                                if (identifier209 == null)
                                    identifier209 = new System.Collections.Generic.List<Channel.identifier210>();
                                identifier209.Add(reader.ReadMessage<Channel.identifier210>(new Channel.identifier210()));
                                continue;
                            }
                            else
                                throw new ProtobufException.InvalidProtobufStream(1, "Rooms");
                        default:
                            reader.Skip(fieldNumber, wireType);
                            break;
                    }
                }
            }

            public int CalculateSize(object sizeCacheId)
            {
                if (this.cachedSizeId == sizeCacheId)
                    return cachedSize;
                int size = 0;
                if (identifier209 != null && identifier209.Count > 0)
                {
                    foreach (var item in identifier209)
                    {
                        if (item != null)
                            size += ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetMessageSize(item, sizeCacheId);
                    }
                }
                this.cachedSizeId = sizeCacheId;
                this.cachedSize = size;
                return size;
            }

        }
        /// <summary>
        /// One room entry: fields 1 and 2 are strings, field 3 is the user count, and field 4 is a
        /// repeated list of key/value messages.
        /// </summary>
        public class identifier210 : IProtobufMessage
        {
            private object cachedSizeId;
            private int cachedSize;
            private string id;
            private string roomType;
            private int onlineUsers;
            private System.Collections.Generic.List<Channel.identifier126> roomData;

            public string identifier211
            {
                get { return id; }
                set { id = value; }
            }

            public string identifier212
            {
                get { return roomType; }
                set { roomType = value; }
            }

            public int identifier213
            {
                get { return onlineUsers; }
                set { onlineUsers = value; }
            }

            public System.Collections.Generic.List<Channel.identifier126> identifier214
            {
                get { return roomData; }
                set { roomData = value; }
            }

            public void Serialize(ProtobufWriter writer, object sizeCacheId)
            {
                if (identifier211 != null)
                {
                    writer.WriteTag(1, WireType.LengthDelimited);
                    writer.WriteString(identifier211);
                }
                if (identifier212 != null)
                {
                    writer.WriteTag(2, WireType.LengthDelimited);
                    writer.WriteString(identifier212);
                }
                // A count of zero is not written, so a room with no users and a room whose count
                // was never set look the same on the wire.
                if (identifier213 != default(int))
                {
                    writer.WriteTag(3, WireType.Varint);
                    writer.WriteInt32(identifier213);
                }
                if (identifier214 != null && identifier214.Count > 0)
                {
                    foreach (var item in identifier214)
                    {
                        if (item != null)
                        {
                            writer.WriteTag(4, WireType.LengthDelimited);
                            writer.WriteMessage(item, sizeCacheId);
                        }
                    }
                }
            }

            public void Deserialize(ProtobufReader reader)
            {
                int fieldNumber;
                WireType wireType;
                while (reader.ReadHeader(out fieldNumber, out wireType))
                {
                    switch (fieldNumber)
                    {
                        case 1:
                            if (wireType == WireType.LengthDelimited)
                            {
                                identifier211 = reader.ReadString();
                                continue;
                            }
                            else
                                throw new ProtobufException.InvalidProtobufStream(1, "Id");
                        case 2:
                            if (wireType == WireType.LengthDelimited)
                            {
                                identifier212 = reader.ReadString();
                                continue;
                            }
                            else
                                throw new ProtobufException.InvalidProtobufStream(2, "RoomType");
                        case 3:
                            if (wireType == WireType.Varint)
                            {
                                identifier213 = reader.ReadInt32();
                                continue;
                            }
                            else
                                throw new ProtobufException.InvalidProtobufStream(3, "OnlineUsers");
                        case 4:
                            if (wireType == WireType.LengthDelimited)
                            {
                                if (identifier214 == null)
                                    identifier214 = new System.Collections.Generic.List<Channel.identifier126>();
                                identifier214.Add(reader.ReadMessage<Channel.identifier126>(new Channel.identifier126()));
                                continue;
                            }
                            else
                                throw new ProtobufException.InvalidProtobufStream(4, "RoomData");
                        default:
                            reader.Skip(fieldNumber, wireType);
                            break;
                    }
                }
            }

            /// <summary>
            /// The user count passes through GetInt32Size. In the usual varint encoding a negative
            /// int takes ten bytes, so Serialize must use the same encoding for the totals to
            /// agree.
            /// </summary>
            public int CalculateSize(object sizeCacheId)
            {
                if (this.cachedSizeId == sizeCacheId)
                    return cachedSize;
                int size = 0;
                if (identifier211 != null)
                    size += ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetStringSize(identifier211);
                if (identifier212 != null)
                    size += ProtobufSizeCalculator.GetTagSize(2) + ProtobufSizeCalculator.GetStringSize(identifier212);
                if (identifier213 != default(int))
                {
                    size += ProtobufSizeCalculator.GetTagSize(3) + ProtobufSizeCalculator.GetInt32Size(identifier213);
                }
                if (identifier214 != null && identifier214.Count > 0)
                {
                    foreach (var item in identifier214)
                    {
                        if (item != null)
                            size += ProtobufSizeCalculator.GetTagSize(4) + ProtobufSizeCalculator.GetMessageSize(item, sizeCacheId);
                    }
                }
                this.cachedSizeId = sizeCacheId;
                this.cachedSize = size;
                return size;
            }
        }
        /// <summary>
        /// Base for the room-listing call, operation 30. Subclasses decide how the reply is turned
        /// into T. Set Channel and the public query fields before calling.
        /// </summary>
        public abstract class identifier215<T>
        {
            public Internal.Channel Channel;
            bool inUse;
            Callback<T> onSuccess;

            public string RoomType;
            public System.Collections.Generic.Dictionary<string, string> SearchCriteria;
            public int ResultLimit;
            public int ResultOffset;
            public bool OnlyDevRooms;

            protected identifier215()
            {
            }

            public abstract T Convert(Internal.Channel.identifier208 output);

            /// <summary>
            /// Blocking form. The request is built fresh from the public fields, so later changes
            /// to those fields do not affect a call already sent. Conversion runs on the caller's
            /// thread after the reply arrives.
            /// </summary>
            public T Call()
            {
                Channel.identifier202 input = new Channel.identifier202();
                input.identifier203 = RoomType;
                input.identifier204 = DictionaryConverter.Convert(SearchCriteria);
                input.identifier205 = ResultLimit;
                input.identifier206 = ResultOffset;
                input.identifier207 = OnlyDevRooms;
                Channel.identifier208 output;
                // Operation code 30 must match what the server expects for this request and reply
                // pair. Sending a different code with these types would lead the server to decode
                // the wrong message.
                output = Channel.Call<Channel.identifier202, Channel.identifier208, PlayerIOError>(30, input);
                T output_;
                output_ = Convert(output);
                return output_;
            }
            /// <summary>
            /// An instance can start only one async call. inUse is never cleared here, so a second
            /// CallAsync on the same object always throws, even after the first has finished.
            /// Create a new caller for each request.
            /// </summary>
            public void CallAsync(Callback<T> onSuccess, Callback<PlayerIOError> onError)
            {
                if (inUse)
                    throw new System.Exception("Caller already in use");
                inUse = true;
                // The success callback is stored on the instance because the wrapper below only
                // receives the reply message. That is another reason an instance cannot serve two
                // async calls.
                this.onSuccess = onSuccess;
                Channel.Call<Channel.identifier202, Channel.identifier208, PlayerIOError>(30, new Channel.identifier202
                {
                    identifier203 = RoomType,
                    identifier204 = DictionaryConverter.Convert(SearchCriteria),
                    identifier205 = ResultLimit,
                    identifier206 = ResultOffset,
                    identifier207 = OnlyDevRooms
                }, new Callback<Channel.identifier208>(success), onError);
            }

            /// <summary>
            /// Converts before calling back. If Convert throws, onSuccess is never reached. A null
            /// onSuccess still runs Convert and then discards the result.
            /// </summary>
            void success(Channel.identifier208 output)
            {
                T output_ = Convert(output);
                if (onSuccess != null)
                    onSuccess(output_);
            }
        }
        /// <summary>
        /// Request to update a room: field 1 is the room id string, field 2 the new player count,
        /// field 3 the closed flag. Zero and false are left off the wire.
        /// </summary>
        public class identifier216 : IProtobufMessage
        {
            private object cachedSizeId;
            private int cachedSize;
            private string extendedRoomId;
            private int newPlayerCount;
            private bool closed;

            public string identifier217
            {
                get { return extendedRoomId; }
                set { extendedRoomId = value; }
            }

            public int identifier218
            {
                get { return newPlayerCount; }
                set { newPlayerCount = value; }
            }

            public bool identifier219
            {
                get { return closed; }
                set { closed = value; }
            }

            public void Serialize(ProtobufWriter writer, object sizeCacheId)
            {
                if (identifier217 != null)
                {
                    writer.WriteTag(1, WireType.LengthDelimited);
                    writer.WriteString(identifier217);
                }
                // Setting the count to zero sends no field 2, so the receiver cannot tell "set to
                // zero" from "not given" unless it treats a missing field as zero.
                if (identifier218 != default(int))
                {
                    writer.WriteTag(2, WireType.Varint);
                    writer.WriteInt32(identifier218);
                }
                if (identifier219)
                {
                    writer.WriteTag(3, WireType.Varint);
                    writer.WriteBool(identifier219);
                }
            }

            public void Deserialize(ProtobufReader reader)
            {
                int fieldNumber;
                WireType wireType;
                while (reader.ReadHeader(out fieldNumber, out wireType))
                {
                    switch (fieldNumber)
                    {
                        case 1:
                            if (wireType == WireType.LengthDelimited)
                            {
                                identifier217 = reader.ReadString();
                                continue;
                            }
                            else
                                throw new ProtobufException.InvalidProtobufStream(1, "ExtendedRoomId");
                        case 2:
                            if (wireType == WireType.Varint)
                            {
                                identifier218 = reader.ReadInt32();
                                continue;
                            }
                            else
                                throw new ProtobufException.InvalidProtobufStream(2, "NewPlayerCount");
                        case 3:
                            if (wireType == WireType.Varint)
                            {
                                identifier219 = reader.ReadBool();
                                continue;
                            }
                            else
                                throw new ProtobufException.InvalidProtobufStream(3, "Closed");
                        default:
                            reader.Skip(fieldNumber, wireType);
                            break;
                    }
                }
            }

            public int CalculateSize(object sizeCacheId)
            {
                if (this.cachedSizeId == sizeCacheId)
                    return cachedSize;
                int size = 0;
                if (identifier217 != null)
                    size += ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetStringSize(identifier217);
                if (identifier218 != default(int))
                {
                    size += ProtobufSizeCalculator.GetTagSize(2) + ProtobufSizeCalculator.GetInt32Size(identifier218);
                }
                if (identifier219)
                {
                    size += ProtobufSizeCalculator.GetTagSize(3) + ProtobufSizeCalculator.GetBoolSize(identifier219);
                }
                this.cachedSizeId = sizeCacheId;
                this.cachedSize = size;
                return size;
            }
        }
        /// <summary>
        /// The empty reply to the update call. It has no fields, and Deserialize skips whatever
        /// arrives, so any extra fields from the server are ignored.
        /// </summary>
        public class identifier220 : IProtobufMessage
        {
            private object cachedSizeId;
            private int cachedSize;

            public void Serialize(ProtobufWriter writer, object sizeCacheId)
            {
            }

            public void Deserialize(ProtobufReader reader)
            {
                int fieldNumber;
                WireType wireType;
                while (reader.ReadHeader(out fieldNumber, out wireType))
                {
                    switch (fieldNumber)
                    {
                        default:
                            reader.Skip(fieldNumber, wireType);
                            break;
                    }
                }
            }

            /// <summary>
            /// Always zero. The cache is kept only to match the shape of the other messages.
            /// </summary>
            public int CalculateSize(object sizeCacheId)
            {
                if (this.cachedSizeId == sizeCacheId)
                    return cachedSize;
                int size = 0;
                this.cachedSizeId = sizeCacheId;
                this.cachedSize = size;
                return size;
            }

        }
        /// <summary>
        /// Wrapper for operation 40, which sends the update built from the public fields and
        /// expects the empty reply.
        /// </summary>
        public class identifier221
        {
            public Internal.Channel Channel;
            bool inUse;
            Callback onSuccess;

            public string ExtendedRoomId;
            public int NewPlayerCount;
            public bool Closed;

            public identifier221()
            {
            }
            public void Call()
            {
                Channel.identifier216 input = new Channel.identifier216();
                input.identifier217 = ExtendedRoomId;
                input.identifier218 = NewPlayerCount;
                input.identifier219 = Closed;
                // The empty reply is discarded. Failures surface through the channel as
                // PlayerIOError, not through a return value.
                Channel.Call<Channel.identifier216, Channel.identifier220, PlayerIOError>(40, input);
            }
            /// <summary>
            /// Same rule as the listing caller: one async call per instance, because inUse is never
            /// reset.
            /// </summary>
            public void CallAsync(Callback onSuccess, Callback<PlayerIOError> onError)
            {
                if (inUse)
                    throw new System.Exception("Caller already in use");
                inUse = true;
                this.onSuccess = onSuccess;
                Channel.Call<Channel.identifier216, Channel.identifier220, PlayerIOError>(40, new Channel.identifier216
                {
                    identifier217 = ExtendedRoomId,
                    identifier218 = NewPlayerCount,
                    identifier219 = Closed
                }, new Callback<Channel.identifier220>(success), onError);
            }

            /// <summary>
            /// The reply carries no data, so success only signals completion and ignores its
            /// argument.
            /// </summary>
            void success(Channel.identifier220 output)
            {
                if (onSuccess != null)
                    onSuccess();
            }
        }
        /// <summary>
        /// Error report message. Four optional strings go in fields 1 to 4, and extra key/value
        /// data goes in repeated field 5. Null strings are omitted rather than sent empty.
        /// </summary>
        public class identifier222 : IProtobufMessage
        {
            private object cachedSizeId;
            private int cachedSize;
            private string source;
            private string error;
            private string details;
            private string stacktrace;
            private System.Collections.Generic.List<Channel.identifier126> extraData;

            public string identifier223
            {
                get { return source; }
                set { source = value; }
            }

            public string identifier224
            {
                get { return error; }
                set { error = value; }
            }

            public string identifier225
            {
                get { return details; }
                set { details = value; }
            }

            public string identifier226
            {
                get { return stacktrace; }
                set { stacktrace = value; }
            }

            public System.Collections.Generic.List<Channel.identifier126> identifier227
            {
                get { return extraData; }
                set { extraData = value; }
            }

            public void Serialize(ProtobufWriter writer, object sizeCacheId)
            {
                if (identifier223 != null)
                {
                    writer.WriteTag(1, WireType.LengthDelimited);
                    writer.WriteString(identifier223);
                }
                // An empty string is not null, so it is still written: a tag plus a zero length
                // prefix, two bytes in total for these small field numbers.
                if (identifier224 != null)
                {
                    writer.WriteTag(2, WireType.LengthDelimited);
                    writer.WriteString(identifier224);
                }
                if (identifier225 != null)
                {
                    writer.WriteTag(3, WireType.LengthDelimited);
                    writer.WriteString(identifier225);
                }
                if (identifier226 != null)
                {
                    writer.WriteTag(4, WireType.LengthDelimited);
                    writer.WriteString(identifier226);
                }
                if (identifier227 != null && identifier227.Count > 0)
                {
                    foreach (var item in identifier227)
                    {
                        if (item != null)
                        {
                            writer.WriteTag(5, WireType.LengthDelimited);
                            writer.WriteMessage(item, sizeCacheId);
                        }
                    }
                }
            }

            public void Deserialize(ProtobufReader reader)
            {
                int fieldNumber;
                WireType wireType;
                while (reader.ReadHeader(out fieldNumber, out wireType))
                {
                    switch (fieldNumber)
                    {
                        case 1:
                            if (wireType == WireType.LengthDelimited)
                            {
                                identifier223 = reader.ReadString();
                                continue;
                            }
                            else
                                throw new ProtobufException.InvalidProtobufStream(1, "Source");
                        case 2:
                            if (wireType == WireType.LengthDelimited)
                            {
                                identifier224 = reader.ReadString();
                                continue;
                            }
                            else
                                throw new ProtobufException.InvalidProtobufStream(2, "Error");
                        case 3:
                            if (wireType == WireType.LengthDelimited)
                            {
                                identifier225 = reader.ReadString();
                                continue;
                            }
                            else
                                throw new ProtobufException.InvalidProtobufStream(3, "Details");
                        case 4:
                            if (wireType == WireType.LengthDelimited)
                            {
                                identifier226 = reader.ReadString();
                                continue;
                            }
                            else
                                throw new ProtobufException.InvalidProtobufStream(4, "Stacktrace");
                        case 5:
                            if (wireType == WireType.LengthDelimited)
                            {
                                if (identifier227 == null)
                                    identifier227 = new System.Collections.Generic.List<Channel.identifier126>();
                                identifier227.Add(reader.ReadMessage<Channel.identifier126>(new Channel.identifier126()));
                                continue;
                            }
                            else
                                throw new ProtobufException.InvalidProtobufStream(5, "ExtraData");
                        default:
                            reader.Skip(fieldNumber, wireType);
                            break;
                    }
                }
            }

            public int CalculateSize(object sizeCacheId)
            {
                if (this.cachedSizeId == sizeCacheId)
                    return cachedSize;
                int size = 0;
                if (identifier223 != null)
                    size += ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetStringSize(identifier223);
                if (identifier224 != null)
                    size += ProtobufSizeCalculator.GetTagSize(2) + ProtobufSizeCalculator.GetStringSize(identifier224);
                if (identifier225 != null)
                    size += ProtobufSizeCalculator.GetTagSize(3) + ProtobufSizeCalculator.GetStringSize(identifier225);
                if (identifier226 != null)
                    size += ProtobufSizeCalculator.GetTagSize(4) + ProtobufSizeCalculator.GetStringSize(identifier226);
                if (identifier227 != null && identifier227.Count > 0)
                {
                    foreach (var item in identifier227)
                    {
                        if (item != null)
                            size += ProtobufSizeCalculator.GetTagSize(5) + ProtobufSizeCalculator.GetMessageSize(item, sizeCacheId);
                    }
                }
                this.cachedSizeId = sizeCacheId;
                this.cachedSize = size;
                return size;
            }
        }
        /// <summary>
        /// The empty reply to the error report.
        /// </summary>
        public class identifier228 : IProtobufMessage
        {
            private object cachedSizeId;
            private int cachedSize;

            public void Serialize(ProtobufWriter writer, object sizeCacheId)
            {
            }

            public void Deserialize(ProtobufReader reader)
            {
                int fieldNumber;
                WireType wireType;
                while (reader.ReadHeader(out fieldNumber, out wireType))
                {
                    switch (fieldNumber)
                    {
                        default:
                            reader.Skip(fieldNumber, wireType);
                            break;
                    }
                }
            }

            public int CalculateSize(object sizeCacheId)
            {
                if (this.cachedSizeId == sizeCacheId)
                    return cachedSize;
                int size = 0;
                this.cachedSizeId = sizeCacheId;
                this.cachedSize = size;
                return size;
            }
        }
        /// <summary>
        /// Wrapper for operation 50, which sends an error report built from the public fields. The
        /// ExtraData dictionary is converted into the repeated key/value list when the call is
        /// made.
        /// </summary>
        public class identifier229
        {
            public Channel Channel;
            bool inUse;
            Callback onSuccess;

            public string Source;
            public string Error;
            public string Details;
            public string Stacktrace;
            public System.Collections.Generic.Dictionary<string, string> ExtraData;

            public identifier229()
            {
            }
            public void Call()
            {
                Channel.identifier222 input = new Channel.identifier222();
                input.identifier223 = Source;
                input.identifier224 = Error;
                input.identifier225 = Details;
                input.identifier226 = Stacktrace;
                input.identifier227 = DictionaryConverter.Convert(ExtraData);
                // Blocking. Any error the channel raises comes through here, so a failure to
                // report an error must not be fed back into another report without some guard.
                Channel.Call<Channel.identifier222, Channel.identifier228, PlayerIOError>(50, input);
            }
            /// <summary>
            /// One async call per instance, as with the other callers.
            /// </summary>
            public void CallAsync(Callback onSuccess, Callback<PlayerIOError> onError)
            {
                if (inUse)
                    throw new System.Exception("Caller already in use");
                inUse = true;
                this.onSuccess = onSuccess;
                Channel.Call<Channel.identifier222, Channel.identifier228, PlayerIOError>(50, new Channel.identifier222
                {
                    identifier223 = Source,
                    identifier224 = Error,
                    identifier225 = Details,
                    identifier226 = Stacktrace,
                    identifier227 = DictionaryConverter.Convert(ExtraData)
                }, new Callback<Channel.identifier228>(success), onError);
            }

            void success(Channel.identifier228 output)
            {
                if (onSuccess != null)
                    onSuccess();
            }
        }
        /// <summary>
        /// Request to change a room's visibility and data. Field 2 is an int, not a bool, so the
        /// whole int range travels on the wire and zero is omitted like any other int.
        /// </summary>
        public class identifier230 : IProtobufMessage
        {
            private object cachedSizeId;
            private int cachedSize;
            private string extendedRoomId;
            private int visible;
            private System.Collections.Generic.List<Channel.identifier126> roomData;

            public string identifier231
            {
                get { return extendedRoomId; }
                set { extendedRoomId = value; }
            }

            public int identifier232
            {
                get { return visible; }
                set { visible = value; }
            }

            public System.Collections.Generic.List<Channel.identifier126> identifier233
            {
                get { return roomData; }
                set { roomData = value; }
            }

            public void Serialize(ProtobufWriter writer, object sizeCacheId)
            {
                if (identifier231 != null)
                {
                    writer.WriteTag(1, WireType.LengthDelimited);
                    writer.WriteString(identifier231);
                }
                // A visibility of zero is not sent. The receiver sees it only as the default.
                if (identifier232 != default(int))
                {
                    writer.WriteTag(2, WireType.Varint);
                    writer.WriteInt32(identifier232);
                }
                // Each key/value entry is its own field 3 occurrence, and null entries are
                // skipped, just as CalculateSize skips them.
                if (identifier233 != null && identifier233.Count > 0)
                {
                    foreach (var item in identifier233)
                    {
                        if (item != null)
                        {
                            writer.WriteTag(3, WireType.LengthDelimited);
                            writer.WriteMessage(item, sizeCacheId);
                        }
                    }
                }
            }

            public void Deserialize(ProtobufReader reader)
            {
                int fieldNumber;
                WireType wireType;
                while (reader.ReadHeader(out fieldNumber, out wireType))
                {
                    switch (fieldNumber)
                    {
                        case 1:
                            if (wireType == WireType.LengthDelimited)
                            {
                                identifier231 = reader.ReadString();
                                continue;
                            }
                            else
                                throw new ProtobufException.InvalidProtobufStream(1, "ExtendedRoomId");
                        case 2:
                            if (wireType == WireType.Varint)
                            {
                                identifier232 = reader.ReadInt32();
                                continue;
                            }
                            else
                                throw new ProtobufException.InvalidProtobufStream(2, "Visible");
                        case 3:
                            if (wireType == WireType.LengthDelimited)
                            {
                                if (identifier233 == null)
                                    identifier233 = new System.Collections.Generic.List<Channel.identifier126>();
                                identifier233.Add(reader.ReadMessage<Channel.identifier126>(new Channel.identifier126()));
                                continue;
                            }
                            else
                                throw new ProtobufException.InvalidProtobufStream(3, "RoomData");
                        default:
                            reader.Skip(fieldNumber, wireType);
                            break;
                    }
                }
            }

            public int CalculateSize(object sizeCacheId)
            {
                if (this.cachedSizeId == sizeCacheId)
                    return cachedSize;
                int size = 0;
                if (identifier231 != null)
                    size += ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetStringSize(identifier231);
                if (identifier232 != default(int))
                {
                    size += ProtobufSizeCalculator.GetTagSize(2) + ProtobufSizeCalculator.GetInt32Size(identifier232);
                }
                if (identifier233 != null && identifier233.Count > 0)
                {
                    foreach (var item in identifier233)
                    {
                        if (item != null)
                            size += ProtobufSizeCalculator.GetTagSize(3) + ProtobufSizeCalculator.GetMessageSize(item, sizeCacheId);
                    }
                }
                this.cachedSizeId = sizeCacheId;
                this.cachedSize = size;
                return size;
            }
        }
        /// <summary>
        /// The empty reply to the visibility/data change.
        /// </summary>
        public class identifier234 : IProtobufMessage
        {
            private object cachedSizeId;
            private int cachedSize;

            public void Serialize(ProtobufWriter writer, object sizeCacheId)
            {
            }

            public void Deserialize(ProtobufReader reader)
            {
                int fieldNumber;
                WireType wireType;
                while (reader.ReadHeader(out fieldNumber, out wireType))
                {
                    switch (fieldNumber)
                    {
                        default:
                            reader.Skip(fieldNumber, wireType);
                            break;
                    }
                }
            }

            public int CalculateSize(object sizeCacheId)
            {
                if (this.cachedSizeId == sizeCacheId)
                    return cachedSize;
                int size = 0;
                this.cachedSizeId = sizeCacheId;
                this.cachedSize = size;
                return size;
            }
        }
        /// <summary>
        /// Wrapper for operation 53. RoomData is a dictionary, converted to the repeated entry list
        /// at call time, so its order on the wire follows the dictionary's enumeration order.
        /// </summary>
        public class identifier235
        {
            public Channel Channel;
            bool inUse;
            Callback onSuccess;

            public string ExtendedRoomId;
            public int Visible;
            public System.Collections.Generic.Dictionary<string, string> RoomData;

            public identifier235()
            {
            }
            public void Call()
            {
                Channel.identifier230 input = new Channel.identifier230();
                input.identifier231 = ExtendedRoomId;
                input.identifier232 = Visible;
                input.identifier233 = DictionaryConverter.Convert(RoomData);
                // Code 53 pairs this request type with the empty reply type. Both must change
                // together with the server.
                Channel.Call<Channel.identifier230, Channel.identifier234, PlayerIOError>(53, input);
            }
            /// <summary>
            /// One async call per instance, because inUse is never cleared.
            /// </summary>
            public void CallAsync(Callback onSuccess, Callback<PlayerIOError> onError)
            {
                if (inUse)
                    throw new System.Exception("Caller already in use");
                inUse = true;
                this.onSuccess = onSuccess;
                Channel.Call<Channel.identifier230, Channel.identifier234, PlayerIOError>(53, new Channel.identifier230
                {
                    identifier231 = ExtendedRoomId,
                    identifier232 = Visible,
                    identifier233 = DictionaryConverter.Convert(RoomData)
                }, new Callback<Channel.identifier234>(success), onError);
            }

            void success(Channel.identifier234 output)
            {
                if (onSuccess != null)
                    onSuccess();
            }
        }
        public partial class identifier236 : IProtobufMessage
        {
            private object cachedSizeId;
            private int cachedSize;
            private System.Collections.Generic.List<Channel.identifier239> entries;
            private bool flag;

            public System.Collections.Generic.List<Channel.identifier239> identifier237
            {
                get { return entries; }
                set { entries = value; }
            }

            public bool identifier238
            {
                get { return flag; }
                set { flag = value; }
            }
        }
    }
}
