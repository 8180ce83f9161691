/*
 * Defines the wire messages and caller classes for four database operations: loading objects by
 * id, applying changesets, truncating, and reading an index range. Each message class writes
 * itself field by field with a ProtobufWriter, rebuilds itself from a ProtobufReader, and computes
 * its encoded size, caching that size against a caller-supplied token. Each caller class holds the
 * request parameters as public fields, packs them into a fresh request message, and hands it to
 * the Channel with a fixed method number. It either blocks for the response or registers
 * callbacks. The generic callers need a subclass to turn the response message into the result type
 * T through Convert.
 */
using System;
using System.Collections.Generic;

namespace PlayerEvriVex.Internal
{
	public abstract partial class Channel
	{
		public partial class LoadObjectsRequest : IProtobufMessage
		{
			/// <summary>
			/// Reads headers until the reader reports no more, decoding each field 1 entry as a
			/// nested DatabaseObjectId and appending it, so repeated entries pile up in wire order.
			/// The list is created only when a first entry arrives, so a message without field 1
			/// leaves ObjectIds as it was. Other tags are skipped rather than rejected, but field 1
			/// with a wire type other than length-delimited throws, naming the field number and
			/// property.
			/// </summary>
			public void Deserialize(ProtobufReader reader)
			{
				int tag;
				WireType wireType;
				while (reader.ReadHeader(out tag, out wireType))
				{
					switch (tag)
					{
						case 1:
							if (wireType != WireType.LengthDelimited) throw new ProtobufException.InvalidMessageStreamException(1, "ObjectIds");
							if (ObjectIds == null) ObjectIds = new List<DatabaseObjectId>();
							ObjectIds.Add(reader.ReadMessage<DatabaseObjectId>(new DatabaseObjectId()));
							break;
						default:
							reader.Skip(tag, wireType);
							break;
					}
				}
			}
			
			/// <summary>
			/// The cache is keyed by reference equality of the token: a second call with the same
			/// token returns the stored size without walking the list, even if ObjectIds changed in
			/// between, so a fresh token is needed after any change. Null entries add nothing,
			/// matching what is written. Example: three ids with one null add two tag-plus-message
			/// terms.
			/// </summary>
			public int CalculateSize(object sizeCacheId)
			{
				if (cachedSizeId == sizeCacheId) return cachedSize; int value = 0;
				if (ObjectIds != null && ObjectIds.Count > 0)
				{
					foreach (DatabaseObjectId x in ObjectIds)
					{
						if (x != null) value += ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetMessageSize(x, sizeCacheId);
					}
				}
				cachedSizeId = sizeCacheId;
				cachedSize = value;
				return value;
			}
		}
		
		/// <summary>
		/// Identifies stored objects by a table name plus a list of keys; the table is field 1 and
		/// each key a separate field 2 entry.
		/// </summary>
		public class DatabaseObjectId : IProtobufMessage
		{
			/// <summary>
			/// The token that cachedSize was last computed for, compared by reference in
			/// CalculateSize.
			/// </summary>
			private object cachedSizeId;
			private int cachedSize;
			
			public string Table { get; set; }
			public List<string> Keys { get; set; }
			
			/// <summary>
			/// A null Table is left out entirely and null keys are dropped, so Keys ["a", null,
			/// "b"] writes a field 2 entry for "a" and for "b" only. An empty Keys list writes
			/// nothing, which a reader cannot tell apart from a null list.
			/// </summary>
			public void Serialize(ProtobufWriter writer, object sizeCacheId)
			{
				if (Table != null)
				{
					writer.WriteTag(1, WireType.LengthDelimited);
					writer.WriteString(Table);
				}
				if (Keys != null && Keys.Count > 0)
				{
					foreach (string key in Keys)
					{
						if (key != null)
						{
							writer.WriteTag(2, WireType.LengthDelimited);
							writer.WriteString(key);
						}
					}
				}
			}
			
