/*
 * Defines request and response messages for several remote operations, and caller classes that
 * send them through Channel.Call and turn the replies into results. Each message class encodes its
 * properties in protobuf wire format. Serialize writes a tag and value for every non-default field
 * in ascending field order. Deserialize reads header/value pairs until the reader reports no more,
 * and CalculateSize mirrors Serialize to predict the encoded length. CalculateSize remembers its
 * result under a caller-supplied token object, and Serialize forwards that same token to nested
 * messages, so sizing and writing in one pass share cached counts. A caller copies its public
 * fields into a fresh Args object, passes it with a fixed operation number, and hands the Output
 * to an abstract Convert or to a success callback.
 */
using System;
using System.Collections.Generic;

namespace PlayerEvriVex.Internal
{
    public abstract partial class Channel
    {
        /// <summary>
        /// Request message with five fields: table name (1), index name (2), repeated start values
        /// (3), repeated stop values (4) and limit (5). The field numbers and wire types used here
        /// must match across Serialize, Deserialize, CalculateSize and whatever peer decodes the
        /// bytes.
        /// </summary>
        public class LoadIndexRangeArgs : IProtobufMessage {
            /// <summary>
            /// Token passed to the last CalculateSize call. It is compared by reference and starts
            /// out null.
            /// </summary>
            private object cachedSizeId;
            /// <summary>
            /// Byte count computed under cachedSizeId. Changing a property after sizing does not
            /// update it, so a pass that edits the message must size it again with a new token.
            /// </summary>
            private int cachedSize;

            private string table;
            public string Table {
                get { return table; }
                set { table = value; }
            }

            private string index;
            public string Index {
                get { return index; }
                set { index = value; }
            }

            /// <summary>
            /// Repeated field 3. Each non-null element becomes its own tag-3 record, so a
            /// two-element list produces two consecutive tag-3 records in list order.
            /// </summary>
            private System.Collections.Generic.List<Channel.ValueObject> startIndexValue;
            public System.Collections.Generic.List<Channel.ValueObject> StartIndexValue {
                get { return startIndexValue; }
                set { startIndexValue = value; }
            }

            /// <summary>
            /// Repeated field 4, encoded element by element exactly like StartIndexValue.
            /// </summary>
            private System.Collections.Generic.List<Channel.ValueObject> stopIndexValue;
            public System.Collections.Generic.List<Channel.ValueObject> StopIndexValue {
                get { return stopIndexValue; }
                set { stopIndexValue = value; }
            }

            /// <summary>
            /// Zero is the default and is treated as absent on the wire, so a receiver that never
            /// sees field 5 is left with the same 0.
            /// </summary>
            private int limit = 0;
            public int Limit {
                get {
                    return limit;
                }
                set {
                    limit = value;
                }
            }

            /// <summary>
            /// Writes fields 1 through 5 in order and omits null strings, null or empty lists, null
            /// list elements and a zero Limit. It must include exactly the fields CalculateSize
            /// counts, because an enclosing message's length prefix is taken from that size.
            /// </summary>
            public void Serialize(ProtobufWriter writer, object sizeCacheId) {
                if (this.Table != null) {
                    writer.WriteTag(1, WireType.LengthDelimited);
                    writer.WriteString(this.Table);
                }
                if (this.Index != null) {
                    writer.WriteTag(2, WireType.LengthDelimited);
                    writer.WriteString(this.Index);
                }
                // An empty list writes nothing, just like null. After a round trip through
                // Deserialize, both cases come back as a null property.
                if (this.StartIndexValue != null && this.StartIndexValue.Count > 0) {
                    // The List enumerator throws InvalidOperationException if the list is modified
                    // while this loop runs, so the list must not change during serialization.
                    System.Collections.Generic.IEnumerator<Channel.ValueObject> e = this.StartIndexValue.GetEnumerator();
                    Channel.ValueObject startValue;
                    while (e.MoveNext()) {
                        startValue = ((Channel.ValueObject)e.Current);
                        // Null elements are skipped here and in CalculateSize alike. A list [a,
                        // null, b] therefore writes two records and reads back as a two-element
                        // list.
                        if ((startValue != null)) {
                            writer.WriteTag(3, WireType.LengthDelimited);
                            // The size token is forwarded so the nested ValueObject is written
                            // against the sizes computed for this same pass.
                            writer.WriteMessage(startValue, sizeCacheId);
                        }
                    }
                }
                if (this.StopIndexValue != null && this.StopIndexValue.Count > 0) {
                    System.Collections.Generic.IEnumerator<Channel.ValueObject> e2 = this.StopIndexValue.GetEnumerator();
                    Channel.ValueObject stopValue;
                    while (e2.MoveNext()) {
                        stopValue = ((Channel.ValueObject)e2.Current);
                        if ((stopValue != null)) {
                            writer.WriteTag(4, WireType.LengthDelimited);
                            writer.WriteMessage(stopValue, sizeCacheId);
                        }
                    }
                }
                // A non-zero Limit is written as a varint. For example, Limit = 100 adds one tag
                // byte and one value byte, because 100 is below 128.
                if (0 != this.Limit) {
                    writer.WriteTag(5, WireType.Varint);
                    writer.WriteInt32(this.Limit);
                }
            }

