/*
 * Defines protobuf message classes and callers nested in Channel for player-insight event
 * tracking, external payment tracking, session keep-alive and stop, and score load, set and add
 * requests. Each message class writes its non-default fields with Serialize, reads them back with
 * Deserialize, and reports its encoded byte count with CalculateSize, which caches the result
 * under the sizeCacheId it was given. Each caller copies its public fields into a fresh Args
 * message and hands it to Channel.Call with a fixed number, either directly through Call or with
 * callbacks through CallAsync. The generic score callers pass each received Output through an
 * abstract Convert before returning it or handing it to the success callback.
 */
using System;
using System.Collections.Generic;

namespace PlayerEvriVex.Internal
{
    public abstract partial class Channel
    {
        public partial class PlayerInsightTrackEventsArgs : IProtobufMessage
        {
            /// <summary>
            /// Writes each non-null event as its own field-1 record, a tag followed by the nested
            /// message, so an empty or null list produces no bytes at all. The sizeCacheId goes on
            /// to WriteMessage, the same id CalculateSize used, so the nested length can come from
            /// the size already cached for that pass.
            /// </summary>
            public void Serialize(ProtobufWriter writer, object sizeCacheId)
            {
                if (Events != null && Events.Count > 0)
                {
                    foreach (PlayerInsightEvent element in Events)
                    {
                        // Null entries are skipped here and in CalculateSize alike; if only one of
                        // the two skipped nulls, the computed length would not match the bytes
                        // actually written.
                        if (element != null)
                        {
                            writer.WriteTag(1, WireType.LengthDelimited);
                            writer.WriteMessage((IProtobufMessage)element, sizeCacheId);
                        }
                    }
                }
            }

            /// <summary>
            /// Appends one event per field-1 record; a list that already holds items is added to,
            /// not cleared, so deserializing twice into the same object keeps the events from both
            /// streams.
            /// </summary>
            public void Deserialize(ProtobufReader reader)
            {
                int fieldNumber;
                WireType wire;

                // The loop runs until ReadHeader returns false, reading one field header per pass
                // and dispatching on its field number.
                while (reader.ReadHeader(out fieldNumber, out wire))
                {
                    switch (fieldNumber)
                    {
                        case 1:
                            if (wire == WireType.LengthDelimited)
                            {
                                // The list is created lazily, so a message with no field-1 records
                                // leaves Events null rather than empty.
                                if (Events == null)
                                {
                                    Events = new List<PlayerInsightEvent>();
                                }

                                Events.Add(reader.ReadMessage<PlayerInsightEvent>(new PlayerInsightEvent()));
                            }
                            else
                            {
                                // A field-1 record with any other wire type does not match this
                                // schema, so decoding stops with an exception instead of
                                // misreading the payload as a message.
                                throw new ProtobufException.InvalidProtobufStream(fieldNumber, "Events");
                            }
                        
                            break;
                        default:
                            // Unknown field numbers are skipped by their wire type, so a message
                            // that carries extra fields still decodes.
                            reader.Skip(fieldNumber, wire);
                            break;
                    }
                }
            }

            /// <summary>
            /// Returns the number of bytes Serialize would write and remembers it under
            /// sizeCacheId. The comparison is by reference, so a second call with the same id
            /// object returns the cached value even if Events changed in between; a new id object
            /// is needed for each encoding pass.
            /// </summary>
            public int CalculateSize(object sizeCacheId)
            {
                if (cachedSizeId == sizeCacheId)
                {
                    return cachedSize;
                }

                int size = 0;
                if (Events != null && Events.Count > 0)
                {
                    foreach (PlayerInsightEvent element in Events)
                    {
                        if (element != null)
                        {
                            // Each element costs its tag plus its nested message size; the nested
                            // call receives the same id, so each event's own cache is filled for
                            // the Serialize pass that follows.
                            size += ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetMessageSize((IProtobufMessage)element, sizeCacheId);
                        }
                    }
                }

                // The cache is written only after the full sum, so an exception partway through
                // leaves the previous cached pair untouched.
                cachedSizeId = sizeCacheId;
                cachedSize = size;
                return size;
            }
        }

        /// <summary>
        /// One tracked event with a string type as field 1 and an integer value as field 2; both
        /// are optional on the wire and read back as null and 0 when absent.
        /// </summary>
        public class PlayerInsightEvent : IProtobufMessage
        {
            /// <summary>
            /// Reference to the last id passed to CalculateSize. It starts null, so CalculateSize
            /// must be given a non-null id; a null id would match and return the initial cachedSize
            /// of 0 without summing any field.
            /// </summary>
            private object cachedSizeId;
            private int cachedSize;
            private string eventType;
            private int eventValue;

            public string EventType
            {
                get { return eventType; }
                set { eventType = value; }
            }

            public int EventValue
            {
                get { return eventValue; }
                set { eventValue = value; }
            }

            public void Serialize(ProtobufWriter writer, object sizeCacheId)
            {
                // Fields equal to their default are left out, following protobuf's rule that a
                // missing field reads as its default; an empty string is still written because
                // only null is tested.
                if (EventType != null)
                {
                    writer.WriteTag(1, WireType.LengthDelimited);
                    writer.WriteString(EventType);
                }

                // A zero EventValue is not written, so a receiver cannot tell 0 from absent.
                // Negative values are sent; in standard protobuf int32 encoding they are
                // sign-extended and take ten bytes.
                if (EventValue != 0)
                {
                    writer.WriteTag(2, WireType.Varint);
                    writer.WriteInt32(EventValue);
                }
            }