			/// <summary>
			/// Each field 2 entry appends to Keys in order, while a repeated field 1 overwrites
			/// Table, so the last value read wins.
			/// </summary>
			public void Deserialize(ProtobufReader reader)
			{
				int tag;
				WireType wireType;
				while (reader.ReadHeader(out tag, out wireType))
				{
					switch (tag)
					{
						case 1:
							if (wireType != WireType.LengthDelimited) throw new ProtobufException.InvalidMessageStreamException(1, "Table");
							Table = reader.ReadString();
							break;
						case 2:
							if (wireType != WireType.LengthDelimited) throw new ProtobufException.InvalidMessageStreamException(2, "Keys");
							if (Keys == null) Keys = new List<string>();
							Keys.Add(reader.ReadString());
							break;
						default:
							reader.Skip(tag, wireType);
							break;
					}
				}
			}
			
			/// <summary>
			/// Mirrors Serialize term for term so the size matches the bytes written: Table adds
			/// one tag-plus-string term and each non-null key adds another. With Table set and Keys
			/// ["a", null, "b"] that is three terms.
			/// </summary>
			public int CalculateSize(object sizeCacheId)
			{
				if (cachedSizeId == sizeCacheId) return cachedSize; int value = 0;
				if (Table != null) value += ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetStringSize(Table);
				if (Keys != null && Keys.Count > 0)
				{
					foreach (string key in Keys)
					{
						if (key != null) value += ProtobufSizeCalculator.GetTagSize(2) + ProtobufSizeCalculator.GetStringSize(key);
					}
				}
				cachedSizeId = sizeCacheId;
				cachedSize = value;
				return value;
			}
		}
		
		/// <summary>
		/// Carries the loaded objects as repeated field 1 entries, each a nested BigDBObject.
		/// </summary>
		public class LoadObjectsResponse : IProtobufMessage
		{
			private object cachedSizeId;
			private int cachedSize;
			
			public List<BigDBObject> Objects { get; set; }
			
			/// <summary>
			/// The size token is passed on to WriteMessage, so each nested object is written with
			/// the same token used when this message was sized; null objects are skipped here and
			/// in CalculateSize alike.
			/// </summary>
			public void Serialize(ProtobufWriter writer, object sizeCacheId)
			{
				if (Objects != null && Objects.Count > 0)
				{
					foreach (BigDBObject x in Objects)
					{
						if (x != null)
						{
							writer.WriteTag(1, WireType.LengthDelimited);
							writer.WriteMessage(x, sizeCacheId);
						}
					}
				}
			}
			
			public void Deserialize(ProtobufReader reader)
			{
				int tag;
				WireType wireType;
				while (reader.ReadHeader(out tag, out wireType))
				{
					switch (tag)
					{
						case 1:
							// A wrong wire type stops decoding with an exception instead of
							// skipping, so a partly read response is never returned from here.
							if (wireType != WireType.LengthDelimited) throw new ProtobufException.InvalidMessageStreamException(1, "Objects");
							if (Objects == null) Objects = new List<BigDBObject>();
							Objects.Add(reader.ReadMessage<BigDBObject>(new BigDBObject()));
							break;
						default:
							reader.Skip(tag, wireType);
							break;
					}
				}
			}
			
			/// <summary>
			/// Same caching rule as the other messages: the stored size is reused only while the
			/// token reference stays the same.
			/// </summary>
			public int CalculateSize(object sizeCacheId)
			{
				if (cachedSizeId == sizeCacheId) return cachedSize; int value = 0;
				if (Objects != null && Objects.Count > 0)
				{
					foreach (BigDBObject x in Objects)
					{
						if (x != null) value += ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetMessageSize(x, sizeCacheId);
					}
				}
				cachedSizeId = sizeCacheId;
				cachedSize = value;
				return value;
			}
		}
		
		/// <summary>
		/// Load one or more DatabaseObjects from the game's database given their table name and key
		/// </summary>
		public abstract class LoadObjects<T>
		{
			/// <summary>
			/// Must be set before Call or CallAsync, since both dereference it.
			/// </summary>
			public Channel Channel;
			
			/// <summary>
			/// Set by the first CallAsync and never cleared inside this class, so each instance can
			/// start at most one asynchronous call and any later CallAsync throws. Call neither
			/// checks nor sets it.
			/// </summary>
			private bool inUse = false;
			/// <summary>
			/// Kept so that success can forward the converted result once the channel delivers the
			/// response.
			/// </summary>
			private Callback<T> onSuccess;
			
