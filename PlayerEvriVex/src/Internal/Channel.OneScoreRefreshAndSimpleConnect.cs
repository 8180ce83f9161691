/*
 * Defines the protobuf request and reply messages for a score refresh, a login and a registration
 * call, along with generic caller classes that send the requests. Most message classes walk their
 * fields in a fixed order in up to three mirrored ways: Serialize writes a tag and value for each
 * set field, CalculateSize adds up the same pieces, and Deserialize reads tags until the input
 * ends, skipping unknown numbers. CalculateSize caches its result against the token object passed
 * in, and nested messages receive that same token, so a single token covers one whole
 * size-then-write pass. A caller copies its public fields into a new args message, sends it
 * through Channel.Call with a fixed number, and passes the typed reply to the subclass's Convert.
 * The result is either returned directly or handed to a success callback.
 */
using System;
using System.Collections.Generic;
using PlayerEvriVex.Internal;

namespace PlayerEvriVex.Internal
{
    public abstract partial class Channel
    {
        public partial class OneScoreRefreshArgs : IProtobufMessage
        {
            /// <summary>
            /// Reads one header after another until ReadHeader reports no more. The switch has no
            /// field cases, so every field found, whatever its number or wire type, goes to Skip
            /// and the message stays empty.
            /// </summary>
            public void Deserialize(ProtobufReader reader)
            {
                WireType wireType;
                int fieldNumber;
                while (reader.ReadHeader(out fieldNumber, out wireType))
                {
                    switch (fieldNumber)
                    {
                        default:
                            // Skip gets the wire type as well as the number because the wire type
                            // decides how much data to step over: a varint, a fixed width, or a
                            // length-prefixed block.
                            reader.Skip(fieldNumber, wireType);
                            break;
                    }
                }
            }

            /// <summary>
            /// If the same token object was passed last time, the cached size is returned at once.
            /// The == compares object references, so a different token object forces a recount.
            /// With no fields the sum is 0, and a null token matches the initial null cachedSizeId.
            /// </summary>
            public int CalculateSize(object sizeCacheId)
            {
                if (cachedSizeId == sizeCacheId)
                    return cachedSize;
                int size = 0;
                // Caching the zero keeps the common rule that a second call with the same token
                // returns early.
                cachedSizeId = sizeCacheId;
                cachedSize = size;
                return size;
            }
        }

        /// <summary>
        /// Reply carrying one nested OneScore message in field 1. Nothing is written when OneScore
        /// is null, so a reply without a score and an empty reply encode identically.
        /// </summary>
        public class OneScoreRefreshOutput : IProtobufMessage
        {
            /// <summary>
            /// Writes field 1 as a length-delimited nested message. WriteMessage receives the same
            /// sizeCacheId so the nested OneScore can reuse a size computed under this token; the
            /// token should be the one CalculateSize was given for this pass.
            /// </summary>
            public void Serialize(ProtobufWriter writer, object sizeCacheId)
            {
                if (_OneScore != null)
                {
                    writer.WriteTag(1, WireType.LengthDelimited);
                    writer.WriteMessage(_OneScore, sizeCacheId);
                }
            }

            /// <summary>
            /// Each field 1 found builds a fresh OneScore and replaces the one held before. If the
            /// field appears twice, the last copy wins and the two are not merged.
            /// </summary>
            public void Deserialize(ProtobufReader reader)
            {
                WireType wireType;
                int fieldNumber;
                while (reader.ReadHeader(out fieldNumber, out wireType))
                {
                    switch (fieldNumber)
                    {
                        case 1:
                            // A field 1 with any other wire type cannot hold a nested message, so
                            // the stream is rejected with the field number and name instead of
                            // being skipped.
                            if (wireType == WireType.LengthDelimited)
                            {
                                // ReadMessage fills the new OneScore from the length-delimited
                                // block, and its return value is stored.
                                _OneScore = reader.ReadMessage(new Channel.OneScore());
                                break;
                            }
                            // Reached only when the wire type check fails; the break inside the if
                            // keeps a valid field from falling through to this throw.
                            throw new ProtobufException.InvalidProtobufStream(1, "OneScore");
                        default:
                            reader.Skip(fieldNumber, wireType);
                            break;
                    }
                }
            }

            /// <summary>
            /// Mirrors Serialize: the tag size and nested message size are added only when OneScore
            /// is non-null, so an empty reply sizes to 0. GetMessageSize receives the same token,
            /// which lets the inner message cache its own size for the pass.
            /// </summary>
            public int CalculateSize(object sizeCacheId)
            {
                if (cachedSizeId == sizeCacheId)
                    return cachedSize;
                int size = 0;
                if (_OneScore != null)
                {
                    size += ProtobufSizeCalculator.GetTagSize(1);
                    size += ProtobufSizeCalculator.GetMessageSize(_OneScore, sizeCacheId);
                }

                // Token and size are stored only after the full sum, so an exception partway
                // through leaves the previous cache in place.
                cachedSizeId = sizeCacheId;
                cachedSize = size;
                return size;
            }

