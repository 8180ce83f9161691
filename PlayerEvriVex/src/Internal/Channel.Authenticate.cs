/*
 * Builds and reads the protobuf messages used for authentication, and provides caller classes that
 * fill requests from their public fields and send them through Channel.Call. AuthenticateArgs,
 * AuthenticateOutput and StartDialog write only fields that are non-null, non-empty or
 * non-default. The Deserialize methods read fields back by number, check each wire type and skip
 * unknown numbers. CalculateSize totals the fields that Serialize writes, caches the result per
 * sizeCacheId object and hands that id down to nested messages. A caller is used by first setting
 * Channel and its fields; Call then returns the converted reply directly, while CallAsync passes
 * it to a success callback after Convert and sends errors to the error callback.
 */
namespace PlayerEvriVex.Internal {
    public abstract partial class Channel {
        public partial class CallError : IProtobufMessage {
            /// <summary>
            /// Reads field headers until ReadHeader returns false, filling ErrorCode from field 1
            /// as a varint and Message from field 2 as a length-delimited string. If a field number
            /// appears twice in the stream, the later value overwrites the earlier one. A field
            /// that never appears keeps whatever value the object already had. A wire type other
            /// than the expected one throws InvalidProtobufStream carrying the field number and
            /// member name.
            /// </summary>
            public void Deserialize(ProtobufReader reader) {
                int fieldNumber;
                WireType descriptor;

                while (reader.ReadHeader(out fieldNumber, out descriptor)) {
                    switch (fieldNumber) {
                        case 1:
                            if (descriptor == WireType.Varint) {
                                ErrorCode = reader.ReadInt32();
                            } else {
                                throw new ProtobufException.InvalidProtobufStream(1, "ErrorCode");
                            }
                            break;
                        case 2:
                            if (descriptor == WireType.LengthDelimited) {
                                Message = reader.ReadString();
                            } else {
                                throw new ProtobufException.InvalidProtobufStream(2, "Message");
                            }
                            break;
                        default:
                            // Unknown field numbers are stepped over using their wire type, so a
                            // stream that carries extra fields still decodes and the loop goes on
                            // with the next header.
                            reader.Skip(fieldNumber, descriptor);
                            break;
                    }
                }
            }

            /// <summary>
            /// Returns the encoded byte count of ErrorCode and Message, remembered per sizeCacheId.
            /// The id is compared with == on object, which is reference equality, so only the exact
            /// same id object hits the cache. While the id stays the same, the stored count comes
            /// back unchanged even if the fields were changed since, so a new id is needed after
            /// any change. On a new instance cachedSizeId is null, so a null id matches it and
            /// returns the initial cachedSize of 0 without measuring.
            /// </summary>
            public int CalculateSize(object sizeCacheId) {
                if (cachedSizeId == sizeCacheId) return cachedSize;

                var size = 0;

                // Zero is the protobuf default and is left out of the encoding, so an ErrorCode of
                // 0 adds nothing here. On reading, the absent field leaves ErrorCode at its
                // default.
                if (ErrorCode != 0) {
                    size += ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetInt32Size(ErrorCode);
                }

                // Only null is tested, so an empty Message is still counted: on the wire it costs
                // a one-byte tag plus a one-byte zero length.
                if (Message != null) {
                    size += ProtobufSizeCalculator.GetTagSize(2) + ProtobufSizeCalculator.GetStringSize(Message);
                }

                // The id and the size are stored together after the full count, so the next call
                // with the same id takes the early return at the top.
                cachedSizeId = sizeCacheId;
                cachedSize = size;
                return size;
            }
        }
        /// <summary>
        /// Base for callers that build a connect request from their public fields, send it through
        /// Channel.Call and turn the reply into T through the subclass's Convert. Channel and the
        /// request fields have to be set before Call or CallAsync. A null Channel makes either call
        /// throw a NullReferenceException when Channel is dereferenced.
        /// </summary>
        public abstract class ConnectCaller<T> {
            public Channel Channel;
            /// <summary>
            /// Set when CallAsync starts and not cleared anywhere in this class, so each instance
            /// accepts one CallAsync and a second one throws.
            /// </summary>
            bool inUse;
            /// <summary>
            /// Holds the user's success callback between CallAsync and the reply, so that success
            /// can forward the converted result to it.
            /// </summary>
            Callback<T> onSuccess;

            public string GameId;
            public string ConnectionId;
            public string UserId;
            public string Auth;
            public string PartnerId;
            public System.Collections.Generic.List<string> PlayerInsightSegments;
            public string ClientAPI;
            public System.Collections.Generic.Dictionary<string, string> ClientInfo;