            /// <summary>
            /// Later occurrences of field 1 or 2 overwrite earlier ones, so the last value in the
            /// stream wins; a wrong wire type for either field throws.
            /// </summary>
            public void Deserialize(ProtobufReader reader)
            {
                int fieldNumber;
                WireType wire;

                while (reader.ReadHeader(out fieldNumber, out wire))
                {
                    switch (fieldNumber)
                    {
                        case 1:
                            if (wire == WireType.LengthDelimited)
                            {
                                EventType = reader.ReadString();
                            }
                            else
                            {
                                throw new ProtobufException.InvalidProtobufStream(fieldNumber, "EventType");
                            }
                        
                            break;
                        case 2:
                            if (wire == WireType.Varint)
                            {
                                EventValue = reader.ReadInt32();
                            }
                            else
                            {
                                throw new ProtobufException.InvalidProtobufStream(fieldNumber, "Value");
                            }
                        
                            break;
                        default:
                            reader.Skip(fieldNumber, wire);
                            break;
                    }
                }
            }

            /// <summary>
            /// The sum applies the same null and zero tests as Serialize, so the counted tags match
            /// the written ones. Example on the wire: EventType "abc" and EventValue 5 give 1 tag
            /// byte, 1 length byte and 3 characters for field 1, plus 1 tag byte and 1 varint byte
            /// for field 2, 7 bytes in all.
            /// </summary>
            public int CalculateSize(object sizeCacheId)
            {
                if (cachedSizeId == sizeCacheId)
                {
                    return cachedSize;
                }

                int size = 0;
                if (EventType != null)
                {
                    size += ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetStringSize(EventType);
                }

                if (EventValue != 0)
                {
                    size += ProtobufSizeCalculator.GetTagSize(2) + ProtobufSizeCalculator.GetInt32Size(EventValue);
                }

                cachedSizeId = sizeCacheId;
                cachedSize = size;
                return size;
            }
        }

        /// <summary>
        /// Reply type with no fields: Serialize writes nothing, Deserialize skips every field it
        /// meets, and CalculateSize always yields 0.
        /// </summary>
        public class PlayerInsightTrackEventsOutput : IProtobufMessage
        {
            private object cachedSizeId;
            private int cachedSize;

            /// <summary>
            /// Nothing to write, since this reply defines no fields.
            /// </summary>
            public void Serialize(ProtobufWriter writer, object sizeCacheId)
            {
            }

            public void Deserialize(ProtobufReader reader)
            {
                int fieldNumber;
                WireType wire;

                while (reader.ReadHeader(out fieldNumber, out wire))
                {
                    // Every field is consumed and discarded so the reader still reaches the end of
                    // the input.
                    reader.Skip(fieldNumber, wire);
                }
            }

            /// <summary>
            /// The cache pattern is kept even though the result is always 0, so this type behaves
            /// like every other IProtobufMessage during sizing.
            /// </summary>
            public int CalculateSize(object sizeCacheId)
            {
                if (cachedSizeId == sizeCacheId)
                {
                    return cachedSize;
                }

                int size = 0;
                cachedSizeId = sizeCacheId;
                cachedSize = size;
                return size;
            }
        }

        /// <summary>
        /// Sends the Events list as a track request; Channel and Events must be set before either
        /// call. Call drops the reply, and CallAsync reports success through a parameterless
        /// callback.
        /// </summary>
        public class PlayerInsightTrackEventsCaller
        {
            public Channel Channel;
            /// <summary>
            /// Set on the first CallAsync and never cleared within this class, so each instance
            /// accepts one asynchronous call; Call does not look at it.
            /// </summary>
            private bool inUse;
            private Callback onSuccess;
            public List<PlayerInsightEvent> Events;

            /// <summary>
            /// The args receive the same List instance as Events, not a copy, so edits to the list
            /// before it is encoded reach the request. The number 311 must stay identical to the
            /// one in CallAsync, since both send the same request.
            /// </summary>
            public void Call()
            {
                Channel.Call<PlayerInsightTrackEventsArgs, PlayerInsightTrackEventsOutput, PlayerIOError>(311, new PlayerInsightTrackEventsArgs
                {
                    Events = Events
                });
            }

            /// <summary>
            /// Throws if this instance already started an asynchronous call; otherwise stores
            /// onSuccess and routes the reply through success. onError is handed straight to
            /// Channel.Call and is not kept here.
            /// </summary>
            public void CallAsync(Callback onSuccess, Callback<PlayerIOError> onError)
            {
                if (!inUse)
                {
                    // The flag is set before Channel.Call runs, so even a call that throws at once
                    // leaves the instance marked as used.
                    inUse = true;
                    this.onSuccess = onSuccess;
                    Channel.Call<PlayerInsightTrackEventsArgs, PlayerInsightTrackEventsOutput, PlayerIOError>(311, new PlayerInsightTrackEventsArgs
                    {
                        Events = Events
                    }, success, onError);
                }
                else
                {
                    // Reuse is refused so that a second call cannot overwrite the stored onSuccess
                    // while the first may still be waiting for its reply.
                    throw new Exception("Caller already in use");
                }
            }