            /// <summary>
            /// Reads until ReadHeader returns false. Scalar fields are overwritten, so a repeated
            /// occurrence of field 1, 2 or 5 leaves the last value. Fields 3 and 4 append one
            /// element per record, and unknown field numbers are skipped.
            /// </summary>
            public void Deserialize(ProtobufReader reader) {
                int num;
                WireType wireType;
                // ReadHeader yields the field number and wire type of the next record, and the
                // switch dispatches on the number.
                while (reader.ReadHeader(out num, out wireType)) {
                    int num2 = num;
                    switch (num2) {
                    case 1:
                        // A known field arriving with the wrong wire type aborts the whole read
                        // with InvalidProtobufStream, naming the field number and property.
                        if ((WireType.LengthDelimited != wireType)) {
                            throw new ProtobufException.InvalidProtobufStream(1, "Table");
                        }
                        this.Table = reader.ReadString();
                        break;
                    case 2:
                        if ((WireType.LengthDelimited != wireType)) {
                            throw new ProtobufException.InvalidProtobufStream(2, "Index");
                        }
                        this.Index = reader.ReadString();
                        break;
                    case 3:
                        if ((WireType.LengthDelimited != wireType)) {
                            throw new ProtobufException.InvalidProtobufStream(3, "StartIndexValue");
                        }
                        // The list is created only when the first tag-3 record arrives. If the
                        // object is reused and already holds a list, new values are appended to it
                        // rather than replacing it.
                        if ((null == this.StartIndexValue)) {
                            this.StartIndexValue = new System.Collections.Generic.List<Channel.ValueObject>();
                        }
                        // Each record is decoded into a freshly constructed ValueObject, so
                        // elements never share instances.
                        this.StartIndexValue.Add(reader.ReadMessage<Channel.ValueObject>(new Channel.ValueObject()));
                        break;
                    case 4:
                        if ((WireType.LengthDelimited != wireType)) {
                            throw new ProtobufException.InvalidProtobufStream(4, "StopIndexValue");
                        }
                        if ((null == this.StopIndexValue)) {
                            this.StopIndexValue = new System.Collections.Generic.List<Channel.ValueObject>();
                        }
                        this.StopIndexValue.Add(reader.ReadMessage<Channel.ValueObject>(new Channel.ValueObject()));
                        break;
                    case 5:
                        if ((WireType.Varint != wireType)) {
                            throw new ProtobufException.InvalidProtobufStream(5, "Limit");
                        }
                        // ReadInt32 pairs with WriteInt32 in Serialize, so Limit round-trips
                        // through the same varint form.
                        this.Limit = reader.ReadInt32();
                        break;
                    default:
                        // Unrecognised fields are skipped using their wire type, so extra fields
                        // from a sender do not break decoding.
                        reader.Skip(num, wireType);
                        break;
                    }
                }
            }

            /// <summary>
            /// Returns the number of bytes Serialize would write, and returns the stored value when
            /// the same token is passed again. Example under the standard protobuf layout, where
            /// tags for fields below 16 take one byte: Table "Users" with Limit 100 and everything
            /// else null gives (1 + 1 + 5) + (1 + 1) = 9 bytes.
            /// </summary>
            public int CalculateSize(object sizeCacheId) {
                // This is a reference comparison. Passing a new object for each pass forces a
                // recount, while reusing the token returns the earlier figure.
                if (cachedSizeId == sizeCacheId) {
                    return cachedSize;
                }
                int size = 0;
                if (this.Table != null) {
                    size = (size + (ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetStringSize(this.Table)));
                }
                if (this.Index != null) {
                    size = (size + (ProtobufSizeCalculator.GetTagSize(2) + ProtobufSizeCalculator.GetStringSize(this.Index)));
                }
                if (this.StartIndexValue != null && this.StartIndexValue.Count > 0) {
                    // Applies the same null-element skipping as Serialize, keeping the two in
                    // step.
                    foreach (Channel.ValueObject startValue in this.StartIndexValue) {
                        if ((null != startValue)) {
                            size = (size + (ProtobufSizeCalculator.GetTagSize(3) + ProtobufSizeCalculator.GetMessageSize(startValue, sizeCacheId)));
                        }
                    }
                }
                if (this.StopIndexValue != null && this.StopIndexValue.Count > 0) {
                    foreach (Channel.ValueObject stopValue in this.StopIndexValue) {
                        if ((null != stopValue)) {
                            size = (size + (ProtobufSizeCalculator.GetTagSize(4) + ProtobufSizeCalculator.GetMessageSize(stopValue, sizeCacheId)));
                        }
                    }
                }
                // Mirrors the zero test in Serialize. A zero Limit contributes nothing, matching
                // the record that is not written.
                if (0 != this.Limit) {
                    size = (size + (ProtobufSizeCalculator.GetTagSize(5) + ProtobufSizeCalculator.GetInt32Size(this.Limit)));
                }
                // The result is stored only after nested messages have been sized under the same
                // token.
                this.cachedSizeId = sizeCacheId;
                this.cachedSize = size;
                return size;
            }
        }

        /// <summary>
        /// Response message holding one repeated field 1 of BigDBObject records.
        /// </summary>
        public class LoadIndexRangeOutput : IProtobufMessage {
			private object cachedSizeId;
			private int cachedSize;
            /// <summary>
            /// Backing list for Objects. It stays null when a reply carries no field-1 records.
            /// </summary>
            private System.Collections.Generic.List<Channel.BigDBObject> objects;
            public System.Collections.Generic.List<Channel.BigDBObject> Objects {
                get { return objects; }
                set { objects = value; }
            }

		    /// <summary>
		    /// Writes each non-null object as a separate tag-1 record in list order. A null or
		    /// empty list writes nothing.
		    /// </summary>
		    public void Serialize(ProtobufWriter writer, object sizeCacheId) {
		if ((this.Objects != null)) {
			if ((0 < this.Objects.Count)) {
				System.Collections.Generic.IEnumerator<Channel.BigDBObject> e = this.Objects.GetEnumerator();
				Channel.BigDBObject obj;
				while (e.MoveNext()) {
					obj = ((Channel.BigDBObject)(e.Current));
					if ((null != obj)) {
						writer.WriteTag(1, WireType.LengthDelimited);
						writer.WriteMessage(obj, sizeCacheId);
					}
				}
			}
		}
	}