            /// <summary>
            /// Subclasses map the raw reply to T. Call and the async success path both go through
            /// this method, so T is produced the same way on either path.
            /// </summary>
            public abstract T Convert(         ConnectOutput output);
            /// <summary>
            /// Synchronous path: builds a new request from the current field values on every call,
            /// gets the reply back from Channel.Call and converts it. inUse is neither checked nor
            /// set here, so Call can run repeatedly on the same instance, even after CallAsync.
            /// </summary>
            public T Call() {
// ClientInfo goes through DictionaryConverter.Convert because the wire form is a list of KeyValue
// messages rather than a dictionary. PlayerInsightSegments is passed by reference.
return Convert(Channel.     Call    <          ConnectArgs, ConnectOutput, PlayerIOError >(10,
new ConnectArgs {
GameId = GameId,                 ConnectionId = ConnectionId,                 UserId = UserId,                 Auth = Auth,                 PartnerId = PartnerId,                 PlayerInsightSegments = PlayerInsightSegments,                 ClientAPI = ClientAPI,                 ClientInfo = DictionaryConverter.Convert(ClientInfo) })); }
           /// <summary>
           /// Asynchronous path: checks and sets inUse, stores onSuccess, then builds the same
           /// request as Call. It passes success as the reply handler and forwards onError
           /// untouched. Reassigning the caller's string fields afterwards does not change the
           /// request already built.
           /// </summary>
           public void CallAsync(Callback<T> onSuccess, Callback<PlayerIOError> onError) {
if (!inUse) {
inUse = true;                                          this.onSuccess = onSuccess;
                                         // The reply goes to success rather than straight to the
                                         // user's callback, so Convert runs before the user sees
                                         // the result.
                                         Channel.         Call                <ConnectArgs, ConnectOutput, PlayerIOError>(10, new         ConnectArgs                {                         GameId = GameId,                 ConnectionId = ConnectionId,                 UserId = UserId,                 Auth = Auth,                 PartnerId = PartnerId,                 PlayerInsightSegments = PlayerInsightSegments,                 ClientAPI = ClientAPI,                 ClientInfo = DictionaryConverter.Convert(ClientInfo) }, success, onError);
}
else { throw new System.Exception("Caller already in use"); }
}
/// <summary>
/// Reply handler for CallAsync. Convert runs even when onSuccess is null; in that case the
/// converted value is simply dropped.
/// </summary>
void success(ConnectOutput output) {
T converted = Convert(output);
if (onSuccess != null) onSuccess(converted);
}
}

/// <summary>
/// Request message for authentication. On the wire the fields are numbered GameId 1, ConnectionId
/// 2, AuthenticationArguments 3, PlayerInsightSegments 4, ClientAPI 5, ClientInfo 6 and PlayCodes
/// 7. Serialize, Deserialize and CalculateSize must all use these same numbers and wire types, or a
/// written message will not read back into the same members.
/// </summary>
public class     AuthenticateArgs : IProtobufMessage {
            /// <summary>
            /// Cache for CalculateSize: cachedSizeId holds the id object of the last measurement
            /// and cachedSize holds its result. They start as null and 0.
            /// </summary>
            private object cachedSizeId;
            private int cachedSize;
private string  gameId     ;
public string GameId { get { return         gameId     ; }                   set { this.               gameId     = value; } }

private string  connectionId     ;
public string ConnectionId { get { return         connectionId     ; }                   set { this.               connectionId     = value; } }

/// <summary>
/// Each entry is sent as its own field-3 nested message, so the order of the list is the order on
/// the wire.
/// </summary>
private System.Collections.Generic.List<                   KeyValue  >               authenticationArguments     ;
public System.Collections.Generic.List<                   KeyValue  > AuthenticationArguments { get { return         authenticationArguments     ; }                   set { this.               authenticationArguments     = value; } }

private System.Collections.Generic.List<string>               playerInsightSegments     ;
public System.Collections.Generic.List<string> PlayerInsightSegments { get { return         playerInsightSegments     ; }                   set { this.               playerInsightSegments     = value; } }

private string  clientAPI     ;
public string ClientAPI { get { return         clientAPI     ; }                   set { this.               clientAPI     = value; } }

private System.Collections.Generic.List<                   KeyValue  >               clientInfo     ;
public System.Collections.Generic.List<                   KeyValue  > ClientInfo { get { return         clientInfo     ; }                   set { this.               clientInfo     = value; } }

private System.Collections.Generic.List<string>               playCodes     ;
public System.Collections.Generic.List<string> PlayCodes { get { return         playCodes     ; }                   set { this.               playCodes     = value; } }