            /// <summary>
            /// The reply carries no data, so only the fact of success is forwarded; a null
            /// onSuccess is allowed and makes this a no-op.
            /// </summary>
            private void success(PlayerInsightTrackEventsOutput output)
            {
                if (onSuccess != null)
                {
                    onSuccess();
                }
            }
        }

        /// <summary>
        /// Request body for an external payment: Currency as string field 1 and Amount as int32
        /// field 2, each omitted on the wire when null or zero.
        /// </summary>
        public class PlayerInsightTrackExternalPaymentArgs : IProtobufMessage
        {
            private object cachedSizeId;
            private int cachedSize;
            private string currency;
            private int amount;

            public string Currency
            {
                get { return currency; }
                set { currency = value; }
            }

            public int Amount
            {
                get { return amount; }
                set { amount = value; }
            }

            public void Serialize(ProtobufWriter writer, object sizeCacheId)
            {
                if (Currency != null)
                {
                    writer.WriteTag(1, WireType.LengthDelimited);
                    writer.WriteString(Currency);
                }

                // A zero Amount is left out and reads back as 0 on the other side, so a payment of
                // 0 arrives with no field 2 at all.
                if (Amount != 0)
                {
                    writer.WriteTag(2, WireType.Varint);
                    writer.WriteInt32(Amount);
                }
            }

            /// <summary>
            /// Same header loop as the other messages: known fields with the right wire type are
            /// stored, the last occurrence wins, mismatched wire types throw and unknown fields are
            /// skipped.
            /// </summary>
            public void Deserialize(ProtobufReader reader)
            {
                int fieldNumber;
                WireType wire;

                while (reader.ReadHeader(out fieldNumber, out wire))
                {
                    switch (fieldNumber)
                    {
                        case 1:
                            if (wire == WireType.LengthDelimited)
                            {
                                Currency = reader.ReadString();
                            }
                            else
                            {
                                throw new ProtobufException.InvalidProtobufStream(fieldNumber, "Currency");
                            }
                        
                            break;
                        case 2:
                            if (wire == WireType.Varint)
                            {
                                Amount = reader.ReadInt32();
                            }
                            else
                            {
                                throw new ProtobufException.InvalidProtobufStream(fieldNumber, "Amount");
                            }
                        
                            break;
                        default:
                            reader.Skip(fieldNumber, wire);
                            break;
                    }
                }
            }

            /// <summary>
            /// Example on the wire: Currency "USD" and Amount 300 give 1 + 1 + 3 = 5 bytes for
            /// field 1 and 1 + 2 = 3 bytes for field 2, since 300 needs two 7-bit varint groups, 8
            /// bytes in total.
            /// </summary>
            public int CalculateSize(object sizeCacheId)
            {
                if (cachedSizeId == sizeCacheId)
                {
                    return cachedSize;
                }

                int size = 0;
                if (Currency != null)
                {
                    size += ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetStringSize(Currency);
                }

                if (Amount != 0)
                {
                    size += ProtobufSizeCalculator.GetTagSize(2) + ProtobufSizeCalculator.GetInt32Size(Amount);
                }

                cachedSizeId = sizeCacheId;
                cachedSize = size;
                return size;
            }
        }

        /// <summary>
        /// Empty reply for the payment request; any fields received are skipped.
        /// </summary>
        public class PlayerInsightTrackExternalPaymentOutput : IProtobufMessage
        {
            private object cachedSizeId;
            private int cachedSize;

            public void Serialize(ProtobufWriter writer, object sizeCacheId)
            {
            }

            public void Deserialize(ProtobufReader reader)
            {
                int fieldNumber;
                WireType wire;

                while (reader.ReadHeader(out fieldNumber, out wire))
                {
                    reader.Skip(fieldNumber, wire);
                }
            }

            public int CalculateSize(object sizeCacheId)
            {
                if (cachedSizeId == sizeCacheId)
                {
                    return cachedSize;
                }

                int size = 0;
                cachedSizeId = sizeCacheId;
                cachedSize = size;
                return size;
            }
        }

        /// <summary>
        /// Copies Currency and Amount into a new args object at each call, so later edits to the
        /// caller's fields do not change a request already built.
        /// </summary>
        public class PlayerInsightTrackExternalPaymentCaller
        {
            public Channel Channel;
            private bool inUse;
            private Callback onSuccess;
            public string Currency;
            public int Amount;

            public void Call()
            {
                // The number 314 appears in both Call and CallAsync and must be kept identical in
                // the two places.
                Channel.Call<PlayerInsightTrackExternalPaymentArgs, PlayerInsightTrackExternalPaymentOutput, PlayerIOError>(314, new PlayerInsightTrackExternalPaymentArgs
                {
                    Currency = Currency,
                    Amount = Amount
                });
            }

            public void CallAsync(Callback onSuccess, Callback<PlayerIOError> onError)
            {
                if (!inUse)
                {
                    inUse = true;
                    this.onSuccess = onSuccess;
                    Channel.Call<PlayerInsightTrackExternalPaymentArgs, PlayerInsightTrackExternalPaymentOutput, PlayerIOError>(314, new PlayerInsightTrackExternalPaymentArgs
                    {
                        Currency = Currency,
                        Amount = Amount
                    }, success, onError);
                }
                else
                {
                    // Same one-shot rule as the other callers; a second asynchronous payment needs
                    // a new caller instance.
                    throw new Exception("Caller already in use");
                }
            }