			/// <summary>
			/// Placed into each request by reference, so the request and this caller share one
			/// list.
			/// </summary>
			public List<DatabaseObjectId> ObjectIds;
			
			/// <summary>
			/// Subclasses supply the mapping from the raw response to the result type; it runs on
			/// both the blocking and the asynchronous path.
			/// </summary>
			public abstract T Convert(LoadObjectsResponse output);
			
			public T Call()
			{
				// Blocks on the channel with method number 85 and the PlayerIOError error type,
				// then converts the response; CallAsync uses the same number, so the two must
				// change together.
				return Convert(Channel.Call<LoadObjectsRequest, LoadObjectsResponse, PlayerIOError>(85, new LoadObjectsRequest()
				{
					ObjectIds = ObjectIds
				}));
			}
			
			public void CallAsync(Callback<T> onSuccess, Callback<PlayerIOError> onError)
			{
				if (!inUse)
				{
					inUse = true;
					this.onSuccess = onSuccess;
					// The private success method is registered in place of the caller's callback
					// so the response goes through Convert first; onError is passed straight
					// through unchanged.
					Channel.Call<LoadObjectsRequest, LoadObjectsResponse, PlayerIOError>(85, new LoadObjectsRequest()
					{
						ObjectIds = ObjectIds
					}, success, onError);
				}
				else
					throw new Exception("Caller already in use");
			}
			
			/// <summary>
			/// Convert runs even when onSuccess is null, so its work and any exception it throws
			/// happen either way; an exception from Convert means the callback is never reached.
			/// </summary>
			private void success(LoadObjectsResponse output)
			{
				T result = Convert(output);
				if (onSuccess != null)
					onSuccess(result);
			}
		}
		
		/// <summary>
		/// Encodes the lock type as field 1, each changeset as a nested field 2 entry, and the
		/// create flag as field 3.
		/// </summary>
		public class UpdateObjectsRequest : IProtobufMessage
		{
			private object cachedSizeId;
			private int cachedSize;
			
			public LockType LockType { get; set; }
			public List<Changeset> Changesets { get; set; }
			public bool CreateIfMissing { get; set; }
			
			public void Serialize(ProtobufWriter writer, object sizeCacheId)
			{
				// A zero lock type and a false CreateIfMissing are left off the wire; a reader
				// that finds them absent keeps those same defaults, so the round trip still gives
				// the same values.
				if (LockType != 0)
				{
					writer.WriteTag(1, WireType.Varint);
					writer.WriteInt32((int)LockType);
				}
				if (Changesets != null && Changesets.Count > 0)
				{
					foreach (Changeset x in Changesets)
					{
						if (x != null)
						{
							writer.WriteTag(2, WireType.LengthDelimited);
							writer.WriteMessage(x, sizeCacheId);
						}
					}
				}
				if (CreateIfMissing != false)
				{
					writer.WriteTag(3, WireType.Varint);
					writer.WriteBool(CreateIfMissing);
				}
			}
			
			public void Deserialize(ProtobufReader reader)
			{
				int tag;
				WireType wireType;
				while (reader.ReadHeader(out tag, out wireType))
				{
					switch (tag)
					{
						case 1:
							if (wireType != WireType.Varint) throw new ProtobufException.InvalidMessageStreamException(1, "LockType");
							// The integer is cast straight to LockType with no range check, so
							// whatever number arrives is stored as is.
							LockType = (LockType)reader.ReadInt32();
							break;
						case 2:
							if (wireType != WireType.LengthDelimited) throw new ProtobufException.InvalidMessageStreamException(2, "Changesets");
							if (Changesets == null) Changesets = new List<Changeset>();
							Changesets.Add(reader.ReadMessage<Changeset>(new Changeset()));
							break;
						case 3:
							if (wireType != WireType.Varint) throw new ProtobufException.InvalidMessageStreamException(3, "CreateIfMissing");
							CreateIfMissing = reader.ReadBool();
							break;
						default:
							reader.Skip(tag, wireType);
							break;
					}
				}
			}
			
