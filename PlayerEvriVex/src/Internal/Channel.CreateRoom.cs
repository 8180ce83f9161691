using System.Collections.Generic;

namespace PlayerEvriVex.Internal {

	public abstract partial class Channel {

		public partial class CreateRoomInput {
			public List<KeyValue> RoomData {
				get { return fd; }
				set { fd = value; }
			}

			public bool IsDevRoom {
				get { return fe; }
				set { fe = value; }
			}

			/// <summary>
			/// Fields are written in ascending tag order, and a null string, a false bool or an
			/// empty list is left out entirely. Any change here must be mirrored in CalculateSize,
			/// or the length written ahead of this message will not match the bytes written.
			/// </summary>
			public void Serialize(ProtobufWriter writer, object sizeCacheId) {
				if (RoomId != null) {
					writer.WriteTag(1, WireType.LengthDelimited);
					writer.WriteString(RoomId);
				}
				if (RoomType != null) {
					writer.WriteTag(2, WireType.LengthDelimited);
					writer.WriteString(RoomType);
				}
				if (Visible != default(bool)) {
					writer.WriteTag(3, WireType.Varint);
					writer.WriteBool(Visible);
				}
				// Each non-null entry becomes its own tag-4 record, so three entries produce three
				// tag-4 records. Null entries are dropped, so a reader may get back fewer items
				// than were sent.
				if (RoomData != null && RoomData.Count > 0) {
					foreach (KeyValue el0 in RoomData) {
						if (el0 != null) {
							writer.WriteTag(4, WireType.LengthDelimited);
							writer.WriteMessage(el0, sizeCacheId);
						}
					}
				}
				if (IsDevRoom != default(bool)) {
					writer.WriteTag(5, WireType.Varint);
					writer.WriteBool(IsDevRoom);
				}
			}

			public void Deserialize(ProtobufReader reader) {
				int field;
				WireType wireType;
				// Unknown tags are skipped so that newer fields sent by the server do not break
				// parsing. A known tag with the wrong wire type throws instead.
				while (reader.ReadHeader(out field, out wireType)) {
					switch (field) {
						case 1: {
							if (wireType == WireType.LengthDelimited) {
								RoomId = reader.ReadString();
							} else {
								throw new ProtobufException.InvalidProtocolBufferException(1, "RoomId");
							}
							break;
						}
						case 2: {
							if (wireType == WireType.LengthDelimited) {
								RoomType = reader.ReadString();
							} else {
								throw new ProtobufException.InvalidProtocolBufferException(2, "RoomType");
							}
							break;
						}
						case 3: {
							if (wireType == WireType.Varint) {
								Visible = reader.ReadBool();
							} else {
								throw new ProtobufException.InvalidProtocolBufferException(3, "Visible");
							}
							break;
						}
						case 4: {
							if (wireType == WireType.LengthDelimited) {
								// The list is created only when the first tag-4 record arrives, so
								// a message with no room data leaves RoomData null rather than
								// empty.
								if (RoomData == null) { RoomData = new List<KeyValue>(); }
								RoomData.Add(reader.ReadMessage(new KeyValue()));
							} else {
								throw new ProtobufException.InvalidProtocolBufferException(4, "RoomData");
							}
							break;
						}
						case 5: {
							if (wireType == WireType.Varint) {
								IsDevRoom = reader.ReadBool();
							} else {
								throw new ProtobufException.InvalidProtocolBufferException(5, "IsDevRoom");
							}
							break;
						}
						default: {
							reader.Skip(field, wireType);
							break;
						}
					}
				}
			}

