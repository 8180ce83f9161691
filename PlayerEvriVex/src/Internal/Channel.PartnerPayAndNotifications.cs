/*
 * Defines the protobuf request and reply messages, and the callers that send them over a Channel,
 * for the PartnerPay SetTag request and for notification requests that refresh, register, toggle
 * or send. Each message writes its set fields in ascending field-number order, reads fields back
 * in any order while skipping unknown ones, and caches its encoded size under the sizeCacheId
 * object it is given. A caller copies its public fields into a new arguments message and hands it
 * to Channel.Call with a fixed numeric call identifier. On the asynchronous path the reply goes
 * through the caller's private success method, and for generic callers that method first runs the
 * subclass's Convert. Serialize and CalculateSize pass one sizeCacheId down to nested messages, so
 * one encode computes each size once and reuses it.
 */
using System;
using System.Collections.Generic;
using System.IO.Compression;
using System.Net.Sockets;
using System.Text;
using PlayerEvriVex.Internal;
using UnityEngine;

namespace PlayerEvriVex.Internal {
public abstract partial class Channel {
    public partial class PartnerPaySetTagOutput : IProtobufMessage {
        
        /// <summary>
        /// Writes nothing because the reply defines no fields, so its encoded body is zero bytes
        /// long.
        /// </summary>
        public void Serialize(ProtobufWriter writer, object sizeCacheId) {
        }
        
        /// <summary>
        /// Reads headers until ReadHeader reports no more input and skips each field. Any content
        /// the server sends is consumed and thrown away, so extra fields cannot make the reply fail
        /// to parse.
        /// </summary>
        public void Deserialize(ProtobufReader reader) {
            int fieldNumber;
            WireType wireType;
            while ((reader.ReadHeader(out fieldNumber, out wireType) == true)) {
                reader.Skip(fieldNumber, wireType);
            }
        }
        
        public int CalculateSize(object sizeCacheId) {
            // The cache is keyed by reference equality on the sizeCacheId object. A repeat call
            // with the same key returns the stored value without recomputing it.
            if ((this.cachedSizeId == sizeCacheId)) {
                return this.cachedSize;
            }
            // With no fields the size is always zero, but the key is still recorded so that later
            // calls with the same key take the fast path.
            int size = 0;
            this.cachedSizeId = sizeCacheId;
            this.cachedSize = size;
            return size;
        }
    }

    /// <summary>
    /// Sends the SetTag request for PartnerId and reports success with no payload. The request body
    /// is a VaultLoadArguments instance whose only value set here is PartnerId.
    /// </summary>
    public class PartnerPaySetTagCaller {
        public Channel Channel;
        private bool inUse;
        private Callback onSuccess;
        public string PartnerId;
        
        /// <summary>
        /// The synchronous form returns nothing. The reply of Channel.Call is discarded because
        /// PartnerPaySetTagOutput carries no data.
        /// </summary>
        public void Call() {
            this.Channel.Call<Channel.VaultLoadArguments, Channel.PartnerPaySetTagOutput, PlayerIOError>(203, new Channel.VaultLoadArguments {
                        PartnerId = this.PartnerId});
        }
        
        /// <summary>
        /// Starts the request without blocking. onSuccess is stored in a field, and onError goes
        /// straight to the Channel, so errors bypass this caller entirely.
        /// </summary>
        public void CallAsync(Callback onSuccess, Callback<PlayerIOError> onError) {
            // Nothing in this class clears inUse again. Each instance can therefore start only one
            // asynchronous call, and a second CallAsync throws. Create a new caller for each
            // request.
            if ((this.inUse == false)) {
                this.inUse = true;
                this.onSuccess = onSuccess;
                // The private success method is registered, not onSuccess itself. The Channel's
                // typed reply callback can then be adapted to the parameterless Callback that the
                // user supplied.
                this.Channel.Call<Channel.VaultLoadArguments, Channel.PartnerPaySetTagOutput, PlayerIOError>(203, new Channel.VaultLoadArguments {
                            PartnerId = this.PartnerId}, new Callback<Channel.PartnerPaySetTagOutput>(this.success), onError);
                return;
            }
            // Reached only when CallAsync was already used on this instance; the request is not
            // sent again.
            throw new System.Exception("Caller already in use");
        }
        
        /// <summary>
        /// Ignores the reply object and only signals completion. A null onSuccess is allowed and
        /// simply means nobody is notified.
        /// </summary>
        private void success(Channel.PartnerPaySetTagOutput output) {
            if ((this.onSuccess != null)) {
                this.onSuccess();
            }
        }
    }

    /// <summary>
    /// Request body for the notifications refresh call. It carries one optional string,
    /// LastVersion, as protobuf field 1.
    /// </summary>
    public class NotificationsRefreshArgs : IProtobufMessage {
        private object cachedSizeId;
        private int cachedSize;
        private System.String lastVersion;
        
        public System.String LastVersion {
            get {
                return this.lastVersion;
            }
            set {
                this.lastVersion = value;
            }
        }
        
        /// <summary>
        /// A null LastVersion is left out of the encoding. An empty string is still written as
        /// field 1 with a zero length, so the receiver can tell it apart from a missing value.
        /// </summary>
        public void Serialize(ProtobufWriter writer, object sizeCacheId) {
            if ((this.LastVersion != null)) {
                // On the wire, field 1 with the length-delimited type is the key byte 0x0A. For
                // "abc" the output is 0x0A, 0x03 and then the three characters, five bytes in all.
                writer.WriteTag(1, WireType.LengthDelimited);
                writer.WriteString(this.LastVersion);
            }
        }
        
        public void Deserialize(ProtobufReader reader) {
            int fieldNumber;
            WireType wireType;
            // The loop runs until the reader has no more headers. Fields may arrive in any order,
            // and a repeated field 1 overwrites the earlier value, so the last occurrence wins.
            while ((reader.ReadHeader(out fieldNumber, out wireType) == true)) {
                int num;
                num = fieldNumber;
                if ((num == 1)) {
                    if ((wireType == WireType.LengthDelimited)) {
                        this.LastVersion = reader.ReadString();
                    }
                    else {
                        // Field 1 with a wire type other than length-delimited is treated as a
                        // corrupt stream. The exception stops the read instead of misreading the
                        // bytes that follow.
                        throw new ProtobufException.InvalidProtobufStream(1, "LastVersion");
                    }
                }
                else {
                    // Unknown field numbers are skipped by their wire type. That keeps the reader
                    // aligned for any later fields.
                    reader.Skip(fieldNumber, wireType);
                }
            }
        }
        