			/// <summary>
			/// Adds one term per field that Serialize writes, skipping the same defaults and null
			/// changesets. Example: a non-zero lock type, two changesets and CreateIfMissing false
			/// give three terms.
			/// </summary>
			public int CalculateSize(object sizeCacheId)
			{
				if (cachedSizeId == sizeCacheId) return cachedSize; int value = 0;
				if (LockType != 0) value += ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetInt32Size((int)LockType);
				if (Changesets != null && Changesets.Count > 0)
				{
					foreach (Changeset x in Changesets)
					{
						if (x != null) value += ProtobufSizeCalculator.GetTagSize(2) + ProtobufSizeCalculator.GetMessageSize(x, sizeCacheId);
					}
				}
				if (CreateIfMissing != false) value += ProtobufSizeCalculator.GetTagSize(3) + ProtobufSizeCalculator.GetBoolSize(CreateIfMissing);
				cachedSizeId = sizeCacheId;
				cachedSize = value;
				return value;
			}
		}
		
		/// <summary>
		/// Describes changes to one object: its table and key, an optional version condition, a
		/// list of property changes, and a full-overwrite flag.
		/// </summary>
		public class Changeset : IProtobufMessage
		{
			private object cachedSizeId;
			private int cachedSize;
			
			public string Table { get; set; }
			public string Key { get; set; }
			public string OnlyIfVersion { get; set; }
			public List<ObjectProperty> Changes { get; set; }
			public bool FullOverwrite { get; set; }
			
			/// <summary>
			/// Fields are written in ascending number order; null strings and a false FullOverwrite
			/// are left out, and null entries in Changes are dropped.
			/// </summary>
			public void Serialize(ProtobufWriter writer, object sizeCacheId)
			{
				if (Table != null)
				{
					writer.WriteTag(1, WireType.LengthDelimited);
					writer.WriteString(Table);
				}
				if (Key != null)
				{
					writer.WriteTag(2, WireType.LengthDelimited);
					writer.WriteString(Key);
				}
				if (OnlyIfVersion != null)
				{
					writer.WriteTag(3, WireType.LengthDelimited);
					writer.WriteString(OnlyIfVersion);
				}
				if (Changes != null && Changes.Count > 0)
				{
					foreach (ObjectProperty x in Changes)
					{
						if (x != null)
						{
							writer.WriteTag(4, WireType.LengthDelimited);
							writer.WriteMessage(x, sizeCacheId);
						}
					}
				}
				if (FullOverwrite)
				{
					writer.WriteTag(5, WireType.Varint);
					writer.WriteBool(FullOverwrite);
				}
			}
			
			/// <summary>
			/// Repeated string fields keep the last value read, while each field 4 entry appends
			/// one nested ObjectProperty to Changes in order.
			/// </summary>
			public void Deserialize(ProtobufReader reader)
			{
				int tag;
				WireType wireType;
				while (reader.ReadHeader(out tag, out wireType))
				{
					switch (tag)
					{
						case 1:
							if (wireType != WireType.LengthDelimited) throw new ProtobufException.InvalidMessageStreamException(1, "Table");
							Table = reader.ReadString();
							break;
						case 2:
							if (wireType != WireType.LengthDelimited) throw new ProtobufException.InvalidMessageStreamException(2, "Key");
							Key = reader.ReadString();
							break;
						case 3:
							if (wireType != WireType.LengthDelimited) throw new ProtobufException.InvalidMessageStreamException(3, "OnlyIfVersion");
							OnlyIfVersion = reader.ReadString();
							break;
						case 4:
							if (wireType != WireType.LengthDelimited) throw new ProtobufException.InvalidMessageStreamException(4, "Changes");
							if (Changes == null) Changes = new List<ObjectProperty>();
							Changes.Add(reader.ReadMessage<ObjectProperty>(new ObjectProperty()));
							break;
						case 5:
							if (wireType != WireType.Varint) throw new ProtobufException.InvalidMessageStreamException(5, "FullOverwrite");
							FullOverwrite = reader.ReadBool();
							break;
						default:
							reader.Skip(tag, wireType);
							break;
					}
				}
			}
			
