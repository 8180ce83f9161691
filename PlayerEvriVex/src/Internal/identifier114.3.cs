using System;
using System.Collections.Generic;

namespace PlayerEvriVex.Internal
{
    public abstract partial class Channel
    {
        /// <summary>
        /// Request for reading records from a table through an index between a start and a stop
        /// key, with an optional result limit. Fields are numbered 1 to 5 and that numbering must
        /// match on both ends.
        /// </summary>
        public class identifier305 : IProtobufMessage {
            private object cachedSizeId;
            private int cachedSize;

            private string table;
            public string identifier306 {
                get { return table; }
                set { table = value; }
            }

            private string index;
            public string identifier307 {
                get { return index; }
                set { index = value; }
            }

            private System.Collections.Generic.List<Channel.identifier246> startIndexValue;
            public System.Collections.Generic.List<Channel.identifier246> identifier308 {
                get { return startIndexValue; }
                set { startIndexValue = value; }
            }

            private System.Collections.Generic.List<Channel.identifier246> stopIndexValue;
            public System.Collections.Generic.List<Channel.identifier246> identifier309 {
                get { return stopIndexValue; }
                set { stopIndexValue = value; }
            }

            private int limit = 0;
            public int identifier310 {
                get {
                    return limit;
                }
                set {
                    limit = value;
                }
            }

            public void Serialize(ProtobufWriter writer, object sizeCacheId) {
                if (this.identifier306 != null) {
                    writer.WriteTag(1, WireType.LengthDelimited);
                    writer.WriteString(this.identifier306);
                }
                if (this.identifier307 != null) {
                    writer.WriteTag(2, WireType.LengthDelimited);
                    writer.WriteString(this.identifier307);
                }
                // Each start value is written as its own field-3 entry rather than as one packed
                // block; null elements are dropped, so a list holding only nulls writes nothing
                // and reads back as a null list.
                if (this.identifier308 != null && this.identifier308.Count > 0) {
                    System.Collections.Generic.IEnumerator<Channel.identifier246> e = this.identifier308.GetEnumerator();
                    Channel.identifier246 startValue;
                    while (e.MoveNext()) {
                        startValue = ((Channel.identifier246)e.Current);
                        if ((startValue != null)) {
                            writer.WriteTag(3, WireType.LengthDelimited);
                            writer.WriteMessage(startValue, sizeCacheId);
                        }
                    }
                }
                if (this.identifier309 != null && this.identifier309.Count > 0) {
                    System.Collections.Generic.IEnumerator<Channel.identifier246> e2 = this.identifier309.GetEnumerator();
                    Channel.identifier246 stopValue;
                    while (e2.MoveNext()) {
                        stopValue = ((Channel.identifier246)e2.Current);
                        if ((stopValue != null)) {
                            writer.WriteTag(4, WireType.LengthDelimited);
                            writer.WriteMessage(stopValue, sizeCacheId);
                        }
                    }
                }
                // A zero limit is never written, so zero and "unset" look the same on the wire and
                // both read back as 0.
                if (0 != this.identifier310) {
                    writer.WriteTag(5, WireType.Varint);
                    writer.WriteInt32(this.identifier310);
                }
            }