		    /// <summary>
		    /// Each field-1 record appends a new BigDBObject, keeping wire order. Any other field
		    /// number is skipped, and a field-1 record with a non-length-delimited wire type
		    /// throws.
		    /// </summary>
		    public void Deserialize(ProtobufReader reader) {
		int num;
		WireType wireType;
		while (reader.ReadHeader(out num, out wireType)) {
			int fieldNumber = num;
			if ((1 == fieldNumber)) {
				if ((WireType.LengthDelimited != wireType)) {
					throw new ProtobufException.InvalidProtobufStream(1, "Objects");
				}
				// The list is created lazily. A reply with no objects leaves Objects null, not
				// empty, so consumers must handle null.
				if ((null == this.Objects)) {
					this.Objects = new System.Collections.Generic.List<Channel.BigDBObject>();
				}
				// ReadMessage fills the supplied fresh BigDBObject from the record's bytes and
				// returns it for the list.
				this.Objects.Add(reader.ReadMessage<Channel.BigDBObject>(new Channel.BigDBObject()));
			} else {
				reader.Skip(num, wireType);
			}
		}
	}


        /// <summary>
        /// Sums one tag size plus the nested message size for each non-null object, skipping null
        /// ones exactly as Serialize does. For example, three objects add three tag sizes and three
        /// message sizes.
        /// </summary>
        public int CalculateSize(object sizeCacheId) {
            if (cachedSizeId == sizeCacheId) {
                return cachedSize;
            }
            int size = 0;
            if ((this.Objects != null)) {
                if ((0 < this.Objects.Count)) {
                    System.Collections.Generic.IEnumerator<Channel.BigDBObject> e = this.Objects.GetEnumerator();
                    Channel.BigDBObject obj;
                    while (e.MoveNext()) {
                        obj = ((Channel.BigDBObject)(e.Current));
                        if ((null != obj)) {
                            size = (size + (ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetMessageSize(obj, sizeCacheId)));
                        }
                    }
                }
            }
            this.cachedSizeId = sizeCacheId;
            this.cachedSize = size;
            return size;
        }
	}


		/// <summary>
		/// Holds the request fields publicly and leaves turning the reply into T to a subclass's
		/// Convert. Call returns the converted result directly, while CallAsync delivers it through
		/// callbacks.
		/// </summary>
		public abstract class LoadIndexRangeCaller<T> {
            /// <summary>
            /// Channel through which both Call and CallAsync send the request.
            /// </summary>
            public Channel Channel;
            /// <summary>
            /// Set by CallAsync and never cleared in this class. Once CallAsync has run, any
            /// further CallAsync on the same instance throws, so each instance serves at most one
            /// asynchronous request. Call does not check this flag.
            /// </summary>
            bool inUse;
            /// <summary>
            /// Stored by CallAsync so that success can forward the converted result.
            /// </summary>
            Callback<T> onSuccess;
            public string Table;

            public string Index;

            /// <summary>
            /// These list references are handed to the Args object as they are. The request
            /// therefore shares these list instances rather than holding copies.
            /// </summary>
            public System.Collections.Generic.List<Channel.ValueObject> StartIndexValue;

            public System.Collections.Generic.List<Channel.ValueObject> StopIndexValue;

            /// <summary>
            /// A zero Limit is not sent, because LoadIndexRangeArgs omits field 5 when it is zero.
            /// </summary>
            public int Limit;

            /// <summary>
            /// Maps the raw output to the caller's result type. Both the synchronous and
            /// asynchronous paths go through it.
            /// </summary>
            public abstract T Convert(Channel.LoadIndexRangeOutput output);

            /// <summary>
            /// Builds a fresh Args from the current field values and sends it with 97. This must be
            /// the same number used in CallAsync. The output Channel.Call returns is passed through
            /// Convert, and since inUse is untouched this method can be called repeatedly.
            /// </summary>
            public T Call() {
                return Convert(Channel.Call<Channel.LoadIndexRangeArgs, Channel.LoadIndexRangeOutput, PlayerIOError>(97, new Channel.LoadIndexRangeArgs() {
                    Table = Table,
                    Index = Index,
                    StartIndexValue = StartIndexValue,
                    StopIndexValue = StopIndexValue,
                    Limit = Limit
                }));
            }

            /// <summary>
            /// Guards against reuse, records onSuccess, then sends the same request as Call. The
            /// success wrapper handles the reply, while onError is passed straight through, so
            /// error results never reach Convert.
            /// </summary>
            public void CallAsync(Callback<T> onSuccess, Callback<PlayerIOError> onError) {
                // A second asynchronous call on one instance fails here before anything is sent.
                if (inUse) throw new System.Exception("Caller already in use");
                inUse = true;
                this.onSuccess = onSuccess;

                // Snapshots the caller's fields into a new Args at this moment. Field changes made
                // after this line do not alter this request, except for edits to the shared lists.
                Channel.Call<Channel.LoadIndexRangeArgs, Channel.LoadIndexRangeOutput, PlayerIOError>(97, new Channel.LoadIndexRangeArgs() {
                        Table = Table,
                        Index = Index,
                        StartIndexValue = StartIndexValue,
                        StopIndexValue = StopIndexValue,
                        Limit = Limit
                    }, success, onError);
            }

            /// <summary>
            /// Converts first and then invokes the callback only if one was given. Convert still
            /// runs when onSuccess is null, and the result is then dropped.
            /// </summary>
            void success(Channel.LoadIndexRangeOutput output) {
                T rv = Convert(output);
                if (onSuccess != null)
                    onSuccess(rv);
            }
        }

        /// <summary>
        /// Request message with the same fields 1 to 4 and wire types as LoadIndexRangeArgs, but
        /// without a limit field.
        /// </summary>
        public class DeleteIndexRangeArgs : IProtobufMessage {
			private object cachedSizeId;
			private int cachedSize;
			private string table;
            public string Table {
                get { return table; }
                set { table = value; }
            }

            private string index;
            public string Index {
                get { return index; }
                set { index = value; }
            }