			/// <summary>
			/// Follows Serialize exactly so the two agree. Example: Table, Key and two changes set,
			/// with no version and FullOverwrite false, give four terms.
			/// </summary>
			public int CalculateSize(object sizeCacheId)
			{
				if (cachedSizeId == sizeCacheId) return cachedSize; int value = 0;
				if (Table != null) value += ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetStringSize(Table);
				if (Key != null) value += ProtobufSizeCalculator.GetTagSize(2) + ProtobufSizeCalculator.GetStringSize(Key);
				if (OnlyIfVersion != null) value += ProtobufSizeCalculator.GetTagSize(3) + ProtobufSizeCalculator.GetStringSize(OnlyIfVersion);
				if (Changes != null && Changes.Count > 0)
				{
					foreach (ObjectProperty x in Changes)
					{
						if (x != null) value += ProtobufSizeCalculator.GetTagSize(4) + ProtobufSizeCalculator.GetMessageSize(x, sizeCacheId);
					}
				}
				if (FullOverwrite) value += ProtobufSizeCalculator.GetTagSize(5) + ProtobufSizeCalculator.GetBoolSize(FullOverwrite);
				cachedSizeId = sizeCacheId;
				cachedSize = value;
				return value;
			}
		}
		
		/// <summary>
		/// Returns version strings as repeated field 1 entries, kept in the order they arrive.
		/// </summary>
		public class UpdateObjectsOutput : IProtobufMessage
		{
			private object cachedSizeId;
			private int cachedSize;
			
			public List<string> Versions { get; set; }
			
			public void Serialize(ProtobufWriter writer, object sizeCacheId)
			{
				if (Versions != null && Versions.Count > 0)
				{
					foreach (string version in Versions)
					{
						if (version != null)
						{
							writer.WriteTag(1, WireType.LengthDelimited);
							writer.WriteString(version);
						}
					}
				}
			}
			
			/// <summary>
			/// Versions stays null when the response carries no field 1 at all, so callers see null
			/// rather than an empty list.
			/// </summary>
			public void Deserialize(ProtobufReader reader)
			{
				int tag;
				WireType wireType;
				while (reader.ReadHeader(out tag, out wireType))
				{
					switch (tag)
					{
						case 1:
							if (wireType != WireType.LengthDelimited) throw new ProtobufException.InvalidMessageStreamException(1, "Versions");
							if (Versions == null) Versions = new List<string>();
							Versions.Add(reader.ReadString());
							break;
						default:
							reader.Skip(tag, wireType);
							break;
					}
				}
			}
			
			public int CalculateSize(object sizeCacheId)
			{
				if (cachedSizeId == sizeCacheId) return cachedSize; int value = 0;
				if (Versions != null && Versions.Count > 0)
				{
					foreach (string version in Versions)
					{
						// Null versions are skipped here as in Serialize, so the count of terms
						// equals the number of non-null strings.
						if (version != null) value += ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetStringSize(version);
					}
				}
				cachedSizeId = sizeCacheId;
				cachedSize = value;
				return value;
			}
		}
		
		/// <summary>
		/// Update one or more DatabaseObjects to the game's database given their table name and key
		/// </summary>
		public abstract class UpdateObjects<T>
		{
			public Channel Channel;
			
			/// <summary>
			/// Same one-shot rule as the load caller: set on the first CallAsync and never reset
			/// here.
			/// </summary>
			private bool inUse = false;
			private Callback<T> onSuccess;
			
			/// <summary>
			/// LockType and CreateIfMissing are copied by value into each new request, while
			/// Changesets is shared by reference.
			/// </summary>
			public LockType LockType;
			
			public List<Changeset> Changesets;
			
			public bool CreateIfMissing;
			
			/// <summary>
			/// Runs on both call paths to turn the version list response into the result type.
			/// </summary>
			public abstract T Convert(UpdateObjectsOutput output);
			
			public T Call()
			{
				// Uses method number 88 here and in CallAsync; the three parameters are read at
				// the moment of the call.
				return Convert(Channel.Call<UpdateObjectsRequest, UpdateObjectsOutput, PlayerIOError>(88, new UpdateObjectsRequest()
				{
					LockType=LockType, Changesets=Changesets, CreateIfMissing=CreateIfMissing
				}));
			}
			
			public void CallAsync(Callback<T> onSuccess, Callback<PlayerIOError> onError)
			{
				if (!inUse)
				{
					inUse = true;
					this.onSuccess = onSuccess;
					// success wraps the caller's callback so the response is converted first;
					// onError goes to the channel directly.
					Channel.Call<UpdateObjectsRequest, UpdateObjectsOutput, PlayerIOError>(88, new UpdateObjectsRequest()
					{
						LockType=LockType, Changesets=Changesets, CreateIfMissing=CreateIfMissing
					}, success, onError);
				}
				else
					throw new Exception("Caller already in use");
			}
			