        public int CalculateSize(object sizeCacheId) {
            // The value is reused only while the same key object is passed. If LastVersion changes
            // between CalculateSize and Serialize under one key, the stored size becomes stale.
            if ((this.cachedSizeId == sizeCacheId)) {
                return this.cachedSize;
            }
            int size = 0;
            if ((this.LastVersion != null)) {
                // Adds the key size and the string size. With "abc" the wire format gives one key
                // byte, one length byte and three data bytes, five in total.
                size = (size + (ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetStringSize(this.LastVersion)));
            }
            // The key and the size are stored together only after the sum is complete, so a later
            // hit always returns a fully computed value.
            this.cachedSizeId = sizeCacheId;
            this.cachedSize = size;
            return size;
        }
    }

    /// <summary>
    /// Reply to the refresh call: an optional Version string as field 1 and a repeated list of
    /// NotificationsEndpoint messages as field 2.
    /// </summary>
    public class NotificationsRefreshOutput : IProtobufMessage {
        private object cachedSizeId;
        private int cachedSize;
        private System.String version;
        private System.Collections.Generic.List<Channel.NotificationsEndpoint> endpoints;
        
        public System.String Version {
            get {
                return this.version;
            }
            set {
                this.version = value;
            }
        }
        
        public System.Collections.Generic.List<Channel.NotificationsEndpoint> Endpoints {
            get {
                return this.endpoints;
            }
            set {
                this.endpoints = value;
            }
        }
        
        public void Serialize(ProtobufWriter writer, object sizeCacheId) {
            if ((this.Version != null)) {
                writer.WriteTag(1, WireType.LengthDelimited);
                writer.WriteString(this.Version);
            }
            // Both a null list and an empty list encode to nothing. After a round trip the
            // receiver sees a null Endpoints either way.
            if (((this.Endpoints != null) 
                        && (0 < this.Endpoints.Count))) {
                System.Collections.Generic.List<Channel.NotificationsEndpoint> list;
                list = this.Endpoints;
                int listSize;
                listSize = list.Count;
                int i;
                i = 0;
                // The count is read once before the loop. Each element becomes its own field-2
                // record, which is how protobuf encodes repeated message fields.
                while ((i < listSize)) {
                    Channel.NotificationsEndpoint elem;
                    elem = list[i];
                    // Null entries are silently dropped. A list holding [a, null, b] arrives on
                    // the other side as [a, b], and CalculateSize leaves out the same entries so
                    // the two methods agree.
                    if ((elem != null)) {
                        writer.WriteTag(2, WireType.LengthDelimited);
                        // The same sizeCacheId is passed to the nested message, so its length
                        // prefix can use the size CalculateSize already stored for it under that
                        // key.
                        writer.WriteMessage(elem, sizeCacheId);
                    }
                    i = (i + 1);
                }
            }
        }
        
        public void Deserialize(ProtobufReader reader) {
            int fieldNumber;
            WireType wireType;
            while ((reader.ReadHeader(out fieldNumber, out wireType) == true)) {
                int num;
                num = fieldNumber;
                // Field 1 replaces Version each time it appears, while field 2 below appends. The
                // two behave differently when the same field is seen more than once.
                if ((num == 1)) {
                    if ((wireType == WireType.LengthDelimited)) {
                        this.Version = reader.ReadString();
                    }
                    else {
                        throw new ProtobufException.InvalidProtobufStream(1, "Version");
                    }
                }
                else {
                    if ((num == 2)) {
                        if ((wireType == WireType.LengthDelimited)) {
                            // The list is created only when the first endpoint arrives. A reply
                            // without field 2 leaves Endpoints null rather than empty, so readers
                            // must check for null.
                            if ((this.Endpoints == null)) {
                                this.Endpoints = new System.Collections.Generic.List<Channel.NotificationsEndpoint>();
                            }
                            // A new NotificationsEndpoint is built for every occurrence and filled
                            // by ReadMessage from its length-delimited body. Deserializing into an
                            // instance that already holds endpoints appends to them instead of
                            // replacing them.
                            this.Endpoints.Add(reader.ReadMessage<Channel.NotificationsEndpoint>(new Channel.NotificationsEndpoint()));
                        }
                        else {
                            throw new ProtobufException.InvalidProtobufStream(2, "Endpoints");
                        }
                    }
                    else {
                        // Skipping unknown numbers lets this reader accept replies that carry
                        // fields it does not declare.
                        reader.Skip(fieldNumber, wireType);
                    }
                }
            }
        }
        
        public int CalculateSize(object sizeCacheId) {
            // Uses the same reference-equality cache as the other messages in this file. Changing
            // Version or Endpoints between size and write under one key leaves the stored size out
            // of date.
            if ((this.cachedSizeId == sizeCacheId)) {
                return this.cachedSize;
            }
            int size;
            size = 0;
            if ((this.Version != null)) {
                size = (size + (ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetStringSize(this.Version)));
            }
            if (((this.Endpoints != null) 
                        && (0 < this.Endpoints.Count))) {
                System.Collections.Generic.List<Channel.NotificationsEndpoint> list;
                list = this.Endpoints;
                int listSize;
                listSize = list.Count;
                int i;
                i = 0;
                while ((i < listSize)) {
                    Channel.NotificationsEndpoint elem;
                    elem = list[i];
                    if ((elem != null)) {
                        // Each element adds its key plus its message size. For two endpoints of 7
                        // bytes each, the wire format needs a 0x12 key and a 0x07 length before
                        // each one, 9 bytes per endpoint and 18 in all.
                        size = (size + (ProtobufSizeCalculator.GetTagSize(2) + ProtobufSizeCalculator.GetMessageSize(elem, sizeCacheId)));
                    }
                    i = (i + 1);
                }
            }
            // The nested sizes were computed under the same key, so a Serialize that follows can
            // reuse them without walking the elements again.
            this.cachedSizeId = sizeCacheId;
            this.cachedSize = size;
            return size;
        }
    }

    /// <summary>
    /// One notification endpoint, written as fields 1 to 4: two optional strings, a repeated list
    /// of KeyValue configuration entries, and a boolean Enabled flag.
    /// </summary>
    public class NotificationsEndpoint : IProtobufMessage {
        private object cachedSizeId;
        private int cachedSize;
        private System.String type;
        private System.String identifier;
        private System.Collections.Generic.List<Channel.KeyValue> configuration;
        /// <summary>
        /// A plain bool defaults to false. Because false is never written, a decoded endpoint shows
        /// false both when the sender sent false and when it left the field out.
        /// </summary>
        private bool enabled;
        
