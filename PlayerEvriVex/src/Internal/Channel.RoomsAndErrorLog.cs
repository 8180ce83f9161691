/*
 * Defines the protobuf request and response messages for listing rooms, reporting that a user left
 * a room, writing an error record and updating a room, along with caller classes that send them
 * through Channel.Call. Each message class writes its non-default fields in ascending field-number
 * order and reads fields in any order, skipping unknown ones. It also computes its encoded size
 * and caches that size against a token object supplied by the caller. A caller copies its public
 * fields into a new Args message and passes it to Channel.Call with a fixed numeric code. It then
 * either returns the converted result or hands it to a success callback, and any dictionaries are
 * turned into KeyValue lists through DictionaryConverter.Convert before sending.
 */
using PlayerEvriVex.Internal;

namespace PlayerEvriVex.Internal
{
    public abstract partial class Channel
    {
        public partial class ListRoomsArgs : IProtobufMessage
        {
            /// <summary>
            /// Field 5 of ListRoomsArgs. Only true is ever written, so false and an absent field
            /// read back the same way.
            /// </summary>
            public bool OnlyDevRooms
            {
                get { return onlyDevRooms; }
                set { onlyDevRooms = value; }
            }

            /// <summary>
            /// Writes set fields in order 1 to 5 and skips null strings, null or empty lists, zero
            /// ints and false, so an all-default message produces no bytes. In protobuf encoding, a
            /// RoomType of "abc" becomes tag byte 10 ((1&lt;&lt;3)|2), length byte 3 and the three
            /// characters, five bytes in all.
            /// </summary>
            public void Serialize(ProtobufWriter writer, object sizeCacheId)
            {
                // A null RoomType is omitted, but an empty string is still written, as a tag
                // followed by a zero length.
                if (RoomType != null)
                {
                    writer.WriteTag(1, WireType.LengthDelimited);
                    writer.WriteString(RoomType);
                }
                // Each non-null KeyValue becomes its own field-2 entry. A list of [a, null, b]
                // therefore yields two entries and reads back as a two-item list.
                if (SearchCriteria != null && SearchCriteria.Count > 0)
                {
                    foreach (var item in SearchCriteria)
                    {
                        if (item != null)
                        {
                            writer.WriteTag(2, WireType.LengthDelimited);
                            // The token given to Serialize is passed on, so the nested message is
                            // handled under the same token that CalculateSize used.
                            writer.WriteMessage(item, sizeCacheId);
                        }
                    }
                }
                // Zero is the protobuf default and is skipped. A ResultLimit of 20 writes tag byte
                // 24 ((3<<3)|0) followed by one varint byte.
                if (ResultLimit != default(int))
                {
                    writer.WriteTag(3, WireType.Varint);
                    writer.WriteInt32(ResultLimit);
                }
                if (ResultOffset != default(int))
                {
                    writer.WriteTag(4, WireType.Varint);
                    writer.WriteInt32(ResultOffset);
                }
                // When true this writes tag byte 40 ((5<<3)|0) followed by the value 1.
                if (OnlyDevRooms)
                {
                    writer.WriteTag(5, WireType.Varint);
                    writer.WriteBool(OnlyDevRooms);
                }
            }