			/// <summary>
			/// Converts before checking onSuccess, so Convert runs even when no callback was given.
			/// </summary>
			private void success(UpdateObjectsOutput output)
			{
				T result = Convert(output);
				if (onSuccess != null)
					onSuccess(result);
			}
		}
		
		/// <summary>
		/// Same layout as the load request: each id is a nested DatabaseObjectId under field 1,
		/// with null ids dropped.
		/// </summary>
		public class TruncateDataRequest : IProtobufMessage
		{
			private object cachedSizeId;
			private int cachedSize;
			
			public List<DatabaseObjectId> ObjectIds { get; set; }
			
			public void Serialize(ProtobufWriter writer, object sizeCacheId)
			{
				if (ObjectIds != null && ObjectIds.Count > 0)
				{
					foreach (DatabaseObjectId x in ObjectIds)
					{
						if (x != null)
						{
							writer.WriteTag(1, WireType.LengthDelimited);
							writer.WriteMessage(x, sizeCacheId);
						}
					}
				}
			}
			
			public void Deserialize(ProtobufReader reader)
			{
				int tag;
				WireType wireType;
				while (reader.ReadHeader(out tag, out wireType))
				{
					switch (tag)
					{
						case 1:
							if (wireType != WireType.LengthDelimited) throw new ProtobufException.InvalidMessageStreamException(1, "ObjectIds");
							if (ObjectIds == null) ObjectIds = new List<DatabaseObjectId>();
							ObjectIds.Add(reader.ReadMessage<DatabaseObjectId>(new DatabaseObjectId()));
							break;
						default:
							reader.Skip(tag, wireType);
							break;
					}
				}
			}
			
			public int CalculateSize(object sizeCacheId)
			{
				// Token-keyed cache as elsewhere; a list with only null entries sizes to zero.
				if (cachedSizeId == sizeCacheId) return cachedSize; int value = 0;
				if (ObjectIds != null && ObjectIds.Count > 0)
				{
					foreach (DatabaseObjectId x in ObjectIds)
					{
						if (x != null) value += ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetMessageSize(x, sizeCacheId);
					}
				}
				cachedSizeId = sizeCacheId;
				cachedSize = value;
				return value;
			}
		}
		
		/// <summary>
		/// Has no fields: Serialize writes nothing, Deserialize skips every field it meets, and
		/// CalculateSize always yields zero.
		/// </summary>
		public class TruncateDataOutput : IProtobufMessage
		{
			private object cachedSizeId;
			private int cachedSize;
			
			public void Serialize(ProtobufWriter writer, object sizeCacheId)
			{
			}
			
			/// <summary>
			/// Every field is skipped, so any content in the response body is read past and
			/// ignored.
			/// </summary>
			public void Deserialize(ProtobufReader reader)
			{
				int tag;
				WireType wireType;
				while (reader.ReadHeader(out tag, out wireType))
				{
					switch (tag)
					{
						default:
							reader.Skip(tag, wireType);
							break;
					}
				}
			}
			
			public int CalculateSize(object sizeCacheId)
			{
				if (cachedSizeId == sizeCacheId) return cachedSize; int value = 0;
				cachedSizeId = sizeCacheId;
				cachedSize = value;
				return value;
			}
		}
		
		/// <summary>
		/// Truncate one or more DatabaseObjects from the game's database given their table name and key
		/// </summary>
		public class TruncateData
		{
			/// <summary>
			/// Must be set before either call method runs.
			/// </summary>
			public Channel Channel;
			
			/// <summary>
			/// Allows one asynchronous call per instance; a second CallAsync throws.
			/// </summary>
			private bool inUse = false;
			private Callback onSuccess;
			
			public List<DatabaseObjectId> ObjectIds;
			
			/// <summary>
			/// Sends with method number 91 and discards the response, since TruncateDataOutput
			/// holds nothing; CallAsync must use the same number.
			/// </summary>
			public void Call()
			{
				Channel.Call<TruncateDataRequest, TruncateDataOutput, PlayerIOError>(91, new TruncateDataRequest()
				{
					ObjectIds = ObjectIds
				});
			}
			