        public System.String Type {
            get {
                return this.type;
            }
            set {
                this.type = value;
            }
        }
        
        public System.String Identifier {
            get {
                return this.identifier;
            }
            set {
                this.identifier = value;
            }
        }
        
        public System.Collections.Generic.List<Channel.KeyValue> Configuration {
            get {
                return this.configuration;
            }
            set {
                this.configuration = value;
            }
        }
        
        public bool Enabled {
            get {
                return this.enabled;
            }
            set {
                this.enabled = value;
            }
        }
        
        public void Serialize(ProtobufWriter writer, object sizeCacheId) {
            // Fields are written in ascending number order. Type is field 1 and Identifier is
            // field 2, and each is left out only when it is null.
            if ((this.Type != null)) {
                writer.WriteTag(1, WireType.LengthDelimited);
                writer.WriteString(this.Type);
            }
            if ((this.Identifier != null)) {
                writer.WriteTag(2, WireType.LengthDelimited);
                writer.WriteString(this.Identifier);
            }
            // Configuration follows the same rule as the other lists: a null or empty list writes
            // nothing, and null entries are skipped one by one.
            if (((this.Configuration != null) 
                        && (0 < this.Configuration.Count))) {
                System.Collections.Generic.List<Channel.KeyValue> list;
                list = this.Configuration;
                int listSize;
                listSize = list.Count;
                int i;
                i = 0;
                while ((i < listSize)) {
                    Channel.KeyValue elem;
                    elem = list[i];
                    if ((elem != null)) {
                        // Each KeyValue is its own field-3 record with key byte 0x1A, the length
                        // of the nested message, and then the message body.
                        writer.WriteTag(3, WireType.LengthDelimited);
                        writer.WriteMessage(elem, sizeCacheId);
                    }
                    i = (i + 1);
                }
            }
            // Only true is written. A false flag costs no bytes and decodes to the default false.
            if ((this.Enabled == true)) {
                // Field 4 as a varint has the key byte 0x20, and true follows as 0x01, so an
                // enabled flag takes two bytes on the wire.
                writer.WriteTag(4, WireType.Varint);
                writer.WriteBool(this.Enabled);
            }
        }
        
        public void Deserialize(ProtobufReader reader) {
            int fieldNumber;
            WireType wireType;
            // Type, Identifier and Enabled keep the last value seen, while Configuration appends
            // one entry for each field-3 record.
            while ((reader.ReadHeader(out fieldNumber, out wireType) == true)) {
                int num;
                num = fieldNumber;
                if ((num == 1)) {
                    if ((wireType == WireType.LengthDelimited)) {
                        this.Type = reader.ReadString();
                    }
                    else {
                        throw new ProtobufException.InvalidProtobufStream(1, "Type");
                    }
                }
                else {
                    if ((num == 2)) {
                        if ((wireType == WireType.LengthDelimited)) {
                            this.Identifier = reader.ReadString();
                        }
                        else {
                            throw new ProtobufException.InvalidProtobufStream(2, "Identifier");
                        }
                    }
                    else {
                        if ((num == 3)) {
                            if ((wireType == WireType.LengthDelimited)) {
                                // Configuration is created lazily, as Endpoints is elsewhere in
                                // this file. An endpoint received without configuration entries
                                // has a null list.
                                if ((this.Configuration == null)) {
                                    this.Configuration = new System.Collections.Generic.List<Channel.KeyValue>();
                                }
                                this.Configuration.Add(reader.ReadMessage<Channel.KeyValue>(new Channel.KeyValue()));
                            }
                            else {
                                throw new ProtobufException.InvalidProtobufStream(3, "Configuration");
                            }
                        }
                        else {
                            if ((num == 4)) {
                                if ((wireType == WireType.Varint)) {
                                    // Enabled must arrive as a varint. Any other wire type for
                                    // field 4 throws instead of being converted.
                                    this.Enabled = reader.ReadBool();
                                }
                                else {
                                    throw new ProtobufException.InvalidProtobufStream(4, "Enabled");
                                }
                            }
                            else {
                                // Unknown fields are skipped, so an endpoint carrying extra fields
                                // still parses.
                                reader.Skip(fieldNumber, wireType);
                            }
                        }
                    }
                }
            }
        }
        
        public int CalculateSize(object sizeCacheId) {
            // A hit returns the stored size for this key. Editing Type, Identifier, Configuration
            // or Enabled under the same key leaves that value stale.
            if ((this.cachedSizeId == sizeCacheId)) {
                return this.cachedSize;
            }
            int size;
            size = 0;
            if ((this.Type != null)) {
                size = (size + (ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetStringSize(this.Type)));
            }
            if ((this.Identifier != null)) {
                size = (size + (ProtobufSizeCalculator.GetTagSize(2) + ProtobufSizeCalculator.GetStringSize(this.Identifier)));
            }
            if (((this.Configuration != null) 
                        && (0 < this.Configuration.Count))) {
                System.Collections.Generic.List<Channel.KeyValue> list;
                list = this.Configuration;
                int listSize;
                listSize = list.Count;
                int i;
                i = 0;
                while ((i < listSize)) {
                    Channel.KeyValue elem;
                    elem = list[i];
                    if ((elem != null)) {
                        // Each configuration entry adds its key plus its message size. An entry
                        // whose body is 4 bytes adds 0x1A, 0x04 and the 4 body bytes, 6 in all.
                        size = (size + (ProtobufSizeCalculator.GetTagSize(3) + ProtobufSizeCalculator.GetMessageSize(elem, sizeCacheId)));
                    }
                    i = (i + 1);
                }
            }
            if ((this.Enabled == true)) {
                // The flag adds nothing when false and two bytes when true, matching the branch in
                // Serialize.
                size = (size + (ProtobufSizeCalculator.GetTagSize(4) + ProtobufSizeCalculator.GetBoolSize(this.Enabled)));
            }
            this.cachedSizeId = sizeCacheId;
            this.cachedSize = size;
            return size;
        }
    }

    /// <summary>
    /// Base for refresh callers. A subclass supplies Convert to turn NotificationsRefreshOutput
    /// into T, in the same way AuthenticateCall supplies Convert for
    /// Channel.AuthenticateCaller&lt;Client&gt;.
    /// </summary>
    public abstract class NotificationsRefreshCaller<T> {
        public Channel Channel;
        private bool inUse;
        private Callback<T> onSuccess;
        /// <summary>
        /// Sent as the request's LastVersion. Null leaves field 1 out of the request.
        /// </summary>
        public string LastVersion;
        