            private void success(PlayerInsightTrackExternalPaymentOutput output)
            {
                if (onSuccess != null)
                {
                    onSuccess();
                }
            }
        }

        /// <summary>
        /// Request with no fields; the message itself is the whole payload, so its encoded size is
        /// 0 bytes.
        /// </summary>
        public class PlayerInsightSessionKeepAliveArgs : IProtobufMessage
        {
            private object cachedSizeId;
            private int cachedSize;

            public void Serialize(ProtobufWriter writer, object sizeCacheId)
            {
            }

            public void Deserialize(ProtobufReader reader)
            {
                int fieldNumber;
                WireType wire;

                while (reader.ReadHeader(out fieldNumber, out wire))
                {
                    reader.Skip(fieldNumber, wire);
                }
            }

            public int CalculateSize(object sizeCacheId)
            {
                if (cachedSizeId == sizeCacheId)
                {
                    return cachedSize;
                }

                int size = 0;
                cachedSizeId = sizeCacheId;
                cachedSize = size;
                return size;
            }
        }

        /// <summary>
        /// Empty reply; Deserialize consumes and discards whatever fields arrive so the reader
        /// still reaches the end of its input.
        /// </summary>
        public class PlayerInsightSessionKeepAliveOutput : IProtobufMessage
        {
            private object cachedSizeId;
            private int cachedSize;

            public void Serialize(ProtobufWriter writer, object sizeCacheId)
            {
            }

            public void Deserialize(ProtobufReader reader)
            {
                int fieldNumber;
                WireType wire;

                while (reader.ReadHeader(out fieldNumber, out wire))
                {
                    reader.Skip(fieldNumber, wire);
                }
            }

            public int CalculateSize(object sizeCacheId)
            {
                if (cachedSizeId == sizeCacheId)
                {
                    return cachedSize;
                }

                int size = 0;
                cachedSizeId = sizeCacheId;
                cachedSize = size;
                return size;
            }
        }

        /// <summary>
        /// Sends the fieldless keep-alive request under number 317; with nothing to copy, the empty
        /// initializer just builds a new args object for each call.
        /// </summary>
        public class PlayerInsightSessionKeepAliveCaller
        {
            public Channel Channel;
            private bool inUse;
            private Callback onSuccess;

            public void Call()
            {
                Channel.Call<PlayerInsightSessionKeepAliveArgs, PlayerInsightSessionKeepAliveOutput, PlayerIOError>(317, new PlayerInsightSessionKeepAliveArgs
                {
                });
            }

            /// <summary>
            /// One asynchronous call per instance, so repeated keep-alives through CallAsync need a
            /// new caller object each time, while Call can be repeated on the same object.
            /// </summary>
            public void CallAsync(Callback onSuccess, Callback<PlayerIOError> onError)
            {
                if (!inUse)
                {
                    inUse = true;
                    this.onSuccess = onSuccess;
                    Channel.Call<PlayerInsightSessionKeepAliveArgs, PlayerInsightSessionKeepAliveOutput, PlayerIOError>(317, new PlayerInsightSessionKeepAliveArgs
                    {
                    }, success, onError);
                }
                else
                {
                    throw new Exception("Caller already in use");
                }
            }

            private void success(PlayerInsightSessionKeepAliveOutput output)
            {
                if (onSuccess != null)
                {
                    onSuccess();
                }
            }
        }

        /// <summary>
        /// Fieldless request, identical in shape to the keep-alive args.
        /// </summary>
        public class PlayerInsightSessionStopArgs : IProtobufMessage
        {
            private object cachedSizeId;
            private int cachedSize;

            public void Serialize(ProtobufWriter writer, object sizeCacheId)
            {
            }

            public void Deserialize(ProtobufReader reader)
            {
                int fieldNumber;
                WireType wire;

                while (reader.ReadHeader(out fieldNumber, out wire))
                {
                    reader.Skip(fieldNumber, wire);
                }
            }

            public int CalculateSize(object sizeCacheId)
            {
                if (cachedSizeId == sizeCacheId)
                {
                    return cachedSize;
                }

                int size = 0;
                cachedSizeId = sizeCacheId;
                cachedSize = size;
                return size;
            }
        }

        /// <summary>
        /// Fieldless reply; every incoming field is skipped.
        /// </summary>
        public class PlayerInsightSessionStopOutput : IProtobufMessage
        {
            private object cachedSizeId;
            private int cachedSize;

            public void Serialize(ProtobufWriter writer, object sizeCacheId)
            {
            }

            public void Deserialize(ProtobufReader reader)
            {
                int fieldNumber;
                WireType wire;

                while (reader.ReadHeader(out fieldNumber, out wire))
                {
                    reader.Skip(fieldNumber, wire);
                }
            }

            public int CalculateSize(object sizeCacheId)
            {
                if (cachedSizeId == sizeCacheId)
                {
                    return cachedSize;
                }

                int size = 0;
                cachedSizeId = sizeCacheId;
                cachedSize = size;
                return size;
            }
        }

        /// <summary>
        /// Sends the stop request under number 320 in the same one-shot asynchronous pattern as the
        /// other callers.
        /// </summary>
        public class PlayerInsightSessionStopCaller
        {
            public Channel Channel;
            private bool inUse;
            private Callback onSuccess;

            public void Call()
            {
                Channel.Call<PlayerInsightSessionStopArgs, PlayerInsightSessionStopOutput, PlayerIOError>(320, new PlayerInsightSessionStopArgs
                {
                });
            }