            public void Deserialize(ProtobufReader reader) {
                int num;
                WireType wireType;
                // Fields may arrive in any order and repeated fields append, so Deserialize on an
                // instance that already holds lists adds to them rather than replacing them.
                while (reader.ReadHeader(out num, out wireType)) {
                    int num2 = num;
                    switch (num2) {
                    case 1:
                        // A known field number with the wrong wire type is rejected outright
                        // instead of being skipped, because reading it with the expected reader
                        // would misparse everything after it.
                        if ((WireType.LengthDelimited != wireType)) {
                            throw new ProtobufException.InvalidProtobufStream(1, "Table");
                        }
                        this.identifier306 = reader.ReadString();
                        break;
                    case 2:
                        if ((WireType.LengthDelimited != wireType)) {
                            throw new ProtobufException.InvalidProtobufStream(2, "Index");
                        }
                        this.identifier307 = reader.ReadString();
                        break;
                    case 3:
                        if ((WireType.LengthDelimited != wireType)) {
                            throw new ProtobufException.InvalidProtobufStream(3, "StartIndexValue");
                        }
                        if ((null == this.identifier308)) {
                            this.identifier308 = new System.Collections.Generic.List<Channel.identifier246>();
                        }
                        this.identifier308.Add(reader.ReadMessage<Channel.identifier246>(new Channel.identifier246()));
                        break;
                    case 4:
                        if ((WireType.LengthDelimited != wireType)) {
                            throw new ProtobufException.InvalidProtobufStream(4, "StopIndexValue");
                        }
                        if ((null == this.identifier309)) {
                            this.identifier309 = new System.Collections.Generic.List<Channel.identifier246>();
                        }
                        this.identifier309.Add(reader.ReadMessage<Channel.identifier246>(new Channel.identifier246()));
                        break;
                    case 5:
                        if ((WireType.Varint != wireType)) {
                            throw new ProtobufException.InvalidProtobufStream(5, "Limit");
                        }
                        this.identifier310 = reader.ReadInt32();
                        break;
                    // Unknown field numbers are skipped, so replies carrying newer fields still
                    // decode; those fields are not kept and will not be written back.
                    default:
                        reader.Skip(num, wireType);
                        break;
                    }
                }
            }

            public int CalculateSize(object sizeCacheId) {
                // The cache is keyed on object identity: a size is reused only while the caller
                // passes the same sizeCacheId, so a new id must be supplied after any field
                // changes or a stale size will be returned.
                if (cachedSizeId == sizeCacheId) {
                    return cachedSize;
                }
                int size = 0;
                if (this.identifier306 != null) {
                    size = (size + (ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetStringSize(this.identifier306)));
                }
                if (this.identifier307 != null) {
                    size = (size + (ProtobufSizeCalculator.GetTagSize(2) + ProtobufSizeCalculator.GetStringSize(this.identifier307)));
                }
                if (this.identifier308 != null && this.identifier308.Count > 0) {
                    foreach (Channel.identifier246 startValue in this.identifier308) {
                        if ((null != startValue)) {
                            size = (size + (ProtobufSizeCalculator.GetTagSize(3) + ProtobufSizeCalculator.GetMessageSize(startValue, sizeCacheId)));
                        }
                    }
                }
                if (this.identifier309 != null && this.identifier309.Count > 0) {
                    foreach (Channel.identifier246 stopValue in this.identifier309) {
                        if ((null != stopValue)) {
                            size = (size + (ProtobufSizeCalculator.GetTagSize(4) + ProtobufSizeCalculator.GetMessageSize(stopValue, sizeCacheId)));
                        }
                    }
                }
                if (0 != this.identifier310) {
                    size = (size + (ProtobufSizeCalculator.GetTagSize(5) + ProtobufSizeCalculator.GetInt32Size(this.identifier310)));
                }
                // Nested message sizes were computed with the same sizeCacheId, so Serialize must
                // be called with that same id for the length prefixes it writes to match the bytes
                // that follow.
                this.cachedSizeId = sizeCacheId;
                this.cachedSize = size;
                return size;
            }
        }

        /// <summary>
        /// Reply carrying the records found by the range read; an empty reply leaves the list null
        /// rather than empty.
        /// </summary>
        public class identifier311 : IProtobufMessage {
			private object cachedSizeId;
			private int cachedSize;
            private System.Collections.Generic.List<Channel.identifier264> objects;
            public System.Collections.Generic.List<Channel.identifier264> identifier312 {
                get { return objects; }
                set { objects = value; }
            }

		    public void Serialize(ProtobufWriter writer, object sizeCacheId) {
		if ((this.identifier312 != null)) {
			if ((0 < this.identifier312.Count)) {
				System.Collections.Generic.IEnumerator<Channel.identifier264> e = this.identifier312.GetEnumerator();
				Channel.identifier264 obj;
				while (e.MoveNext()) {
					obj = ((Channel.identifier264)(e.Current));
					if ((null != obj)) {
						writer.WriteTag(1, WireType.LengthDelimited);
						writer.WriteMessage(obj, sizeCacheId);
					}
				}
			}
		}
	}


