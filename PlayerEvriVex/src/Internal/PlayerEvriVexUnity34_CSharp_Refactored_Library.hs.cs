/*
 * Defines protobuf-style message classes and two generic request callers, all nested in Channel.
 * Each message works out its encoded size with CalculateSize, writes its fields with Serialize,
 * and rebuilds itself with Deserialize. All three steps skip the same null or zero values, so the
 * computed size matches the bytes written. RegisterServer<T> and GetHosts<T> copy their public
 * fields into an argument message, send it through Channel.Call under a fixed numeric code, and
 * hand the reply message to the abstract Convert to get a T. Either caller can run synchronously
 * or with callbacks.
 */
namespace PlayerEvriVex.Internal
{
    using System;
    using System.Collections.Generic;

    public abstract partial class Channel
    {
        public partial class RunningRoomsMax : IProtobufMessage
        {
            /// <summary>
            /// Adds up the wire size of each set field and stores the total under sizeCacheId. Null
            /// strings, zero counts, empty lists and null list entries add nothing.
            /// </summary>
            public int CalculateSize(object sizeCacheId)
            {
                // The operands are typed object, so == compares references. A repeated call with
                // the same id object returns the stored total, even if properties changed after it
                // was computed.
                if (cachedSizeId == sizeCacheId)
                {
                    return cachedSize;
                }
                int size = 0;
                if (ExtendedRoomId != null)
                {
                    size += ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetStringSize(ExtendedRoomId);
                }
                // A zero OnlineCount is left out. Under standard varint encoding, a negative int32
                // takes ten bytes, not one.
                if (OnlineCount != 0)
                {
                    size += ProtobufSizeCalculator.GetTagSize(2) + ProtobufSizeCalculator.GetInt32Size(OnlineCount);
                }
                // Each non-null entry is sized as a nested message. The same sizeCacheId is passed
                // down, so each entry can cache its own size under that id.
                if (RoomData != null && RoomData.Count > 0)
                {
                    foreach (KeyValue entry in RoomData)
                    {
                        if (entry != null)
                        {
                            size += ProtobufSizeCalculator.GetTagSize(3) + ProtobufSizeCalculator.GetMessageSize(entry, sizeCacheId);
                        }
                    }
                }
                if (OnlineUserIds != null && OnlineUserIds.Count > 0)
                {
                    // Unlike OnlineCount, every element is counted, including zeros. Each value costs
                    // its own tag plus its varint.
                    foreach (uint value in OnlineUserIds)
                    {
                        // Example: value 200 costs one tag byte plus a two-byte varint, so 3
                        // bytes. A list of three such values adds 9 bytes.
                        size += ProtobufSizeCalculator.GetTagSize(4) + ProtobufSizeCalculator.GetUInt32Size(value);
                    }
                }
                if (OnlinePlayerTokens != null && OnlinePlayerTokens.Count > 0)
                {
                    foreach (string label in OnlinePlayerTokens)
                    {
                        // A null token adds nothing. It does not count as an empty string.
                        if (label != null)
                        {
                            size += ProtobufSizeCalculator.GetTagSize(5) + ProtobufSizeCalculator.GetStringSize(label);
                        }
                    }
                }
                // The total is stored only after the full sum is done, so a call that throws part
                // way through leaves the earlier cache untouched.
                cachedSizeId = sizeCacheId;
                cachedSize = size;
                return size;
            }

            public RunningRoomsMax()
            {
            }
        }

        /// <summary>
        /// Message with fifteen uint32 fields and one int64 field (number 2). Field number 13 is
        /// not assigned, so Deserialize skips it when it appears.
        /// </summary>
        public class HostResource : IProtobufMessage
        {
            /// <summary>
            /// Holds the sizeCacheId reference that cachedSize belongs to. It is compared by
            /// reference in CalculateSize.
            /// </summary>
            private object cachedSizeId;
            private int cachedSize;