            public void CallAsync(Callback onSuccess, Callback<PlayerIOError> onError)
            {
                if (!inUse)
                {
                    inUse = true;
                    this.onSuccess = onSuccess;
                    Channel.Call<PlayerInsightSessionStopArgs, PlayerInsightSessionStopOutput, PlayerIOError>(320, new PlayerInsightSessionStopArgs
                    {
                    }, success, onError);
                }
                else
                {
                    throw new Exception("Caller already in use");
                }
            }

            private void success(PlayerInsightSessionStopOutput output)
            {
                if (onSuccess != null)
                {
                    onSuccess();
                }
            }
        }

        /// <summary>
        /// List of user ids, each written as its own field-1 string record rather than one packed
        /// block, so the order of the list is kept on the wire.
        /// </summary>
        public class OneScoreLoadArgs : IProtobufMessage
        {
            private object cachedSizeId;
            private int cachedSize;
            private List<string> userIds;

            public List<string> UserIds
            {
                get { return userIds; }
                set { userIds = value; }
            }

            public void Serialize(ProtobufWriter writer, object sizeCacheId)
            {
                if (UserIds != null && UserIds.Count > 0)
                {
                    // Null ids are dropped both here and in CalculateSize; an empty string is
                    // still sent as a zero-length record.
                    foreach (string element in UserIds)
                    {
                        if (element != null)
                        {
                            writer.WriteTag(1, WireType.LengthDelimited);
                            writer.WriteString(element);
                        }
                    }
                }
            }

            /// <summary>
            /// Each field-1 record appends one id; the list is made only when the first id arrives,
            /// so a request without ids decodes to a null UserIds.
            /// </summary>
            public void Deserialize(ProtobufReader reader)
            {
                int fieldNumber;
                WireType wire;

                while (reader.ReadHeader(out fieldNumber, out wire))
                {
                    switch (fieldNumber)
                    {
                        case 1:
                            if (wire == WireType.LengthDelimited)
                            {
                                if (UserIds == null)
                                {
                                    UserIds = new List<string>();
                                }

                                UserIds.Add(reader.ReadString());
                            }
                            else
                            {
                                throw new ProtobufException.InvalidProtobufStream(fieldNumber, "UserIds");
                            }
                        
                            break;
                        default:
                            reader.Skip(fieldNumber, wire);
                            break;
                    }
                }
            }

            /// <summary>
            /// Example on the wire: ids "a" and "bc" cost (1 + 1 + 1) + (1 + 1 + 2) = 7 bytes, one
            /// tag byte and one length byte each plus their UTF-8 bytes.
            /// </summary>
            public int CalculateSize(object sizeCacheId)
            {
                if (cachedSizeId == sizeCacheId)
                {
                    return cachedSize;
                }

                int size = 0;
                if (UserIds != null && UserIds.Count > 0)
                {
                    foreach (string element in UserIds)
                    {
                        if (element != null)
                        {
                            size += ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetStringSize(element);
                        }
                    }
                }

                cachedSizeId = sizeCacheId;
                cachedSize = size;
                return size;
            }
        }

        /// <summary>
        /// Reply with one OneScore per field-1 record; a reply without any leaves OneScores null.
        /// </summary>
        public class OneScoreLoadOutput : IProtobufMessage
        {
            private object cachedSizeId;
            private int cachedSize;
            private List<OneScore> oneScores;

            public List<OneScore> OneScores
            {
                get { return oneScores; }
                set { oneScores = value; }
            }

            public void Serialize(ProtobufWriter writer, object sizeCacheId)
            {
                if (OneScores != null && OneScores.Count > 0)
                {
                    foreach (OneScore element in OneScores)
                    {
                        if (element != null)
                        {
                            writer.WriteTag(1, WireType.LengthDelimited);
                            writer.WriteMessage((IProtobufMessage)element, sizeCacheId);
                        }
                    }
                }
            }

            public void Deserialize(ProtobufReader reader)
            {
                int fieldNumber;
                WireType wire;

                while (reader.ReadHeader(out fieldNumber, out wire))
                {
                    switch (fieldNumber)
                    {
                        case 1:
                            if (wire == WireType.LengthDelimited)
                            {
                                if (OneScores == null)
                                {
                                    OneScores = new List<OneScore>();
                                }

                                // Each record is decoded into a fresh OneScore, so entries never
                                // share state.
                                OneScores.Add(reader.ReadMessage<OneScore>(new OneScore()));
                            }
                            else
                            {
                                throw new ProtobufException.InvalidProtobufStream(fieldNumber, "OneScores");
                            }
                        
                            break;
                        default:
                            reader.Skip(fieldNumber, wire);
                            break;
                    }
                }
            }

            /// <summary>
            /// Nested sizes are requested with the same id, which also fills each OneScore's own
            /// cache for the Serialize pass that follows.
            /// </summary>
            public int CalculateSize(object sizeCacheId)
            {
                if (cachedSizeId == sizeCacheId)
                {
                    return cachedSize;
                }

                int size = 0;
                if (OneScores != null && OneScores.Count > 0)
                {
                    foreach (OneScore element in OneScores)
                    {
                        if (element != null)
                        {
                            size += ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetMessageSize((IProtobufMessage)element, sizeCacheId);
                        }
                    }
                }

                cachedSizeId = sizeCacheId;
                cachedSize = size;
                return size;
            }
        }