            /// <summary>
            /// Reads field headers until ReadHeader returns false. Scalar fields overwrite, so a
            /// field number that appears twice keeps its last value, while repeated message fields
            /// append. A known field number that arrives with the wrong wire type throws
            /// InvalidProtobufStream with that field's number and name.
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
                                RoomType = reader.ReadString();
                                // continue jumps straight back to the while loop to read the next
                                // header.
                                continue;
                            }
                            else
                                throw new ProtobufException.InvalidProtobufStream(1, "RoomType");
                        case 2:
                            if (wireType == WireType.LengthDelimited)
                            {
                                // The list is created only on the first entry and is never cleared
                                // here. Deserializing into an instance that already holds criteria
                                // therefore adds to them instead of replacing them.
                                if (SearchCriteria == null)
                                    SearchCriteria = new System.Collections.Generic.List<Channel.KeyValue>();
                                // Each entry is read into a new KeyValue, so no two entries share
                                // an instance.
                                SearchCriteria.Add(reader.ReadMessage<Channel.KeyValue>(new Channel.KeyValue()));
                                continue;
                            }
                            else
                                throw new ProtobufException.InvalidProtobufStream(2, "SearchCriteria");
                        case 3:
                            if (wireType == WireType.Varint)
                            {
                                ResultLimit = reader.ReadInt32();
                                continue;
                            }
                            else
                                throw new ProtobufException.InvalidProtobufStream(3, "ResultLimit");
                        case 4:
                            if (wireType == WireType.Varint)
                            {
                                ResultOffset = reader.ReadInt32();
                                continue;
                            }
                            else
                                throw new ProtobufException.InvalidProtobufStream(4, "ResultOffset");
                        case 5:
                            if (wireType == WireType.Varint)
                            {
                                OnlyDevRooms = reader.ReadBool();
                                continue;
                            }
                            else
                                throw new ProtobufException.InvalidProtobufStream(5, "OnlyDevRooms");
                        // Unknown field numbers are skipped according to their wire type, so extra
                        // fields from a sender do not break decoding. This break leaves only the
                        // switch, and the loop carries on.
                        default:
                            reader.Skip(fieldNumber, wireType);
                            break;
                    }
                }
            }

            /// <summary>
            /// Returns the stored size when the same token object is passed again, compared by
            /// reference. Otherwise it sums tag and payload sizes for exactly the fields Serialize
            /// writes. These checks must stay in step with Serialize, or the length written for
            /// this message will not match its bytes. Values changed after sizing under one token
            /// are only picked up once a different token is used.
            /// </summary>
            public int CalculateSize(object sizeCacheId)
            {
                // cachedSizeId starts out null, so a null token matches before any size has been
                // computed and returns the initial cachedSize of 0.
                if (this.cachedSizeId == sizeCacheId)
                    return cachedSize;
                int size = 0;
                if (RoomType != null)
                    size += ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetStringSize(RoomType);
                // Same non-null and non-empty checks as Serialize, so both count the same entries.
                if (SearchCriteria != null && SearchCriteria.Count > 0)
                {
                    foreach (var item in SearchCriteria)
                    {
                        // Null items are skipped here just as in Serialize, which keeps the size
                        // equal to the bytes written.
                        if (item != null)
                            size += ProtobufSizeCalculator.GetTagSize(2) + ProtobufSizeCalculator.GetMessageSize(item, sizeCacheId);
                    }
                }
                if (ResultLimit != default(int))
                {
                    // For a ResultLimit of 20, protobuf varint sizing gives one tag byte plus one
                    // value byte, adding 2.
                    size += ProtobufSizeCalculator.GetTagSize(3) + ProtobufSizeCalculator.GetInt32Size(ResultLimit);
                }
                if (ResultOffset != default(int))
                {
                    size += ProtobufSizeCalculator.GetTagSize(4) + ProtobufSizeCalculator.GetInt32Size(ResultOffset);
                }
                if (OnlyDevRooms)
                {
                    size += ProtobufSizeCalculator.GetTagSize(5) + ProtobufSizeCalculator.GetBoolSize(OnlyDevRooms);
                }
                // Token and size are stored together only after the whole sum is done. If a nested
                // size call throws partway, the earlier cache entry stays unchanged.
                this.cachedSizeId = sizeCacheId;
                this.cachedSize = size;
                return size;
            }
        }
        /// <summary>
        /// Response to a room listing. It carries only the repeated rooms field 1 and has no scalar
        /// fields.
        /// </summary>
        public class ListRoomsOutput : IProtobufMessage
        {
            /// <summary>
            /// Token from the last CalculateSize call, paired with cachedSize below.
            /// </summary>
            private object cachedSizeId;
            private int cachedSize;
            private System.Collections.Generic.List<Channel.RoomEntry> rooms;

            public System.Collections.Generic.List<Channel.RoomEntry> Rooms
            {
                get {
                    return rooms;
                }
                set {
                    rooms = value;
                }
            }
            /// <summary>
            /// Writes one field-1 entry for each non-null room. A null or empty Rooms writes
            /// nothing, and a fresh instance reading that leaves Rooms null rather than empty.
            /// </summary>
            public void Serialize(ProtobufWriter writer, object sizeCacheId)
            {
                if (Rooms != null && Rooms.Count > 0)
                {
                    foreach (var item in Rooms)
                    {
                        if (item != null)
                        {
                            writer.WriteTag(1, WireType.LengthDelimited);
                            writer.WriteMessage(item, sizeCacheId);
                        }
                    }
                }
            }

            /// <summary>
            /// Appends each field-1 room to Rooms and creates the list on the first entry. A
            /// response with no rooms leaves Rooms as it was, which is null on a fresh instance, so
            /// code reading it must handle null as well as empty.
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
                                if (Rooms == null)
                                    Rooms = new System.Collections.Generic.List<Channel.RoomEntry>();
                                // Each room is decoded into its own new RoomEntry.
                                Rooms.Add(reader.ReadMessage<Channel.RoomEntry>(new Channel.RoomEntry()));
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

            /// <summary>
            /// Same reference-token cache as the other messages. The size is the sum, over non-null
            /// rooms, of the tag size plus the nested size of each room under the same token.
            /// </summary>
            public int CalculateSize(object sizeCacheId)
            {
                if (this.cachedSizeId == sizeCacheId)
                    return cachedSize;
                int size = 0;
                if (Rooms != null && Rooms.Count > 0)
                {
                    foreach (var item in Rooms)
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
        /// One room in a listing: id (field 1), room type (2), online user count (3) and repeated
        /// key-value room data (4).
        /// </summary>
        public class RoomEntry : IProtobufMessage
        {
            /// <summary>
            /// Token and size cache used only by CalculateSize.
            /// </summary>
            private object cachedSizeId;
            private int cachedSize;
            private string id;
            private string roomType;
            private int onlineUsers;
            private System.Collections.Generic.List<Channel.KeyValue> roomData;

            public string Id
            {
                get { return id; }
                set { id = value; }
            }

            public string RoomType
            {
                get { return roomType; }
                set { roomType = value; }
            }

            public int OnlineUsers
            {
                get { return onlineUsers; }
                set { onlineUsers = value; }
            }

            public System.Collections.Generic.List<Channel.KeyValue> RoomData
            {
                get { return roomData; }
                set { roomData = value; }
            }

            /// <summary>
            /// Writes fields in order 1 to 4. An OnlineUsers of 0 is omitted and reads back as 0,
            /// and null strings are left out entirely.
            /// </summary>
            public void Serialize(ProtobufWriter writer, object sizeCacheId)
            {
                if (Id != null)
                {
                    writer.WriteTag(1, WireType.LengthDelimited);
                    writer.WriteString(Id);
                }
                if (RoomType != null)
                {
                    writer.WriteTag(2, WireType.LengthDelimited);
                    writer.WriteString(RoomType);
                }
                if (OnlineUsers != default(int))
                {
                    writer.WriteTag(3, WireType.Varint);
                    writer.WriteInt32(OnlineUsers);
                }
                // Each non-null KeyValue becomes its own field-4 entry, and null entries disappear
                // on the wire.
                if (RoomData != null && RoomData.Count > 0)
                {
                    foreach (var item in RoomData)
                    {
                        if (item != null)
                        {
                            writer.WriteTag(4, WireType.LengthDelimited);
                            writer.WriteMessage(item, sizeCacheId);
                        }
                    }
                }
            }

            /// <summary>
            /// Strings and the count overwrite any earlier value. RoomData entries append to a list
            /// created on first use, and a wrong wire type on fields 1 to 4 throws.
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
                                Id = reader.ReadString();
                                continue;
                            }
                            else
                                throw new ProtobufException.InvalidProtobufStream(1, "Id");
                        case 2:
                            if (wireType == WireType.LengthDelimited)
                            {
                                RoomType = reader.ReadString();
                                continue;
                            }
                            else
                                throw new ProtobufException.InvalidProtobufStream(2, "RoomType");
                        case 3:
                            if (wireType == WireType.Varint)
                            {
                                OnlineUsers = reader.ReadInt32();
                                continue;
                            }
                            else
                                throw new ProtobufException.InvalidProtobufStream(3, "OnlineUsers");
                        case 4:
                            if (wireType == WireType.LengthDelimited)
                            {
                                if (RoomData == null)
                                    RoomData = new System.Collections.Generic.List<Channel.KeyValue>();
                                RoomData.Add(reader.ReadMessage<Channel.KeyValue>(new Channel.KeyValue()));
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
            /// Must match Serialize field for field. Nested RoomData sizes are taken under the same
            /// token, so one token covers the whole tree.
            /// </summary>
            public int CalculateSize(object sizeCacheId)
            {
                if (this.cachedSizeId == sizeCacheId)
                    return cachedSize;
                int size = 0;
                if (Id != null)
                    size += ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetStringSize(Id);
                if (RoomType != null)
                    size += ProtobufSizeCalculator.GetTagSize(2) + ProtobufSizeCalculator.GetStringSize(RoomType);
                if (OnlineUsers != default(int))
                {
                    size += ProtobufSizeCalculator.GetTagSize(3) + ProtobufSizeCalculator.GetInt32Size(OnlineUsers);
                }
                if (RoomData != null && RoomData.Count > 0)
                {
                    foreach (var item in RoomData)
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
        /// Abstract base for a room-listing request. A subclass supplies Convert to turn the raw
        /// ListRoomsOutput into the result type T. The public fields are the query parameters,
        /// copied into a new ListRoomsArgs on every call, so changing them affects only later
        /// calls.
        /// </summary>
        public abstract class ListRoomsCaller<T>
        {
            /// <summary>
            /// Channel the request is sent through. Assign it before calling Call or CallAsync.
            /// </summary>
            public Internal.Channel Channel;
            /// <summary>
            /// Set by the first CallAsync. This class only ever sets it to true, so an instance
            /// serves one asynchronous request, and Call never checks it.
            /// </summary>
            bool inUse;
            /// <summary>
            /// Stored by CallAsync and invoked from success once the response arrives.
            /// </summary>
            Callback<T> onSuccess;

            public string RoomType;
            /// <summary>
            /// Turned into the KeyValue list that ListRoomsArgs carries as repeated field 2.
            /// </summary>
            public System.Collections.Generic.Dictionary<string, string> SearchCriteria;
            /// <summary>
            /// Because ListRoomsArgs omits default values, a limit or offset of 0 is not sent at
            /// all.
            /// </summary>
            public int ResultLimit;
            public int ResultOffset;
            public bool OnlyDevRooms;

            protected ListRoomsCaller()
            {
            }

            /// <summary>
            /// Maps the decoded response to T. Both the blocking path and the async success path
            /// run it.
            /// </summary>
            public abstract T Convert(Internal.Channel.ListRoomsOutput output);

            /// <summary>
            /// Blocking form. It builds the args, sends them with code 30 through Channel.Call, and
            /// returns Convert applied to whatever object that call returns.
            /// </summary>
            public T Call()
            {
                Channel.ListRoomsArgs input = new Channel.ListRoomsArgs();
                input.RoomType = RoomType;
                input.SearchCriteria = DictionaryConverter.Convert(SearchCriteria);
                input.ResultLimit = ResultLimit;
                input.ResultOffset = ResultOffset;
                input.OnlyDevRooms = OnlyDevRooms;
                Channel.ListRoomsOutput output;
                // Code 30 must match the one used in CallAsync, so both paths reach the same
                // operation.
                output = Channel.Call<Channel.ListRoomsArgs, Channel.ListRoomsOutput, PlayerIOError>(30, input);
                T output_;
                output_ = Convert(output);
                return output_;
            }
            /// <summary>
            /// Non-blocking form. It guards against reuse, stores onSuccess and sends the same args
            /// as Call with code 30. The response goes to success, and errors go straight to
            /// onError.
            /// </summary>
            public void CallAsync(Callback<T> onSuccess, Callback<PlayerIOError> onError)
            {
                // A second CallAsync on the same instance throws here, before anything is sent.
                if (inUse)
                    throw new System.Exception("Caller already in use");
                inUse = true;
                this.onSuccess = onSuccess;
                // These inline args repeat the field copying done in Call, so any new parameter
                // must be added in both places.
                Channel.Call<Channel.ListRoomsArgs, Channel.ListRoomsOutput, PlayerIOError>(30, new Channel.ListRoomsArgs
                {
                    RoomType = RoomType,
                    SearchCriteria = DictionaryConverter.Convert(SearchCriteria),
                    ResultLimit = ResultLimit,
                    ResultOffset = ResultOffset,
                    OnlyDevRooms = OnlyDevRooms
                }, new Callback<Channel.ListRoomsOutput>(success), onError);
            }

            /// <summary>
            /// Convert runs even when onSuccess is null, so its work and any exception it throws
            /// happen either way.
            /// </summary>
            void success(Channel.ListRoomsOutput output)
            {
                T output_ = Convert(output);
                if (onSuccess != null)
                    onSuccess(output_);
            }
        }
        /// <summary>
        /// Request reporting that a user left a room: extended room id (field 1), new player count
        /// (2) and closed flag (3).
        /// </summary>
        public class UserLeftRoomArgs : IProtobufMessage
        {
            /// <summary>
            /// Token and size cache used by CalculateSize.
            /// </summary>
            private object cachedSizeId;
            private int cachedSize;
            private string extendedRoomId;
            private int newPlayerCount;
            private bool closed;

            public string ExtendedRoomId
            {
                get { return extendedRoomId; }
                set { extendedRoomId = value; }
            }

            public int NewPlayerCount
            {
                get { return newPlayerCount; }
                set { newPlayerCount = value; }
            }

            public bool Closed
            {
                get { return closed; }
                set { closed = value; }
            }

            /// <summary>
            /// A count of zero and a Closed of false are omitted. A departure that leaves 0 players
            /// with Closed true therefore writes only fields 1 and 3.
            /// </summary>
            public void Serialize(ProtobufWriter writer, object sizeCacheId)
            {
                if (ExtendedRoomId != null)
                {
                    writer.WriteTag(1, WireType.LengthDelimited);
                    writer.WriteString(ExtendedRoomId);
                }
                if (NewPlayerCount != default(int))
                {
                    writer.WriteTag(2, WireType.Varint);
                    writer.WriteInt32(NewPlayerCount);
                }
                if (Closed)
                {
                    writer.WriteTag(3, WireType.Varint);
                    writer.WriteBool(Closed);
                }
            }

            /// <summary>
            /// Scalar fields overwrite on repeats, unknown fields are skipped, and a wrong wire
            /// type on fields 1 to 3 throws.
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
                                ExtendedRoomId = reader.ReadString();
                                continue;
                            }
                            else
                                throw new ProtobufException.InvalidProtobufStream(1, "ExtendedRoomId");
                        case 2:
                            if (wireType == WireType.Varint)
                            {
                                NewPlayerCount = reader.ReadInt32();
                                continue;
                            }
                            else
                                throw new ProtobufException.InvalidProtobufStream(2, "NewPlayerCount");
                        case 3:
                            if (wireType == WireType.Varint)
                            {
                                Closed = reader.ReadBool();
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

            /// <summary>
            /// The sum follows Serialize: field 1 when non-null, the count when nonzero and the
            /// flag when true.
            /// </summary>
            public int CalculateSize(object sizeCacheId)
            {
                if (this.cachedSizeId == sizeCacheId)
                    return cachedSize;
                int size = 0;
                if (ExtendedRoomId != null)
                    size += ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetStringSize(ExtendedRoomId);
                if (NewPlayerCount != default(int))
                {
                    size += ProtobufSizeCalculator.GetTagSize(2) + ProtobufSizeCalculator.GetInt32Size(NewPlayerCount);
                }
                if (Closed)
                {
                    size += ProtobufSizeCalculator.GetTagSize(3) + ProtobufSizeCalculator.GetBoolSize(Closed);
                }
                this.cachedSizeId = sizeCacheId;
                this.cachedSize = size;
                return size;
            }
        }
        /// <summary>
        /// Empty response. Nothing is written, every incoming field is skipped and the size is 0.
        /// </summary>
        public class UserLeftRoomOutput : IProtobufMessage
        {
            private object cachedSizeId;
            private int cachedSize;

            public void Serialize(ProtobufWriter writer, object sizeCacheId)
            {
            }

            /// <summary>
            /// The switch has only a default case, so any fields the sender includes are read past
            /// and dropped.
            /// </summary>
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
            /// Always computes 0. The cache check only saves that trivial work.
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
        /// Sends UserLeftRoomArgs with code 40. The response carries no data, so the success
        /// callback takes no arguments.
        /// </summary>
        public class UserLeftRoomCaller
        {
            public Internal.Channel Channel;
            bool inUse;
            /// <summary>
            /// Parameterless callback, run by success when the response arrives.
            /// </summary>
            Callback onSuccess;

            public string ExtendedRoomId;
            public int NewPlayerCount;
            public bool Closed;

            public UserLeftRoomCaller()
            {
            }
            /// <summary>
            /// Blocking send. The empty response object is discarded.
            /// </summary>
            public void Call()
            {
                Channel.UserLeftRoomArgs input = new Channel.UserLeftRoomArgs();
                input.ExtendedRoomId = ExtendedRoomId;
                input.NewPlayerCount = NewPlayerCount;
                input.Closed = Closed;
                // Code 40 must match the one in CallAsync.
                Channel.Call<Channel.UserLeftRoomArgs, Channel.UserLeftRoomOutput, PlayerIOError>(40, input);
            }
            /// <summary>
            /// Uses the same one-shot guard as the other callers. onError is passed through
            /// unchanged.
            /// </summary>
            public void CallAsync(Callback onSuccess, Callback<PlayerIOError> onError)
            {
                if (inUse)
                    throw new System.Exception("Caller already in use");
                inUse = true;
                this.onSuccess = onSuccess;
                // The inline args repeat Call's copying, so keep the two in sync when fields
                // change.
                Channel.Call<Channel.UserLeftRoomArgs, Channel.UserLeftRoomOutput, PlayerIOError>(40, new Channel.UserLeftRoomArgs
                {
                    ExtendedRoomId = ExtendedRoomId,
                    NewPlayerCount = NewPlayerCount,
                    Closed = Closed
                }, new Callback<Channel.UserLeftRoomOutput>(success), onError);
            }

            /// <summary>
            /// The empty output is ignored, and only the optional callback runs.
            /// </summary>
            void success(Channel.UserLeftRoomOutput output)
            {
                if (onSuccess != null)
                    onSuccess();
            }
        }
        /// <summary>
        /// Request that writes an error record: source (field 1), error (2), details (3), stack
        /// trace (4) and repeated key-value extra data (5).
        /// </summary>
        public class WriteErrorArgs : IProtobufMessage
        {
            private object cachedSizeId;
            private int cachedSize;
            private string source;
            private string error;
            private string details;
            private string stacktrace;
            private System.Collections.Generic.List<Channel.KeyValue> extraData;

            public string Source
            {
                get { return source; }
                set { source = value; }
            }

            public string Error
            {
                get { return error; }
                set { error = value; }
            }

            public string Details
            {
                get { return details; }
                set { details = value; }
            }

            public string Stacktrace
            {
                get { return stacktrace; }
                set { stacktrace = value; }
            }

            public System.Collections.Generic.List<Channel.KeyValue> ExtraData
            {
                get { return extraData; }
                set { extraData = value; }
            }

            /// <summary>
            /// Each string field is written only when non-null, and ExtraData is written as one
            /// entry per non-null KeyValue. An all-null message encodes to zero bytes.
            /// </summary>
            public void Serialize(ProtobufWriter writer, object sizeCacheId)
            {
                if (Source != null)
                {
                    writer.WriteTag(1, WireType.LengthDelimited);
                    writer.WriteString(Source);
                }
                if (Error != null)
                {
                    writer.WriteTag(2, WireType.LengthDelimited);
                    writer.WriteString(Error);
                }
                if (Details != null)
                {
                    writer.WriteTag(3, WireType.LengthDelimited);
                    writer.WriteString(Details);
                }
                if (Stacktrace != null)
                {
                    writer.WriteTag(4, WireType.LengthDelimited);
                    writer.WriteString(Stacktrace);
                }
                if (ExtraData != null && ExtraData.Count > 0)
                {
                    foreach (var item in ExtraData)
                    {
                        if (item != null)
                        {
                            writer.WriteTag(5, WireType.LengthDelimited);
                            writer.WriteMessage(item, sizeCacheId);
                        }
                    }
                }
            }

            /// <summary>
            /// Strings overwrite on repeats and ExtraData entries append to a list created on first
            /// use. A wrong wire type on fields 1 to 5 throws with the field's name.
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
                                Source = reader.ReadString();
                                continue;
                            }
                            else
                                throw new ProtobufException.InvalidProtobufStream(1, "Source");
                        case 2:
                            if (wireType == WireType.LengthDelimited)
                            {
                                Error = reader.ReadString();
                                continue;
                            }
                            else
                                throw new ProtobufException.InvalidProtobufStream(2, "Error");
                        case 3:
                            if (wireType == WireType.LengthDelimited)
                            {
                                Details = reader.ReadString();
                                continue;
                            }
                            else
                                throw new ProtobufException.InvalidProtobufStream(3, "Details");
                        case 4:
                            if (wireType == WireType.LengthDelimited)
                            {
                                Stacktrace = reader.ReadString();
                                continue;
                            }
                            else
                                throw new ProtobufException.InvalidProtobufStream(4, "Stacktrace");
                        case 5:
                            if (wireType == WireType.LengthDelimited)
                            {
                                // The list is created on first use and not cleared, so reusing an
                                // instance adds to its existing entries.
                                if (ExtraData == null)
                                    ExtraData = new System.Collections.Generic.List<Channel.KeyValue>();
                                ExtraData.Add(reader.ReadMessage<Channel.KeyValue>(new Channel.KeyValue()));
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

            /// <summary>
            /// Must agree with Serialize: four optional strings plus the nested ExtraData sizes,
            /// all under the same token.
            /// </summary>
            public int CalculateSize(object sizeCacheId)
            {
                if (this.cachedSizeId == sizeCacheId)
                    return cachedSize;
                int size = 0;
                if (Source != null)
                    size += ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetStringSize(Source);
                if (Error != null)
                    size += ProtobufSizeCalculator.GetTagSize(2) + ProtobufSizeCalculator.GetStringSize(Error);
                if (Details != null)
                    size += ProtobufSizeCalculator.GetTagSize(3) + ProtobufSizeCalculator.GetStringSize(Details);
                if (Stacktrace != null)
                    size += ProtobufSizeCalculator.GetTagSize(4) + ProtobufSizeCalculator.GetStringSize(Stacktrace);
                if (ExtraData != null && ExtraData.Count > 0)
                {
                    foreach (var item in ExtraData)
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
        /// Empty response to WriteError. It behaves like the other empty outputs: no bytes, every
        /// field skipped, size 0.
        /// </summary>
        public class WriteErrorOutput : IProtobufMessage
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
        /// Sends WriteErrorArgs with code 50. The ExtraData dictionary is turned into a KeyValue
        /// list on every call.
        /// </summary>
        public class WriteErrorCaller
        {
            public Channel Channel;
            bool inUse;
            Callback onSuccess;

            public string Source;
            public string Error;
            public string Details;
            public string Stacktrace;
            public System.Collections.Generic.Dictionary<string, string> ExtraData;

            public WriteErrorCaller()
            {
            }
            /// <summary>
            /// Blocking send. The empty response is discarded.
            /// </summary>
            public void Call()
            {
                Channel.WriteErrorArgs input = new Channel.WriteErrorArgs();
                input.Source = Source;
                input.Error = Error;
                input.Details = Details;
                input.Stacktrace = Stacktrace;
                input.ExtraData = DictionaryConverter.Convert(ExtraData);
                // Code 50 must match the one in CallAsync.
                Channel.Call<Channel.WriteErrorArgs, Channel.WriteErrorOutput, PlayerIOError>(50, input);
            }
            /// <summary>
            /// The one-shot guard applies here too. The success callback takes no arguments because
            /// the response is empty.
            /// </summary>
            public void CallAsync(Callback onSuccess, Callback<PlayerIOError> onError)
            {
                if (inUse)
                    throw new System.Exception("Caller already in use");
                inUse = true;
                this.onSuccess = onSuccess;
                // Args are rebuilt inline here, so keep this in sync with Call.
                Channel.Call<Channel.WriteErrorArgs, Channel.WriteErrorOutput, PlayerIOError>(50, new Channel.WriteErrorArgs
                {
                    Source = Source,
                    Error = Error,
                    Details = Details,
                    Stacktrace = Stacktrace,
                    ExtraData = DictionaryConverter.Convert(ExtraData)
                }, new Callback<Channel.WriteErrorOutput>(success), onError);
            }

            /// <summary>
            /// Ignores the empty output and runs the callback only if one was given.
            /// </summary>
            void success(Channel.WriteErrorOutput output)
            {
                if (onSuccess != null)
                    onSuccess();
            }
        }
        /// <summary>
        /// Request that updates a room: extended room id (field 1), visibility as an int (2) and
        /// repeated room data (3).
        /// </summary>
        public class UpdateRoomArgs : IProtobufMessage
        {
            private object cachedSizeId;
            private int cachedSize;
            private string extendedRoomId;
            private int visible;
            private System.Collections.Generic.List<Channel.KeyValue> roomData;

            public string ExtendedRoomId
            {
                get { return extendedRoomId; }
                set { extendedRoomId = value; }
            }

            public int Visible
            {
                get { return visible; }
                set { visible = value; }
            }

            public System.Collections.Generic.List<Channel.KeyValue> RoomData
            {
                get { return roomData; }
                set { roomData = value; }
            }

            /// <summary>
            /// Visible is an int, so only 0 is omitted. Any nonzero value, including a negative
            /// one, is written as a varint.
            /// </summary>
            public void Serialize(ProtobufWriter writer, object sizeCacheId)
            {
                if (ExtendedRoomId != null)
                {
                    writer.WriteTag(1, WireType.LengthDelimited);
                    writer.WriteString(ExtendedRoomId);
                }
                if (Visible != default(int))
                {
                    writer.WriteTag(2, WireType.Varint);
                    writer.WriteInt32(Visible);
                }
                // Each non-null KeyValue becomes a field-3 entry.
                if (RoomData != null && RoomData.Count > 0)
                {
                    foreach (var item in RoomData)
                    {
                        if (item != null)
                        {
                            writer.WriteTag(3, WireType.LengthDelimited);
                            writer.WriteMessage(item, sizeCacheId);
                        }
                    }
                }
            }

            /// <summary>
            /// Fields 1 and 2 overwrite, field 3 appends, unknown fields are skipped and a wrong
            /// wire type throws.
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
                                ExtendedRoomId = reader.ReadString();
                                continue;
                            }
                            else
                                throw new ProtobufException.InvalidProtobufStream(1, "ExtendedRoomId");
                        case 2:
                            if (wireType == WireType.Varint)
                            {
                                Visible = reader.ReadInt32();
                                continue;
                            }
                            else
                                throw new ProtobufException.InvalidProtobufStream(2, "Visible");
                        case 3:
                            if (wireType == WireType.LengthDelimited)
                            {
                                if (RoomData == null)
                                    RoomData = new System.Collections.Generic.List<Channel.KeyValue>();
                                RoomData.Add(reader.ReadMessage<Channel.KeyValue>(new Channel.KeyValue()));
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

            /// <summary>
            /// Mirrors Serialize: the id when non-null, Visible when nonzero and each non-null
            /// RoomData entry under the shared token.
            /// </summary>
            public int CalculateSize(object sizeCacheId)
            {
                if (this.cachedSizeId == sizeCacheId)
                    return cachedSize;
                int size = 0;
                if (ExtendedRoomId != null)
                    size += ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetStringSize(ExtendedRoomId);
                if (Visible != default(int))
                {
                    size += ProtobufSizeCalculator.GetTagSize(2) + ProtobufSizeCalculator.GetInt32Size(Visible);
                }
                if (RoomData != null && RoomData.Count > 0)
                {
                    foreach (var item in RoomData)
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
        /// Empty response to UpdateRoom. Nothing is written or kept, and the size is always 0.
        /// </summary>
        public class UpdateRoomOutput : IProtobufMessage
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
        /// Sends UpdateRoomArgs with code 53. The RoomData dictionary is turned into a KeyValue
        /// list before sending.
        /// </summary>
        public class UpdateRoomCaller
        {
            public Channel Channel;
            bool inUse;
            Callback onSuccess;

            public string ExtendedRoomId;
            public int Visible;
            public System.Collections.Generic.Dictionary<string, string> RoomData;

            public UpdateRoomCaller()
            {
            }
            /// <summary>
            /// Blocking send. The empty response is discarded.
            /// </summary>
            public void Call()
            {
                Channel.UpdateRoomArgs input = new Channel.UpdateRoomArgs();
                input.ExtendedRoomId = ExtendedRoomId;
                input.Visible = Visible;
                input.RoomData = DictionaryConverter.Convert(RoomData);
                // Code 53 must match the one in CallAsync.
                Channel.Call<Channel.UpdateRoomArgs, Channel.UpdateRoomOutput, PlayerIOError>(53, input);
            }
            /// <summary>
            /// One asynchronous request per instance. A second call throws before sending.
            /// </summary>
            public void CallAsync(Callback onSuccess, Callback<PlayerIOError> onError)
            {
                if (inUse)
                    throw new System.Exception("Caller already in use");
                inUse = true;
                this.onSuccess = onSuccess;
                // Keep these inline args in step with the copying in Call.
                Channel.Call<Channel.UpdateRoomArgs, Channel.UpdateRoomOutput, PlayerIOError>(53, new Channel.UpdateRoomArgs
                {
                    ExtendedRoomId = ExtendedRoomId,
                    Visible = Visible,
                    RoomData = DictionaryConverter.Convert(RoomData)
                }, new Callback<Channel.UpdateRoomOutput>(success), onError);
            }

            /// <summary>
            /// The empty output is ignored, and only the optional callback runs.
            /// </summary>
            void success(Channel.UpdateRoomOutput output)
            {
                if (onSuccess != null)
                    onSuccess();
            }
        }
        public partial class CreateObjectsArgs : IProtobufMessage
        {
            private object cachedSizeId;
            private int cachedSize;
            /// <summary>
            /// Objects to create, held as NewBigDBObject messages.
            /// </summary>
            private System.Collections.Generic.List<Channel.NewBigDBObject> objects;
            private bool loadExisting;

            public System.Collections.Generic.List<Channel.NewBigDBObject> Objects
            {
                get { return objects; }
                set { objects = value; }
            }

            /// <summary>
            /// Flag sent alongside Objects. Its effect is decided by the receiver of the request.
            /// </summary>
            public bool LoadExisting
            {
                get { return loadExisting; }
                set { loadExisting = value; }
            }
        }
    }
}