            private OneScore _OneScore;

            /// <summary>
            /// Setting this after CalculateSize has run under a token does not update the size
            /// cached for that token, so change it before a new size pass begins.
            /// </summary>
            public OneScore OneScore
            {
                get { return _OneScore; }
                set { _OneScore = value; }
            }

            /// <summary>
            /// Reference of the token whose size is held in cachedSize. A later call with the same
            /// object returns cachedSize even if OneScore changed in between.
            /// </summary>
            private object cachedSizeId;

            private int cachedSize;
        }

        /// <summary>
        /// Base for code that wants the score refresh as some type T. A subclass supplies Convert,
        /// and Call or CallAsync send an empty OneScoreRefreshArgs with the fixed number 360 and
        /// hand the typed reply to Convert.
        /// </summary>
        public abstract class OneScoreRefreshCaller<T>
        {
            /// <summary>
            /// Maps the decoded reply to the result type. Call returns what this returns, and
            /// CallAsync passes it to onSuccess; if it throws, onSuccess is not called.
            /// </summary>
            public abstract T Convert(OneScoreRefreshOutput output);

            /// <summary>
            /// Returns the converted reply directly, using the Channel.Call overload that takes no
            /// callbacks, with PlayerIOError as the error type. Unlike CallAsync, it neither checks
            /// nor sets inUse, so it can run repeatedly on one instance.
            /// </summary>
            public T Call()
            {
                return Convert(Channel.Call<OneScoreRefreshArgs, OneScoreRefreshOutput, PlayerIOError>(360, new OneScoreRefreshArgs()));
            }

            /// <summary>
            /// Starts the request through the callback overload. inUse and this.onSuccess are set
            /// before Channel.Call, so the private success method finds the callback even if the
            /// reply comes back during the call. onError is passed straight through, so errors
            /// never reach Convert.
            /// </summary>
            public void CallAsync(Callback<T> onSuccess, Callback<PlayerIOError> onError)
            {
                if (!inUse)
                {
                    inUse = true;
                    this.onSuccess = onSuccess;
                    // A new, empty args object is built for each call. The success wrapper is
                    // registered instead of onSuccess itself so that Convert runs first.
                    Channel.Call<OneScoreRefreshArgs, OneScoreRefreshOutput, PlayerIOError>(360, new OneScoreRefreshArgs(),
                                                                                     new Callback<OneScoreRefreshOutput>(success), onError);
                }
                else throw new System.Exception("Caller already in use");
            }

            /// <summary>
            /// Wraps Convert around the reply before handing it on. When onSuccess is null, Convert
            /// still runs and its result is dropped.
            /// </summary>
            private void success(OneScoreRefreshOutput output)
            {
                T value = Convert(output);
                if (onSuccess != null) onSuccess(value);
            }

            /// <summary>
            /// Public so that the creator can assign it; nothing in this class sets it.
            /// </summary>
            public Channel Channel;

            /// <summary>
            /// Set by the first CallAsync and not cleared anywhere in this class, so a second
            /// CallAsync on the same instance throws "Caller already in use".
            /// </summary>
            private bool inUse = false;
            /// <summary>
            /// Stored at CallAsync time so the success method can reach it later.
            /// </summary>
            private Callback<T> onSuccess;
        }

        /// <summary>
        /// Login request with six fields: four strings, a repeated string list and a repeated list
        /// of KeyValue messages. Null strings, null or empty lists, and null elements inside a list
        /// are all left out of the output.
        /// </summary>
        public class SimpleConnectArgs : IProtobufMessage
        {
            /// <summary>
            /// Writes fields in number order, 1 to 6, each with a length-delimited tag. Repeated
            /// fields get one tag per element rather than one packed block: a segment list of "a",
            /// null, "b" writes two field-4 entries and drops the null.
            /// </summary>
            public void Serialize(ProtobufWriter writer, object sizeCacheId)
            {
                if (_GameId != null)
                {
                    writer.WriteTag(1, WireType.LengthDelimited);
                    writer.WriteString(_GameId);
                }

                if (_UsernameOrEmail != null)
                {
                    writer.WriteTag(2, WireType.LengthDelimited);
                    writer.WriteString(_UsernameOrEmail);
                }

                if (_Password != null)
                {
                    writer.WriteTag(3, WireType.LengthDelimited);
                    writer.WriteString(_Password);
                }

                // The Count check only skips the loop for an empty list; the null test on each
                // element is what keeps null strings off the wire.
                if (_PlayerInsightSegments != null && _PlayerInsightSegments.Count > 0)
                {
                    foreach (var element in _PlayerInsightSegments)
                    {
                        if (element != null)
                        {
                            writer.WriteTag(4, WireType.LengthDelimited);
                            writer.WriteString(element);
                        }
                    }
                }

                if (_ClientAPI != null)
                {
                    writer.WriteTag(5, WireType.LengthDelimited);
                    writer.WriteString(_ClientAPI);
                }

                // Each KeyValue is written as its own nested message under tag 6, with the pass's
                // sizeCacheId so its length matches the size CalculateSize summed for it.
                if (_ClientInfo != null && _ClientInfo.Count > 0)
                {
                    foreach (var element in _ClientInfo)
                    {
                        if (element != null)
                        {
                            writer.WriteTag(6, WireType.LengthDelimited);
                            writer.WriteMessage(element, sizeCacheId);
                        }
                    }
                }
            }