            public uint GameId { get; set; }
            public long CodeTicks { get; set; }
            public uint ServerToClientBytesSent { get; set; }
            public uint ServerToClientBytesReceived { get; set; }
            public uint ServerToClientMessagesSent { get; set; }
            public uint ServerToClientMessagesReceived { get; set; }
            public uint ServerToWebserviceBytesSent { get; set; }
            public uint ServerToWebserviceBytesReceived { get; set; }
            public uint ServerToWebserviceRequests { get; set; }
            public uint ServerToWebserviceRequestsError { get; set; }
            public uint ServerToWebserviceRequestsFailed { get; set; }
            public uint ServerToWebserviceRequestsTime { get; set; }
            public uint ServerToExternalSiteBytesSent { get; set; }
            public uint ServerToExternalSiteBytesReceived { get; set; }
            public uint ServerToExternalSiteRequests { get; set; }
            public uint ServerCPUAborts { get; set; }

            /// <summary>
            /// Fields are written in a fixed order that does not follow ascending field number.
            /// That order is fine because Deserialize dispatches on the field number, not on
            /// position. Every zero value is omitted.
            /// </summary>
            public void Serialize(ProtobufWriter writer, object sizeCacheId)
            {
                WriteUInt32Field(writer, 1, GameId);
                // CodeTicks is written inline because it is a signed 64-bit varint and does not
                // fit the uint32 helper.
                if (CodeTicks != 0L)
                {
                    writer.WriteTag(2, WireType.Varint);
                    writer.WriteInt64(CodeTicks);
                }
                WriteUInt32Field(writer, 3, ServerToClientBytesSent);
                WriteUInt32Field(writer, 4, ServerToClientBytesReceived);
                WriteUInt32Field(writer, 10, ServerToClientMessagesSent);
                WriteUInt32Field(writer, 11, ServerToClientMessagesReceived);
                WriteUInt32Field(writer, 5, ServerToWebserviceBytesSent);
                WriteUInt32Field(writer, 6, ServerToWebserviceBytesReceived);
                WriteUInt32Field(writer, 14, ServerToWebserviceRequests);
                WriteUInt32Field(writer, 15, ServerToWebserviceRequestsError);
                WriteUInt32Field(writer, 16, ServerToWebserviceRequestsFailed);
                WriteUInt32Field(writer, 17, ServerToWebserviceRequestsTime);
                WriteUInt32Field(writer, 7, ServerToExternalSiteBytesSent);
                WriteUInt32Field(writer, 8, ServerToExternalSiteBytesReceived);
                WriteUInt32Field(writer, 12, ServerToExternalSiteRequests);
                WriteUInt32Field(writer, 9, ServerCPUAborts);
            }

            /// <summary>
            /// A zero value writes neither tag nor payload. After a round trip, the reader leaves
            /// that property at its default of 0, so zero and absent look the same.
            /// </summary>
            private static void WriteUInt32Field(ProtobufWriter writer, int fieldNumber, uint value)
            {
                if (value != 0u)
                {
                    writer.WriteTag(fieldNumber, WireType.Varint);
                    writer.WriteUInt32(value);
                }
            }