        /// <summary>
        /// Called once for each reply, on both the synchronous and the asynchronous path, so every
        /// T comes from a single conversion.
        /// </summary>
        public abstract T Convert(Channel.NotificationsRefreshOutput output);
        
        /// <summary>
        /// Blocks on Channel.Call and passes its reply straight to Convert. Any failure in the call
        /// comes from Channel.Call itself, because nothing here catches it.
        /// </summary>
        public T Call() {
            return this.Convert(this.Channel.Call<Channel.NotificationsRefreshArgs, Channel.NotificationsRefreshOutput, PlayerIOError>(213, new Channel.NotificationsRefreshArgs {
                            LastVersion = this.LastVersion}));
        }
        
        /// <summary>
        /// Single-use, like every caller in this file: inUse is set on the first call and nothing
        /// here clears it, so a second CallAsync throws.
        /// </summary>
        public void CallAsync(Callback<T> onSuccess, Callback<PlayerIOError> onError) {
            if ((this.inUse == false)) {
                this.inUse = true;
                this.onSuccess = onSuccess;
                // A new NotificationsRefreshArgs is built from LastVersion at call time. Changing
                // the field afterwards does not affect a request already started.
                this.Channel.Call<Channel.NotificationsRefreshArgs, Channel.NotificationsRefreshOutput, PlayerIOError>(213, new Channel.NotificationsRefreshArgs {
                            LastVersion = this.LastVersion}, new Callback<Channel.NotificationsRefreshOutput>(this.success), onError);
                return;
            }
            throw new System.Exception("Caller already in use");
        }
        
        /// <summary>
        /// Convert runs before onSuccess is checked, so it runs even when no success callback was
        /// given. If Convert throws, onSuccess is never called.
        /// </summary>
        private void success(Channel.NotificationsRefreshOutput output) {
            T convertedOutput;
            convertedOutput = this.Convert(output);
            if ((this.onSuccess != null)) {
                this.onSuccess(convertedOutput);
            }
        }
    }

    /// <summary>
    /// Request body for registering endpoints: the client's LastVersion as field 1 and the
    /// endpoints to register as repeated field 2.
    /// </summary>
    public class NotificationsRegisterEndpointsArgs : IProtobufMessage {
        private object cachedSizeId;
        private int cachedSize;
        private System.String lastVersion;
        private System.Collections.Generic.List<Channel.NotificationsEndpoint> endpoints;
        
        public System.String LastVersion {
            get {
                return this.lastVersion;
            }
            set {
                this.lastVersion = value;
            }
        }
        
        public System.Collections.Generic.List<Channel.NotificationsEndpoint> Endpoints {
            get {
                return this.endpoints;
            }
            set {
                this.endpoints = value;
            }
        }
        
        /// <summary>
        /// LastVersion is written first and then each non-null endpoint. Null entries are dropped
        /// here and in CalculateSize alike.
        /// </summary>
        public void Serialize(ProtobufWriter writer, object sizeCacheId) {
            if ((this.LastVersion != null)) {
                writer.WriteTag(1, WireType.LengthDelimited);
                writer.WriteString(this.LastVersion);
            }
            if (((this.Endpoints != null) 
                        && (0 < this.Endpoints.Count))) {
                System.Collections.Generic.List<Channel.NotificationsEndpoint> list;
                list = this.Endpoints;
                int listSize;
                listSize = list.Count;
                int i;
                i = 0;
                while ((i < listSize)) {
                    Channel.NotificationsEndpoint elem;
                    elem = list[i];
                    if ((elem != null)) {
                        // Each endpoint becomes a separate field-2 record with key 0x12, the body
                        // length, and then the endpoint's own fields 1 to 4.
                        writer.WriteTag(2, WireType.LengthDelimited);
                        writer.WriteMessage(elem, sizeCacheId);
                    }
                    i = (i + 1);
                }
            }
        }
        
        public void Deserialize(ProtobufReader reader) {
            int fieldNumber;
            WireType wireType;
            // Same reading rules as the refresh reply: field 1 is replaced on each occurrence,
            // field 2 appends, and unknown numbers are skipped.
            while ((reader.ReadHeader(out fieldNumber, out wireType) == true)) {
                int num;
                num = fieldNumber;
                if ((num == 1)) {
                    if ((wireType == WireType.LengthDelimited)) {
                        this.LastVersion = reader.ReadString();
                    }
                    else {
                        throw new ProtobufException.InvalidProtobufStream(1, "LastVersion");
                    }
                }
                else {
                    if ((num == 2)) {
                        if ((wireType == WireType.LengthDelimited)) {
                            // Created on the first field-2 record only. A request without
                            // endpoints leaves Endpoints null.
                            if ((this.Endpoints == null)) {
                                this.Endpoints = new System.Collections.Generic.List<Channel.NotificationsEndpoint>();
                            }
                            this.Endpoints.Add(reader.ReadMessage<Channel.NotificationsEndpoint>(new Channel.NotificationsEndpoint()));
                        }
                        else {
                            throw new ProtobufException.InvalidProtobufStream(2, "Endpoints");
                        }
                    }
                    else {
                        reader.Skip(fieldNumber, wireType);
                    }
                }
            }
        }
        
        public int CalculateSize(object sizeCacheId) {
            // Cached by the reference of sizeCacheId. Each endpoint's size is then also cached
            // under the same key inside GetMessageSize.
            if ((this.cachedSizeId == sizeCacheId)) {
                return this.cachedSize;
            }
            int size;
            size = 0;
            if ((this.LastVersion != null)) {
                size = (size + (ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetStringSize(this.LastVersion)));
            }
            if (((this.Endpoints != null) 
                        && (0 < this.Endpoints.Count))) {
                System.Collections.Generic.List<Channel.NotificationsEndpoint> list;
                list = this.Endpoints;
                int listSize;
                listSize = list.Count;
                int i;
                i = 0;
                while ((i < listSize)) {
                    Channel.NotificationsEndpoint elem;
                    elem = list[i];
                    if ((elem != null)) {
                        // Sums the per-endpoint costs. Three endpoints of 10 bytes each cost 12
                        // bytes apiece (key, length, body), 36 in all, plus whatever LastVersion
                        // adds.
                        size = (size + (ProtobufSizeCalculator.GetTagSize(2) + ProtobufSizeCalculator.GetMessageSize(elem, sizeCacheId)));
                    }
                    i = (i + 1);
                }
            }
            this.cachedSizeId = sizeCacheId;
            this.cachedSize = size;
            return size;
        }
    }