            /// <summary>
            /// Scalar fields 1, 2, 3 and 5 are overwritten on each occurrence, so the last value
            /// read wins. Repeated fields 4 and 6 create their list on first sight and append after
            /// that, so a message with no segments leaves the list null rather than empty.
            /// </summary>
            public void Deserialize(ProtobufReader reader)
            {
                WireType wireType;
                int fieldNumber;
                while (reader.ReadHeader(out fieldNumber, out wireType))
                {
                    switch (fieldNumber)
                    {
                        case 1:
                            if (wireType == WireType.LengthDelimited)
                            {
                                // A later field 1 in the same stream overwrites this value.
                                _GameId = reader.ReadString();
                                break;
                            }
                            throw new ProtobufException.InvalidProtobufStream(1, "GameId");
                        case 2:
                            if (wireType == WireType.LengthDelimited)
                            {
                                _UsernameOrEmail = reader.ReadString();
                                break;
                            }
                            throw new ProtobufException.InvalidProtobufStream(2, "UsernameOrEmail");
                        case 3:
                            if (wireType == WireType.LengthDelimited)
                            {
                                _Password = reader.ReadString();
                                break;
                            }
                            throw new ProtobufException.InvalidProtobufStream(3, "Password");
                        // Repeated cases use if/else with a shared break, unlike the scalar cases,
                        // where break sits inside the if and the throw is the fall-through. Both
                        // forms reject any wire type other than length-delimited.
                        case 4:
                            if (wireType == WireType.LengthDelimited)
                            {
                                if (_PlayerInsightSegments == null)
                                    _PlayerInsightSegments = new System.Collections.Generic.List<string>();
                                // Each occurrence appends one string, so three field-4 entries
                                // yield a three-element list in stream order.
                                _PlayerInsightSegments.Add(reader.ReadString());
                            }
                            else throw new ProtobufException.InvalidProtobufStream(4, "PlayerInsightSegments");
                            break;
                        case 5:
                            if (wireType == WireType.LengthDelimited)
                            {
                                _ClientAPI = reader.ReadString();
                                break;
                            }
                            throw new ProtobufException.InvalidProtobufStream(5, "ClientAPI");
                        case 6:
                            if (wireType == WireType.LengthDelimited)
                            {
                                if (_ClientInfo == null)
                                    _ClientInfo = new System.Collections.Generic.List<KeyValue>();
                                // A new KeyValue is created for every occurrence, so each list
                                // element is a separate object read from its own nested block.
                                _ClientInfo.Add(reader.ReadMessage(new Channel.KeyValue()));
                            }
                            else throw new ProtobufException.InvalidProtobufStream(6, "ClientInfo");
                            break;
                        default:
                            reader.Skip(fieldNumber, wireType);
                            break;
                    }
                }
            }

            /// <summary>
            /// Adds the same pieces Serialize writes, under the same null and empty checks. For
            /// example, GameId and Password set plus two non-null segments gives four tag sizes and
            /// four string sizes. The two methods must stay in step; otherwise a parent would get a
            /// wrong length for this message.
            /// </summary>
            public int CalculateSize(object sizeCacheId)
            {
                if (cachedSizeId == sizeCacheId)
                    return cachedSize;
                int size = 0;
                if (_GameId != null)
                {
                    size += ProtobufSizeCalculator.GetTagSize(1);
                    size += ProtobufSizeCalculator.GetStringSize(_GameId);
                }

                if (_UsernameOrEmail != null)
                {
                    size += ProtobufSizeCalculator.GetTagSize(2);
                    size += ProtobufSizeCalculator.GetStringSize(_UsernameOrEmail);
                }

                if (_Password != null)
                {
                    size += ProtobufSizeCalculator.GetTagSize(3);
                    size += ProtobufSizeCalculator.GetStringSize(_Password);
                }

                if (_PlayerInsightSegments != null && _PlayerInsightSegments.Count > 0)
                {
                    foreach (var element in _PlayerInsightSegments)
                    {
                        if (element != null)
                        {
                            size += ProtobufSizeCalculator.GetTagSize(4);
                            size += ProtobufSizeCalculator.GetStringSize(element);
                        }
                    }
                }

                if (_ClientAPI != null)
                {
                    size += ProtobufSizeCalculator.GetTagSize(5);
                    size += ProtobufSizeCalculator.GetStringSize(_ClientAPI);
                }

                if (_ClientInfo != null && _ClientInfo.Count > 0)
                {
                    foreach (var element in _ClientInfo)
                    {
                        if (element != null)
                        {
                            size += ProtobufSizeCalculator.GetTagSize(6);
                            size += ProtobufSizeCalculator.GetMessageSize(element, sizeCacheId);
                        }
                    }
                }

                // Stored under this token after the full sum. Edits made to the fields later are
                // not seen by a call that reuses the token, so changes belong before a size pass
                // begins.
                cachedSizeId = sizeCacheId;
                cachedSize = size;
                return size;
            }