            /// <summary>
            /// Writes each field as a tag followed by its value, in field-number order. Strings are
            /// written only when non-null, and lists only when non-null with at least one entry.
            /// For example, GameId "g1" on its own produces a one-byte tag for field 1 as
            /// length-delimited, a one-byte length of 2, then the two bytes of the string.
            /// </summary>
            public void Serialize(ProtobufWriter writer, object sizeCacheId) {
                         if (GameId != null) {
                    writer.WriteTag(1, WireType.LengthDelimited); writer.WriteString(GameId);
                }
            
                         if (ConnectionId != null) {
                    writer.WriteTag(2, WireType.LengthDelimited); writer.WriteString(ConnectionId);
                }
            
                 // Repeated messages are written with one tag per element, and null elements are
                 // skipped. CalculateSize skips the same elements, so the counted size matches
                 // what is written. sizeCacheId is forwarded to each nested KeyValue.
                 if (        AuthenticationArguments != null &&         AuthenticationArguments.Count > 0) {
                    foreach (var val in         AuthenticationArguments) {                         if (val != null) {                      writer.WriteTag(3, WireType.LengthDelimited);
                        writer.WriteMessage(val, sizeCacheId);                   } } }
                 // Strings repeat one entry per tag and are never packed, since protobuf packs
                 // only numeric types. For example, ["a", "b"] becomes two field-4 entries of
                 // three bytes each: tag, length and one character.
                 if (        PlayerInsightSegments != null &&         PlayerInsightSegments.Count > 0) {
                    foreach (var val in         PlayerInsightSegments) {                         if (val != null) {     writer.WriteTag(4, WireType.LengthDelimited); writer.WriteString(val);
                     } } }
                         if (ClientAPI != null) {
                    writer.WriteTag(5, WireType.LengthDelimited); writer.WriteString(ClientAPI);
                }
            
                 // ClientInfo follows the same per-element rule under field 6. A list holding only
                 // nulls writes nothing, just like an empty list.
                 if (        ClientInfo != null &&         ClientInfo.Count > 0) {
                    foreach (var val in         ClientInfo) {                         if (val != null) {                      writer.WriteTag(6, WireType.LengthDelimited);
                        writer.WriteMessage(val, sizeCacheId);                   } } }
                 // PlayCodes is the last field written. The reader does not depend on this order,
                 // because Deserialize handles fields in any order.
                 if (        PlayCodes != null &&         PlayCodes.Count > 0) {
                    foreach (var val in         PlayCodes) {                         if (val != null) {     writer.WriteTag(7, WireType.LengthDelimited); writer.WriteString(val);
                     } } }
}
/// <summary>
/// Reads headers until the stream ends and dispatches on field number. Scalar strings are
/// overwritten, so a repeated GameId keeps the last value. A repeated field creates its list only
/// when it first appears and then appends to it. A field absent from the stream therefore stays
/// null rather than becoming empty. Reading into an object whose lists are already set adds to
/// those lists instead of replacing them.
/// </summary>
public void Deserialize(ProtobufReader reader) {
                int fieldNumber;
                WireType descriptor;

                while (reader.ReadHeader(out fieldNumber, out descriptor)) {
                    switch (fieldNumber) {
                        case 1:
                            // A wrong wire type on a known field throws rather than being skipped,
                            // so one mistyped field fails the whole read.
                            if (descriptor == WireType.LengthDelimited) {
                                GameId = reader.ReadString();
                            } else {
                                throw new ProtobufException.InvalidProtobufStream(1, "GameId");
                            }
                            break;
                        case 2:
                            if (descriptor == WireType.LengthDelimited) {
                                ConnectionId = reader.ReadString();
                            } else {
                                throw new ProtobufException.InvalidProtobufStream(2, "ConnectionId");
                            }
                            break;
                        case 3:
                            if (descriptor == WireType.LengthDelimited) {
                                // Each field-3 occurrence is read into a fresh KeyValue and
                                // appended, so two occurrences give a two-entry list in stream
                                // order.
                                if (        AuthenticationArguments == null) { AuthenticationArguments = new System.Collections.Generic.List<                   KeyValue >(); }
                                AuthenticationArguments.Add(              reader.ReadMessage<                 KeyValue >(              new                 KeyValue ()));                            } else {
                                throw new ProtobufException.InvalidProtobufStream(3, "AuthenticationArguments");
                            }
                            break;
                        case 4:
                            if (descriptor == WireType.LengthDelimited) {
                                if (        PlayerInsightSegments == null) { PlayerInsightSegments = new System.Collections.Generic.List<string>(); }
                                PlayerInsightSegments.Add(              reader.ReadString());                            } else {
                                throw new ProtobufException.InvalidProtobufStream(4, "PlayerInsightSegments");
                            }
                            break;
                        case 5:
                            if (descriptor == WireType.LengthDelimited) {
                                ClientAPI = reader.ReadString();
                            } else {
                                throw new ProtobufException.InvalidProtobufStream(5, "ClientAPI");
                            }
                            break;
                        case 6:
                            if (descriptor == WireType.LengthDelimited) {
                                if (        ClientInfo == null) { ClientInfo = new System.Collections.Generic.List<                   KeyValue >(); }
                                ClientInfo.Add(              reader.ReadMessage<                 KeyValue >(              new                 KeyValue ()));                            } else {
                                throw new ProtobufException.InvalidProtobufStream(6, "ClientInfo");
                            }
                            break;
                        case 7:
                            if (descriptor == WireType.LengthDelimited) {
                                if (        PlayCodes == null) { PlayCodes = new System.Collections.Generic.List<string>(); }
                                PlayCodes.Add(              reader.ReadString());                            } else {
                                throw new ProtobufException.InvalidProtobufStream(7, "PlayCodes");
                            }
                            break;
                        default:
                            // Unknown numbers are stepped over by wire type, so reading continues
                            // past fields this class does not know.
                            reader.Skip(fieldNumber, descriptor);
                            break;
                    }
                }
            }

