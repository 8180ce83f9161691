/*
 * Defines the request and response messages for the create-or-join room call, and a caller that
 * sends them. CreateJoinInput and CreateJoinOutput write their set fields in field-number order,
 * read them back in any order, and cache their encoded size per size-cache id. CreateJoin<T>
 * copies its public fields into a fresh CreateJoinInput, converting the two string dictionaries to
 * KeyValue lists, and sends it over Channel as remote method 27. It then hands the
 * CreateJoinOutput to the subclass's Convert, which produces the result T; that result is either
 * returned directly or passed to the success callback.
 */
using System.Collections.Generic;

namespace PlayerEvriVex.Internal {

	public abstract partial class Channel {

		public class CreateJoinInput : IProtobufMessage {
			/// <summary>
			/// Reference identity of the size-cache object that _CachedSize was computed under;
			/// CalculateSize compares with ==, so only the very same object reuses the stored
			/// value.
			/// </summary>
			private object _CachedSizeId;
			private int _CachedSize;
			private string _RoomId;
			private string _RoomType;
			private bool _Visible;
			private List<KeyValue> _RoomData;
			private List<KeyValue> _JoinData;
			private bool _IsDevRoom;

			public string RoomId {
				get { return _RoomId; }
				set { _RoomId = value; }
			}

			public string RoomType {
				get { return _RoomType; }
				set { _RoomType = value; }
			}

			public bool Visible {
				get { return _Visible; }
				set { _Visible = value; }
			}

			public List<KeyValue> RoomData {
				get { return _RoomData; }
				set { _RoomData = value; }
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
			/// Writes only fields that differ from their default. Null strings, false bools and
			/// null or empty lists produce no bytes, and null list entries are skipped, so each
			/// non-null KeyValue becomes its own tag-4 or tag-5 record. sizeCacheId is passed down
			/// to the nested messages.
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
				// Example: Visible true writes tag byte (3 << 3) | 0 = 24 followed by 1, while
				// false writes nothing and the reader leaves the property at its default false, so
				// both values round-trip.
				if (Visible != default(bool)) {
					writer.WriteTag(3, WireType.Varint);
					writer.WriteBool(Visible);
				}
				if (RoomData != null && RoomData.Count > 0) {
					foreach (KeyValue el0 in RoomData) {
						if (el0 != null) {
							writer.WriteTag(4, WireType.LengthDelimited);
							writer.WriteMessage(el0, sizeCacheId);
						}
					}
				}
				if (JoinData != null && JoinData.Count > 0) {
					foreach (KeyValue el0 in JoinData) {
						if (el0 != null) {
							writer.WriteTag(5, WireType.LengthDelimited);
							writer.WriteMessage(el0, sizeCacheId);
						}
					}
				}
				if (IsDevRoom != default(bool)) {
					writer.WriteTag(6, WireType.Varint);
					writer.WriteBool(IsDevRoom);
				}
			}