            /// <summary>
            /// Null in any of these fields means the matching field is omitted. The lists are held
            /// by reference, so adding to a list after assigning it changes what the next Serialize
            /// writes.
            /// </summary>
            private string _GameId;
            private string _UsernameOrEmail;
            private string _Password;
            private System.Collections.Generic.List<string> _PlayerInsightSegments;
            private string _ClientAPI;
            /// <summary>
            /// Nested KeyValue messages, each written under its own tag 6.
            /// </summary>
            private System.Collections.Generic.List<KeyValue> _ClientInfo;

            public string GameId
            {
                get { return _GameId; }
                set { _GameId = value; }
            }

            public string UsernameOrEmail
            {
                get { return _UsernameOrEmail; }
                set { _UsernameOrEmail = value; }
            }

            public string Password
            {
                get { return _Password; }
                set { _Password = value; }
            }

            public System.Collections.Generic.List<string> PlayerInsightSegments
            {
                get { return _PlayerInsightSegments; }
                set { _PlayerInsightSegments = value; }
            }

            public string ClientAPI
            {
                get { return _ClientAPI; }
                set { _ClientAPI = value; }
            }

            public System.Collections.Generic.List<KeyValue> ClientInfo
            {
                get { return _ClientInfo; }
                set { _ClientInfo = value; }
            }

            /// <summary>
            /// Compared with == on object, so only the very same token instance counts as a cache
            /// hit.
            /// </summary>
            private object cachedSizeId;

            private int cachedSize;
        }

        /// <summary>
        /// This is the token reply for login. Its layout of fields 1 to 6 is the same as in
        /// SimpleRegisterOutput.
        /// </summary>
        public class SimpleConnectOutput : IProtobufMessage
        {
            /// <summary>
            /// Writes Token, UserId, GameFSRedirectMap and PartnerId as strings when non-null, and
            /// PlayerInsightState as a nested message. ShowBranding goes out as a varint only when
            /// true.
            /// </summary>
            public void Serialize(ProtobufWriter writer, object sizeCacheId)
            {
                if (_Token != null)
                {
                    writer.WriteTag(1, WireType.LengthDelimited);
                    writer.WriteString(_Token);
                }

                if (_UserId != null)
                {
                    writer.WriteTag(2, WireType.LengthDelimited);
                    writer.WriteString(_UserId);
                }

                // Because false is skipped, false and absent encode identically, and a reader left
                // with no field 3 keeps the default false, which matches.
                if (_ShowBranding)
                {
                    writer.WriteTag(3, WireType.Varint);
                    writer.WriteBool(_ShowBranding);
                }

                if (_GameFSRedirectMap != null)
                {
                    writer.WriteTag(4, WireType.LengthDelimited);
                    writer.WriteString(_GameFSRedirectMap);
                }

                if (_PartnerId != null)
                {
                    writer.WriteTag(5, WireType.LengthDelimited);
                    writer.WriteString(_PartnerId);
                }

                if (_PlayerInsightState != null)
                {
                    writer.WriteTag(6, WireType.LengthDelimited);
                    writer.WriteMessage(_PlayerInsightState, sizeCacheId);
                }
            }

            /// <summary>
            /// Field 3 must arrive as a varint and every other known field as length-delimited; a
            /// mismatch throws with that field's number and name. Unknown numbers are skipped, so a
            /// reply with extra fields still reads.
            /// </summary>
            public void Deserialize(ProtobufReader reader)
            {
                WireType wireType;
                int fieldNumber;
                while (reader.ReadHeader(out fieldNumber, out wireType))
                {
                    switch (fieldNumber)
                    {
                        case 1:
                            if (wireType == WireType.LengthDelimited)
                            {
                                _Token = reader.ReadString();
                                break;
                            }
                            throw new ProtobufException.InvalidProtobufStream(1, "Token");
                        case 2:
                            if (wireType == WireType.LengthDelimited)
                            {
                                _UserId = reader.ReadString();
                                break;
                            }
                            throw new ProtobufException.InvalidProtobufStream(2, "UserId");
                        case 3:
                            if (wireType == WireType.Varint)
                            {
                                // A sender may still put an explicit false here, which simply sets
                                // the field to its default value.
                                _ShowBranding = reader.ReadBool();
                                break;
                            }
                            throw new ProtobufException.InvalidProtobufStream(3, "ShowBranding");
                        case 4:
                            if (wireType == WireType.LengthDelimited)
                            {
                                _GameFSRedirectMap = reader.ReadString();
                                break;
                            }
                            throw new ProtobufException.InvalidProtobufStream(4, "GameFSRedirectMap");
                        case 5:
                            if (wireType == WireType.LengthDelimited)
                            {
                                _PartnerId = reader.ReadString();
                                break;
                            }
                            throw new ProtobufException.InvalidProtobufStream(5, "PartnerId");
                        case 6:
                            if (wireType == WireType.LengthDelimited)
                            {
                                // A fresh PlayerInsightState is built for each field 6, so a
                                // repeated field replaces the earlier value.
                                _PlayerInsightState = reader.ReadMessage(new Channel.PlayerInsightState());
                                break;
                            }
                            throw new ProtobufException.InvalidProtobufStream(6, "PlayerInsightState");
                        default:
                            reader.Skip(fieldNumber, wireType);
                            break;
                    }
                }
            }