            /// <summary>
            /// Counts each field exactly as Serialize writes it: tag size plus value size, skipping
            /// nulls, empty lists and null list entries. Any change to what Serialize writes has to
            /// be mirrored here, so that the total describes the bytes actually written.
            /// </summary>
            public int CalculateSize(object sizeCacheId) {
                // The id is compared by reference. The same object returns the stored total even
                // if fields have changed since, and a null id on a new instance matches the
                // initial null and returns 0.
                if (cachedSizeId == sizeCacheId) return cachedSize;

                var size = 0;

                if (GameId != null) { size += ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetStringSize(GameId); }

                if (ConnectionId != null) { size += ProtobufSizeCalculator.GetTagSize(2) + ProtobufSizeCalculator.GetStringSize(ConnectionId); }

                if (AuthenticationArguments != null && AuthenticationArguments.Count > 0) {
                    foreach (var val in AuthenticationArguments) {
                        if (val != null) {
                            // The same sizeCacheId is handed to each nested KeyValue, so the whole
                            // tree is measured under one id.
                            size += ProtobufSizeCalculator.GetTagSize(3) + ProtobufSizeCalculator.GetMessageSize(val, sizeCacheId);
                        }
                    }
                }
                if (PlayerInsightSegments != null && PlayerInsightSegments.Count > 0) {
                    foreach (var val in PlayerInsightSegments) {
                        // For example, the segment "vip" adds a one-byte tag, a one-byte length
                        // and three data bytes on the wire: five bytes in all.
                        if (val != null) { size += ProtobufSizeCalculator.GetTagSize(4) + ProtobufSizeCalculator.GetStringSize(val); }
                    }
                }
                if (ClientAPI != null) { size += ProtobufSizeCalculator.GetTagSize(5) + ProtobufSizeCalculator.GetStringSize(ClientAPI); }

                if (ClientInfo != null && ClientInfo.Count > 0) {
                    foreach (var val in ClientInfo) {
                        if (val != null) {
                            size += ProtobufSizeCalculator.GetTagSize(6) + ProtobufSizeCalculator.GetMessageSize(val, sizeCacheId);
                        }
                    }
                }
                if (PlayCodes != null && PlayCodes.Count > 0) {
                    foreach (var val in PlayCodes) {
                        if (val != null) { size += ProtobufSizeCalculator.GetTagSize(7) + ProtobufSizeCalculator.GetStringSize(val); }
                    }
                }

                // These are stored only after the full count, so an exception partway through
                // leaves the previous cache entry in place.
                cachedSizeId = sizeCacheId;
                cachedSize = size;
                return size;
            }
        }
        /// <summary>
        /// Follows the same pattern as ConnectCaller for the authenticate request. Public fields
        /// are set first. Call or CallAsync then builds an AuthenticateArgs from them, sends it
        /// with Channel.Call and turns the AuthenticateOutput into T through Convert.
        /// </summary>
        public abstract class AuthenticateCaller<T> {
            public Channel Channel;
            /// <summary>
            /// Set true on the first CallAsync and not cleared anywhere in this class, so a second
            /// CallAsync throws "Caller already in use".
            /// </summary>
            bool inUse;
            Callback<T> onSuccess;

            public string GameId;
            public string ConnectionId;
            /// <summary>
            /// Both dictionaries are turned into lists of KeyValue on every call. A null
            /// dictionary is handed to DictionaryConverter.Convert unchanged.
            /// </summary>
            public System.Collections.Generic.Dictionary<string, string> AuthenticationArguments;
            /// <summary>
            /// Placed into the request as the same list object, shared rather than copied.
            /// </summary>
            public System.Collections.Generic.List<string> PlayerInsightSegments;
            public string ClientAPI;
            public System.Collections.Generic.Dictionary<string, string> ClientInfo;
            /// <summary>
            /// Also shared with the request rather than copied, like PlayerInsightSegments.
            /// </summary>
            public System.Collections.Generic.List<string> PlayCodes;