    /// <summary>
    /// Reply to the register call, with the same field layout as NotificationsRefreshOutput:
    /// Version as field 1 and repeated endpoints as field 2.
    /// </summary>
    public class NotificationsRegisterEndpointsOutput : IProtobufMessage {
        private object cachedSizeId;
        private int cachedSize;
        private System.String version;
        private System.Collections.Generic.List<Channel.NotificationsEndpoint> endpoints;
        
        public System.String Version {
            get {
                return this.version;
            }
            set {
                this.version = value;
            }
        }
        
        public System.Collections.Generic.List<Channel.NotificationsEndpoint> Endpoints {
            get {
                return this.endpoints;
            }
            set {
                this.endpoints = value;
            }
        }
        
        /// <summary>
        /// Encodes in the same way as the refresh reply, so the two types produce identical bytes
        /// for identical contents.
        /// </summary>
        public void Serialize(ProtobufWriter writer, object sizeCacheId) {
            if ((this.Version != null)) {
                writer.WriteTag(1, WireType.LengthDelimited);
                writer.WriteString(this.Version);
            }
            if (((this.Endpoints != null) 
                        && (0 < this.Endpoints.Count))) {
                System.Collections.Generic.List<Channel.NotificationsEndpoint> list;
                list = this.Endpoints;
                int listSize;
                listSize = list.Count;
                int i;
                i = 0;
                while ((i < listSize)) {
                    Channel.NotificationsEndpoint elem;
                    elem = list[i];
                    if ((elem != null)) {
                        writer.WriteTag(2, WireType.LengthDelimited);
                        writer.WriteMessage(elem, sizeCacheId);
                    }
                    i = (i + 1);
                }
            }
        }
        
        public void Deserialize(ProtobufReader reader) {
            int fieldNumber;
            WireType wireType;
            // Appends to any existing Endpoints list. Reuse a fresh instance for each reply to
            // avoid mixing the endpoints of two replies.
            while ((reader.ReadHeader(out fieldNumber, out wireType) == true)) {
                int num;
                num = fieldNumber;
                if ((num == 1)) {
                    if ((wireType == WireType.LengthDelimited)) {
                        this.Version = reader.ReadString();
                    }
                    else {
                        throw new ProtobufException.InvalidProtobufStream(1, "Version");
                    }
                }
                else {
                    if ((num == 2)) {
                        if ((wireType == WireType.LengthDelimited)) {
                            // Endpoints stays null when the reply lists none, so a Convert
                            // implementation has to handle a null list.
                            if ((this.Endpoints == null)) {
                                this.Endpoints = new System.Collections.Generic.List<Channel.NotificationsEndpoint>();
                            }
                            this.Endpoints.Add(reader.ReadMessage<Channel.NotificationsEndpoint>(new Channel.NotificationsEndpoint()));
                        }
                        else {
                            throw new ProtobufException.InvalidProtobufStream(2, "Endpoints");
                        }
                    }
                    else {
                        reader.Skip(fieldNumber, wireType);
                    }
                }
            }
        }
        
        public int CalculateSize(object sizeCacheId) {
            // A cache hit skips the walk over Endpoints. Mutating the list after sizing under the
            // same key makes the returned size wrong.
            if ((this.cachedSizeId == sizeCacheId)) {
                return this.cachedSize;
            }
            int size;
            size = 0;
            if ((this.Version != null)) {
                size = (size + (ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetStringSize(this.Version)));
            }
            if (((this.Endpoints != null) 
                        && (0 < this.Endpoints.Count))) {
                System.Collections.Generic.List<Channel.NotificationsEndpoint> list;
                list = this.Endpoints;
                int listSize;
                listSize = list.Count;
                int i;
                i = 0;
                while ((i < listSize)) {
                    Channel.NotificationsEndpoint elem;
                    elem = list[i];
                    if ((elem != null)) {
                        size = (size + (ProtobufSizeCalculator.GetTagSize(2) + ProtobufSizeCalculator.GetMessageSize(elem, sizeCacheId)));
                    }
                    i = (i + 1);
                }
            }
            this.cachedSizeId = sizeCacheId;
            this.cachedSize = size;
            return size;
        }
    }

    /// <summary>
    /// Base for register-endpoints callers. It carries LastVersion and the endpoints to send, and a
    /// subclass turns the reply into T through Convert.
    /// </summary>
    public abstract class NotificationsRegisterEndpointsCaller<T> {
        public Channel Channel;
        private bool inUse;
        private Callback<T> onSuccess;
        public string LastVersion;
        /// <summary>
        /// The object initializer assigns this same list object to the request without copying it.
        /// Edits made to it after Call or CallAsync therefore affect the request object that was
        /// handed over.
        /// </summary>
        public System.Collections.Generic.List<Channel.NotificationsEndpoint> Endpoints;
        
        public abstract T Convert(Channel.NotificationsRegisterEndpointsOutput output);
        
        /// <summary>
        /// Sends both fields and converts the reply at once. The call blocks until Channel.Call
        /// returns.
        /// </summary>
        public T Call() {
            return this.Convert(this.Channel.Call<Channel.NotificationsRegisterEndpointsArgs, Channel.NotificationsRegisterEndpointsOutput, PlayerIOError>(216, new Channel.NotificationsRegisterEndpointsArgs {
                            LastVersion = this.LastVersion, 
                            Endpoints = this.Endpoints}));
        }
        
        /// <summary>
        /// Stores onSuccess and marks the caller used before calling the Channel. If the Channel
        /// call itself throws, the caller still stays marked as used.
        /// </summary>
        public void CallAsync(Callback<T> onSuccess, Callback<PlayerIOError> onError) {
            if ((this.inUse == false)) {
                this.inUse = true;
                this.onSuccess = onSuccess;
                // onError is passed through untouched, so errors never pass through Convert or
                // success.
                this.Channel.Call<Channel.NotificationsRegisterEndpointsArgs, Channel.NotificationsRegisterEndpointsOutput, PlayerIOError>(216, new Channel.NotificationsRegisterEndpointsArgs {
                            LastVersion = this.LastVersion, 
                            Endpoints = this.Endpoints}, new Callback<Channel.NotificationsRegisterEndpointsOutput>(this.success), onError);
                return;
            }
            throw new System.Exception("Caller already in use");
        }
        
        /// <summary>
        /// Converts first and then notifies. A null onSuccess still costs one Convert call, whose
        /// result is thrown away.
        /// </summary>
        private void success(Channel.NotificationsRegisterEndpointsOutput output) {
            T convertedOutput;
            convertedOutput = this.Convert(output);
            if ((this.onSuccess != null)) {
                this.onSuccess(convertedOutput);
            }
        }
    }