            /// <summary>
            /// Same order and conditions as Serialize. For example, Token and UserId set,
            /// ShowBranding true and the rest null gives three tag sizes, two string sizes and one
            /// bool size.
            /// </summary>
            public int CalculateSize(object sizeCacheId)
            {
                if (cachedSizeId == sizeCacheId)
                    return cachedSize;
                int size = 0;
                if (_Token != null)
                {
                    size += ProtobufSizeCalculator.GetTagSize(1);
                    size += ProtobufSizeCalculator.GetStringSize(_Token);
                }

                if (_UserId != null)
                {
                    size += ProtobufSizeCalculator.GetTagSize(2);
                    size += ProtobufSizeCalculator.GetStringSize(_UserId);
                }

                if (_ShowBranding)
                {
                    size += ProtobufSizeCalculator.GetTagSize(3);
                    size += ProtobufSizeCalculator.GetBoolSize(_ShowBranding);
                }

                if (_GameFSRedirectMap != null)
                {
                    size += ProtobufSizeCalculator.GetTagSize(4);
                    size += ProtobufSizeCalculator.GetStringSize(_GameFSRedirectMap);
                }

                if (_PartnerId != null)
                {
                    size += ProtobufSizeCalculator.GetTagSize(5);
                    size += ProtobufSizeCalculator.GetStringSize(_PartnerId);
                }

                if (_PlayerInsightState != null)
                {
                    size += ProtobufSizeCalculator.GetTagSize(6);
                    size += ProtobufSizeCalculator.GetMessageSize(_PlayerInsightState, sizeCacheId);
                }

                cachedSizeId = sizeCacheId;
                cachedSize = size;
                return size;
            }

            private string _Token;
            private string _UserId;
            /// <summary>
            /// Defaults to false, which is also its value after reading a reply that has no field
            /// 3.
            /// </summary>
            private bool _ShowBranding;
            private string _GameFSRedirectMap;
            private string _PartnerId;
            private PlayerInsightState _PlayerInsightState;

            public string Token
            {
                get { return _Token; }
                set { _Token = value; }
            }

            public string UserId
            {
                get { return _UserId; }
                set { _UserId = value; }
            }

            public bool ShowBranding
            {
                get { return _ShowBranding; }
                set { _ShowBranding = value; }
            }

            public string GameFSRedirectMap
            {
                get { return _GameFSRedirectMap; }
                set { _GameFSRedirectMap = value; }
            }

            public string PartnerId
            {
                get { return _PartnerId; }
                set { _PartnerId = value; }
            }

            public PlayerInsightState PlayerInsightState
            {
                get { return _PlayerInsightState; }
                set { _PlayerInsightState = value; }
            }

            /// <summary>
            /// If the same token is reused after fields change, the old size is returned.
            /// </summary>
            private object cachedSizeId;

            private int cachedSize;
        }

        /// <summary>
        /// Base for the login call. GameId, UsernameOrEmail, Password, PlayerInsightSegments,
        /// ClientAPI and ClientInfo are public fields set before calling, and each call copies them
        /// into a new SimpleConnectArgs sent with the fixed number 400. Subclasses turn the
        /// SimpleConnectOutput reply into T through Convert.
        /// </summary>
        public abstract class SimpleConnectCaller<T>
        {
            /// <summary>
            /// Receives the decoded reply; Call returns its result, and CallAsync passes it to
            /// onSuccess.
            /// </summary>
            public abstract T Convert(SimpleConnectOutput output);

            public T Call()
            {
                // The list reference for PlayerInsightSegments is handed to the request as is.
                // ClientInfo, a Dictionary here, is passed through DictionaryConverter.Convert to get the
                // List of KeyValue that the request field holds.
                return
                    Convert(
                        Channel.Call<SimpleConnectArgs, SimpleConnectOutput, PlayerIOError>(400,
                                                                                       new SimpleConnectArgs
                                                                                           {
                                                                                               GameId = GameId,
                                                                                               UsernameOrEmail = UsernameOrEmail,
                                                                                               Password = Password,
                                                                                               PlayerInsightSegments = PlayerInsightSegments,
                                                                                               ClientAPI = ClientAPI,
                                                                                               ClientInfo = DictionaryConverter.Convert(ClientInfo)
                                                                                           }));
            }