            private System.Collections.Generic.List<Channel.ValueObject> startIndexValue;
            public System.Collections.Generic.List<Channel.ValueObject> StartIndexValue {
                get { return startIndexValue; }
                set { startIndexValue = value; }
            }

            private System.Collections.Generic.List<Channel.ValueObject> stopIndexValue;
            public System.Collections.Generic.List<Channel.ValueObject> StopIndexValue {
                get { return stopIndexValue; }
                set { stopIndexValue = value; }
            }

		    /// <summary>
		    /// Writes table, index and each non-null start and stop value in field order. It omits
		    /// null strings, null or empty lists and null elements, matching CalculateSize.
		    /// </summary>
		    public void Serialize(ProtobufWriter writer, object sizeCacheId) {
		if ((this.Table != null)) {
			writer.WriteTag(1, WireType.LengthDelimited);
			writer.WriteString(this.Table);
		}
		if ((this.Index != null)) {
			writer.WriteTag(2, WireType.LengthDelimited);
			writer.WriteString(this.Index);
		}
		if ((this.StartIndexValue != null)) {
			if ((0 < this.StartIndexValue.Count)) {
				System.Collections.Generic.IEnumerator<Channel.ValueObject> e1 = this.StartIndexValue.GetEnumerator();
				Channel.ValueObject startValue;
				while (e1.MoveNext()) {
					startValue = ((Channel.ValueObject)e1.Current);
					// Null elements are skipped, so the receiver sees only the non-null start
					// values, in list order.
					if ((null != startValue)) {
						writer.WriteTag(3, WireType.LengthDelimited);
						writer.WriteMessage(startValue, sizeCacheId);
					}
				}
			}
		}
		if ((this.StopIndexValue != null)) {
			if ((0 < this.StopIndexValue.Count)) {
				System.Collections.Generic.IEnumerator<Channel.ValueObject> e2 = this.StopIndexValue.GetEnumerator();
				Channel.ValueObject stopValue;
				while (e2.MoveNext()) {
					stopValue = ((Channel.ValueObject)e2.Current);
					if ((null != stopValue)) {
						writer.WriteTag(4, WireType.LengthDelimited);
						writer.WriteMessage(stopValue, sizeCacheId);
					}
				}
			}
		}
	}


		    /// <summary>
		    /// Same decoding rules as LoadIndexRangeArgs. Because this message has no case 5, a
		    /// field-5 record is skipped as unknown rather than rejected.
		    /// </summary>
		    public void Deserialize(ProtobufReader reader) {
		int num;
		WireType wireType;
		while (reader.ReadHeader(out num, out wireType)) {
			int num2 = num;
			switch (num2) {
			case 1:
				if ((WireType.LengthDelimited != wireType)) {
					throw new ProtobufException.InvalidProtobufStream(1, "Table");
				}
				this.Table = reader.ReadString();
				break;
			case 2:
				if ((WireType.LengthDelimited != wireType)) {
					throw new ProtobufException.InvalidProtobufStream(2, "Index");
				}
				this.Index = reader.ReadString();
				break;
			case 3:
				if ((WireType.LengthDelimited != wireType)) {
					throw new ProtobufException.InvalidProtobufStream(3, "StartIndexValue");
				}
				// Lazy creation appends to any existing list, so decoding into a reused object
				// accumulates values.
				if ((null == this.StartIndexValue)) {
					this.StartIndexValue = new System.Collections.Generic.List<Channel.ValueObject>();
				}
				this.StartIndexValue.Add(reader.ReadMessage<Channel.ValueObject>(new Channel.ValueObject()));
				break;
			case 4:
				if ((WireType.LengthDelimited != wireType)) {
					throw new ProtobufException.InvalidProtobufStream(4, "StopIndexValue");
				}
				if ((null == this.StopIndexValue)) {
					this.StopIndexValue = new System.Collections.Generic.List<Channel.ValueObject>();
				}
				this.StopIndexValue.Add(reader.ReadMessage<Channel.ValueObject>(new Channel.ValueObject()));
				break;
			default:
				reader.Skip(num, wireType);
				break;
			}
		}
	}


        /// <summary>
        /// Mirrors Serialize field for field. For example, Table "T" and Index "I" with both lists
        /// null give (1 + 1 + 1) * 2 = 6 bytes under the standard layout.
        /// </summary>
        public int CalculateSize(object sizeCacheId) {
            if (cachedSizeId == sizeCacheId) {
                return cachedSize;
            }
            int size = 0;
            if ((this.Table != null)) {
                size = (size + (ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetStringSize(this.Table)));
            }
            if ((this.Index != null)) {
                size = (size + (ProtobufSizeCalculator.GetTagSize(2) + ProtobufSizeCalculator.GetStringSize(this.Index)));
            }
            if ((this.StartIndexValue != null)) {
                if ((0 < this.StartIndexValue.Count)) {
                    System.Collections.Generic.IEnumerator<Channel.ValueObject> e = this.StartIndexValue.GetEnumerator();
                    Channel.ValueObject startValue;
                    while (e.MoveNext()) {
                        startValue = ((Channel.ValueObject)e.Current);
                        if ((null != startValue)) {
                            size = (size + (ProtobufSizeCalculator.GetTagSize(3) + ProtobufSizeCalculator.GetMessageSize(startValue, sizeCacheId)));
                        }
                    }
                }
            }
            if ((this.StopIndexValue != null)) {
                if ((0 < this.StopIndexValue.Count)) {
                    System.Collections.Generic.IEnumerator<Channel.ValueObject> e2 = this.StopIndexValue.GetEnumerator();
                    Channel.ValueObject stopValue;
                    while (e2.MoveNext()) {
                        stopValue = ((Channel.ValueObject)e2.Current);
                        if ((null != stopValue)) {
                            size = (size + (ProtobufSizeCalculator.GetTagSize(4) + ProtobufSizeCalculator.GetMessageSize(stopValue, sizeCacheId)));
                        }
                    }
                }
            }
            this.cachedSizeId = sizeCacheId;
            this.cachedSize = size;
            return size;
        }
	}