			/// <summary>
			/// Takes a parameterless success callback because there is no result to pass on.
			/// </summary>
			public void CallAsync(Callback onSuccess, Callback<PlayerIOError> onError)
			{
				if(!inUse)
				{
					inUse = true;
					this.onSuccess = onSuccess;
					Channel.Call<TruncateDataRequest, TruncateDataOutput, PlayerIOError>(91, new TruncateDataRequest()
					{
						ObjectIds = ObjectIds
					}, success, onError);
				}
				else
					throw new Exception("Caller already in use");
			}
			
			/// <summary>
			/// Ignores the empty response and signals completion only when a callback was supplied.
			/// </summary>
			private void success(TruncateDataOutput output)
			{
				if (onSuccess != null)
					onSuccess();
			}
		}
		
		/// <summary>
		/// Names a table and index, lists the index values as repeated nested ValueObject entries
		/// in field 3, and carries a limit in field 4.
		/// </summary>
		public class GetIndexRangeRequest : IProtobufMessage
		{
			private object cachedSizeId;
			private int cachedSize;
			
			public string Table { get; set; }
			public string Index { get; set; }
			public List<ValueObject> IndexValue { get; set; }
			public int Limit { get; set; }
			
			public void Serialize(ProtobufWriter writer, object sizeCacheId)
			{
				if (Table != null)
				{
					writer.WriteTag(1, WireType.LengthDelimited);
					writer.WriteString(Table);
				}
				if (Index != null)
				{
					writer.WriteTag(2, WireType.LengthDelimited);
					writer.WriteString(Index);
				}
				if (IndexValue != null && IndexValue.Count > 0)
				{
					foreach (ValueObject x in IndexValue)
					{
						if (x != null)
						{
							writer.WriteTag(3, WireType.LengthDelimited);
							writer.WriteMessage(x, sizeCacheId);
						}
					}
				}
				// A limit of zero is not written, so the receiver sees the same thing as an unset
				// limit.
				if (Limit != 0)
				{
					writer.WriteTag(4, WireType.Varint);
					writer.WriteInt32(Limit);
				}
			}
			
			public void Deserialize(ProtobufReader reader)
			{
				int tag;
				WireType wireType;
				while (reader.ReadHeader(out tag, out wireType))
				{
					switch (tag)
					{
						case 1:
							if (wireType != WireType.LengthDelimited) throw new ProtobufException.InvalidMessageStreamException(1, "Table");
							Table = reader.ReadString();
							break;
						case 2:
							if (wireType != WireType.LengthDelimited) throw new ProtobufException.InvalidMessageStreamException(2, "Index");
							Index = reader.ReadString();
							break;
						case 3:
							if (wireType != WireType.LengthDelimited) throw new ProtobufException.InvalidMessageStreamException(3, "IndexValue");
							if (IndexValue == null) IndexValue = new List<ValueObject>();
							// Each field 3 entry appends one decoded ValueObject, so multi-part
							// index values keep their wire order.
							IndexValue.Add(reader.ReadMessage<ValueObject>(new ValueObject()));
							break;
						case 4:
							if (wireType != WireType.Varint) throw new ProtobufException.InvalidMessageStreamException(4, "Limit");
							Limit = reader.ReadInt32();
							break;
						default:
							reader.Skip(tag, wireType);
							break;
					}
				}
			}
			
			/// <summary>
			/// Mirrors Serialize term for term. Example: Table and Index set, two index values and
			/// Limit 0 give four terms, the limit adding none.
			/// </summary>
			public int CalculateSize(object sizeCacheId)
			{
				if (cachedSizeId == sizeCacheId) return cachedSize; int value = 0;
				if (Table != null) value += ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetStringSize(Table);
				if (Index != null) value += ProtobufSizeCalculator.GetTagSize(2) + ProtobufSizeCalculator.GetStringSize(Index);
				if (IndexValue != null && IndexValue.Count > 0)
				{
					foreach (ValueObject x in IndexValue)
					{
						if (x != null) value += ProtobufSizeCalculator.GetTagSize(3) + ProtobufSizeCalculator.GetMessageSize(x, sizeCacheId);
					}
				}
				if (Limit != 0) value += ProtobufSizeCalculator.GetTagSize(4) + ProtobufSizeCalculator.GetInt32Size(Limit);
				cachedSizeId = sizeCacheId;
				cachedSize = value;
				return value;
			}
		}
		