            /// <summary>
            /// Reads headers until ReadHeader returns false. A repeated field number overwrites the
            /// earlier value. Fields missing from the input keep whatever value the instance
            /// already had.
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
                            GameId = ReadUInt32Field(reader, wireType, 1, "GameId");
                            break;
                        case 2:
                            // A field 2 with any wire type other than varint throws instead of
                            // being read as the wrong kind of data.
                            if (wireType != WireType.Varint)
                            {
                                throw new ProtobufException.UnexpectedWireTypeException(2, "CodeTicks");
                            }
                            CodeTicks = reader.ReadInt64();
                            break;
                        case 3:
                            ServerToClientBytesSent = ReadUInt32Field(reader, wireType, 3, "ServerToClientBytesSent");
                            break;
                        case 4:
                            ServerToClientBytesReceived = ReadUInt32Field(reader, wireType, 4, "ServerToClientBytesReceived");
                            break;
                        case 10:
                            ServerToClientMessagesSent = ReadUInt32Field(reader, wireType, 10, "ServerToClientMessagesSent");
                            break;
                        case 11:
                            ServerToClientMessagesReceived = ReadUInt32Field(reader, wireType, 11, "ServerToClientMessagesReceived");
                            break;
                        case 5:
                            ServerToWebserviceBytesSent = ReadUInt32Field(reader, wireType, 5, "ServerToWebserviceBytesSent");
                            break;
                        case 6:
                            ServerToWebserviceBytesReceived = ReadUInt32Field(reader, wireType, 6, "ServerToWebserviceBytesReceived");
                            break;
                        case 14:
                            ServerToWebserviceRequests = ReadUInt32Field(reader, wireType, 14, "ServerToWebserviceRequests");
                            break;
                        case 15:
                            ServerToWebserviceRequestsError = ReadUInt32Field(reader, wireType, 15, "ServerToWebserviceRequestsError");
                            break;
                        case 16:
                            ServerToWebserviceRequestsFailed = ReadUInt32Field(reader, wireType, 16, "ServerToWebserviceRequestsFailed");
                            break;
                        case 17:
                            ServerToWebserviceRequestsTime = ReadUInt32Field(reader, wireType, 17, "ServerToWebserviceRequestsTime");
                            break;
                        case 7:
                            ServerToExternalSiteBytesSent = ReadUInt32Field(reader, wireType, 7, "ServerToExternalSiteBytesSent");
                            break;
                        case 8:
                            ServerToExternalSiteBytesReceived = ReadUInt32Field(reader, wireType, 8, "ServerToExternalSiteBytesReceived");
                            break;
                        case 12:
                            ServerToExternalSiteRequests = ReadUInt32Field(reader, wireType, 12, "ServerToExternalSiteRequests");
                            break;
                        case 9:
                            ServerCPUAborts = ReadUInt32Field(reader, wireType, 9, "ServerCPUAborts");
                            break;
                        // Unknown field numbers, including 13, are skipped by wire type, so newer
                        // senders can add fields without breaking this reader.
                        default:
                            reader.Skip(fieldNumber, wireType);
                            break;
                    }
                }
            }

            /// <summary>
            /// Shared wire-type check for every uint32 field. The number and name go only into the
            /// exception, to say which field was malformed.
            /// </summary>
            private static uint ReadUInt32Field(ProtobufReader reader, WireType wireType, int fieldNumber, string fieldName)
            {
                if (wireType != WireType.Varint)
                {
                    throw new ProtobufException.UnexpectedWireTypeException(fieldNumber, fieldName);
                }
                return reader.ReadUInt32();
            }

            /// <summary>
            /// Must skip exactly the values Serialize skips, or the size will not match the written
            /// bytes. Example: GameId 5 costs 1+1=2 bytes. ServerToWebserviceRequestsTime 300 costs
            /// 2+2=4 bytes, since field numbers above 15 need a two-byte tag under standard
            /// encoding.
            /// </summary>
            public int CalculateSize(object sizeCacheId)
            {
                if (cachedSizeId == sizeCacheId)
                {
                    return cachedSize;
                }
                int size = 0;
                size += UInt32FieldSize(1, GameId);
                // Same nonzero test as Serialize. A negative CodeTicks still counts, at ten varint
                // bytes.
                if (CodeTicks != 0L)
                {
                    size += ProtobufSizeCalculator.GetTagSize(2) + ProtobufSizeCalculator.GetInt64Size(CodeTicks);
                }
                size += UInt32FieldSize(3, ServerToClientBytesSent);
                size += UInt32FieldSize(4, ServerToClientBytesReceived);
                size += UInt32FieldSize(10, ServerToClientMessagesSent);
                size += UInt32FieldSize(11, ServerToClientMessagesReceived);
                size += UInt32FieldSize(5, ServerToWebserviceBytesSent);
                size += UInt32FieldSize(6, ServerToWebserviceBytesReceived);
                size += UInt32FieldSize(14, ServerToWebserviceRequests);
                size += UInt32FieldSize(15, ServerToWebserviceRequestsError);
                size += UInt32FieldSize(16, ServerToWebserviceRequestsFailed);
                size += UInt32FieldSize(17, ServerToWebserviceRequestsTime);
                size += UInt32FieldSize(7, ServerToExternalSiteBytesSent);
                size += UInt32FieldSize(8, ServerToExternalSiteBytesReceived);
                size += UInt32FieldSize(12, ServerToExternalSiteRequests);
                size += UInt32FieldSize(9, ServerCPUAborts);
                cachedSizeId = sizeCacheId;
                cachedSize = size;
                return size;
            }

            /// <summary>
            /// Size-side twin of WriteUInt32Field. A zero value costs nothing, matching the omitted
            /// write.
            /// </summary>
            private static int UInt32FieldSize(int fieldNumber, uint value)
            {
                if (value == 0u)
                {
                    return 0;
                }
                return ProtobufSizeCalculator.GetTagSize(fieldNumber) + ProtobufSizeCalculator.GetUInt32Size(value);
            }

            public HostResource()
            {
            }
        }

        /// <summary>
        /// Reply message for the register call: an optional State string (field 1) and a repeated
        /// endpoint list (field 2).
        /// </summary>
        public class RegisterServerOutput : IProtobufMessage
        {
            private object cachedSizeId;
            private int cachedSize;

            public string State { get; set; }
            public List<string> APIEndpoints { get; set; }

            public void Serialize(ProtobufWriter writer, object sizeCacheId)
            {
                if (State != null)
                {
                    writer.WriteTag(1, WireType.LengthDelimited);
                    writer.WriteString(State);
                }
                // Each non-null endpoint gets its own tag, so the list is written as repeated
                // entries rather than as one packed block. Null entries are dropped.
                if (APIEndpoints != null && APIEndpoints.Count > 0)
                {
                    foreach (string endpoint in APIEndpoints)
                    {
                        if (endpoint != null)
                        {
                            writer.WriteTag(2, WireType.LengthDelimited);
                            writer.WriteString(endpoint);
                        }
                    }
                }
            }

            /// <summary>
            /// State is last-wins. Endpoints accumulate, one per field-2 header.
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
                            if (wireType != WireType.LengthDelimited)
                            {
                                throw new ProtobufException.UnexpectedWireTypeException(1, "State");
                            }
                            State = reader.ReadString();
                            break;
                        case 2:
                            if (wireType != WireType.LengthDelimited)
                            {
                                throw new ProtobufException.UnexpectedWireTypeException(2, "APIEndpoints");
                            }
                            // The list is created only when the first endpoint arrives. An input
                            // with no endpoints leaves APIEndpoints null. An instance that already
                            // had a list gets new entries appended to it.
                            if (APIEndpoints == null)
                            {
                                APIEndpoints = new List<string>();
                            }
                            APIEndpoints.Add(reader.ReadString());
                            break;
                        default:
                            reader.Skip(fieldNumber, wireType);
                            break;
                    }
                }
            }

            /// <summary>
            /// Uses the same null and empty checks as Serialize, so the computed size matches the
            /// written bytes.
            /// </summary>
            public int CalculateSize(object sizeCacheId)
            {
                if (cachedSizeId == sizeCacheId)
                {
                    return cachedSize;
                }
                int size = 0;
                if (State != null)
                {
                    size += ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetStringSize(State);
                }
                if (APIEndpoints != null && APIEndpoints.Count > 0)
                {
                    foreach (string endpoint in APIEndpoints)
                    {
                        if (endpoint != null)
                        {
                            size += ProtobufSizeCalculator.GetTagSize(2) + ProtobufSizeCalculator.GetStringSize(endpoint);
                        }
                    }
                }
                cachedSizeId = sizeCacheId;
                cachedSize = size;
                return size;
            }

            public RegisterServerOutput()
            {
            }
        }

        /// <summary>
        /// Caller base class. Set Channel and the status fields, then use Call or CallAsync. A
        /// subclass supplies Convert to turn the reply into T.
        /// </summary>
        public abstract class RegisterServer<T>
        {
            /// <summary>
            /// Must be set before either call. A null Channel throws NullReferenceException when
            /// the call is made.
            /// </summary>
            public Channel Channel;
            /// <summary>
            /// Guards CallAsync only. Once set, it is not cleared by this class, so each instance
            /// serves one asynchronous call.
            /// </summary>
            private bool inUse;
            /// <summary>
            /// Stored so that success, run later by Channel, can reach the caller's handler.
            /// </summary>
            private Callback<T> onSuccess;
            public String ServerId;
            public int AppDomains;
            public int ServerTypes;
            public int MachineCPU;
            public int ProcessCPU;
            public int MemoryUsage;
            public int AvaliableMemory;
            public int FreeMemory;
            public List<RunningRoomsMax> RunningRooms;
            public List<HostResource> UsedResources;
            public uint APIRequests;
            public uint APIRequestsError;
            public uint APIRequestsFailed;
            public uint APIRequestsExecuting;
            public uint APIRequestsQueued;
            public uint APIRequestsTime;
            public long ServerUnixTimeUtc;

            /// <summary>
            /// Runs on the reply in both the synchronous and the asynchronous path.
            /// </summary>
            public abstract T Convert(RegisterServerOutput output);

            /// <summary>
            /// Blocking path. It does not check or set inUse, so it can run any number of times,
            /// even after CallAsync.
            /// </summary>
            public T Call()
            {
                ServerStatus args = new ServerStatus
                {
                    ServerId = ServerId,
                    AppDomains = AppDomains,
                    ServerTypes = ServerTypes,
                    MachineCPU = MachineCPU,
                    ProcessCPU = ProcessCPU,
                    MemoryUsage = MemoryUsage,
                    AvaliableMemory = AvaliableMemory,
                    FreeMemory = FreeMemory,
                    RunningRooms = RunningRooms,
                    UsedResources = UsedResources,
                    APIRequests = APIRequests,
                    APIRequestsError = APIRequestsError,
                    APIRequestsFailed = APIRequestsFailed,
                    APIRequestsExecuting = APIRequestsExecuting,
                    APIRequestsQueued = APIRequestsQueued,
                    APIRequestsTime = APIRequestsTime,
                    ServerUnixTimeUtc = ServerUnixTimeUtc
                };
                // Request code 510 must stay the same as the one in CallAsync, since both send the
                // same message.
                return Convert(Channel.Call<ServerStatus, RegisterServerOutput, PlayerIOError>(510, args));
            }

            /// <summary>
            /// Sends the same status message as Call, but returns at once. The result arrives
            /// through success, and errors go straight to onError.
            /// </summary>
            public void CallAsync(Callback<T> onSuccess, Callback<PlayerIOError> onError)
            {
                // A second CallAsync on the same instance throws here, before any field is copied
                // or any request is sent.
                if (inUse)
                {
                    throw new Exception("Caller already in use");
                }
                // The flag and handler are set before the request goes out, so a reply that comes
                // back at once still finds onSuccess in place.
                inUse = true;
                this.onSuccess = onSuccess;
                ServerStatus args = new ServerStatus
                {
                    ServerId = ServerId,
                    AppDomains = AppDomains,
                    ServerTypes = ServerTypes,
                    MachineCPU = MachineCPU,
                    ProcessCPU = ProcessCPU,
                    MemoryUsage = MemoryUsage,
                    AvaliableMemory = AvaliableMemory,
                    FreeMemory = FreeMemory,
                    RunningRooms = RunningRooms,
                    UsedResources = UsedResources,
                    APIRequests = APIRequests,
                    APIRequestsError = APIRequestsError,
                    APIRequestsFailed = APIRequestsFailed,
                    APIRequestsExecuting = APIRequestsExecuting,
                    APIRequestsQueued = APIRequestsQueued,
                    APIRequestsTime = APIRequestsTime,
                    ServerUnixTimeUtc = ServerUnixTimeUtc
                };
                // success is wrapped as the output callback. onError is passed through unchanged,
                // so errors skip Convert.
                Channel.Call<ServerStatus, RegisterServerOutput, PlayerIOError>(510, args, new Callback<RegisterServerOutput>(success), onError);
            }

            /// <summary>
            /// Convert runs even when no handler was given. An exception from Convert goes to
            /// whoever invoked this callback, not to onError.
            /// </summary>
            private void success(RegisterServerOutput output)
            {
                T result = Convert(output);
                if (onSuccess != null)
                {
                    onSuccess(result);
                }
            }

            protected RegisterServer()
            {
            }
        }

        /// <summary>
        /// Argument message for the hosts request: three optional strings at fields 1 to 3. A null
        /// string is left off the wire.
        /// </summary>
        public class GetHostsArgs : IProtobufMessage
        {
            private object cachedSizeId;
            private int cachedSize;

            public string ClusterAccessKey { get; set; }
            public string GameCodeId { get; set; }
            public string MachineId { get; set; }

            /// <summary>
            /// Fields go out in ascending order. Each non-null string is written as tag plus
            /// length-prefixed text.
            /// </summary>
            public void Serialize(ProtobufWriter writer, object sizeCacheId)
            {
                if (ClusterAccessKey != null)
                {
                    writer.WriteTag(1, WireType.LengthDelimited);
                    writer.WriteString(ClusterAccessKey);
                }
                if (GameCodeId != null)
                {
                    writer.WriteTag(2, WireType.LengthDelimited);
                    writer.WriteString(GameCodeId);
                }
                if (MachineId != null)
                {
                    writer.WriteTag(3, WireType.LengthDelimited);
                    writer.WriteString(MachineId);
                }
            }

            /// <summary>
            /// A wire type other than length-delimited on fields 1 to 3 throws. Other field numbers
            /// are skipped.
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
                            if (wireType != WireType.LengthDelimited)
                            {
                                throw new ProtobufException.UnexpectedWireTypeException(1, "ClusterAccessKey");
                            }
                            ClusterAccessKey = reader.ReadString();
                            break;
                        case 2:
                            if (wireType != WireType.LengthDelimited)
                            {
                                throw new ProtobufException.UnexpectedWireTypeException(2, "GameCodeId");
                            }
                            GameCodeId = reader.ReadString();
                            break;
                        case 3:
                            if (wireType != WireType.LengthDelimited)
                            {
                                throw new ProtobufException.UnexpectedWireTypeException(3, "MachineId");
                            }
                            MachineId = reader.ReadString();
                            break;
                        default:
                            reader.Skip(fieldNumber, wireType);
                            break;
                    }
                }
            }

            /// <summary>
            /// Sums tag plus string size for each non-null field, matching what Serialize writes.
            /// </summary>
            public int CalculateSize(object sizeCacheId)
            {
                if (cachedSizeId == sizeCacheId)
                {
                    return cachedSize;
                }
                int size = 0;
                if (ClusterAccessKey != null)
                {
                    size += ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetStringSize(ClusterAccessKey);
                }
                if (GameCodeId != null)
                {
                    size += ProtobufSizeCalculator.GetTagSize(2) + ProtobufSizeCalculator.GetStringSize(GameCodeId);
                }
                if (MachineId != null)
                {
                    size += ProtobufSizeCalculator.GetTagSize(3) + ProtobufSizeCalculator.GetStringSize(MachineId);
                }
                cachedSizeId = sizeCacheId;
                cachedSize = size;
                return size;
            }

            public GetHostsArgs()
            {
            }
        }

        /// <summary>
        /// Reply message for the hosts request: a single repeated string field 1.
        /// </summary>
        public class GetHostsOutput : IProtobufMessage
        {
            private object cachedSizeId;
            private int cachedSize;

            public List<string> FileUrls { get; set; }

            /// <summary>
            /// Each non-null URL is written under its own field-1 tag. A null or empty list writes
            /// nothing.
            /// </summary>
            public void Serialize(ProtobufWriter writer, object sizeCacheId)
            {
                if (FileUrls != null && FileUrls.Count > 0)
                {
                    foreach (string url in FileUrls)
                    {
                        if (url != null)
                        {
                            writer.WriteTag(1, WireType.LengthDelimited);
                            writer.WriteString(url);
                        }
                    }
                }
            }

            /// <summary>
            /// Only field 1 is handled, so an if/else replaces the switch the other messages use.
            /// Everything else is skipped.
            /// </summary>
            public void Deserialize(ProtobufReader reader)
            {
                int fieldNumber;
                WireType wireType;
                while (reader.ReadHeader(out fieldNumber, out wireType))
                {
                    if (fieldNumber == 1)
                    {
                        if (wireType != WireType.LengthDelimited)
                        {
                            throw new ProtobufException.UnexpectedWireTypeException(1, "FileUrls");
                        }
                        // Created on the first URL. A reply with no URLs leaves FileUrls null
                        // rather than empty, so Convert implementations must check for null.
                        if (FileUrls == null)
                        {
                            FileUrls = new List<string>();
                        }
                        FileUrls.Add(reader.ReadString());
                    }
                    else
                    {
                        reader.Skip(fieldNumber, wireType);
                    }
                }
            }

            /// <summary>
            /// Counts only non-null URLs, like Serialize. Example: two URLs of 10 ASCII characters
            /// each cost 2 × (1 tag + 1 length + 10) = 24 bytes.
            /// </summary>
            public int CalculateSize(object sizeCacheId)
            {
                if (cachedSizeId == sizeCacheId)
                {
                    return cachedSize;
                }
                int size = 0;
                if (FileUrls != null && FileUrls.Count > 0)
                {
                    foreach (string url in FileUrls)
                    {
                        if (url != null)
                        {
                            size += ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetStringSize(url);
                        }
                    }
                }
                cachedSizeId = sizeCacheId;
                cachedSize = size;
                return size;
            }

            public GetHostsOutput()
            {
            }
        }

        /// <summary>
        /// Same caller pattern as RegisterServer&lt;T&gt;, sending GetHostsArgs and converting
        /// GetHostsOutput.
        /// </summary>
        public abstract class GetHosts<T>
        {
            public Channel Channel;
            private bool inUse;
            private Callback<T> onSuccess;
            public String ClusterAccessKey;
            public String GameCodeId;
            public String MachineId;

            public abstract T Convert(GetHostsOutput output);

            /// <summary>
            /// Blocking path. It ignores inUse, and it passes null strings through, which the
            /// argument message then leaves off the wire.
            /// </summary>
            public T Call()
            {
                GetHostsArgs args = new GetHostsArgs { ClusterAccessKey = ClusterAccessKey, GameCodeId = GameCodeId, MachineId = MachineId };
                // Request code 513 must match the one in CallAsync.
                return Convert(Channel.Call<GetHostsArgs, GetHostsOutput, PlayerIOError>(513, args));
            }

            /// <summary>
            /// One-shot asynchronous path. A second call on the same instance throws before
            /// sending.
            /// </summary>
            public void CallAsync(Callback<T> onSuccess, Callback<PlayerIOError> onError)
            {
                if (inUse)
                {
                    throw new Exception("Caller already in use");
                }
                inUse = true;
                this.onSuccess = onSuccess;
                GetHostsArgs args = new GetHostsArgs { ClusterAccessKey = ClusterAccessKey, GameCodeId = GameCodeId, MachineId = MachineId };
                Channel.Call<GetHostsArgs, GetHostsOutput, PlayerIOError>(513, args, new Callback<GetHostsOutput>(success), onError);
            }

            /// <summary>
            /// Converts before checking for a handler, as RegisterServer&lt;T&gt;.success does.
            /// </summary>
            private void success(GetHostsOutput output)
            {
                T result = Convert(output);
                if (onSuccess != null)
                {
                    onSuccess(result);
                }
            }

            protected GetHosts()
            {
            }
        }

        /// <summary>
        /// Two optional string fields: Username at 1 and Password at 2.
        /// </summary>
        public class LoginArgs : IProtobufMessage
        {
            private object cachedSizeId;
            private int cachedSize;

            public string Username { get; set; }
            public string Password { get; set; }

            /// <summary>
            /// Each string is written only when it is non-null, in field-number order.
            /// </summary>
            public void Serialize(ProtobufWriter writer, object sizeCacheId)
            {
                if (Username != null)
                {
                    writer.WriteTag(1, WireType.LengthDelimited);
                    writer.WriteString(Username);
                }
                if (Password != null)
                {
                    writer.WriteTag(2, WireType.LengthDelimited);
                    writer.WriteString(Password);
                }
            }

            /// <summary>
            /// Both fields are last-wins. A wrong wire type on field 1 or 2 throws. Unknown fields
            /// are skipped.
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
                            if (wireType != WireType.LengthDelimited)
                            {
                                throw new ProtobufException.UnexpectedWireTypeException(1, "Username");
                            }
                            Username = reader.ReadString();
                            break;
                        case 2:
                            if (wireType != WireType.LengthDelimited)
                            {
                                throw new ProtobufException.UnexpectedWireTypeException(2, "Password");
                            }
                            Password = reader.ReadString();
                            break;
                        default:
                            reader.Skip(fieldNumber, wireType);
                            break;
                    }
                }
            }

            /// <summary>
            /// Uses the same null checks as Serialize. Example: Username "ab" alone costs 1 tag + 1
            /// length + 2 = 4 bytes.
            /// </summary>
            public int CalculateSize(object sizeCacheId)
            {
                if (cachedSizeId == sizeCacheId)
                {
                    return cachedSize;
                }
                int size = 0;
                if (Username != null)
                {
                    size += ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetStringSize(Username);
                }
                if (Password != null)
                {
                    size += ProtobufSizeCalculator.GetTagSize(2) + ProtobufSizeCalculator.GetStringSize(Password);
                }
                cachedSizeId = sizeCacheId;
                cachedSize = size;
                return size;
            }

            public LoginArgs()
            {
            }
        }

        public partial class TextPair : IProtobufMessage
        {
            /// <summary>
            /// Cache pair used in the same way as in the other messages in this file: the id
            /// reference plus the size computed for it.
            /// </summary>
            private object cachedSizeId;
            private int cachedSize;

            public string First { get; set; }
            public string Second { get; set; }

            /// <summary>
            /// Writes First as field 1 and Second as field 2, each only when non-null.
            /// </summary>
            public void Serialize(ProtobufWriter writer, object sizeCacheId)
            {
                if (First != null)
                {
                    writer.WriteTag(1, WireType.LengthDelimited);
                    writer.WriteString(First);
                }
                if (Second != null)
                {
                    writer.WriteTag(2, WireType.LengthDelimited);
                    writer.WriteString(Second);
                }
            }
        }
    }
}