            /// <summary>
            /// Maps the reply to T for both Call and CallAsync.
            /// </summary>
            public abstract T Convert(AuthenticateOutput output);
            /// <summary>
            /// The reply type here is AuthenticateOutput, and subclasses turn it into T.
            /// </summary>
            public T Call() {
// 13 is the first argument to Channel.Call here, whereas ConnectCaller passes 10. Call returns
// only once Channel.Call has handed back the reply, which is then converted.
return Convert(Channel.     Call    <          AuthenticateArgs, AuthenticateOutput, PlayerIOError >(13,
new AuthenticateArgs {
GameId     = GameId,                 ConnectionId     = ConnectionId,                 AuthenticationArguments     = DictionaryConverter.Convert(AuthenticationArguments),                 PlayerInsightSegments     = PlayerInsightSegments,                 ClientAPI     = ClientAPI,                 ClientInfo     = DictionaryConverter.Convert(ClientInfo),                 PlayCodes     = PlayCodes })); }
           /// <summary>
           /// Checks and sets inUse, stores onSuccess, then builds a request from the current
           /// fields, with success as the reply handler and onError forwarded unchanged. When the
           /// throw branch is taken, no request is built and the previously stored callback stays
           /// as it was.
           /// </summary>
           public void CallAsync(Callback<T> onSuccess, Callback<PlayerIOError> onError) {
if (!inUse) {
inUse = true;                                          this.onSuccess = onSuccess;
                                         Channel.         Call                <AuthenticateArgs, AuthenticateOutput, PlayerIOError>(13, new         AuthenticateArgs                {                         GameId     = GameId,                 ConnectionId     = ConnectionId,                 AuthenticationArguments     = DictionaryConverter.Convert(AuthenticationArguments),                 PlayerInsightSegments     = PlayerInsightSegments,                 ClientAPI     = ClientAPI,                 ClientInfo     = DictionaryConverter.Convert(ClientInfo),                 PlayCodes     = PlayCodes }, success, onError);
}
else { throw new System.Exception("Caller already in use"); }
}
/// <summary>
/// Converts first, then passes the result to the stored callback if there is one.
/// </summary>
void success(AuthenticateOutput output) {
T converted = Convert(output);
if (onSuccess != null) onSuccess(converted);
}
}

                 /// <summary>
                 /// Reply message for authentication, with thirteen fields numbered 1 to 13 in
                 /// declaration order. Booleans and the enum use varint encoding. Strings and
                 /// nested messages are length-delimited, and list fields repeat their tag for each
                 /// entry. Only non-default values are written, so a reply whose fields are all
                 /// false, null, zero or empty encodes to zero bytes.
                 /// </summary>
                 public class     AuthenticateOutput : IProtobufMessage {
            private object cachedSizeId;
            private int cachedSize;
private string  token     ;
public string Token { get { return         token     ; }                   set { this.               token     = value; } }

private string  userId     ;
public string UserId { get { return         userId     ; }                   set { this.               userId     = value; } }

private bool  showBranding     ;
public bool ShowBranding { get { return         showBranding     ; }                   set { this.               showBranding     = value; } }

private string  gameFSRedirectMap     ;
public string GameFSRedirectMap { get { return         gameFSRedirectMap     ; }                   set { this.               gameFSRedirectMap     = value; } }

/// <summary>
/// A nested message written as field 5; a null value leaves the field out entirely.
/// </summary>
private PlayerInsightState  playerInsightState     ;
public PlayerInsightState  PlayerInsightState { get { return         playerInsightState     ; }                   set { this.               playerInsightState     = value; } }

private System.Collections.Generic.List<                   StartDialog  >               startDialogs     ;
public System.Collections.Generic.List<                   StartDialog  > StartDialogs { get { return         startDialogs     ; }                   set { this.               startDialogs     = value; } }

private bool  isSocialNetworkUser     ;
public bool IsSocialNetworkUser { get { return         isSocialNetworkUser     ; }                   set { this.               isSocialNetworkUser     = value; } }

private System.Collections.Generic.List<string>               newPlayCodes     ;
public System.Collections.Generic.List<string> NewPlayCodes { get { return         newPlayCodes     ; }                   set { this.               newPlayCodes     = value; } }

private string  notificationClickPayload     ;
public string NotificationClickPayload { get { return         notificationClickPayload     ; }                   set { this.               notificationClickPayload     = value; } }

private bool  isInstalledByYahoo     ;
public bool IsInstalledByYahoo { get { return         isInstalledByYahoo     ; }                   set { this.               isInstalledByYahoo     = value; } }

private System.Collections.Generic.List<string>               deprecated1     ;
public System.Collections.Generic.List<string> Deprecated1 { get { return         deprecated1     ; }                   set { this.               deprecated1     = value; } }

/// <summary>
/// An enum carried on the wire as its int32 value in field 12. The value 0 is treated as the
/// default and is not written.
/// </summary>
private ApiSecurity  apiSecurity     ;
public ApiSecurity  ApiSecurity { get { return         apiSecurity     ; }                   set { this.               apiSecurity     = value; } }

private System.Collections.Generic.List<string>               apiServerHosts     ;
public System.Collections.Generic.List<string> ApiServerHosts { get { return         apiServerHosts     ; }                   set { this.               apiServerHosts     = value; } }