        /// <summary>
        /// Response message with no fields. Its encoding is zero bytes.
        /// </summary>
        public class DeleteIndexRangeOutput : IProtobufMessage {
			private object cachedSizeId;
			private int cachedSize;

		    /// <summary>
		    /// Writes nothing, since the message has no fields.
		    /// </summary>
		    public void Serialize(ProtobufWriter writer, object sizeCacheId) {
	}


		    /// <summary>
		    /// Skips every incoming record, so any reply content is accepted and discarded.
		    /// </summary>
		    public void Deserialize(ProtobufReader reader) {
		int num;
		WireType wireType;
		while (reader.ReadHeader(out num, out wireType)) {
			reader.Skip(num, wireType);
		}
	}


        /// <summary>
        /// Always yields 0, but still records the token so repeated calls take the cached path.
        /// </summary>
        public int CalculateSize(object sizeCacheId) {
            if (cachedSizeId == sizeCacheId) {
                return cachedSize;
            }
            int size = 0;
            this.cachedSizeId = sizeCacheId;
            this.cachedSize = size;
            return size;
        }
	}


		/// <summary>
		/// Caller for the operation numbered 100. Unlike the generic callers it has no Convert, and
		/// success reports completion without a value.
		/// </summary>
		public class DeleteIndexRangeCaller {
            public Channel Channel;
            bool inUse;
            /// <summary>
            /// Parameterless callback, since the reply carries nothing to pass on.
            /// </summary>
            Callback onSuccess;
            public string Table;

            public string Index;

            public System.Collections.Generic.List<Channel.ValueObject> StartIndexValue;

            public System.Collections.Generic.List<Channel.ValueObject> StopIndexValue;

            /// <summary>
            /// Sends a fresh DeleteIndexRangeArgs with 100 and discards the returned output. It
            /// does not check or set inUse.
            /// </summary>
            public void Call() {
                Channel.Call<Channel.DeleteIndexRangeArgs, Channel.DeleteIndexRangeOutput, PlayerIOError>(100, new Channel.DeleteIndexRangeArgs() {
                    Table = Table,
                    Index = Index,
                    StartIndexValue = StartIndexValue,
                    StopIndexValue = StopIndexValue
                });
            }

            /// <summary>
            /// Same single-use guard as the other callers. After this runs once, another CallAsync
            /// on the instance throws.
            /// </summary>
            public void CallAsync(Callback onSuccess, Callback<PlayerIOError> onError) {
                if (inUse) throw new System.Exception("Caller already in use");
                inUse = true;
                this.onSuccess = onSuccess;

                // Uses the same operation number as Call. Both must change together.
                Channel.Call<Channel.DeleteIndexRangeArgs, Channel.DeleteIndexRangeOutput, PlayerIOError>(100, new Channel.DeleteIndexRangeArgs() {
                        Table = Table,
                        Index = Index,
                        StartIndexValue = StartIndexValue,
                        StopIndexValue = StopIndexValue
                    }, success, onError);
            }

            /// <summary>
            /// Ignores the empty output and signals completion only if a callback was supplied.
            /// </summary>
            void success(Channel.DeleteIndexRangeOutput output) {
                if (onSuccess != null)
                    onSuccess();
            }
        }

        /// <summary>
        /// Request message with no fields. The operation is identified only by the number its
        /// caller passes to Channel.Call.
        /// </summary>
        public class LoadMyPlayerObjectArgs : IProtobufMessage {
			private object cachedSizeId;
			private int cachedSize;

		    /// <summary>
		    /// Writes nothing, so the request body is empty.
		    /// </summary>
		    public void Serialize(ProtobufWriter writer, object sizeCacheId) {
	}


		    /// <summary>
		    /// Skips any records, since no fields are defined.
		    /// </summary>
		    public void Deserialize(ProtobufReader reader) {
		int num;
		WireType wireType;
		while (reader.ReadHeader(out num, out wireType)) {
			reader.Skip(num, wireType);
		}
	}


        /// <summary>
        /// Always 0, cached under the token like the other messages.
        /// </summary>
        public int CalculateSize(object sizeCacheId) {
            if (cachedSizeId == sizeCacheId) {
                return cachedSize;
            }
            int size = 0;
            this.cachedSizeId = sizeCacheId;
            this.cachedSize = size;
            return size;
        }
	}


        /// <summary>
        /// Response message with a single optional message field 1 holding a BigDBObject.
        /// </summary>
        public class LoadMyPlayerObjectOutput : IProtobufMessage {
            private object cachedSizeId;
            private int cachedSize;

            /// <summary>
            /// Stays null when the reply has no field-1 record.
            /// </summary>
            private Channel.BigDBObject playerObject = null;
            public Channel.BigDBObject PlayerObject {
                get { return playerObject; }
                set { playerObject = value; }
            }

		    /// <summary>
		    /// Writes one tag-1 record when PlayerObject is set and nothing when it is null.
		    /// </summary>
		    public void Serialize(ProtobufWriter writer, object sizeCacheId) {
		if ((this.PlayerObject != null)) {
			writer.WriteTag(1, WireType.LengthDelimited);
			writer.WriteMessage(this.PlayerObject, sizeCacheId);
		}
	}


		    /// <summary>
		    /// Each field-1 record replaces PlayerObject with a newly decoded BigDBObject, so if
		    /// the field repeats, the last record wins with no merging. Other field numbers are
		    /// skipped.
		    /// </summary>
		    public void Deserialize(ProtobufReader reader) {
		int num;
		WireType wireType;
		while (reader.ReadHeader(out num, out wireType)) {
			int fieldNumber = num;
			if ((1 == fieldNumber)) {
				if ((WireType.LengthDelimited != wireType)) {
					throw new ProtobufException.InvalidProtobufStream(1, "PlayerObject");
				}
				this.PlayerObject = reader.ReadMessage<Channel.BigDBObject>(new Channel.BigDBObject());
			} else {
				reader.Skip(num, wireType);
			}
		}
	}