        /// <summary>
        /// Score entry with four optional fields: user id (1, string), score (2, int32 varint),
        /// percentile (3, 32-bit float) and top rank (4, int32 varint). Defaults are omitted when
        /// writing and restored as null or 0 when reading, so any of them may be absent.
        /// </summary>
        public class OneScore : IProtobufMessage
        {
            private object cachedSizeId;
            private int cachedSize;
            private string userId;
            private int score;
            private float percentile;
            private int topRank;

            public string UserId
            {
                get { return userId; }
                set { userId = value; }
            }

            public int Score
            {
                get { return score; }
                set { score = value; }
            }

            public float Percentile
            {
                get { return percentile; }
                set { percentile = value; }
            }

            public int TopRank
            {
                get { return topRank; }
                set { topRank = value; }
            }

            public void Serialize(ProtobufWriter writer, object sizeCacheId)
            {
                if (UserId != null)
                {
                    writer.WriteTag(1, WireType.LengthDelimited);
                    writer.WriteString(UserId);
                }

                if (Score != 0)
                {
                    writer.WriteTag(2, WireType.Varint);
                    writer.WriteInt32(Score);
                }

                // Only a value equal to 0 is skipped: -0.0 compares equal and is also left out,
                // while NaN compares unequal and is written.
                if (Percentile != 0F)
                {
                    // In standard protobuf a Fixed32 field holds the float in exactly four bytes
                    // with no varint step, whatever its value.
                    writer.WriteTag(3, WireType.Fixed32);
                    writer.WriteFloat(Percentile);
                }

                if (TopRank != 0)
                {
                    writer.WriteTag(4, WireType.Varint);
                    writer.WriteInt32(TopRank);
                }
            }

            public void Deserialize(ProtobufReader reader)
            {
                int fieldNumber;
                WireType wire;

                while (reader.ReadHeader(out fieldNumber, out wire))
                {
                    switch (fieldNumber)
                    {
                        case 1:
                            if (wire == WireType.LengthDelimited)
                            {
                                UserId = reader.ReadString();
                            }
                            else
                            {
                                throw new ProtobufException.InvalidProtobufStream(fieldNumber, "UserId");
                            }
                        
                            break;
                        case 2:
                            if (wire == WireType.Varint)
                            {
                                Score = reader.ReadInt32();
                            }
                            else
                            {
                                throw new ProtobufException.InvalidProtobufStream(fieldNumber, "Score");
                            }
                        
                            break;
                        case 3:
                            // The float must arrive as Fixed32; a percentile sent as a varint or
                            // 64-bit value is rejected with an exception.
                            if (wire == WireType.Fixed32)
                            {
                                Percentile = reader.ReadFloat();
                            }
                            else
                            {
                                throw new ProtobufException.InvalidProtobufStream(fieldNumber, "Percentile");
                            }
                        
                            break;
                        case 4:
                            if (wire == WireType.Varint)
                            {
                                TopRank = reader.ReadInt32();
                            }
                            else
                            {
                                throw new ProtobufException.InvalidProtobufStream(fieldNumber, "TopRank");
                            }
                        
                            break;
                        default:
                            reader.Skip(fieldNumber, wire);
                            break;
                    }
                }
            }

            /// <summary>
            /// Example on the wire: UserId "u1", Score 10, Percentile 0.5 and TopRank 0 give 4
            /// bytes for field 1, 2 for field 2 and 5 for field 3, with field 4 left out, 11 bytes
            /// in all.
            /// </summary>
            public int CalculateSize(object sizeCacheId)
            {
                if (cachedSizeId == sizeCacheId)
                {
                    return cachedSize;
                }

                int size = 0;
                if (UserId != null)
                {
                    size += ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetStringSize(UserId);
                }

                if (Score != 0)
                {
                    size += ProtobufSizeCalculator.GetTagSize(2) + ProtobufSizeCalculator.GetInt32Size(Score);
                }

                if (Percentile != 0F)
                {
                    size += ProtobufSizeCalculator.GetTagSize(3) + ProtobufSizeCalculator.GetFloatSize(Percentile);
                }

                if (TopRank != 0)
                {
                    size += ProtobufSizeCalculator.GetTagSize(4) + ProtobufSizeCalculator.GetInt32Size(TopRank);
                }

                cachedSizeId = sizeCacheId;
                cachedSize = size;
                return size;
            }
        }

        /// <summary>
        /// Loads scores for UserIds and turns the reply into T through Convert, which a subclass
        /// must supply; Call and CallAsync both go through it.
        /// </summary>
        public abstract class OneScoreLoadCaller<T>
        {
            public Channel Channel;
            private bool inUse;
            private Callback<T> onSuccess;
            public List<string> UserIds;

            /// <summary>
            /// Runs on every successful reply, on both paths, and its result is what the caller or
            /// the callback receives.
            /// </summary>
            public abstract T Convert(OneScoreLoadOutput output);

            public T Call()
            {
                // The two-argument Channel.Call returns the reply directly, and Convert is applied
                // to it before returning; the args take the UserIds list itself, not a copy.
                return Convert(Channel.Call<OneScoreLoadArgs, OneScoreLoadOutput, PlayerIOError>(351, new OneScoreLoadArgs
                {
                    UserIds = UserIds
                }));
            }