            /// <summary>
            /// Writes fields in number order from 1 to 13. Booleans are written only when true and
            /// ApiSecurity only when non-zero, so a false or zero value reads back the same way as
            /// an absent field.
            /// </summary>
            public void Serialize(ProtobufWriter writer, object sizeCacheId) {
                         if (Token != null) {
                    writer.WriteTag(1, WireType.LengthDelimited); writer.WriteString(Token);
                }
            
                         if (UserId != null) {
                    writer.WriteTag(2, WireType.LengthDelimited); writer.WriteString(UserId);
                }
            
                 // When true, this costs one tag byte and one value byte, since varint encoding
                 // writes true as 1.
                 if (        ShowBranding != false) {
                    writer.WriteTag(3, WireType.Varint); writer.WriteBool(ShowBranding);
                }
            
                         if (GameFSRedirectMap != null) {
                    writer.WriteTag(4, WireType.LengthDelimited); writer.WriteString(GameFSRedirectMap);
                }
            
                         // The nested state is written with the shared sizeCacheId, so it is keyed
                         // by the same id as this message.
                         if (        PlayerInsightState != null) {
                    writer.WriteTag(5, WireType.LengthDelimited); writer.WriteMessage(        PlayerInsightState, sizeCacheId);
                }
            
                 if (        StartDialogs != null &&         StartDialogs.Count > 0) {
                    foreach (var val in         StartDialogs) {                         if (val != null) {                      writer.WriteTag(6, WireType.LengthDelimited);
                        writer.WriteMessage(val, sizeCacheId);                   } } }
                 if (        IsSocialNetworkUser != false) {
                    writer.WriteTag(7, WireType.Varint); writer.WriteBool(IsSocialNetworkUser);
                }
            
                 if (        NewPlayCodes != null &&         NewPlayCodes.Count > 0) {
                    foreach (var val in         NewPlayCodes) {                         if (val != null) {     writer.WriteTag(8, WireType.LengthDelimited); writer.WriteString(val);
                     } } }
                         if (NotificationClickPayload != null) {
                    writer.WriteTag(9, WireType.LengthDelimited); writer.WriteString(NotificationClickPayload);
                }
            
                 if (        IsInstalledByYahoo != false) {
                    writer.WriteTag(10, WireType.Varint); writer.WriteBool(IsInstalledByYahoo);
                }
            
                 if (        Deprecated1 != null &&         Deprecated1.Count > 0) {
                    foreach (var val in         Deprecated1) {                         if (val != null) {     writer.WriteTag(11, WireType.LengthDelimited); writer.WriteString(val);
                     } } }
                 // C# allows comparing an enum with the literal 0 without a cast, so this tests
                 // the underlying value. The cast to int is needed for WriteInt32.
                 if (        ApiSecurity != 0) {
                    writer.WriteTag(12, WireType.Varint); writer.WriteInt32((int)ApiSecurity);
                }
            
                 if (        ApiServerHosts != null &&         ApiServerHosts.Count > 0) {
                    foreach (var val in         ApiServerHosts) {                         if (val != null) {     writer.WriteTag(13, WireType.LengthDelimited); writer.WriteString(val);
                     } } }
}
/// <summary>
/// Uses the same reading rules as the request: the last value wins for scalars, lists are created
/// on first use and appended to, unknown numbers are skipped, and a wrong wire type on a known
/// field throws.
/// </summary>
public void Deserialize(ProtobufReader reader) {
                int fieldNumber;
                WireType descriptor;

                while (reader.ReadHeader(out fieldNumber, out descriptor)) {
                    switch (fieldNumber) {
                        case 1:
                            if (descriptor == WireType.LengthDelimited) {
                                Token = reader.ReadString();
                            } else {
                                throw new ProtobufException.InvalidProtobufStream(1, "Token");
                            }
                            break;
                        case 2:
                            if (descriptor == WireType.LengthDelimited) {
                                UserId = reader.ReadString();
                            } else {
                                throw new ProtobufException.InvalidProtobufStream(2, "UserId");
                            }
                            break;
                        case 3:
                            if (descriptor == WireType.Varint) {
                                // A false value on the wire and a missing field both leave false
                                // on a new instance, matching Serialize, which leaves false out.
                                ShowBranding = reader.ReadBool();
                            } else {
                                throw new ProtobufException.InvalidProtobufStream(3, "ShowBranding");
                            }
                            break;
                        case 4:
                            if (descriptor == WireType.LengthDelimited) {
                                GameFSRedirectMap = reader.ReadString();
                            } else {
                                throw new ProtobufException.InvalidProtobufStream(4, "GameFSRedirectMap");
                            }
                            break;
                        case 5:
                            if (descriptor == WireType.LengthDelimited) {
                                // Each occurrence replaces the previous nested instance rather
                                // than merging into it, because every read starts from a new
                                // PlayerInsightState.
                                PlayerInsightState = reader.ReadMessage<                 PlayerInsightState >(              new                 PlayerInsightState ());                            } else {
                                throw new ProtobufException.InvalidProtobufStream(5, "PlayerInsightState");
                            }
                            break;
                        case 6:
                            if (descriptor == WireType.LengthDelimited) {
                                // Each field-6 entry is read into a new StartDialog and appended,
                                // so the dialogs keep their stream order.
                                if (        StartDialogs == null) { StartDialogs = new System.Collections.Generic.List<                   StartDialog >(); }
                                StartDialogs.Add(              reader.ReadMessage<                 StartDialog >(              new                 StartDialog ()));                            } else {
                                throw new ProtobufException.InvalidProtobufStream(6, "StartDialogs");
                            }
                            break;
                        case 7:
                            if (descriptor == WireType.Varint) {
                                IsSocialNetworkUser = reader.ReadBool();
                            } else {
                                throw new ProtobufException.InvalidProtobufStream(7, "IsSocialNetworkUser");
                            }
                            break;
                        case 8:
                            if (descriptor == WireType.LengthDelimited) {
                                if (        NewPlayCodes == null) { NewPlayCodes = new System.Collections.Generic.List<string>(); }
                                NewPlayCodes.Add(              reader.ReadString());                            } else {
                                throw new ProtobufException.InvalidProtobufStream(8, "NewPlayCodes");
                            }
                            break;
                        case 9:
                            if (descriptor == WireType.LengthDelimited) {
                                NotificationClickPayload = reader.ReadString();
                            } else {
                                throw new ProtobufException.InvalidProtobufStream(9, "NotificationClickPayload");
                            }
                            break;
                        case 10:
                            if (descriptor == WireType.Varint) {
                                IsInstalledByYahoo = reader.ReadBool();
                            } else {
                                throw new ProtobufException.InvalidProtobufStream(10, "IsInstalledByYahoo");
                            }
                            break;
                        case 11:
                            if (descriptor == WireType.LengthDelimited) {
                                if (        Deprecated1 == null) { Deprecated1 = new System.Collections.Generic.List<string>(); }
                                Deprecated1.Add(              reader.ReadString());                            } else {
                                throw new ProtobufException.InvalidProtobufStream(11, "Deprecated1");
                            }
                            break;
                        case 12:
                            if (descriptor == WireType.Varint) {
                                // Casting an int to an enum does not check that the number names a
                                // declared member, so an unknown value is kept as that number
                                // rather than rejected.
                                ApiSecurity = (ApiSecurity)reader.ReadInt32();
                            } else {
                                throw new ProtobufException.InvalidProtobufStream(12, "ApiSecurity");
                            }
                            break;
                        case 13:
                            if (descriptor == WireType.LengthDelimited) {
                                if (        ApiServerHosts == null) { ApiServerHosts = new System.Collections.Generic.List<string>(); }
                                ApiServerHosts.Add(              reader.ReadString());                            } else {
                                throw new ProtobufException.InvalidProtobufStream(13, "ApiServerHosts");
                            }
                            break;
                        default:
                            reader.Skip(fieldNumber, descriptor);
                            break;
                    }
                }
            }