        /// <summary>
        /// One tag plus the nested message size when PlayerObject is set, otherwise 0.
        /// </summary>
        public int CalculateSize(object sizeCacheId) {
            if (cachedSizeId == sizeCacheId) {
                return cachedSize;
            }
            int size = 0;
            if ((this.PlayerObject != null)) {
                size = (size + (ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetMessageSize(this.PlayerObject, sizeCacheId)));
            }
            this.cachedSizeId = sizeCacheId;
            this.cachedSize = size;
            return size;
        }
	}
		/// <summary>
		/// Caller for the operation numbered 103. It has no request fields, so every call sends a
		/// new empty LoadMyPlayerObjectArgs.
		/// </summary>
		public abstract class LoadMyPlayerObjectCaller<T> {
            public Channel Channel;
            bool inUse;
            /// <summary>
            /// Stored by CallAsync and used by success after conversion.
            /// </summary>
            Callback<T> onSuccess;

            /// <summary>
            /// Subclasses turn the output, whose PlayerObject may be null, into T.
            /// </summary>
            public abstract T Convert(Channel.LoadMyPlayerObjectOutput output);

            /// <summary>
            /// Sends 103 with an empty request and converts the returned output. It can be
            /// repeated, since inUse is not involved.
            /// </summary>
            public T Call() {
                return Convert(Channel.Call<Channel.LoadMyPlayerObjectArgs, Channel.LoadMyPlayerObjectOutput, PlayerIOError>(103, new Channel.LoadMyPlayerObjectArgs()));
            }

            /// <summary>
            /// Throws if this instance already made an asynchronous call. Otherwise it records
            /// onSuccess and sends, passing onError straight through.
            /// </summary>
            public void CallAsync(Callback<T> onSuccess, Callback<PlayerIOError> onError) {
                if (inUse) throw new System.Exception("Caller already in use");
                inUse = true;
                this.onSuccess = onSuccess;
                Channel.Call<Channel.LoadMyPlayerObjectArgs, Channel.LoadMyPlayerObjectOutput, PlayerIOError>(103, new Channel.LoadMyPlayerObjectArgs(), success, onError);
            }

            /// <summary>
            /// Convert runs even without a callback. The result is forwarded only when onSuccess is
            /// set.
            /// </summary>
            void success(Channel.LoadMyPlayerObjectOutput output) {
                T rv = Convert(output);
                if (onSuccess != null)
                    onSuccess(rv);
            }
        }

        /// <summary>
        /// Request message with two unsigned varint fields, page (1) and page size (2).
        /// </summary>
        public class PayVaultReadHistoryArgs : IProtobufMessage {
			private object cachedSizeId;
			private int cachedSize;
			/// <summary>
			/// Zero is omitted on the wire. A receiver that sees no field 1 keeps the same 0.
			/// </summary>
			private uint page = 0;
            public uint Page {
                get {
                    return page;
                }
                set {
                    page = value;
                }
            }

			/// <summary>
			/// Same convention as page: a zero value is left out of the encoding.
			/// </summary>
			private uint pageSize = 0;
            public uint PageSize {
                get {
                    return pageSize;
                }
                set {
                    pageSize = value;
                }
            }

		    /// <summary>
		    /// Example under the standard layout: Page = 2 and PageSize = 50 write tag 1, value 2,
		    /// tag 2, value 50, for four bytes in total, since both values are below 128.
		    /// </summary>
		    public void Serialize(ProtobufWriter writer, object sizeCacheId) {
		if ((0 != this.Page)) {
			writer.WriteTag(1, WireType.Varint);
			writer.WriteUInt32(this.Page);
		}
		if ((0 != this.PageSize)) {
			writer.WriteTag(2, WireType.Varint);
			writer.WriteUInt32(this.PageSize);
		}
	}


		    /// <summary>
		    /// Both fields must arrive as varints or the read throws. A repeated field overwrites
		    /// the earlier value, and unknown fields are skipped.
		    /// </summary>
		    public void Deserialize(ProtobufReader reader) {
		int num;
		WireType wireType;
		while (reader.ReadHeader(out num, out wireType)) {
			int num2 = num;
			switch (num2) {
			case 1:
				if ((WireType.Varint != wireType)) {
					throw new ProtobufException.InvalidProtobufStream(1, "Page");
				}
				this.Page = reader.ReadUInt32();
				break;
			case 2:
				if ((WireType.Varint != wireType)) {
					throw new ProtobufException.InvalidProtobufStream(2, "PageSize");
				}
				this.PageSize = reader.ReadUInt32();
				break;
			default:
				reader.Skip(num, wireType);
				break;
			}
		}
	}


        /// <summary>
        /// Mirrors Serialize. For example, Page = 300 needs a two-byte varint, because 300 is at
        /// least 128, so field 1 contributes 3 bytes.
        /// </summary>
        public int CalculateSize(object sizeCacheId) {
            if (cachedSizeId == sizeCacheId) {
                return cachedSize;
            }
            int size = 0;
            if ((0 != this.Page)) {
                size = (size + (ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetUInt32Size(this.Page)));
            }
            if ((0 != this.PageSize)) {
                size = (size + (ProtobufSizeCalculator.GetTagSize(2) + ProtobufSizeCalculator.GetUInt32Size(this.PageSize)));
            }
            this.cachedSizeId = sizeCacheId;
            this.cachedSize = size;
            return size;
        }
	}


        /// <summary>
        /// Response message holding a repeated field 1 of PayVaultHistoryItem records.
        /// </summary>
        public class PayVaultReadHistoryOutput : IProtobufMessage {
            private object cachedSizeId;
            private int cachedSize;