		/// <summary>
		/// Returns the matched objects as repeated nested BigDBObject entries in field 1.
		/// </summary>
		public class GetIndexRangeOutput : IProtobufMessage
		{
			private object cachedSizeId;
			private int cachedSize;
			
			public List<BigDBObject> Objects { get; set; }
			
			public void Serialize(ProtobufWriter writer, object sizeCacheId)
			{
				if (Objects != null && Objects.Count > 0)
				{
					foreach (BigDBObject x in Objects)
					{
						if (x != null)
						{
							writer.WriteTag(1, WireType.LengthDelimited);
							writer.WriteMessage(x, sizeCacheId);
						}
					}
				}
			}
			
			/// <summary>
			/// Objects stays null when the response holds no field 1, so an empty range shows up as
			/// null.
			/// </summary>
			public void Deserialize(ProtobufReader reader)
			{
				int tag;
				WireType wireType;
				while (reader.ReadHeader(out tag, out wireType))
				{
					switch (tag)
					{
						case 1:
							if (wireType != WireType.LengthDelimited) throw new ProtobufException.InvalidMessageStreamException(1, "Objects");
							if (Objects == null) Objects = new List<BigDBObject>();
							Objects.Add(reader.ReadMessage<BigDBObject>(new BigDBObject()));
							break;
						default:
							reader.Skip(tag, wireType);
							break;
					}
				}
			}
			
			public int CalculateSize(object sizeCacheId)
			{
				if (cachedSizeId == sizeCacheId) return cachedSize; int value = 0;
				if (Objects != null && Objects.Count > 0)
				{
					foreach (BigDBObject x in Objects)
					{
						if (x != null) value += ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetMessageSize(x, sizeCacheId);
					}
				}
				cachedSizeId = sizeCacheId;
				cachedSize = value;
				return value;
			}
		}
		
		/// <summary>
		/// Read one or more DatabaseObjects from the game's database given a scan range
		/// </summary>
		public abstract class GetIndexRange<T>
		{
			public Channel Channel;
			
			private bool inUse = false;
			/// <summary>
			/// Stored for success to call after the response has been converted.
			/// </summary>
			private Callback<T> onSuccess;
			
			/// <summary>
			/// Table, Index and Limit are copied into each request, while IndexValue is shared by
			/// reference.
			/// </summary>
			public string Table;
			public string Index;
			public List<ValueObject> IndexValue;
			public int Limit;
			
			/// <summary>
			/// Subclasses turn the raw object list into the result type for both call paths.
			/// </summary>
			public abstract T Convert(GetIndexRangeOutput output);
			
			public T Call()
			{
				// Uses method number 94 here and in CallAsync; all four parameters are read when
				// the call is made.
				return Convert(Channel.Call<GetIndexRangeRequest, GetIndexRangeOutput, PlayerIOError>(94, new GetIndexRangeRequest()
				{
					Table=Table, Index=Index, IndexValue=IndexValue, Limit=Limit
				}));
			}
			
			/// <summary>
			/// Throws if this instance has already started an asynchronous call, since inUse is
			/// never reset.
			/// </summary>
			public void CallAsync(Callback<T> onSuccess, Callback<PlayerIOError> onError)
			{
				if (!inUse)
				{
					inUse = true;
					this.onSuccess = onSuccess;
					Channel.Call<GetIndexRangeRequest, GetIndexRangeOutput, PlayerIOError>(94, new GetIndexRangeRequest()
					{
						Table=Table, Index=Index, IndexValue=IndexValue, Limit=Limit
					}, success, onError);
				}
				else
					throw new Exception("Caller already in use");
			}
			
			/// <summary>
			/// Converts first and then forwards the result only when a callback was given.
			/// </summary>
			private void success(GetIndexRangeOutput output)
			{
				T result = Convert(output);
				if (onSuccess != null)
					onSuccess(result);
			}
		}
	}
}