            /// <summary>
            /// Counts the same fields under the same conditions as Serialize, cached by sizeCacheId
            /// like the other messages. For example, a reply with only Token "ab" and ShowBranding
            /// true takes six bytes on the wire. The token uses four: tag, length and two bytes of
            /// data. The flag uses two: tag and value.
            /// </summary>
            public int CalculateSize(object sizeCacheId) {
                if (cachedSizeId == sizeCacheId) return cachedSize;

                var size = 0;

                if (Token != null) { size += ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetStringSize(Token); }

                if (UserId != null) { size += ProtobufSizeCalculator.GetTagSize(2) + ProtobufSizeCalculator.GetStringSize(UserId); }

                if (ShowBranding != false) { size += ProtobufSizeCalculator.GetTagSize(3) + ProtobufSizeCalculator.GetBoolSize(ShowBranding); }

                if (GameFSRedirectMap != null) { size += ProtobufSizeCalculator.GetTagSize(4) + ProtobufSizeCalculator.GetStringSize(GameFSRedirectMap); }

                // The nested state's size is taken with the same id that Serialize forwards for
                // it.
                if (PlayerInsightState != null) { size += ProtobufSizeCalculator.GetTagSize(5) + ProtobufSizeCalculator.GetMessageSize(PlayerInsightState, sizeCacheId); }

                if (StartDialogs != null && StartDialogs.Count > 0) {
                    foreach (var val in StartDialogs) {
                        if (val != null) {
                            size += ProtobufSizeCalculator.GetTagSize(6) + ProtobufSizeCalculator.GetMessageSize(val, sizeCacheId);
                        }
                    }
                }
                if (IsSocialNetworkUser != false) { size += ProtobufSizeCalculator.GetTagSize(7) + ProtobufSizeCalculator.GetBoolSize(IsSocialNetworkUser); }

                if (NewPlayCodes != null && NewPlayCodes.Count > 0) {
                    foreach (var val in NewPlayCodes) {
                        if (val != null) { size += ProtobufSizeCalculator.GetTagSize(8) + ProtobufSizeCalculator.GetStringSize(val); }
                    }
                }
                if (NotificationClickPayload != null) { size += ProtobufSizeCalculator.GetTagSize(9) + ProtobufSizeCalculator.GetStringSize(NotificationClickPayload); }

                if (IsInstalledByYahoo != false) { size += ProtobufSizeCalculator.GetTagSize(10) + ProtobufSizeCalculator.GetBoolSize(IsInstalledByYahoo); }

                if (Deprecated1 != null && Deprecated1.Count > 0) {
                    foreach (var val in Deprecated1) {
                        if (val != null) { size += ProtobufSizeCalculator.GetTagSize(11) + ProtobufSizeCalculator.GetStringSize(val); }
                    }
                }
                // Uses the same zero test as Serialize, so the counted fields and the written
                // fields stay in step.
                if (ApiSecurity != 0) { size += ProtobufSizeCalculator.GetTagSize(12) + ProtobufSizeCalculator.GetInt32Size((int)ApiSecurity); }

                if (ApiServerHosts != null && ApiServerHosts.Count > 0) {
                    foreach (var val in ApiServerHosts) {
                        if (val != null) { size += ProtobufSizeCalculator.GetTagSize(13) + ProtobufSizeCalculator.GetStringSize(val); }
                    }
                }

                // Stored together after the count, so the early return above hands this total to
                // later calls with the same id.
                cachedSizeId = sizeCacheId;
                cachedSize = size;
                return size;
            }
        }