            /// <summary>
            /// Null when the reply contains no field-1 records.
            /// </summary>
            private System.Collections.Generic.List<Channel.PayVaultHistoryItem> entries;
            public System.Collections.Generic.List<Channel.PayVaultHistoryItem> Entries {
                get { return entries; }
                set { entries = value; }
            }

		    /// <summary>
		    /// Writes each non-null entry as its own tag-1 record in list order.
		    /// </summary>
		    public void Serialize(ProtobufWriter writer, object sizeCacheId) {
		if ((this.Entries != null)) {
			if ((0 < this.Entries.Count)) {
				System.Collections.Generic.IEnumerator<Channel.PayVaultHistoryItem> e = this.Entries.GetEnumerator();
				Channel.PayVaultHistoryItem entry;
				while (e.MoveNext()) {
					entry = ((Channel.PayVaultHistoryItem)e.Current);
					if ((null != entry)) {
						writer.WriteTag(1, WireType.LengthDelimited);
						writer.WriteMessage(entry, sizeCacheId);
					}
				}
			}
		}
	}


		    /// <summary>
		    /// Each field-1 record appends a freshly decoded PayVaultHistoryItem, preserving wire
		    /// order. Records with other field numbers are skipped.
		    /// </summary>
		    public void Deserialize(ProtobufReader reader) {
		int num;
		WireType wireType;
		while (reader.ReadHeader(out num, out wireType)) {
			int fieldNumber = num;
			if ((1 == fieldNumber)) {
				if ((WireType.LengthDelimited != wireType)) {
					throw new ProtobufException.InvalidProtobufStream(1, "Entries");
				}
				if ((null == this.Entries)) {
					this.Entries = new System.Collections.Generic.List<Channel.PayVaultHistoryItem>();
				}
				this.Entries.Add(reader.ReadMessage<Channel.PayVaultHistoryItem>(new Channel.PayVaultHistoryItem()));
			} else {
				reader.Skip(num, wireType);
			}
		}
	}


        /// <summary>
        /// Tag size plus nested message size for each non-null entry. Entries are counted under the
        /// same token that Serialize later forwards.
        /// </summary>
        public int CalculateSize(object sizeCacheId) {
            if (cachedSizeId == sizeCacheId) {
                return cachedSize;
            }
            int size = 0;
            if ((this.Entries != null)) {
                if ((0 < this.Entries.Count)) {
                    System.Collections.Generic.IEnumerator<Channel.PayVaultHistoryItem> e = this.Entries.GetEnumerator();
                    Channel.PayVaultHistoryItem entry;
                    while (e.MoveNext()) {
                        entry = ((Channel.PayVaultHistoryItem)e.Current);
                        if ((null != entry)) {
                            size = (size + (ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetMessageSize(entry, sizeCacheId)));
                        }
                    }
                }
            }
            this.cachedSizeId = sizeCacheId;
            this.cachedSize = size;
            return size;
        }
	}


        /// <summary>
        /// Message with seven fields: amount as an int32 varint (1), type string (2), timestamp as
        /// an int64 varint (3), repeated item-key strings (4), and three further strings (5 to 7).
        /// </summary>
        public class PayVaultHistoryItem : IProtobufMessage {
			private object cachedSizeId;
			private int cachedSize;
			/// <summary>
			/// Zero is omitted. Any non-zero value is written, including negative ones.
			/// </summary>
			private int amount = 0;
            public int Amount {
                get {
                    return amount;
                }
                set {
                    amount = value;
                }
            }

			private string type;
            public string Type {
                get { return type; }
                set { type = value; }
            }

			/// <summary>
			/// Zero is omitted. Because this is a long, it is encoded with WriteInt64 and sized
			/// with GetInt64Size.
			/// </summary>
			private long timestamp = 0;
            public long Timestamp {
                get {
                    return timestamp;
                }
                set {
                    timestamp = value;
                }
            }

            /// <summary>
            /// Repeated field 4. Each non-null key is its own tag-4 record.
            /// </summary>
            private System.Collections.Generic.List<string> itemKeys;
            public System.Collections.Generic.List<string> ItemKeys {
                get { return itemKeys; }
                set { itemKeys = value; }
            }

			private string reason;
            public string Reason {
                get { return reason; }
                set { reason = value; }
            }

			private string providerTransactionId;
            public string ProviderTransactionId {
                get { return providerTransactionId; }
                set { providerTransactionId = value; }
            }

			/// <summary>
			/// Held and transmitted as text. This class does no numeric parsing of it.
			/// </summary>
			private string providerPrice;
            public string ProviderPrice {
                get { return providerPrice; }
                set { providerPrice = value; }
            }

		    /// <summary>
		    /// Writes fields 1 to 7 in order, omitting zero numbers, null strings, null or empty
		    /// ItemKeys and null keys. CalculateSize must apply the same tests.
		    /// </summary>
		    public void Serialize(ProtobufWriter writer, object sizeCacheId) {
		if ((0 != this.Amount)) {
			writer.WriteTag(1, WireType.Varint);
			writer.WriteInt32(this.Amount);
		}
		if ((this.Type != null)) {
			writer.WriteTag(2, WireType.LengthDelimited);
			writer.WriteString(this.Type);
		}
		// Compared against 0L so the test matches the long type of Timestamp.
		if ((0L != this.Timestamp)) {
			writer.WriteTag(3, WireType.Varint);
			writer.WriteInt64(this.Timestamp);
		}
		if ((this.ItemKeys != null)) {
			if ((0 < this.ItemKeys.Count)) {
				System.Collections.Generic.IEnumerator<string> e = this.ItemKeys.GetEnumerator();
				while (e.MoveNext()) {
					string itemKey = ((string)(e.Current));
					// A null key is skipped, so a list [k1, null, k2] reads back as two keys.
					if ((null != itemKey)) {
						writer.WriteTag(4, WireType.LengthDelimited);
						writer.WriteString(itemKey);
					}
				}
			}
		}
		if ((this.Reason != null)) {
			writer.WriteTag(5, WireType.LengthDelimited);
			writer.WriteString(this.Reason);
		}
		if ((this.ProviderTransactionId != null)) {
			writer.WriteTag(6, WireType.LengthDelimited);
			writer.WriteString(this.ProviderTransactionId);
		}
		if ((this.ProviderPrice != null)) {
			writer.WriteTag(7, WireType.LengthDelimited);
			writer.WriteString(this.ProviderPrice);
		}
	}