            /// <summary>
            /// Same request as Call, but sent through the callback overload of Channel.Call. The
            /// args object is built from the fields at this moment, so later changes to the string
            /// fields do not reach this request. Nothing here resets inUse, so each instance allows
            /// one asynchronous request.
            /// </summary>
            public void CallAsync(Callback<T> onSuccess, Callback<PlayerIOError> onError)
            {
                if (!inUse)
                {
                    inUse = true;
                    this.onSuccess = onSuccess;
                    Channel.Call<SimpleConnectArgs, SimpleConnectOutput, PlayerIOError>(400,
                                                                                   new SimpleConnectArgs
                                                                                       {
                                                                                           GameId = GameId,
                                                                                           UsernameOrEmail = UsernameOrEmail,
                                                                                           Password = Password,
                                                                                           PlayerInsightSegments =
                                                                                               PlayerInsightSegments,
                                                                                           ClientAPI = ClientAPI,
                                                                                           ClientInfo =
                                                                                               DictionaryConverter.Convert(
                                                                                                   ClientInfo)
                                                                                       },
                                                                                   new Callback<SimpleConnectOutput>(success), onError);
                }
                else throw new System.Exception("Caller already in use");
            }

            /// <summary>
            /// Converts the reply, then forwards it; errors go to onError without passing through
            /// here.
            /// </summary>
            private void success(SimpleConnectOutput output)
            {
                T value = Convert(output);
                if (onSuccess != null) onSuccess(value);
            }

            public Channel Channel;

            /// <summary>
            /// Checked and set only by CallAsync; Call ignores it.
            /// </summary>
            private bool inUse = false;
            private Callback<T> onSuccess;
            /// <summary>
            /// Each of these strings is copied into the request on every call and left out of the
            /// encoded message when null.
            /// </summary>
            public string GameId;
            public string UsernameOrEmail;
            public string Password;
            public List<string> PlayerInsightSegments;
            public string ClientAPI;
            /// <summary>
            /// This is a dictionary on the caller side but a list of nested messages on the wire,
            /// so key order depends on what DictionaryConverter.Convert produces.
            /// </summary>
            public Dictionary<string, string> ClientInfo;
        }

        /// <summary>
        /// Registration request with eleven fields. ExtraData is field 5 but is written after
        /// CaptchaKey (6) and CaptchaValue (7). Deserialize matches fields by number, so it accepts
        /// them in any order.
        /// </summary>
        public class SimpleRegisterArgs : IProtobufMessage
        {
            /// <summary>
            /// Writes fields in the order 1, 2, 3, 4, 6, 7, 5, 8, 9, 10, 11. The total from
            /// CalculateSize does not depend on order, but every field included there must match
            /// one written here.
            /// </summary>
            public void Serialize(ProtobufWriter writer, object sizeCacheId)
            {
                if (_GameId != null)
                {
                    writer.WriteTag(1, WireType.LengthDelimited);
                    writer.WriteString(_GameId);
                }

                if (_Username != null)
                {
                    writer.WriteTag(2, WireType.LengthDelimited);
                    writer.WriteString(_Username);
                }

                if (_Password != null)
                {
                    writer.WriteTag(3, WireType.LengthDelimited);
                    writer.WriteString(_Password);
                }

                if (_Email != null)
                {
                    writer.WriteTag(4, WireType.LengthDelimited);
                    writer.WriteString(_Email);
                }

                if (_CaptchaKey != null)
                {
                    writer.WriteTag(6, WireType.LengthDelimited);
                    writer.WriteString(_CaptchaKey);
                }

                if (_CaptchaValue != null)
                {
                    writer.WriteTag(7, WireType.LengthDelimited);
                    writer.WriteString(_CaptchaValue);
                }

                // ExtraData, PlayerInsightSegments and ClientInfo are repeated fields. A null or
                // empty list writes nothing, null elements are skipped, and each remaining element
                // gets its own tag.
                if (_ExtraData != null && _ExtraData.Count > 0)
                {
                    foreach (var element in _ExtraData)
                    {
                        if (element != null)
                        {
                            writer.WriteTag(5, WireType.LengthDelimited);
                            writer.WriteMessage(element, sizeCacheId);
                        }
                    }
                }

                if (_PartnerId != null)
                {
                    writer.WriteTag(8, WireType.LengthDelimited);
                    writer.WriteString(_PartnerId);
                }

                if (_PlayerInsightSegments != null && _PlayerInsightSegments.Count > 0)
                {
                    foreach (var element in _PlayerInsightSegments)
                    {
                        if (element != null)
                        {
                            writer.WriteTag(9, WireType.LengthDelimited);
                            writer.WriteString(element);
                        }
                    }
                }

                if (_ClientAPI != null)
                {
                    writer.WriteTag(10, WireType.LengthDelimited);
                    writer.WriteString(_ClientAPI);
                }

                if (_ClientInfo != null && _ClientInfo.Count > 0)
                {
                    foreach (var element in _ClientInfo)
                    {
                        if (element != null)
                        {
                            writer.WriteTag(11, WireType.LengthDelimited);
                            writer.WriteMessage(element, sizeCacheId);
                        }
                    }
                }
            }