    /// <summary>
    /// Request body for sending notifications: a single repeated list of Notification messages as
    /// field 1.
    /// </summary>
    public class NotificationsSendArgs : IProtobufMessage {
        private object cachedSizeId;
        private int cachedSize;
        private System.Collections.Generic.List<Channel.Notification> notifications;
        
        public System.Collections.Generic.List<Channel.Notification> Notifications {
            get {
                return this.notifications;
            }
            set {
                this.notifications = value;
            }
        }
        
        /// <summary>
        /// An empty or null list sends an empty body. The request still goes out, but it carries no
        /// notifications.
        /// </summary>
        public void Serialize(ProtobufWriter writer, object sizeCacheId) {
            if (((this.Notifications != null) 
                        && (0 < this.Notifications.Count))) {
                System.Collections.Generic.List<Channel.Notification> list;
                list = this.Notifications;
                int listSize;
                listSize = list.Count;
                int i;
                i = 0;
                while ((i < listSize)) {
                    Channel.Notification elem;
                    elem = list[i];
                    if ((elem != null)) {
                        // Each notification is one field-1 record with key 0x0A, followed by its
                        // length and the encoded Recipient, EndpointType and data lists.
                        writer.WriteTag(1, WireType.LengthDelimited);
                        writer.WriteMessage(elem, sizeCacheId);
                    }
                    i = (i + 1);
                }
            }
        }
        
        public void Deserialize(ProtobufReader reader) {
            int fieldNumber;
            WireType wireType;
            while ((reader.ReadHeader(out fieldNumber, out wireType) == true)) {
                int num;
                num = fieldNumber;
                // Every field-1 record appends one Notification. Any other wire type for field 1
                // throws.
                if ((num == 1)) {
                    if ((wireType == WireType.LengthDelimited)) {
                        if ((this.Notifications == null)) {
                            this.Notifications = new System.Collections.Generic.List<Channel.Notification>();
                        }
                        // A fresh Notification is created for each record, so entries never share
                        // state with each other.
                        this.Notifications.Add(reader.ReadMessage<Channel.Notification>(new Channel.Notification()));
                    }
                    else {
                        throw new ProtobufException.InvalidProtobufStream(1, "Notifications");
                    }
                }
                else {
                    reader.Skip(fieldNumber, wireType);
                }
            }
        }
        
        public int CalculateSize(object sizeCacheId) {
            // Cached by key reference like every message in this file. Adding a notification after
            // sizing under the same key leaves the stored size too small.
            if ((this.cachedSizeId == sizeCacheId)) {
                return this.cachedSize;
            }
            int size;
            size = 0;
            if (((this.Notifications != null) 
                        && (0 < this.Notifications.Count))) {
                System.Collections.Generic.List<Channel.Notification> list;
                list = this.Notifications;
                int listSize;
                listSize = list.Count;
                int i;
                i = 0;
                while ((i < listSize)) {
                    Channel.Notification elem;
                    elem = list[i];
                    if ((elem != null)) {
                        // Adds key plus message size for each non-null entry. Two notifications of
                        // 20 bytes each cost 22 bytes apiece, 44 bytes in all.
                        size = (size + (ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetMessageSize(elem, sizeCacheId)));
                    }
                    i = (i + 1);
                }
            }
            this.cachedSizeId = sizeCacheId;
            this.cachedSize = size;
            return size;
        }
    }

    /// <summary>
    /// One notification: an optional Recipient and EndpointType as fields 1 and 2, followed by two
    /// repeated payload lists, KeyValue entries as field 3 and ObjectProperty entries as field 4.
    /// </summary>
    public class Notification : IProtobufMessage {
        private object cachedSizeId;
        private int cachedSize;
        private System.String recipient;
        private System.String endpointType;
        /// <summary>
        /// OldKeyValueData and Data are independent lists under different field numbers. Both are
        /// written when both are set, and neither replaces the other.
        /// </summary>
        private System.Collections.Generic.List<Channel.KeyValue> oldKeyValueData;
        private System.Collections.Generic.List<Channel.ObjectProperty> data;
        
        public System.String Recipient {
            get {
                return this.recipient;
            }
            set {
                this.recipient = value;
            }
        }
        
        public System.String EndpointType {
            get {
                return this.endpointType;
            }
            set {
                this.endpointType = value;
            }
        }
        
        public System.Collections.Generic.List<Channel.KeyValue> OldKeyValueData {
            get {
                return this.oldKeyValueData;
            }
            set {
                this.oldKeyValueData = value;
            }
        }
        
        public System.Collections.Generic.List<Channel.ObjectProperty> Data {
            get {
                return this.data;
            }
            set {
                this.data = value;
            }
        }
        
        /// <summary>
        /// Writes Recipient, EndpointType, then every KeyValue and every ObjectProperty, in field
        /// order. Null strings, null or empty lists, and null list entries are all left out.
        /// </summary>
        public void Serialize(ProtobufWriter writer, object sizeCacheId) {
            if ((this.Recipient != null)) {
                writer.WriteTag(1, WireType.LengthDelimited);
                writer.WriteString(this.Recipient);
            }
            if ((this.EndpointType != null)) {
                writer.WriteTag(2, WireType.LengthDelimited);
                writer.WriteString(this.EndpointType);
            }
            if (((this.OldKeyValueData != null) 
                        && (0 < this.OldKeyValueData.Count))) {
                System.Collections.Generic.List<Channel.KeyValue> list;
                list = this.OldKeyValueData;
                int listSize;
                listSize = list.Count;
                int i;
                i = 0;
                while ((i < listSize)) {
                    Channel.KeyValue elem;
                    elem = list[i];
                    if ((elem != null)) {
                        // KeyValue entries use key 0x1A, field 3 length-delimited.
                        writer.WriteTag(3, WireType.LengthDelimited);
                        writer.WriteMessage(elem, sizeCacheId);
                    }
                    i = (i + 1);
                }
            }
            if (((this.Data != null) 
                        && (0 < this.Data.Count))) {
                System.Collections.Generic.List<Channel.ObjectProperty> list;
                list = this.Data;
                int listSize;
                listSize = list.Count;
                int i;
                i = 0;
                while ((i < listSize)) {
                    Channel.ObjectProperty elem;
                    elem = list[i];
                    if ((elem != null)) {
                        // ObjectProperty entries use key 0x22, field 4 length-delimited, and nest
                        // with the same sizeCacheId.
                        writer.WriteTag(4, WireType.LengthDelimited);
                        writer.WriteMessage(elem, sizeCacheId);
                    }
                    i = (i + 1);
                }
            }
        }
        