			public int CalculateSize(object sizeCacheId) {
				// The size is cached per sizeCacheId by reference, so a single serialize pass that
				// passes one id computes each nested size once. Changing a property after sizing
				// and then reusing the same id returns a stale size.
				if (cachedSizeId == sizeCacheId) { return cachedSize; }
				int size = 0;
				if (RoomId != null) {
					size += ProtobufWriter.GetTagSize(1) + ProtobufWriter.GetStringSize(RoomId);
				}
				if (RoomType != null) {
					size += ProtobufWriter.GetTagSize(2) + ProtobufWriter.GetStringSize(RoomType);
				}
				if (Visible != default(bool)) {
					size += ProtobufWriter.GetTagSize(3) + ProtobufWriter.GetBoolSize(Visible);
				}
				if (RoomData != null && RoomData.Count > 0) {
					foreach (KeyValue el0 in RoomData) {
						if (el0 != null) {
							size += ProtobufWriter.GetTagSize(4) + ProtobufWriter.GetMessageSize(el0, sizeCacheId);
						}
					}
				}
				if (IsDevRoom != default(bool)) {
					size += ProtobufWriter.GetTagSize(5) + ProtobufWriter.GetBoolSize(IsDevRoom);
				}
				cachedSizeId = sizeCacheId;
				cachedSize = size;
				return size;
			}
		}

		public class CreateRoomOutput : IProtobufMessage {
			private object _CachedSizeId;
			private int _CachedSize;
			private string _RoomId;

			public string RoomId {
				get { return _RoomId; }
				set { _RoomId = value; }
			}

			public void Serialize(ProtobufWriter writer, object sizeCacheId) {
				if (RoomId != null) {
					writer.WriteTag(1, WireType.LengthDelimited);
					writer.WriteString(RoomId);
				}
			}

			public void Deserialize(ProtobufReader reader) {
				int field;
				WireType wireType;
				while (reader.ReadHeader(out field, out wireType)) {
					switch (field) {
						case 1: {
							if (wireType == WireType.LengthDelimited) {
								RoomId = reader.ReadString();
							} else {
								throw new ProtobufException.InvalidProtocolBufferException(1, "RoomId");
							}
							break;
						}
						default: {
							reader.Skip(field, wireType);
							break;
						}
					}
				}
			}

			public int CalculateSize(object sizeCacheId) {
				if (_CachedSizeId == sizeCacheId) { return _CachedSize; }
				int size = 0;
				if (RoomId != null) {
					size += ProtobufWriter.GetTagSize(1) + ProtobufWriter.GetStringSize(RoomId);
				}
				_CachedSizeId = sizeCacheId;
				_CachedSize = size;
				return size;
			}
		}

		/// <summary>
		/// This wraps remote call 21. One instance can make any number of synchronous Call()s, but
		/// only one CallAsync in its lifetime.
		/// </summary>
		public abstract class CreateRoomCall<T> {
			public Channel Channel;
			private bool inUse;
			private Callback<T> onSuccess;
			public string RoomId;
			public string RoomType;
			public bool Visible;
			public System.Collections.Generic.Dictionary<string, string> RoomData;
			public bool IsDevRoom;
			public abstract T Convert(CreateRoomOutput output);

			public T Call() {
				return Convert(Channel.Call<CreateRoomInput, CreateRoomOutput, PlayerIOError>(21, new CreateRoomInput {
					RoomId = RoomId,
					RoomType = RoomType,
					Visible = Visible,
					RoomData = DictionaryConverter.Convert(RoomData),
					IsDevRoom = IsDevRoom
				}));
			}

			public void CallAsync(Callback<T> onSuccess, Callback<PlayerIOError> onError) {
				// inUse is set but never cleared, so a second CallAsync on the same instance
				// always throws, even after the first one has completed.
				if (!inUse) {
					this.inUse = true;
					this.onSuccess = onSuccess;
					Channel.Call<CreateRoomInput, CreateRoomOutput, PlayerIOError>(21, new CreateRoomInput {
						RoomId = RoomId,
						RoomType = RoomType,
						Visible = Visible,
						RoomData = DictionaryConverter.Convert(RoomData),
						IsDevRoom = IsDevRoom
					}, success, onError);
				} else {
					throw new System.Exception("Caller already in use");
				}
			}

			/// <summary>
			/// This runs when the reply arrives. Convert is run even when no success callback was
			/// given.
			/// </summary>
			private void success(CreateRoomOutput output) {
				T message = Convert(output);
				if (onSuccess != null) onSuccess(message);
			}
		}

	}

}
