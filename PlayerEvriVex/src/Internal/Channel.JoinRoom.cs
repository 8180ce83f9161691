/*
 * Defines the messages for joining an existing room, and a caller that sends them. JoinRoomInput
 * carries the room id, join data and dev-room flag as fields 1 to 3. JoinRoomOutput returns a join
 * key and a list of RoomEndpoint messages, each an address and port. All three message types write
 * only non-default fields, read fields in any order while skipping unknown ones, and cache their
 * encoded size per size-cache id. JoinRoomCall<T> builds a JoinRoomInput from its public fields,
 * sends it as remote method 24 and passes the response to the subclass's Convert.
 */
using System.Collections.Generic;

namespace PlayerEvriVex.Internal {

	public abstract partial class Channel {

		public class JoinRoomInput : IProtobufMessage {
			/// <summary>
			/// Reference identity of the size-cache object behind _CachedSize; only the same object
			/// reuses the stored value.
			/// </summary>
			private object _CachedSizeId;
			private int _CachedSize;
			private string _RoomId;
			private List<KeyValue> _JoinData;
			private bool _IsDevRoom;

			public string RoomId {
				get { return _RoomId; }
				set { _RoomId = value; }
			}

			public List<KeyValue> JoinData {
				get { return _JoinData; }
				set { _JoinData = value; }
			}

			public bool IsDevRoom {
				get { return _IsDevRoom; }
				set { _IsDevRoom = value; }
			}

			/// <summary>
			/// Field order 1, 2, 3 matches Deserialize's numbering. A null RoomId, a null or empty
			/// JoinData and a false IsDevRoom write nothing, and a null JoinData entry is skipped
			/// rather than sent as an empty record.
			/// </summary>
			public void Serialize(ProtobufWriter writer, object sizeCacheId) {
				if (RoomId != null) {
					writer.WriteTag(1, WireType.LengthDelimited);
					writer.WriteString(RoomId);
				}
				if (JoinData != null && JoinData.Count > 0) {
					foreach (KeyValue el0 in JoinData) {
						if (el0 != null) {
							writer.WriteTag(2, WireType.LengthDelimited);
							writer.WriteMessage(el0, sizeCacheId);
						}
					}
				}
				if (IsDevRoom != default(bool)) {
					writer.WriteTag(3, WireType.Varint);
					writer.WriteBool(IsDevRoom);
				}
			}