		    /// <summary>
		    /// Fields 1 and 3 must be varints and the rest length-delimited, otherwise the read
		    /// throws. Field 4 appends one key per record, while the other fields overwrite, so the
		    /// last occurrence wins.
		    /// </summary>
		    public void Deserialize(ProtobufReader reader) {
		int num;
		WireType wireType;
		while (reader.ReadHeader(out num, out wireType)) {
			int num2 = num;
			switch (num2) {
			case 1:
				if ((WireType.Varint != wireType)) {
					throw new ProtobufException.InvalidProtobufStream(1, "Amount");
				}
				this.Amount = reader.ReadInt32();
				break;
			case 2:
				if ((WireType.LengthDelimited != wireType)) {
					throw new ProtobufException.InvalidProtobufStream(2, "Type");
				}
				this.Type = reader.ReadString();
				break;
			case 3:
				if ((WireType.Varint != wireType)) {
					throw new ProtobufException.InvalidProtobufStream(3, "Timestamp");
				}
				// ReadInt64 pairs with WriteInt64 in Serialize, so the full long range
				// round-trips.
				this.Timestamp = reader.ReadInt64();
				break;
			case 4:
				if ((WireType.LengthDelimited != wireType)) {
					throw new ProtobufException.InvalidProtobufStream(4, "ItemKeys");
				}
				// Lazy creation. An existing ItemKeys list on a reused object is appended to.
				if ((null == this.ItemKeys)) {
					this.ItemKeys = new System.Collections.Generic.List<string>();
				}
				this.ItemKeys.Add(reader.ReadString());
				break;
			case 5:
				if ((WireType.LengthDelimited != wireType)) {
					throw new ProtobufException.InvalidProtobufStream(5, "Reason");
				}
				this.Reason = reader.ReadString();
				break;
			case 6:
				if ((WireType.LengthDelimited != wireType)) {
					throw new ProtobufException.InvalidProtobufStream(6, "ProviderTransactionId");
				}
				this.ProviderTransactionId = reader.ReadString();
				break;
			case 7:
				if ((WireType.LengthDelimited != wireType)) {
					throw new ProtobufException.InvalidProtobufStream(7, "ProviderPrice");
				}
				this.ProviderPrice = reader.ReadString();
				break;
			default:
				reader.Skip(num, wireType);
				break;
			}
		}
	}


        /// <summary>
        /// Sums the same fields Serialize writes. Example under the standard layout: Amount 5 and
        /// Type "x" give (1 + 1) + (1 + 1 + 1) = 5 bytes.
        /// </summary>
        public int CalculateSize(object sizeCacheId) {
            if (cachedSizeId == sizeCacheId) {
                return cachedSize;
            }
            int size = 0;
            if ((0 != this.Amount)) {
                size = (size + (ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetInt32Size(this.Amount)));
            }
            if ((this.Type != null)) {
                size = (size + (ProtobufSizeCalculator.GetTagSize(2) + ProtobufSizeCalculator.GetStringSize(this.Type)));
            }
            // A long timestamp typically needs several varint bytes, so this term often dominates
            // small items.
            if ((0L != this.Timestamp)) {
                size = (size + (ProtobufSizeCalculator.GetTagSize(3) + ProtobufSizeCalculator.GetInt64Size(this.Timestamp)));
            }
            if ((this.ItemKeys != null)) {
                if ((0 < this.ItemKeys.Count)) {
                    System.Collections.Generic.IEnumerator<string> e = this.ItemKeys.GetEnumerator();
                    while (e.MoveNext()) {
                        string itemKey = ((string)(e.Current));
                        if ((null != itemKey)) {
                            // Each non-null key adds its own tag and string size, matching the one
                            // record written per key.
                            size = (size + (ProtobufSizeCalculator.GetTagSize(4) + ProtobufSizeCalculator.GetStringSize(itemKey)));
                        }
                    }
                }
            }
            if ((this.Reason != null)) {
                size = (size + (ProtobufSizeCalculator.GetTagSize(5) + ProtobufSizeCalculator.GetStringSize(this.Reason)));
            }
            if ((this.ProviderTransactionId != null)) {
                size = (size + (ProtobufSizeCalculator.GetTagSize(6) + ProtobufSizeCalculator.GetStringSize(this.ProviderTransactionId)));
            }
            if ((this.ProviderPrice != null)) {
                size = (size + (ProtobufSizeCalculator.GetTagSize(7) + ProtobufSizeCalculator.GetStringSize(this.ProviderPrice)));
            }
            this.cachedSizeId = sizeCacheId;
            this.cachedSize = size;
            return size;
        }
	}


		public abstract partial class PayVaultReadHistoryCaller<T> {
            /// <summary>
            /// Channel through which this caller's requests are sent.
            /// </summary>
            public Channel Channel;
            bool inUse;
            Callback<T> onSuccess;

            /// <summary>
            /// Page and PageSize start at 0, matching PayVaultReadHistoryArgs, where zero values
            /// are left off the wire.
            /// </summary>
            public uint Page = 0;

            public uint PageSize = 0;

            /// <summary>
            /// Subclasses map the history output, whose Entries may be null, to the caller's result
            /// type.
            /// </summary>
            public abstract T Convert(Channel.PayVaultReadHistoryOutput output);
        }
    }
}