        public void Deserialize(ProtobufReader reader) {
            int fieldNumber;
            WireType wireType;
            // The strings keep the last value seen. Both lists append one entry per record, and
            // each is created when its first record arrives.
            while ((reader.ReadHeader(out fieldNumber, out wireType) == true)) {
                int num;
                num = fieldNumber;
                if ((num == 1)) {
                    if ((wireType == WireType.LengthDelimited)) {
                        this.Recipient = reader.ReadString();
                    }
                    else {
                        throw new ProtobufException.InvalidProtobufStream(1, "Recipient");
                    }
                }
                else {
                    if ((num == 2)) {
                        if ((wireType == WireType.LengthDelimited)) {
                            this.EndpointType = reader.ReadString();
                        }
                        else {
                            throw new ProtobufException.InvalidProtobufStream(2, "EndpointType");
                        }
                    }
                    else {
                        if ((num == 3)) {
                            if ((wireType == WireType.LengthDelimited)) {
                                if ((this.OldKeyValueData == null)) {
                                    this.OldKeyValueData = new System.Collections.Generic.List<Channel.KeyValue>();
                                }
                                // Each field-3 record becomes a new KeyValue read from its own
                                // length-delimited body.
                                this.OldKeyValueData.Add(reader.ReadMessage<Channel.KeyValue>(new Channel.KeyValue()));
                            }
                            else {
                                throw new ProtobufException.InvalidProtobufStream(3, "OldKeyValueData");
                            }
                        }
                        else {
                            if ((num == 4)) {
                                if ((wireType == WireType.LengthDelimited)) {
                                    if ((this.Data == null)) {
                                        this.Data = new System.Collections.Generic.List<Channel.ObjectProperty>();
                                    }
                                    // Each field-4 record becomes a new ObjectProperty. A
                                    // notification that contains only old-style entries leaves
                                    // Data null.
                                    this.Data.Add(reader.ReadMessage<Channel.ObjectProperty>(new Channel.ObjectProperty()));
                                }
                                else {
                                    throw new ProtobufException.InvalidProtobufStream(4, "Data");
                                }
                            }
                            else {
                                // Unknown numbers are skipped, so a notification with extra fields
                                // still reads cleanly.
                                reader.Skip(fieldNumber, wireType);
                            }
                        }
                    }
                }
            }
        }
        
        public int CalculateSize(object sizeCacheId) {
            // Returns the stored size for a matching key. Both nested lists are sized under that
            // same key, so a later Serialize can reuse every inner size.
            if ((this.cachedSizeId == sizeCacheId)) {
                return this.cachedSize;
            }
            int size;
            size = 0;
            if ((this.Recipient != null)) {
                size = (size + (ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetStringSize(this.Recipient)));
            }
            if ((this.EndpointType != null)) {
                // Recipient "ab" with EndpointType "x" costs 4 bytes (0x0A, 0x02 and two bytes)
                // plus 3 bytes (0x12, 0x01 and one byte), 7 bytes before any list entries.
                size = (size + (ProtobufSizeCalculator.GetTagSize(2) + ProtobufSizeCalculator.GetStringSize(this.EndpointType)));
            }
            if (((this.OldKeyValueData != null) 
                        && (0 < this.OldKeyValueData.Count))) {
                System.Collections.Generic.List<Channel.KeyValue> list;
                list = this.OldKeyValueData;
                int listSize;
                listSize = list.Count;
                int i;
                i = 0;
                while ((i < listSize)) {
                    Channel.KeyValue elem;
                    elem = list[i];
                    if ((elem != null)) {
                        size = (size + (ProtobufSizeCalculator.GetTagSize(3) + ProtobufSizeCalculator.GetMessageSize(elem, sizeCacheId)));
                    }
                    i = (i + 1);
                }
            }
            if (((this.Data != null) 
                        && (0 < this.Data.Count))) {
                System.Collections.Generic.List<Channel.ObjectProperty> list;
                list = this.Data;
                int listSize;
                listSize = list.Count;
                int i;
                i = 0;
                while ((i < listSize)) {
                    Channel.ObjectProperty elem;
                    elem = list[i];
                    if ((elem != null)) {
                        // Each ObjectProperty adds its key plus its message size. A null entry
                        // adds nothing here, just as it writes nothing in Serialize.
                        size = (size + (ProtobufSizeCalculator.GetTagSize(4) + ProtobufSizeCalculator.GetMessageSize(elem, sizeCacheId)));
                    }
                    i = (i + 1);
                }
            }
            this.cachedSizeId = sizeCacheId;
            this.cachedSize = size;
            return size;
        }
    }

    /// <summary>
    /// Empty reply to the send call. It writes nothing and discards whatever fields arrive.
    /// </summary>
    public class NotificationsSendOutput : IProtobufMessage {
        private object cachedSizeId;
        private int cachedSize;
        
        /// <summary>
        /// No fields exist, so nothing is written.
        /// </summary>
        public void Serialize(ProtobufWriter writer, object sizeCacheId) {
        }
        
        public void Deserialize(ProtobufReader reader) {
            int fieldNumber;
            WireType wireType;
            // Every field is skipped until the input ends. The reply carries no values to keep.
            while ((reader.ReadHeader(out fieldNumber, out wireType) == true)) {
                reader.Skip(fieldNumber, wireType);
            }
        }
        
        public int CalculateSize(object sizeCacheId) {
            // Always yields zero. The key is still stored so that repeat calls return immediately.
            if ((this.cachedSizeId == sizeCacheId)) {
                return this.cachedSize;
            }
            int size = 0;
            this.cachedSizeId = sizeCacheId;
            this.cachedSize = size;
            return size;
        }
    }

    /// <summary>
    /// Sends the Notifications list and reports only completion, because the reply holds no data.
    /// </summary>
    public class NotificationsSendCaller {
        public Channel Channel;
        private bool inUse;
        private Callback onSuccess;
        /// <summary>
        /// Handed to the request by reference, not copied, like Endpoints in the register caller.
        /// </summary>
        public System.Collections.Generic.List<Channel.Notification> Notifications;
        
        /// <summary>
        /// Sends synchronously and discards the reply object.
        /// </summary>
        public void Call() {
            this.Channel.Call<Channel.NotificationsSendArgs, Channel.NotificationsSendOutput, PlayerIOError>(219, new Channel.NotificationsSendArgs {
                        Notifications = this.Notifications});
        }
        