			/// <summary>
			/// A known field arriving with the wrong wire type throws with that field's number and
			/// name; any other field number is passed to Skip, so records with unknown numbers do
			/// not stop the read.
			/// </summary>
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
						case 2: {
							if (wireType == WireType.LengthDelimited) {
								if (JoinData == null) { JoinData = new List<KeyValue>(); }
								JoinData.Add(reader.ReadMessage(new KeyValue()));
							} else {
								throw new ProtobufException.InvalidProtocolBufferException(2, "JoinData");
							}
							break;
						}
						case 3: {
							if (wireType == WireType.Varint) {
								IsDevRoom = reader.ReadBool();
							} else {
								throw new ProtobufException.InvalidProtocolBufferException(3, "IsDevRoom");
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

			/// <summary>
			/// Mirrors Serialize's conditions field by field, so the sum equals the number of bytes
			/// Serialize writes for the same state.
			/// </summary>
			public int CalculateSize(object sizeCacheId) {
				if (_CachedSizeId == sizeCacheId) { return _CachedSize; }
				int size = 0;
				if (RoomId != null) {
					size += ProtobufWriter.GetTagSize(1) + ProtobufWriter.GetStringSize(RoomId);
				}
				if (JoinData != null && JoinData.Count > 0) {
					foreach (KeyValue el0 in JoinData) {
						if (el0 != null) {
							size += ProtobufWriter.GetTagSize(2) + ProtobufWriter.GetMessageSize(el0, sizeCacheId);
						}
					}
				}
				if (IsDevRoom != default(bool)) {
					size += ProtobufWriter.GetTagSize(3) + ProtobufWriter.GetBoolSize(IsDevRoom);
				}
				_CachedSizeId = sizeCacheId;
				_CachedSize = size;
				return size;
			}
		}

		/// <summary>
		/// Unlike CreateJoinOutput, this response has no room id: JoinKey is field 1 and Endpoints
		/// is field 2.
		/// </summary>
		public class JoinRoomOutput : IProtobufMessage {
			private object _CachedSizeId;
			private int _CachedSize;
			private string _JoinKey;
			private List<RoomEndpoint> _Endpoints;

			public string JoinKey {
				get { return _JoinKey; }
				set { _JoinKey = value; }
			}

			public List<RoomEndpoint> Endpoints {
				get { return _Endpoints; }
				set { _Endpoints = value; }
			}

			public void Serialize(ProtobufWriter writer, object sizeCacheId) {
				if (JoinKey != null) {
					writer.WriteTag(1, WireType.LengthDelimited);
					writer.WriteString(JoinKey);
				}
				if (Endpoints != null && Endpoints.Count > 0) {
					foreach (RoomEndpoint el0 in Endpoints) {
						if (el0 != null) {
							writer.WriteTag(2, WireType.LengthDelimited);
							writer.WriteMessage(el0, sizeCacheId);
						}
					}
				}
			}

			public void Deserialize(ProtobufReader reader) {
				int field;
				WireType wireType;
				while (reader.ReadHeader(out field, out wireType)) {
					switch (field) {
						case 1: {
							if (wireType == WireType.LengthDelimited) {
								JoinKey = reader.ReadString();
							} else {
								throw new ProtobufException.InvalidProtocolBufferException(1, "JoinKey");
							}
							break;
						}
						case 2: {
							if (wireType == WireType.LengthDelimited) {
								// Endpoints are appended in arrival order, one per field-2 record.
								if (Endpoints == null) { Endpoints = new List<RoomEndpoint>(); }
								Endpoints.Add(reader.ReadMessage(new RoomEndpoint()));
							} else {
								throw new ProtobufException.InvalidProtocolBufferException(2, "Endpoints");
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
				if (JoinKey != null) {
					size += ProtobufWriter.GetTagSize(1) + ProtobufWriter.GetStringSize(JoinKey);
				}
				if (Endpoints != null && Endpoints.Count > 0) {
					foreach (RoomEndpoint el0 in Endpoints) {
						if (el0 != null) {
							size += ProtobufWriter.GetTagSize(2) + ProtobufWriter.GetMessageSize(el0, sizeCacheId);
						}
					}
				}
				_CachedSizeId = sizeCacheId;
				_CachedSize = size;
				return size;
			}
		}

		/// <summary>
		/// One server address and port. Port 0 counts as unset: Serialize and CalculateSize omit
		/// it, and a missing field 2 leaves Port at 0.
		/// </summary>
		public class RoomEndpoint : IProtobufMessage {
			private object _CachedSizeId;
			private int _CachedSize;
			private string _Address;
			private int _Port;

			public string Address {
				get { return _Address; }
				set { _Address = value; }
			}

			public int Port {
				get { return _Port; }
				set { _Port = value; }
			}

			public void Serialize(ProtobufWriter writer, object sizeCacheId) {
				if (Address != null) {
					writer.WriteTag(1, WireType.LengthDelimited);
					writer.WriteString(Address);
				}
				if (Port != default(int)) {
					writer.WriteTag(2, WireType.Varint);
					// Written as a varint via WriteInt32; Deserialize reads it back with ReadInt32
					// and accepts only WireType.Varint.
					writer.WriteInt32(Port);
				}
			}

			public void Deserialize(ProtobufReader reader) {
				int field;
				WireType wireType;
				while (reader.ReadHeader(out field, out wireType)) {
					switch (field) {
						case 1: {
							if (wireType == WireType.LengthDelimited) {
								Address = reader.ReadString();
							} else {
								throw new ProtobufException.InvalidProtocolBufferException(1, "Address");
							}
							break;
						}
						case 2: {
							if (wireType == WireType.Varint) {
								Port = reader.ReadInt32();
							} else {
								throw new ProtobufException.InvalidProtocolBufferException(2, "Port");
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
				// Example: Address null and Port 0 give a size of 0, and Serialize writes no bytes
				// at all.
				if (_CachedSizeId == sizeCacheId) { return _CachedSize; }
				int size = 0;
				if (Address != null) {
					size += ProtobufWriter.GetTagSize(1) + ProtobufWriter.GetStringSize(Address);
				}
				if (Port != default(int)) {
					size += ProtobufWriter.GetTagSize(2) + ProtobufWriter.GetInt32Size(Port);
				}
				_CachedSizeId = sizeCacheId;
				_CachedSize = size;
				return size;
			}
		}

		/// <summary>
		/// Same calling pattern as CreateJoin&lt;T&gt;, but it uses remote method 24 and sends only
		/// the room id, join data and dev-room flag.
		/// </summary>
		public abstract class JoinRoomCall<T> {
			public Channel Channel;
			private bool inUse;
			private Callback<T> onSuccess;
			public string RoomId;
			public System.Collections.Generic.Dictionary<string, string> JoinData;
			public bool IsDevRoom;
			public abstract T Convert(JoinRoomOutput output);

			public T Call() {
				return Convert(Channel.Call<JoinRoomInput, JoinRoomOutput, PlayerIOError>(24, new JoinRoomInput {
					RoomId = RoomId,
					JoinData = DictionaryConverter.Convert(JoinData),
					IsDevRoom = IsDevRoom
				}));
			}

			/// <summary>
			/// Each instance accepts one CallAsync: inUse is set before sending and nothing here
			/// resets it, so a repeat call throws before anything is sent.
			/// </summary>
			public void CallAsync(Callback<T> onSuccess, Callback<PlayerIOError> onError) {
				if (!inUse) {
					this.inUse = true;
					this.onSuccess = onSuccess;
					Channel.Call<JoinRoomInput, JoinRoomOutput, PlayerIOError>(24, new JoinRoomInput {
						RoomId = RoomId,
						JoinData = DictionaryConverter.Convert(JoinData),
						IsDevRoom = IsDevRoom
					}, success, onError);
				} else {
					throw new System.Exception("Caller already in use");
				}
			}

			/// <summary>
			/// Runs the subclass's Convert on the response and passes the result on only when a
			/// success callback was supplied.
			/// </summary>
			private void success(JoinRoomOutput output) {
				T message = Convert(output);
				if (onSuccess != null) onSuccess(message);
			}
		}

	}

}