            /// <summary>
            /// Case 5 is placed after 6 and 7, following the write order. Label order does not
            /// change matching. Scalars keep the last value seen, while lists are created on first
            /// use and then appended to.
            /// </summary>
            public void Deserialize(ProtobufReader reader)
            {
                WireType wireType;
                int fieldNumber;
                while (reader.ReadHeader(out fieldNumber, out wireType))
                {
                    switch (fieldNumber)
                    {
                        case 1:
                            if (wireType == WireType.LengthDelimited)
                            {
                                _GameId = reader.ReadString();
                                break;
                            }
                            throw new ProtobufException.InvalidProtobufStream(1, "GameId");
                        case 2:
                            if (wireType == WireType.LengthDelimited)
                            {
                                _Username = reader.ReadString();
                                break;
                            }
                            throw new ProtobufException.InvalidProtobufStream(2, "Username");
                        case 3:
                            if (wireType == WireType.LengthDelimited)
                            {
                                _Password = reader.ReadString();
                                break;
                            }
                            throw new ProtobufException.InvalidProtobufStream(3, "Password");
                        case 4:
                            if (wireType == WireType.LengthDelimited)
                            {
                                _Email = reader.ReadString();
                                break;
                            }
                            throw new ProtobufException.InvalidProtobufStream(4, "Email");
                        case 6:
                            if (wireType == WireType.LengthDelimited)
                            {
                                _CaptchaKey = reader.ReadString();
                                break;
                            }
                            throw new ProtobufException.InvalidProtobufStream(6, "CaptchaKey");
                        case 7:
                            if (wireType == WireType.LengthDelimited)
                            {
                                _CaptchaValue = reader.ReadString();
                                break;
                            }
                            throw new ProtobufException.InvalidProtobufStream(7, "CaptchaValue");
                        // ExtraData and ClientInfo both hold KeyValue messages but under different
                        // numbers, 5 and 11, so they fill separate lists.
                        case 5:
                            if (wireType == WireType.LengthDelimited)
                            {
                                if (_ExtraData == null)
                                    _ExtraData = new System.Collections.Generic.List<KeyValue>();
                                _ExtraData.Add(reader.ReadMessage(new Channel.KeyValue()));
                            }
                            else throw new ProtobufException.InvalidProtobufStream(5, "ExtraData");
                            break;
                        case 8:
                            if (wireType == WireType.LengthDelimited)
                            {
                                _PartnerId = reader.ReadString();
                                break;
                            }
                            throw new ProtobufException.InvalidProtobufStream(8, "PartnerId");
                        case 9:
                            if (wireType == WireType.LengthDelimited)
                            {
                                if (_PlayerInsightSegments == null)
                                    _PlayerInsightSegments = new System.Collections.Generic.List<string>();
                                _PlayerInsightSegments.Add(reader.ReadString());
                            }
                            else throw new ProtobufException.InvalidProtobufStream(9, "PlayerInsightSegments");
                            break;
                        case 10:
                            if (wireType == WireType.LengthDelimited)
                            {
                                _ClientAPI = reader.ReadString();
                                break;
                            }
                            throw new ProtobufException.InvalidProtobufStream(10, "ClientAPI");
                        case 11:
                            if (wireType == WireType.LengthDelimited)
                            {
                                if (_ClientInfo == null)
                                    _ClientInfo = new System.Collections.Generic.List<KeyValue>();
                                _ClientInfo.Add(reader.ReadMessage(new Channel.KeyValue()));
                            }
                            else throw new ProtobufException.InvalidProtobufStream(11, "ClientInfo");
                            break;
                        default:
                            reader.Skip(fieldNumber, wireType);
                            break;
                    }
                }
            }