            public void CallAsync(Callback<T> onSuccess, Callback<PlayerIOError> onError)
            {
                if (!inUse)
                {
                    inUse = true;
                    this.onSuccess = onSuccess;
                    Channel.Call<OneScoreLoadArgs, OneScoreLoadOutput, PlayerIOError>(351, new OneScoreLoadArgs
                    {
                        UserIds = UserIds
                    }, success, onError);
                }
                else
                {
                    throw new Exception("Caller already in use");
                }
            }

            /// <summary>
            /// Convert runs before the null check, so it executes even when no success callback was
            /// given, and an exception from Convert keeps the callback from running.
            /// </summary>
            private void success(OneScoreLoadOutput output)
            {
                T converted = Convert(output);
                if (onSuccess != null)
                {
                    onSuccess(converted);
                }
            }
        }

        /// <summary>
        /// Single-field request: Score as int32 field 1, omitted when 0, so setting a score of 0
        /// sends an empty message.
        /// </summary>
        public class OneScoreSetArgs : IProtobufMessage
        {
            private object cachedSizeId;
            private int cachedSize;
            private int score;

            public int Score
            {
                get { return score; }
                set { score = value; }
            }

            public void Serialize(ProtobufWriter writer, object sizeCacheId)
            {
                if (Score != 0)
                {
                    writer.WriteTag(1, WireType.Varint);
                    writer.WriteInt32(Score);
                }
            }

            public void Deserialize(ProtobufReader reader)
            {
                int fieldNumber;
                WireType wire;

                while (reader.ReadHeader(out fieldNumber, out wire))
                {
                    switch (fieldNumber)
                    {
                        case 1:
                            if (wire == WireType.Varint)
                            {
                                Score = reader.ReadInt32();
                            }
                            else
                            {
                                throw new ProtobufException.InvalidProtobufStream(fieldNumber, "Score");
                            }
                        
                            break;
                        default:
                            reader.Skip(fieldNumber, wire);
                            break;
                    }
                }
            }

            /// <summary>
            /// Size is 0 for Score 0; for Score 200 it is 1 tag byte plus 2 varint bytes, 3 in all,
            /// since 200 is above 127.
            /// </summary>
            public int CalculateSize(object sizeCacheId)
            {
                if (cachedSizeId == sizeCacheId)
                {
                    return cachedSize;
                }

                int size = 0;
                if (Score != 0)
                {
                    size += ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetInt32Size(Score);
                }

                cachedSizeId = sizeCacheId;
                cachedSize = size;
                return size;
            }
        }

        /// <summary>
        /// Reply carrying at most one OneScore in field 1; the property stays null when the reply
        /// has no such record.
        /// </summary>
        public class OneScoreSetOutput : IProtobufMessage
        {
            private object cachedSizeId;
            private int cachedSize;
            private OneScore oneScore;

            public OneScore OneScore
            {
                get { return oneScore; }
                set { oneScore = value; }
            }

            public void Serialize(ProtobufWriter writer, object sizeCacheId)
            {
                if (OneScore != null)
                {
                    writer.WriteTag(1, WireType.LengthDelimited);
                    // The same id is passed on, so the nested length comes from the OneScore size
                    // cached during CalculateSize.
                    writer.WriteMessage(OneScore, sizeCacheId);
                }
            }

            public void Deserialize(ProtobufReader reader)
            {
                int fieldNumber;
                WireType wire;

                while (reader.ReadHeader(out fieldNumber, out wire))
                {
                    switch (fieldNumber)
                    {
                        case 1:
                            if (wire == WireType.LengthDelimited)
                            {
                                // A fresh OneScore is built for each field-1 record, so if the
                                // field repeats, the later record replaces the earlier one instead
                                // of merging into it.
                                OneScore = reader.ReadMessage<OneScore>(new OneScore
                                {
                                });
                            }
                            else
                            {
                                throw new ProtobufException.InvalidProtobufStream(fieldNumber, "OneScore");
                            }
                        
                            break;
                        default:
                            reader.Skip(fieldNumber, wire);
                            break;
                    }
                }
            }

            public int CalculateSize(object sizeCacheId)
            {
                if (cachedSizeId == sizeCacheId)
                {
                    return cachedSize;
                }

                int size = 0;
                if (OneScore != null)
                {
                    size += ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetMessageSize(OneScore, sizeCacheId);
                }

                cachedSizeId = sizeCacheId;
                cachedSize = size;
                return size;
            }
        }

        /// <summary>
        /// Sends Score under number 354 and converts the OneScoreSetOutput reply through the
        /// subclass's Convert for both call styles.
        /// </summary>
        public abstract class OneScoreSetCaller<T>
        {
            public Channel Channel;
            private bool inUse;
            private Callback<T> onSuccess;
            public int Score;

            public abstract T Convert(OneScoreSetOutput output);

            public T Call()
            {
                return Convert(Channel.Call<OneScoreSetArgs, OneScoreSetOutput, PlayerIOError>(354, new OneScoreSetArgs
                {
                    Score = Score
                }));
            }

            /// <summary>
            /// Score is read when the args are built, so changing it after CallAsync returns does
            /// not affect that request.
            /// </summary>
            public void CallAsync(Callback<T> onSuccess, Callback<PlayerIOError> onError)
            {
                if (!inUse)
                {
                    inUse = true;
                    this.onSuccess = onSuccess;
                    Channel.Call<OneScoreSetArgs, OneScoreSetOutput, PlayerIOError>(354, new OneScoreSetArgs
                    {
                        Score = Score
                    }, success, onError);
                }
                else
                {
                    throw new Exception("Caller already in use");
                }
            }