			/// <summary>
			/// Reads headers until ReadHeader returns false and assigns fields in whatever order
			/// they arrive. A later occurrence of a scalar field overwrites an earlier one, a known
			/// field number with the wrong wire type throws, and unknown field numbers are skipped.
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
								// Repeated field: the list is created on the first record and each
								// record appends one KeyValue, so entries already in a preset list
								// are kept.
								if (RoomData == null) { RoomData = new List<KeyValue>(); }
								RoomData.Add(reader.ReadMessage(new KeyValue()));
							} else {
								throw new ProtobufException.InvalidProtocolBufferException(4, "RoomData");
							}
							break;
						}
						case 5: {
							if (wireType == WireType.LengthDelimited) {
								if (JoinData == null) { JoinData = new List<KeyValue>(); }
								JoinData.Add(reader.ReadMessage(new KeyValue()));
							} else {
								throw new ProtobufException.InvalidProtocolBufferException(5, "JoinData");
							}
							break;
						}
						case 6: {
							if (wireType == WireType.Varint) {
								IsDevRoom = reader.ReadBool();
							} else {
								throw new ProtobufException.InvalidProtocolBufferException(6, "IsDevRoom");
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
			/// Sums tag plus value size for exactly the fields Serialize writes, under the same
			/// null, default and empty-list conditions, so the total matches the written byte
			/// count. A repeat call with the same id object returns the stored size without
			/// recomputing.
			/// </summary>
			public int CalculateSize(object sizeCacheId) {
				if (_CachedSizeId == sizeCacheId) { return _CachedSize; }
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
							// Nested sizes are computed under the same sizeCacheId, so each
							// KeyValue can also reuse its own cached size within one pass.
							size += ProtobufWriter.GetTagSize(4) + ProtobufWriter.GetMessageSize(el0, sizeCacheId);
						}
					}
				}
				if (JoinData != null && JoinData.Count > 0) {
					foreach (KeyValue el0 in JoinData) {
						if (el0 != null) {
							size += ProtobufWriter.GetTagSize(5) + ProtobufWriter.GetMessageSize(el0, sizeCacheId);
						}
					}
				}
				if (IsDevRoom != default(bool)) {
					size += ProtobufWriter.GetTagSize(6) + ProtobufWriter.GetBoolSize(IsDevRoom);
				}
				_CachedSizeId = sizeCacheId;
				_CachedSize = size;
				return size;
			}
		}

		/// <summary>
		/// Response of the create-or-join call: the room id, a join key and the room's endpoints,
		/// encoded as fields 1, 2 and 3 under the same skip-default rules as the request.
		/// </summary>
		public class CreateJoinOutput : IProtobufMessage {
			private object _CachedSizeId;
			private int _CachedSize;
			private string _RoomId;
			private string _JoinKey;
			private List<RoomEndpoint> _Endpoints;

			public string RoomId {
				get { return _RoomId; }
				set { _RoomId = value; }
			}

			public string JoinKey {
				get { return _JoinKey; }
				set { _JoinKey = value; }
			}

			public List<RoomEndpoint> Endpoints {
				get { return _Endpoints; }
				set { _Endpoints = value; }
			}

			public void Serialize(ProtobufWriter writer, object sizeCacheId) {
				if (RoomId != null) {
					writer.WriteTag(1, WireType.LengthDelimited);
					writer.WriteString(RoomId);
				}
				if (JoinKey != null) {
					writer.WriteTag(2, WireType.LengthDelimited);
					writer.WriteString(JoinKey);
				}
				if (Endpoints != null && Endpoints.Count > 0) {
					foreach (RoomEndpoint el0 in Endpoints) {
						if (el0 != null) {
							writer.WriteTag(3, WireType.LengthDelimited);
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
								RoomId = reader.ReadString();
							} else {
								throw new ProtobufException.InvalidProtocolBufferException(1, "RoomId");
							}
							break;
						}
						case 2: {
							if (wireType == WireType.LengthDelimited) {
								JoinKey = reader.ReadString();
							} else {
								throw new ProtobufException.InvalidProtocolBufferException(2, "JoinKey");
							}
							break;
						}
						case 3: {
							if (wireType == WireType.LengthDelimited) {
								// Each field-3 record adds one RoomEndpoint; the list stays null
								// when the response carries none.
								if (Endpoints == null) { Endpoints = new List<RoomEndpoint>(); }
								Endpoints.Add(reader.ReadMessage(new RoomEndpoint()));
							} else {
								throw new ProtobufException.InvalidProtocolBufferException(3, "Endpoints");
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
				if (JoinKey != null) {
					size += ProtobufWriter.GetTagSize(2) + ProtobufWriter.GetStringSize(JoinKey);
				}
				if (Endpoints != null && Endpoints.Count > 0) {
					foreach (RoomEndpoint el0 in Endpoints) {
						if (el0 != null) {
							size += ProtobufWriter.GetTagSize(3) + ProtobufWriter.GetMessageSize(el0, sizeCacheId);
						}
					}
				}
				_CachedSizeId = sizeCacheId;
				_CachedSize = size;
				return size;
			}
		}

		/// <summary>
		/// Subclasses supply Convert to turn the response into their own result type; callers set
		/// Channel and the request fields before calling.
		/// </summary>
		public abstract class CreateJoin<T> {
			public Channel Channel;
			private bool inUse;
			private Callback<T> onSuccess;
			public string RoomId;
			public string RoomType;
			public bool Visible;
			public System.Collections.Generic.Dictionary<string, string> RoomData;
			public System.Collections.Generic.Dictionary<string, string> JoinData;
			public bool IsDevRoom;
			public abstract T Convert(CreateJoinOutput output);

			/// <summary>
			/// Sends method 27 and waits for the response; the PlayerIOError type argument selects
			/// the error type the channel produces for a failed call.
			/// </summary>
			public T Call() {
				return Convert(Channel.Call<CreateJoinInput, CreateJoinOutput, PlayerIOError>(27, new CreateJoinInput {
					RoomId = RoomId,
					RoomType = RoomType,
					Visible = Visible,
					RoomData = DictionaryConverter.Convert(RoomData),
					JoinData = DictionaryConverter.Convert(JoinData),
					IsDevRoom = IsDevRoom
				}));
			}

			/// <summary>
			/// Nothing in this class clears inUse, so each instance can start one asynchronous call
			/// and any later CallAsync throws before sending. The success callback is stored so
			/// that success can deliver the converted result, while onError goes straight to the
			/// channel.
			/// </summary>
			public void CallAsync(Callback<T> onSuccess, Callback<PlayerIOError> onError) {
				if (!inUse) {
					this.inUse = true;
					this.onSuccess = onSuccess;
					Channel.Call<CreateJoinInput, CreateJoinOutput, PlayerIOError>(27, new CreateJoinInput {
						RoomId = RoomId,
						RoomType = RoomType,
						Visible = Visible,
						RoomData = DictionaryConverter.Convert(RoomData),
						JoinData = DictionaryConverter.Convert(JoinData),
						IsDevRoom = IsDevRoom
					}, success, onError);
				} else {
					throw new System.Exception("Caller already in use");
				}
			}

			/// <summary>
			/// Converts the response even when no success callback was given, then invokes the
			/// callback only if one is set.
			/// </summary>
			private void success(CreateJoinOutput output) {
				T message = Convert(output);
				if (onSuccess != null) onSuccess(message);
			}
		}

	}

}