            /// <summary>
            /// For example, GameId, Username and Password set, Email null, and ExtraData holding
            /// one KeyValue plus a null entry gives three tag-and-string pairs plus one tag and one
            /// message size; the null entry adds nothing.
            /// </summary>
            public int CalculateSize(object sizeCacheId)
            {
                if (cachedSizeId == sizeCacheId)
                    return cachedSize;
                int size = 0;
                if (_GameId != null)
                {
                    size += ProtobufSizeCalculator.GetTagSize(1);
                    size += ProtobufSizeCalculator.GetStringSize(_GameId);
                }

                if (_Username != null)
                {
                    size += ProtobufSizeCalculator.GetTagSize(2);
                    size += ProtobufSizeCalculator.GetStringSize(_Username);
                }

                if (_Password != null)
                {
                    size += ProtobufSizeCalculator.GetTagSize(3);
                    size += ProtobufSizeCalculator.GetStringSize(_Password);
                }

                if (_Email != null)
                {
                    size += ProtobufSizeCalculator.GetTagSize(4);
                    size += ProtobufSizeCalculator.GetStringSize(_Email);
                }

                if (_CaptchaKey != null)
                {
                    size += ProtobufSizeCalculator.GetTagSize(6);
                    size += ProtobufSizeCalculator.GetStringSize(_CaptchaKey);
                }

                if (_CaptchaValue != null)
                {
                    size += ProtobufSizeCalculator.GetTagSize(7);
                    size += ProtobufSizeCalculator.GetStringSize(_CaptchaValue);
                }

                if (_ExtraData != null && _ExtraData.Count > 0)
                {
                    foreach (var element in _ExtraData)
                    {
                        if (element != null)
                        {
                            size += ProtobufSizeCalculator.GetTagSize(5);
                            size += ProtobufSizeCalculator.GetMessageSize(element, sizeCacheId);
                        }
                    }
                }

                if (_PartnerId != null)
                {
                    size += ProtobufSizeCalculator.GetTagSize(8);
                    size += ProtobufSizeCalculator.GetStringSize(_PartnerId);
                }

                if (_PlayerInsightSegments != null && _PlayerInsightSegments.Count > 0)
                {
                    foreach (var element in _PlayerInsightSegments)
                    {
                        if (element != null)
                        {
                            size += ProtobufSizeCalculator.GetTagSize(9);
                            size += ProtobufSizeCalculator.GetStringSize(element);
                        }
                    }
                }

                if (_ClientAPI != null)
                {
                    size += ProtobufSizeCalculator.GetTagSize(10);
                    size += ProtobufSizeCalculator.GetStringSize(_ClientAPI);
                }

                if (_ClientInfo != null && _ClientInfo.Count > 0)
                {
                    foreach (var element in _ClientInfo)
                    {
                        if (element != null)
                        {
                            size += ProtobufSizeCalculator.GetTagSize(11);
                            size += ProtobufSizeCalculator.GetMessageSize(element, sizeCacheId);
                        }
                    }
                }

                // Saved only once the whole sum is complete.
                cachedSizeId = sizeCacheId;
                cachedSize = size;
                return size;
            }

            private string _GameId;
            private string _Username;
            private string _Password;
            private string _Email;
            /// <summary>
            /// Declared before the captcha fields even though its number, 5, falls between Email
            /// and them.
            /// </summary>
            private System.Collections.Generic.List<KeyValue> _ExtraData;
            private string _CaptchaKey;
            private string _CaptchaValue;
            private string _PartnerId;
            private System.Collections.Generic.List<string> _PlayerInsightSegments;
            private string _ClientAPI;
            private System.Collections.Generic.List<KeyValue> _ClientInfo;

            public string GameId
            {
                get { return _GameId; }
                set { _GameId = value; }
            }

            public string Username
            {
                get { return _Username; }
                set { _Username = value; }
            }

            public string Password
            {
                get { return _Password; }
                set { _Password = value; }
            }

            public string Email
            {
                get { return _Email; }
                set { _Email = value; }
            }

            public string CaptchaKey
            {
                get { return _CaptchaKey; }
                set { _CaptchaKey = value; }
            }

            public string CaptchaValue
            {
                get { return _CaptchaValue; }
                set { _CaptchaValue = value; }
            }

            public System.Collections.Generic.List<KeyValue> ExtraData
            {
                get { return _ExtraData; }
                set { _ExtraData = value; }
            }

            public string PartnerId
            {
                get { return _PartnerId; }
                set { _PartnerId = value; }
            }

            public System.Collections.Generic.List<string> PlayerInsightSegments
            {
                get { return _PlayerInsightSegments; }
                set { _PlayerInsightSegments = value; }
            }

            public string ClientAPI
            {
                get { return _ClientAPI; }
                set { _ClientAPI = value; }
            }

            public System.Collections.Generic.List<KeyValue> ClientInfo
            {
                get { return _ClientInfo; }
                set { _ClientInfo = value; }
            }

            /// <summary>
            /// A different token object forces a recount; the same object returns the stored size.
            /// </summary>
            private object cachedSizeId;

            private int cachedSize;
        }

        public partial class SimpleRegisterOutput : IProtobufMessage
        {
            /// <summary>
            /// Backing fields with no initializers: the strings and PlayerInsightState start null,
            /// and ShowBranding starts false.
            /// </summary>
            private string _Token;
            private string _UserId;
            private bool _ShowBranding;
            private string _GameFSRedirectMap;
            private string _PartnerId;
            private PlayerInsightState _PlayerInsightState;

            public string Token
            {
                get { return _Token; }
                set { _Token = value; }
            }

            public string UserId
            {
                get { return _UserId; }
                set { _UserId = value; }
            }

            public bool ShowBranding
            {
                get { return _ShowBranding; }
                set { _ShowBranding = value; }
            }

            public string GameFSRedirectMap
            {
                get { return _GameFSRedirectMap; }
                set { _GameFSRedirectMap = value; }
            }

            public string PartnerId
            {
                get { return _PartnerId; }
                set { _PartnerId = value; }
            }

            public PlayerInsightState PlayerInsightState
            {
                get { return _PlayerInsightState; }
                set { _PlayerInsightState = value; }
            }

            private object cachedSizeId;

            private int cachedSize;
        }
    }
}