            private void success(OneScoreSetOutput output)
            {
                T converted = Convert(output);
                if (onSuccess != null)
                {
                    onSuccess(converted);
                }
            }
        }

        /// <summary>
        /// Same layout as the set request: one int32 score in field 1, dropped when 0.
        /// </summary>
        public class OneScoreAddArgs : IProtobufMessage
        {
            private object cachedSizeId;
            private int cachedSize;
            private int score;

            public int Score
            {
                get { return score; }
                set { score = value; }
            }

            public void Serialize(ProtobufWriter writer, object sizeCacheId)
            {
                // Negative scores are written; in standard protobuf int32 encoding a negative
                // varint takes ten bytes, and GetInt32Size in CalculateSize has to count the same.
                if (Score != 0)
                {
                    writer.WriteTag(1, WireType.Varint);
                    writer.WriteInt32(Score);
                }
            }

            public void Deserialize(ProtobufReader reader)
            {
                int fieldNumber;
                WireType wire;

                while (reader.ReadHeader(out fieldNumber, out wire))
                {
                    switch (fieldNumber)
                    {
                        case 1:
                            if (wire == WireType.Varint)
                            {
                                Score = reader.ReadInt32();
                            }
                            else
                            {
                                throw new ProtobufException.InvalidProtobufStream(fieldNumber, "Score");
                            }
                        
                            break;
                        default:
                            reader.Skip(fieldNumber, wire);
                            break;
                    }
                }
            }

            public int CalculateSize(object sizeCacheId)
            {
                if (cachedSizeId == sizeCacheId)
                {
                    return cachedSize;
                }

                int size = 0;
                if (Score != 0)
                {
                    size += ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetInt32Size(Score);
                }

                cachedSizeId = sizeCacheId;
                cachedSize = size;
                return size;
            }
        }

        /// <summary>
        /// Reply holding an optional OneScore in field 1, decoded the same way as the set reply.
        /// </summary>
        public class OneScoreAddOutput : IProtobufMessage
        {
            private object cachedSizeId;
            private int cachedSize;
            private OneScore oneScore;

            public OneScore OneScore
            {
                get { return oneScore; }
                set { oneScore = value; }
            }

            public void Serialize(ProtobufWriter writer, object sizeCacheId)
            {
                if (OneScore != null)
                {
                    writer.WriteTag(1, WireType.LengthDelimited);
                    writer.WriteMessage(OneScore, sizeCacheId);
                }
            }

            public void Deserialize(ProtobufReader reader)
            {
                int fieldNumber;
                WireType wire;

                while (reader.ReadHeader(out fieldNumber, out wire))
                {
                    switch (fieldNumber)
                    {
                        case 1:
                            if (wire == WireType.LengthDelimited)
                            {
                                OneScore = reader.ReadMessage<OneScore>(new OneScore
                                {
                                });
                            }
                            else
                            {
                                throw new ProtobufException.InvalidProtobufStream(fieldNumber, "OneScore");
                            }
                        
                            break;
                        default:
                            reader.Skip(fieldNumber, wire);
                            break;
                    }
                }
            }

            public int CalculateSize(object sizeCacheId)
            {
                if (cachedSizeId == sizeCacheId)
                {
                    return cachedSize;
                }

                int size = 0;
                if (OneScore != null)
                {
                    size += ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetMessageSize(OneScore, sizeCacheId);
                }

                cachedSizeId = sizeCacheId;
                cachedSize = size;
                return size;
            }
        }

        /// <summary>
        /// Sends Score under number 357; Convert shapes the OneScoreAddOutput reply into T for both
        /// Call and CallAsync.
        /// </summary>
        public abstract class OneScoreAddCaller<T>
        {
            public Channel Channel;
            private bool inUse;
            private Callback<T> onSuccess;
            public int Score;

            public abstract T Convert(OneScoreAddOutput output);

            public T Call()
            {
                return Convert(Channel.Call<OneScoreAddArgs, OneScoreAddOutput, PlayerIOError>(357, new OneScoreAddArgs
                {
                    Score = Score
                }));
            }

            public void CallAsync(Callback<T> onSuccess, Callback<PlayerIOError> onError)
            {
                if (!inUse)
                {
                    inUse = true;
                    this.onSuccess = onSuccess;
                    Channel.Call<OneScoreAddArgs, OneScoreAddOutput, PlayerIOError>(357, new OneScoreAddArgs
                    {
                        Score = Score
                    }, success, onError);
                }
                else
                {
                    throw new Exception("Caller already in use");
                }
            }

            /// <summary>
            /// As in the other score callers, Convert runs first and its result reaches onSuccess
            /// only when a callback was given.
            /// </summary>
            private void success(OneScoreAddOutput output)
            {
                T converted = Convert(output);
                if (onSuccess != null)
                {
                    onSuccess(converted);
                }
            }
        }

        public partial class OneScoreRefreshArgs : IProtobufMessage
        {
            private object cachedSizeId;
            private int cachedSize;

            /// <summary>
            /// No fields are written, so the encoded request is empty.
            /// </summary>
            public void Serialize(ProtobufWriter writer, object sizeCacheId)
            {
            }
        }
    }
}