		    public void Deserialize(ProtobufReader reader) {
		int num;
		WireType wireType;
		while (reader.ReadHeader(out num, out wireType)) {
			int fieldNumber = num;
			if ((1 == fieldNumber)) {
				if ((WireType.LengthDelimited != wireType)) {
					throw new ProtobufException.InvalidProtobufStream(1, "Objects");
				}
				if ((null == this.identifier312)) {
					this.identifier312 = new System.Collections.Generic.List<Channel.identifier264>();
				}
				// A fresh element is created for every entry, so entries never share state with
				// each other.
				this.identifier312.Add(reader.ReadMessage<Channel.identifier264>(new Channel.identifier264()));
			} else {
				reader.Skip(num, wireType);
			}
		}
	}


        public int CalculateSize(object sizeCacheId) {
            if (cachedSizeId == sizeCacheId) {
                return cachedSize;
            }
            int size = 0;
            if ((this.identifier312 != null)) {
                if ((0 < this.identifier312.Count)) {
                    System.Collections.Generic.IEnumerator<Channel.identifier264> e = this.identifier312.GetEnumerator();
                    Channel.identifier264 obj;
                    while (e.MoveNext()) {
                        obj = ((Channel.identifier264)(e.Current));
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
		/// Caller for the range read (method id 97), with a subclass supplying Convert to turn the
		/// raw reply into the result type.
		/// </summary>
		public abstract class identifier313<T> {
            public Channel Channel;
            bool inUse;
            Callback<T> onSuccess;
            public string Table;

            public string Index;

            public System.Collections.Generic.List<Channel.identifier246> StartIndexValue;

            public System.Collections.Generic.List<Channel.identifier246> StopIndexValue;

            public int Limit;

            public abstract T Convert(Channel.identifier311 output);

            /// <summary>
            /// Blocks until the reply arrives; the inUse guard is not checked here, so this form
            /// may be called repeatedly.
            /// </summary>
            public T Call() {
                return Convert(Channel.Call<Channel.identifier305, Channel.identifier311, PlayerIOError>(97, new Channel.identifier305() {
                    identifier306 = Table,
                    identifier307 = Index,
                    identifier308 = StartIndexValue,
                    identifier309 = StopIndexValue,
                    identifier310 = Limit
                }));
            }

            public void CallAsync(Callback<T> onSuccess, Callback<PlayerIOError> onError) {
                // An instance serves at most one asynchronous call, and inUse is never reset, so a
                // second CallAsync on the same instance always throws; create a new caller per
                // request.
                if (inUse) throw new System.Exception("Caller already in use");
                inUse = true;
                this.onSuccess = onSuccess;

                // The request is built from the public fields at the moment of the call, so
                // changes made to them afterwards do not affect the call in flight.
                Channel.Call<Channel.identifier305, Channel.identifier311, PlayerIOError>(97, new Channel.identifier305() {
                        identifier306 = Table,
                        identifier307 = Index,
                        identifier308 = StartIndexValue,
                        identifier309 = StopIndexValue,
                        identifier310 = Limit
                    }, success, onError);
            }

            /// <summary>
            /// Convert runs even when no success callback was given, so any work it does happens
            /// regardless.
            /// </summary>
            void success(Channel.identifier311 output) {
                T rv = Convert(output);
                if (onSuccess != null)
                    onSuccess(rv);
            }
        }

        /// <summary>
        /// Request for deleting the records in an index range. It has the same fields 1 to 4 as the
        /// range read but no limit, so the whole range is affected.
        /// </summary>
        public class identifier314 : IProtobufMessage {
			private object cachedSizeId;
			private int cachedSize;
			private string table;
            public string identifier315 {
                get { return table; }
                set { table = value; }
            }

            private string index;
            public string identifier316 {
                get { return index; }
                set { index = value; }
            }

            private System.Collections.Generic.List<Channel.identifier246> startIndexValue;
            public System.Collections.Generic.List<Channel.identifier246> identifier317 {
                get { return startIndexValue; }
                set { startIndexValue = value; }
            }

            private System.Collections.Generic.List<Channel.identifier246> stopIndexValue;
            public System.Collections.Generic.List<Channel.identifier246> identifier318 {
                get { return stopIndexValue; }
                set { stopIndexValue = value; }
            }

		    public void Serialize(ProtobufWriter writer, object sizeCacheId) {
		if ((this.identifier315 != null)) {
			writer.WriteTag(1, WireType.LengthDelimited);
			writer.WriteString(this.identifier315);
		}
		if ((this.identifier316 != null)) {
			writer.WriteTag(2, WireType.LengthDelimited);
			writer.WriteString(this.identifier316);
		}
		if ((this.identifier317 != null)) {
			if ((0 < this.identifier317.Count)) {
				System.Collections.Generic.IEnumerator<Channel.identifier246> e1 = this.identifier317.GetEnumerator();
				Channel.identifier246 startValue;
				while (e1.MoveNext()) {
					startValue = ((Channel.identifier246)e1.Current);
					if ((null != startValue)) {
						writer.WriteTag(3, WireType.LengthDelimited);
						writer.WriteMessage(startValue, sizeCacheId);
					}
				}
			}
		}
		if ((this.identifier318 != null)) {
			if ((0 < this.identifier318.Count)) {
				System.Collections.Generic.IEnumerator<Channel.identifier246> e2 = this.identifier318.GetEnumerator();
				Channel.identifier246 stopValue;
				while (e2.MoveNext()) {
					stopValue = ((Channel.identifier246)e2.Current);
					if ((null != stopValue)) {
						writer.WriteTag(4, WireType.LengthDelimited);
						writer.WriteMessage(stopValue, sizeCacheId);
					}
				}
			}
		}
	}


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
				this.identifier315 = reader.ReadString();
				break;
			case 2:
				if ((WireType.LengthDelimited != wireType)) {
					throw new ProtobufException.InvalidProtobufStream(2, "Index");
				}
				this.identifier316 = reader.ReadString();
				break;
			case 3:
				if ((WireType.LengthDelimited != wireType)) {
					throw new ProtobufException.InvalidProtobufStream(3, "StartIndexValue");
				}
				if ((null == this.identifier317)) {
					this.identifier317 = new System.Collections.Generic.List<Channel.identifier246>();
				}
				this.identifier317.Add(reader.ReadMessage<Channel.identifier246>(new Channel.identifier246()));
				break;
			case 4:
				if ((WireType.LengthDelimited != wireType)) {
					throw new ProtobufException.InvalidProtobufStream(4, "StopIndexValue");
				}
				if ((null == this.identifier318)) {
					this.identifier318 = new System.Collections.Generic.List<Channel.identifier246>();
				}
				this.identifier318.Add(reader.ReadMessage<Channel.identifier246>(new Channel.identifier246()));
				break;
			default:
				reader.Skip(num, wireType);
				break;
			}
		}
	}


        public int CalculateSize(object sizeCacheId) {
            if (cachedSizeId == sizeCacheId) {
                return cachedSize;
            }
            int size = 0;
            if ((this.identifier315 != null)) {
                size = (size + (ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetStringSize(this.identifier315)));
            }
            if ((this.identifier316 != null)) {
                size = (size + (ProtobufSizeCalculator.GetTagSize(2) + ProtobufSizeCalculator.GetStringSize(this.identifier316)));
            }
            if ((this.identifier317 != null)) {
                if ((0 < this.identifier317.Count)) {
                    System.Collections.Generic.IEnumerator<Channel.identifier246> e = this.identifier317.GetEnumerator();
                    Channel.identifier246 startValue;
                    while (e.MoveNext()) {
                        startValue = ((Channel.identifier246)e.Current);
                        if ((null != startValue)) {
                            size = (size + (ProtobufSizeCalculator.GetTagSize(3) + ProtobufSizeCalculator.GetMessageSize(startValue, sizeCacheId)));
                        }
                    }
                }
            }
            if ((this.identifier318 != null)) {
                if ((0 < this.identifier318.Count)) {
                    System.Collections.Generic.IEnumerator<Channel.identifier246> e2 = this.identifier318.GetEnumerator();
                    Channel.identifier246 stopValue;
                    while (e2.MoveNext()) {
                        stopValue = ((Channel.identifier246)e2.Current);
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
        /// Empty reply to the range delete; any fields it carries are skipped, and its size is
        /// always 0.
        /// </summary>
        public class identifier319 : IProtobufMessage {
			private object cachedSizeId;
			private int cachedSize;

		    public void Serialize(ProtobufWriter writer, object sizeCacheId) {
	}


		    public void Deserialize(ProtobufReader reader) {
		int num;
		WireType wireType;
		while (reader.ReadHeader(out num, out wireType)) {
			reader.Skip(num, wireType);
		}
	}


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
		/// Caller for the range delete (method id 100). The blocking form discards the empty reply,
		/// and the async form reports success with no value.
		/// </summary>
		public class identifier320 {
            public Channel Channel;
            bool inUse;
            Callback onSuccess;
            public string Table;

            public string Index;

            public System.Collections.Generic.List<Channel.identifier246> StartIndexValue;

            public System.Collections.Generic.List<Channel.identifier246> StopIndexValue;

            public void Call() {
                Channel.Call<Channel.identifier314, Channel.identifier319, PlayerIOError>(100, new Channel.identifier314() {
                    identifier315 = Table,
                    identifier316 = Index,
                    identifier317 = StartIndexValue,
                    identifier318 = StopIndexValue
                });
            }

            public void CallAsync(Callback onSuccess, Callback<PlayerIOError> onError) {
                // As with the other callers, one asynchronous call per instance; the flag is never
                // cleared.
                if (inUse) throw new System.Exception("Caller already in use");
                inUse = true;
                this.onSuccess = onSuccess;

                Channel.Call<Channel.identifier314, Channel.identifier319, PlayerIOError>(100, new Channel.identifier314() {
                        identifier315 = Table,
                        identifier316 = Index,
                        identifier317 = StartIndexValue,
                        identifier318 = StopIndexValue
                    }, success, onError);
            }

            void success(Channel.identifier319 output) {
                if (onSuccess != null)
                    onSuccess();
            }
        }

        /// <summary>
        /// Empty request for fetching the signed-in player's object; it writes no bytes, since the
        /// server identifies the player without any field.
        /// </summary>
        public class identifier321 : IProtobufMessage {
			private object cachedSizeId;
			private int cachedSize;

		    public void Serialize(ProtobufWriter writer, object sizeCacheId) {
	}


		    public void Deserialize(ProtobufReader reader) {
		int num;
		WireType wireType;
		while (reader.ReadHeader(out num, out wireType)) {
			reader.Skip(num, wireType);
		}
	}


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
        /// Reply holding the player's object, or null when the field is absent.
        /// </summary>
        public class identifier322 : IProtobufMessage {
            private object cachedSizeId;
            private int cachedSize;

            private Channel.identifier264 playerObject = null;
            public Channel.identifier264 identifier323 {
                get { return playerObject; }
                set { playerObject = value; }
            }

		    public void Serialize(ProtobufWriter writer, object sizeCacheId) {
		if ((this.identifier323 != null)) {
			writer.WriteTag(1, WireType.LengthDelimited);
			writer.WriteMessage(this.identifier323, sizeCacheId);
		}
	}


		    public void Deserialize(ProtobufReader reader) {
		int num;
		WireType wireType;
		while (reader.ReadHeader(out num, out wireType)) {
			int fieldNumber = num;
			if ((1 == fieldNumber)) {
				if ((WireType.LengthDelimited != wireType)) {
					throw new ProtobufException.InvalidProtobufStream(1, "PlayerObject");
				}
				// If field 1 appears more than once, the last copy replaces the earlier ones
				// instead of being merged into them.
				this.identifier323 = reader.ReadMessage<Channel.identifier264>(new Channel.identifier264());
			} else {
				reader.Skip(num, wireType);
			}
		}
	}


        public int CalculateSize(object sizeCacheId) {
            if (cachedSizeId == sizeCacheId) {
                return cachedSize;
            }
            int size = 0;
            if ((this.identifier323 != null)) {
                size = (size + (ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetMessageSize(this.identifier323, sizeCacheId)));
            }
            this.cachedSizeId = sizeCacheId;
            this.cachedSize = size;
            return size;
        }
	}
		/// <summary>
		/// Caller for the player-object fetch (method id 103); a subclass supplies Convert.
		/// </summary>
		public abstract class identifier324<T> {
            public Channel Channel;
            bool inUse;
            Callback<T> onSuccess;

            public abstract T Convert(Channel.identifier322 output);

            public T Call() {
                return Convert(Channel.Call<Channel.identifier321, Channel.identifier322, PlayerIOError>(103, new Channel.identifier321()));
            }

            public void CallAsync(Callback<T> onSuccess, Callback<PlayerIOError> onError) {
                if (inUse) throw new System.Exception("Caller already in use");
                inUse = true;
                this.onSuccess = onSuccess;
                Channel.Call<Channel.identifier321, Channel.identifier322, PlayerIOError>(103, new Channel.identifier321(), success, onError);
            }

            void success(Channel.identifier322 output) {
                T rv = Convert(output);
                if (onSuccess != null)
                    onSuccess(rv);
            }
        }

        /// <summary>
        /// Request for one page of the player's currency and purchase history. Page and page size
        /// are unsigned, and a value of 0 is not written, so the server sees an unset field and
        /// applies its own default.
        /// </summary>
        public class identifier325 : IProtobufMessage {
			private object cachedSizeId;
			private int cachedSize;
			private uint page = 0;
            public uint identifier326 {
                get {
                    return page;
                }
                set {
                    page = value;
                }
            }

			private uint pageSize = 0;
            public uint identifier327 {
                get {
                    return pageSize;
                }
                set {
                    pageSize = value;
                }
            }

		    public void Serialize(ProtobufWriter writer, object sizeCacheId) {
		if ((0 != this.identifier326)) {
			writer.WriteTag(1, WireType.Varint);
			writer.WriteUInt32(this.identifier326);
		}
		if ((0 != this.identifier327)) {
			writer.WriteTag(2, WireType.Varint);
			writer.WriteUInt32(this.identifier327);
		}
	}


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
				this.identifier326 = reader.ReadUInt32();
				break;
			case 2:
				if ((WireType.Varint != wireType)) {
					throw new ProtobufException.InvalidProtobufStream(2, "PageSize");
				}
				this.identifier327 = reader.ReadUInt32();
				break;
			default:
				reader.Skip(num, wireType);
				break;
			}
		}
	}


        public int CalculateSize(object sizeCacheId) {
            if (cachedSizeId == sizeCacheId) {
                return cachedSize;
            }
            int size = 0;
            if ((0 != this.identifier326)) {
                size = (size + (ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetUInt32Size(this.identifier326)));
            }
            if ((0 != this.identifier327)) {
                size = (size + (ProtobufSizeCalculator.GetTagSize(2) + ProtobufSizeCalculator.GetUInt32Size(this.identifier327)));
            }
            this.cachedSizeId = sizeCacheId;
            this.cachedSize = size;
            return size;
        }
	}


        /// <summary>
        /// Reply holding one page of history entries; an empty page leaves the list null.
        /// </summary>
        public class identifier328 : IProtobufMessage {
            private object cachedSizeId;
            private int cachedSize;

            private System.Collections.Generic.List<Channel.identifier330> entries;
            public System.Collections.Generic.List<Channel.identifier330> identifier329 {
                get { return entries; }
                set { entries = value; }
            }

		    public void Serialize(ProtobufWriter writer, object sizeCacheId) {
		if ((this.identifier329 != null)) {
			if ((0 < this.identifier329.Count)) {
				System.Collections.Generic.IEnumerator<Channel.identifier330> e = this.identifier329.GetEnumerator();
				Channel.identifier330 entry;
				while (e.MoveNext()) {
					entry = ((Channel.identifier330)e.Current);
					if ((null != entry)) {
						writer.WriteTag(1, WireType.LengthDelimited);
						writer.WriteMessage(entry, sizeCacheId);
					}
				}
			}
		}
	}


		    public void Deserialize(ProtobufReader reader) {
		int num;
		WireType wireType;
		while (reader.ReadHeader(out num, out wireType)) {
			int fieldNumber = num;
			if ((1 == fieldNumber)) {
				if ((WireType.LengthDelimited != wireType)) {
					throw new ProtobufException.InvalidProtobufStream(1, "Entries");
				}
				if ((null == this.identifier329)) {
					this.identifier329 = new System.Collections.Generic.List<Channel.identifier330>();
				}
				this.identifier329.Add(reader.ReadMessage<Channel.identifier330>(new Channel.identifier330()));
			} else {
				reader.Skip(num, wireType);
			}
		}
	}


        public int CalculateSize(object sizeCacheId) {
            if (cachedSizeId == sizeCacheId) {
                return cachedSize;
            }
            int size = 0;
            if ((this.identifier329 != null)) {
                if ((0 < this.identifier329.Count)) {
                    System.Collections.Generic.IEnumerator<Channel.identifier330> e = this.identifier329.GetEnumerator();
                    Channel.identifier330 entry;
                    while (e.MoveNext()) {
                        entry = ((Channel.identifier330)e.Current);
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
        /// One history entry. Amount is a signed 32-bit value and timestamp a signed 64-bit value;
        /// zero in either is not written and reads back as 0.
        /// </summary>
        public class identifier330 : IProtobufMessage {
			private object cachedSizeId;
			private int cachedSize;
			private int amount = 0;
            public int identifier331 {
                get {
                    return amount;
                }
                set {
                    amount = value;
                }
            }

			private string type;
            public string identifier332 {
                get { return type; }
                set { type = value; }
            }

			private long timestamp = 0;
            public long identifier333 {
                get {
                    return timestamp;
                }
                set {
                    timestamp = value;
                }
            }

            private System.Collections.Generic.List<string> itemKeys;
            public System.Collections.Generic.List<string> identifier334 {
                get { return itemKeys; }
                set { itemKeys = value; }
            }

			private string reason;
            public string identifier335 {
                get { return reason; }
                set { reason = value; }
            }

			private string providerTransactionId;
            public string identifier336 {
                get { return providerTransactionId; }
                set { providerTransactionId = value; }
            }

			private string providerPrice;
            public string identifier337 {
                get { return providerPrice; }
                set { providerPrice = value; }
            }

		    public void Serialize(ProtobufWriter writer, object sizeCacheId) {
		if ((0 != this.identifier331)) {
			writer.WriteTag(1, WireType.Varint);
			writer.WriteInt32(this.identifier331);
		}
		if ((this.identifier332 != null)) {
			writer.WriteTag(2, WireType.LengthDelimited);
			writer.WriteString(this.identifier332);
		}
		// The timestamp is written as a plain varint, not zigzag encoded, so a negative value
		// takes the full 10 bytes.
		if ((0L != this.identifier333)) {
			writer.WriteTag(3, WireType.Varint);
			writer.WriteInt64(this.identifier333);
		}
		// Each item key is its own field-4 entry and null keys are dropped, so the count read back
		// can be lower than the count sent.
		if ((this.identifier334 != null)) {
			if ((0 < this.identifier334.Count)) {
				System.Collections.Generic.IEnumerator<string> e = this.identifier334.GetEnumerator();
				while (e.MoveNext()) {
					string itemKey = ((string)(e.Current));
					if ((null != itemKey)) {
						writer.WriteTag(4, WireType.LengthDelimited);
						writer.WriteString(itemKey);
					}
				}
			}
		}
		if ((this.identifier335 != null)) {
			writer.WriteTag(5, WireType.LengthDelimited);
			writer.WriteString(this.identifier335);
		}
		if ((this.identifier336 != null)) {
			writer.WriteTag(6, WireType.LengthDelimited);
			writer.WriteString(this.identifier336);
		}
		if ((this.identifier337 != null)) {
			writer.WriteTag(7, WireType.LengthDelimited);
			writer.WriteString(this.identifier337);
		}
	}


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
				this.identifier331 = reader.ReadInt32();
				break;
			case 2:
				if ((WireType.LengthDelimited != wireType)) {
					throw new ProtobufException.InvalidProtobufStream(2, "Type");
				}
				this.identifier332 = reader.ReadString();
				break;
			case 3:
				if ((WireType.Varint != wireType)) {
					throw new ProtobufException.InvalidProtobufStream(3, "Timestamp");
				}
				this.identifier333 = reader.ReadInt64();
				break;
			case 4:
				if ((WireType.LengthDelimited != wireType)) {
					throw new ProtobufException.InvalidProtobufStream(4, "ItemKeys");
				}
				if ((null == this.identifier334)) {
					this.identifier334 = new System.Collections.Generic.List<string>();
				}
				this.identifier334.Add(reader.ReadString());
				break;
			case 5:
				if ((WireType.LengthDelimited != wireType)) {
					throw new ProtobufException.InvalidProtobufStream(5, "Reason");
				}
				this.identifier335 = reader.ReadString();
				break;
			case 6:
				if ((WireType.LengthDelimited != wireType)) {
					throw new ProtobufException.InvalidProtobufStream(6, "ProviderTransactionId");
				}
				this.identifier336 = reader.ReadString();
				break;
			case 7:
				if ((WireType.LengthDelimited != wireType)) {
					throw new ProtobufException.InvalidProtobufStream(7, "ProviderPrice");
				}
				this.identifier337 = reader.ReadString();
				break;
			default:
				reader.Skip(num, wireType);
				break;
			}
		}
	}


        public int CalculateSize(object sizeCacheId) {
            if (cachedSizeId == sizeCacheId) {
                return cachedSize;
            }
            int size = 0;
            if ((0 != this.identifier331)) {
                size = (size + (ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetInt32Size(this.identifier331)));
            }
            if ((this.identifier332 != null)) {
                size = (size + (ProtobufSizeCalculator.GetTagSize(2) + ProtobufSizeCalculator.GetStringSize(this.identifier332)));
            }
            if ((0L != this.identifier333)) {
                size = (size + (ProtobufSizeCalculator.GetTagSize(3) + ProtobufSizeCalculator.GetInt64Size(this.identifier333)));
            }
            if ((this.identifier334 != null)) {
                if ((0 < this.identifier334.Count)) {
                    System.Collections.Generic.IEnumerator<string> e = this.identifier334.GetEnumerator();
                    while (e.MoveNext()) {
                        string itemKey = ((string)(e.Current));
                        if ((null != itemKey)) {
                            size = (size + (ProtobufSizeCalculator.GetTagSize(4) + ProtobufSizeCalculator.GetStringSize(itemKey)));
                        }
                    }
                }
            }
            if ((this.identifier335 != null)) {
                size = (size + (ProtobufSizeCalculator.GetTagSize(5) + ProtobufSizeCalculator.GetStringSize(this.identifier335)));
            }
            if ((this.identifier336 != null)) {
                size = (size + (ProtobufSizeCalculator.GetTagSize(6) + ProtobufSizeCalculator.GetStringSize(this.identifier336)));
            }
            if ((this.identifier337 != null)) {
                size = (size + (ProtobufSizeCalculator.GetTagSize(7) + ProtobufSizeCalculator.GetStringSize(this.identifier337)));
            }
            this.cachedSizeId = sizeCacheId;
            this.cachedSize = size;
            return size;
        }
	}


		public abstract partial class identifier338<T> {
            public Channel Channel;
            bool inUse;
            Callback<T> onSuccess;

            public uint Page = 0;

            public uint PageSize = 0;

            public abstract T Convert(Channel.identifier328 output);
        }
    }
}