        /// <summary>
        /// Single-use: the first call sets inUse, and any later CallAsync on this instance throws.
        /// </summary>
        public void CallAsync(Callback onSuccess, Callback<PlayerIOError> onError) {
            if ((this.inUse == false)) {
                this.inUse = true;
                this.onSuccess = onSuccess;
                // The request is built from the list as it is at this moment. onError goes
                // directly to the Channel.
                this.Channel.Call<Channel.NotificationsSendArgs, Channel.NotificationsSendOutput, PlayerIOError>(219, new Channel.NotificationsSendArgs {
                            Notifications = this.Notifications}, new Callback<Channel.NotificationsSendOutput>(this.success), onError);
                return;
            }
            throw new System.Exception("Caller already in use");
        }
        
        /// <summary>
        /// The empty reply is ignored, and the parameterless onSuccess is called when it is set.
        /// </summary>
        private void success(Channel.NotificationsSendOutput output) {
            if ((this.onSuccess != null)) {
                this.onSuccess();
            }
        }
    }

    /// <summary>
    /// Request body for toggling endpoints: LastVersion as field 1, a repeated list of Endpoint
    /// messages as field 2, and Enabled as field 3. The list holds Endpoint, not
    /// NotificationsEndpoint.
    /// </summary>
    public class NotificationsToggleEndpointsArgs : IProtobufMessage {
        private object cachedSizeId;
        private int cachedSize;
        private System.String lastVersion;
        private System.Collections.Generic.List<Channel.Endpoint> endpoints;
        /// <summary>
        /// false is the default and is never written. A request that disables endpoints therefore
        /// carries no field 3 at all, and the receiver sees false only because the field is absent.
        /// </summary>
        private bool enabled;
        
        public System.String LastVersion {
            get {
                return this.lastVersion;
            }
            set {
                this.lastVersion = value;
            }
        }
        
        public System.Collections.Generic.List<Channel.Endpoint> Endpoints {
            get {
                return this.endpoints;
            }
            set {
                this.endpoints = value;
            }
        }
        
        public bool Enabled {
            get {
                return this.enabled;
            }
            set {
                this.enabled = value;
            }
        }
        
        /// <summary>
        /// Writes fields in order 1, 2, 3. Each part is left out by the same null, empty and false
        /// rules as the other messages here.
        /// </summary>
        public void Serialize(ProtobufWriter writer, object sizeCacheId) {
            if ((this.LastVersion != null)) {
                writer.WriteTag(1, WireType.LengthDelimited);
                writer.WriteString(this.LastVersion);
            }
            if (((this.Endpoints != null) 
                        && (0 < this.Endpoints.Count))) {
                System.Collections.Generic.List<Channel.Endpoint> list;
                list = this.Endpoints;
                int listSize;
                listSize = list.Count;
                int i;
                i = 0;
                while ((i < listSize)) {
                    Channel.Endpoint elem;
                    elem = list[i];
                    if ((elem != null)) {
                        writer.WriteTag(2, WireType.LengthDelimited);
                        // Each Endpoint is a field-2 record with key 0x12 and nests with the
                        // shared sizeCacheId.
                        writer.WriteMessage(elem, sizeCacheId);
                    }
                    i = (i + 1);
                }
            }
            // Field 3 as a varint has the key byte 0x18. Enabled = true adds 0x18 and 0x01, two
            // bytes.
            if ((this.Enabled == true)) {
                writer.WriteTag(3, WireType.Varint);
                writer.WriteBool(this.Enabled);
            }
        }
        
        public void Deserialize(ProtobufReader reader) {
            int fieldNumber;
            WireType wireType;
            // LastVersion and Enabled keep the last value seen, and Endpoints appends one entry
            // per field-2 record.
            while ((reader.ReadHeader(out fieldNumber, out wireType) == true)) {
                int num;
                num = fieldNumber;
                if ((num == 1)) {
                    if ((wireType == WireType.LengthDelimited)) {
                        this.LastVersion = reader.ReadString();
                    }
                    else {
                        throw new ProtobufException.InvalidProtobufStream(1, "LastVersion");
                    }
                }
                else {
                    if ((num == 2)) {
                        if ((wireType == WireType.LengthDelimited)) {
                            // Created on the first endpoint only. A request without endpoints
                            // decodes with Endpoints null.
                            if ((this.Endpoints == null)) {
                                this.Endpoints = new System.Collections.Generic.List<Channel.Endpoint>();
                            }
                            this.Endpoints.Add(reader.ReadMessage<Channel.Endpoint>(new Channel.Endpoint()));
                        }
                        else {
                            throw new ProtobufException.InvalidProtobufStream(2, "Endpoints");
                        }
                    }
                    else {
                        if ((num == 3)) {
                            // Enabled must be a varint. A length-delimited field 3 throws instead
                            // of being read as a bool.
                            if ((wireType == WireType.Varint)) {
                                this.Enabled = reader.ReadBool();
                            }
                            else {
                                throw new ProtobufException.InvalidProtobufStream(3, "Enabled");
                            }
                        }
                        else {
                            // Unknown fields are skipped, so the reader stays aligned for any
                            // field that follows.
                            reader.Skip(fieldNumber, wireType);
                        }
                    }
                }
            }
        }
        
        public int CalculateSize(object sizeCacheId) {
            // Cached by the reference of sizeCacheId. Toggling Enabled after sizing under the same
            // key leaves the stored size off by two bytes.
            if ((this.cachedSizeId == sizeCacheId)) {
                return this.cachedSize;
            }
            int size;
            size = 0;
            if ((this.LastVersion != null)) {
                size = (size + (ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetStringSize(this.LastVersion)));
            }
            if (((this.Endpoints != null) 
                        && (0 < this.Endpoints.Count))) {
                System.Collections.Generic.List<Channel.Endpoint> list;
                list = this.Endpoints;
                int listSize;
                listSize = list.Count;
                int i;
                i = 0;
                while ((i < listSize)) {
                    Channel.Endpoint elem;
                    elem = list[i];
                    if ((elem != null)) {
                        // Each non-null Endpoint adds its key plus its message size, matching the
                        // records Serialize writes.
                        size = (size + (ProtobufSizeCalculator.GetTagSize(2) + ProtobufSizeCalculator.GetMessageSize(elem, sizeCacheId)));
                    }
                    i = (i + 1);
                }
            }
            if ((this.Enabled == true)) {
                // Adds two bytes only when Enabled is true, matching the branch in Serialize.
                size = (size + (ProtobufSizeCalculator.GetTagSize(3) + ProtobufSizeCalculator.GetBoolSize(this.Enabled)));
            }
            this.cachedSizeId = sizeCacheId;
            this.cachedSize = size;
            return size;
        }
    }
}
}