                 /// <summary>
                 /// A nested message with Name in field 1 and a list of KeyValue arguments in field
                 /// 2, carried inside AuthenticateOutput.StartDialogs.
                 /// </summary>
                 public class     StartDialog : IProtobufMessage {
            private object cachedSizeId;
            private int cachedSize;
private string  name     ;
public string Name { get { return         name     ; }                   set { this.               name     = value; } }

private System.Collections.Generic.List<                   KeyValue  >               arguments     ;
public System.Collections.Generic.List<                   KeyValue  > Arguments { get { return         arguments     ; }                   set { this.               arguments     = value; } }

            /// <summary>
            /// Writes Name first, then one field-2 entry for each non-null argument. A null or
            /// empty Arguments list writes nothing for field 2.
            /// </summary>
            public void Serialize(ProtobufWriter writer, object sizeCacheId) {
                         if (Name != null) {
                    writer.WriteTag(1, WireType.LengthDelimited); writer.WriteString(Name);
                }
            
                 if (        Arguments != null &&         Arguments.Count > 0) {
                    foreach (var val in         Arguments) {                         if (val != null) {                      writer.WriteTag(2, WireType.LengthDelimited);
                        writer.WriteMessage(val, sizeCacheId);                   } } }
}
/// <summary>
/// Name is overwritten on each field-1 occurrence. Arguments are appended to a list created the
/// first time field 2 appears.
/// </summary>
public void Deserialize(ProtobufReader reader) {
                int fieldNumber;
                WireType descriptor;

                while (reader.ReadHeader(out fieldNumber, out descriptor)) {
                    switch (fieldNumber) {
                        case 1:
                            if (descriptor == WireType.LengthDelimited) {
                                Name = reader.ReadString();
                            } else {
                                throw new ProtobufException.InvalidProtobufStream(1, "Name");
                            }
                            break;
                        case 2:
                            if (descriptor == WireType.LengthDelimited) {
                                if (        Arguments == null) { Arguments = new System.Collections.Generic.List<                   KeyValue >(); }
                                Arguments.Add(              reader.ReadMessage<                 KeyValue >(              new                 KeyValue ()));                            } else {
                                throw new ProtobufException.InvalidProtobufStream(2, "Arguments");
                            }
                            break;
                        default:
                            reader.Skip(fieldNumber, descriptor);
                            break;
                    }
                }
            }

            /// <summary>
            /// Measures Name and each non-null argument under the shared id, caching like the other
            /// messages. A StartDialog with Name "x" and no arguments takes three bytes on the
            /// wire.
            /// </summary>
            public int CalculateSize(object sizeCacheId) {
                if (cachedSizeId == sizeCacheId) return cachedSize;

                var size = 0;

                if (Name != null) { size += ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetStringSize(Name); }

                if (Arguments != null && Arguments.Count > 0) {
                    foreach (var val in Arguments) {
                        if (val != null) {
                            size += ProtobufSizeCalculator.GetTagSize(2) + ProtobufSizeCalculator.GetMessageSize(val, sizeCacheId);
                        }
                    }
                }

                cachedSizeId = sizeCacheId;
                cachedSize = size;
                return size;
            }
        }

        public partial class CreateRoomInput : IProtobufMessage {
            private object cachedSizeId;
            private int cachedSize;
private string  fa     ;
private string  fb     ;
private bool  fc     ;
private System.Collections.Generic.List<                   KeyValue  >               fd     ;
private bool  fe     ;
/// <summary>
/// RoomId, RoomType and Visible read and write fa, fb and fc directly, with no checks on the value.
/// </summary>
public string RoomId { get { return         fa     ; }                   set { this.               fa     = value; } }

public string RoomType { get { return         fb     ; }                   set { this.               fb     = value; } }

public bool Visible { get { return         fc     ; }                   set { this.               fc     = value; } }
        }
    }
}
