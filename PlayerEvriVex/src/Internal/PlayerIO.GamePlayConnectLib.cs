/*
 * Defines protobuf message types and the caller objects that send them through a Channel. Each
 * message class writes its set fields with numbered tags and reads them back in a header loop.
 * That loop skips unknown field numbers and throws on a wrong wire type. Each message also
 * computes its encoded size once per size-id object and caches it. Each caller copies its public
 * fields into a request, passes it with a fixed numeric id to Channel.Call, and hands the response
 * to an abstract Convert supplied by a subclass, or, for the increase caller, discards it.
 * CallAsync sets a flag that makes any later CallAsync on the same instance throw, while Call can
 * be repeated.
 */
using System;
using System.Text;
using PlayerEvriVex.Internal;
using System.Collections.Generic;

namespace PlayerEvriVex.Internal
{
	public abstract partial class Channel
	{
		/// <summary>
		/// Element type of the Items lists used by the requests below. It pairs a string key in
		/// field 1 with one field-2 entry per non-null ObjectProperty.
		/// </summary>
		public class VaultAddContent : IProtobufMessage {
			/// <summary>
			/// Identity of the sizeCacheId object last passed to CalculateSize. It is compared by
			/// reference, so only that very object gets the cached value back; an equal but
			/// distinct object forces a recompute.
			/// </summary>
			private object cachedSizeId;
			/// <summary>
			/// Byte count stored for cachedSizeId. If a property changes after sizing, a new id
			/// object must be passed, or the stale count is returned and no longer matches what
			/// Serialize writes.
			/// </summary>
			private int cachedSize;
		
			
			private string itemKey;
			public string ItemKey {
				get { return itemKey; }
				set { itemKey = value; }
			}
			
			/// <summary>
			/// Repeated field: null and empty both mean nothing is written for field 2.
			/// </summary>
			private List<ObjectProperty> payload;
			public List<ObjectProperty> Payload {
				get { return payload; }
				set { payload = value; }
			}
			
			/// <summary>
			/// Field 1 is written whenever ItemKey is non-null, so an empty string still produces a
			/// tag and a zero length while null produces nothing. The same sizeCacheId is handed to
			/// WriteMessage that CalculateSize gives to GetMessageSize.
			/// </summary>
			public void Serialize(ProtobufWriter writer, object sizeCacheId) {	
				if (ItemKey != null) {
					writer.WriteTag(1, WireType.LengthDelimited);
					writer.WriteString(ItemKey);
				}
				// Each non-null element becomes its own field-2 entry. Nulls are dropped here and
				// in CalculateSize alike, which keeps the computed size equal to the bytes
				// actually written.
				if (Payload != null && Payload.Count > 0) {
					foreach(ObjectProperty e in Payload) {
						if (e != null) {
							writer.WriteTag(2, WireType.LengthDelimited);
							writer.WriteMessage(e, sizeCacheId);
						}
					}
				}
			}
			
			/// <summary>
			/// Reads headers until ReadHeader returns false and dispatches on field number. A known
			/// field with the wrong wire type throws MessageFormatException carrying that number
			/// and a name. Any other number is skipped, so input with extra fields still decodes.
			/// </summary>
			public void Deserialize(ProtobufReader reader) {
				int fieldIndex;
				WireType wireType;
				while (reader.ReadHeader(out fieldIndex, out wireType)) {
					switch (fieldIndex) {
					case 1:
						if (wireType == WireType.LengthDelimited) {
							// A repeated field 1 simply overwrites the earlier value, so the last
							// occurrence wins.
							ItemKey = reader.ReadString();
						}
						else {
							throw new ProtobufException.MessageFormatException(1, "ItemKey");
						}
						break;
					case 2:
						if (wireType == WireType.LengthDelimited) {
							// The list is created only on the first field-2 entry. With no entries
							// Payload keeps its current value (null on a fresh instance), and
							// reading into an instance that already has a list appends to it.
							if (Payload == null) Payload = new List<ObjectProperty>();
							// Each entry is read into a fresh ObjectProperty, so decoded entries
							// never share an instance.
							Payload.Add(reader.ReadMessage<ObjectProperty>(new ObjectProperty()));
						}
						else {
							throw new ProtobufException.MessageFormatException(2, "Payload");
						}
						break;
					default:
						reader.Skip(fieldIndex, wireType);
						break;
					}
				}
			}
			
			/// <summary>
			/// Sums tag and body sizes over exactly the fields Serialize writes. Example: ItemKey
			/// set plus two non-null properties gives tag(1) + string size of ItemKey + 2 × (tag(2)
			/// + message size). That total is stored against sizeCacheId before returning.
			/// </summary>
			public int CalculateSize(object sizeCacheId) {
				if (cachedSizeId == sizeCacheId) return cachedSize;
				int size = 0;
				if (ItemKey != null) {
					size += ProtobufSizeCalculator.GetTagSize(1);
					size += ProtobufSizeCalculator.GetStringSize(ItemKey);
				}
				if (Payload != null && Payload.Count > 0) {
					foreach(ObjectProperty e in Payload) {if (e != null) {
						size += ProtobufSizeCalculator.GetTagSize(2);
						size += ProtobufSizeCalculator.GetMessageSize(e, sizeCacheId);
					}}
				}
				// The cache is written only after a full recompute, so a hit always returns a sum
				// built from these same null checks.
				cachedSizeId = sizeCacheId;
				cachedSize = size;
				return size;
			}
		}
		
		/// <summary>
		/// Response wrapper holding a single VaultContents message in field 1, exposed as Output.
		/// </summary>
		public class VaultAddContents : IProtobufMessage {
			private object cachedSizeId;
			private int cachedSize;
		
			
			/// <summary>
			/// Stays null when field 1 is absent from the input; Serialize then writes nothing and
			/// the size is 0.
			/// </summary>
			private VaultContents output;
			public VaultContents Output {
				get { return output; }
				set { output = value; }
			}
			
			public void Serialize(ProtobufWriter writer, object sizeCacheId) {	
				if (Output != null) {
					writer.WriteTag(1, WireType.LengthDelimited);
					writer.WriteMessage(Output, sizeCacheId);
				}
			}
			
			public void Deserialize(ProtobufReader reader) {
				int fieldIndex;
				WireType wireType;
				while (reader.ReadHeader(out fieldIndex, out wireType)) {
					switch (fieldIndex) {
					case 1:
						if (wireType == WireType.LengthDelimited) {
							// Each field-1 occurrence replaces Output with a newly read instance
							// instead of merging into the previous one.
							Output = reader.ReadMessage<VaultContents>(new VaultContents());
						}
						else {
							throw new ProtobufException.MessageFormatException(1, "VaultContents");
						}
						break;
					default:
						reader.Skip(fieldIndex, wireType);
						break;
					}
				}
			}
			
			public int CalculateSize(object sizeCacheId) {
				if (cachedSizeId == sizeCacheId) return cachedSize;
				int size = 0;
				if (Output != null) {
					size += ProtobufSizeCalculator.GetTagSize(1);
					size += ProtobufSizeCalculator.GetMessageSize(Output, sizeCacheId);
				}
				cachedSizeId = sizeCacheId;
				cachedSize = size;
				return size;
			}
		}
		
		/// <summary>
		/// Base for the call that sends Items and StoreItems; a subclass fixes the result type T by
		/// implementing Convert.
		/// </summary>
		public abstract class VaultAddContentsCaller<T> {
			/// <summary>
			/// Set by the first CallAsync and not cleared anywhere in this class, so each instance
			/// serves one asynchronous call; Call neither reads nor sets it.
			/// </summary>
			private bool inUse;
			
			/// <summary>
			/// Must be assigned before Call or CallAsync, both of which dereference it directly.
			/// </summary>
			public Channel Channel;
			/// <summary>
			/// Stored by CallAsync so that success can reach it when the response comes back.
			/// </summary>
			private Callback<T> onSuccess;
			
			/// <summary>
			/// Passed as-is into the request object built at call time.
			/// </summary>
			public List<VaultAddContent> Items;
			public bool StoreItems;

			public abstract T Convert(VaultAddContents output);
			
			/// <summary>
			/// Synchronous form: builds a fresh request from the public fields, passes 175 and that
			/// request to Channel.Call, and returns Convert applied to the response.
			/// </summary>
			public T Call() {
				return Convert(Channel.Call<VaultShopListInput, VaultAddContents, PlayerIOError>(175, new VaultShopListInput{
					Items = Items,
					StoreItems = StoreItems,
				}));
			}
			
			/// <summary>
			/// Throws before anything is sent when inUse is already set. Otherwise it records
			/// onSuccess and sends the same request shape as Call. The response is routed to
			/// success and errors go directly to onError.
			/// </summary>
			public void CallAsync(Callback<T> onSuccess, Callback<PlayerIOError> onError) {
				if (inUse) {
					throw new Exception("Caller already in use");
				}
				else {
					inUse = true;
					this.onSuccess = onSuccess;
					Channel.Call<VaultShopListInput, VaultAddContents, PlayerIOError>(175, new VaultShopListInput{
						Items = Items,
						StoreItems = StoreItems,
					}, success, onError);
				}
			}
			
			/// <summary>
			/// Convert runs even when no success callback was supplied; its result is passed on
			/// only if onSuccess is non-null.
			/// </summary>
			private void success(VaultAddContents output) {
				T result = Convert(output);
				if (onSuccess != null) onSuccess(result);
			}
		}
		
		/// <summary>
		/// Request made of a repeated VaultAddContent list in field 1, with null elements omitted
		/// on write.
		/// </summary>
		public class VaultGetContentsArguments : IProtobufMessage {
			private object cachedSizeId;
			private int cachedSize;
		
			
			private List<VaultAddContent> items;
			public List<VaultAddContent> Items {
				get { return items; }
				set { items = value; }
			}
			
			public void Serialize(ProtobufWriter writer, object sizeCacheId) {	
				if (Items != null && Items.Count > 0) {
					foreach(VaultAddContent e in Items) {
						if (e != null) {
							writer.WriteTag(1, WireType.LengthDelimited);
							writer.WriteMessage(e, sizeCacheId);
						}
					}
				}
			}
			
			public void Deserialize(ProtobufReader reader) {
				int fieldIndex;
				WireType wireType;
				while (reader.ReadHeader(out fieldIndex, out wireType)) {
					switch (fieldIndex) {
					case 1:
						if (wireType == WireType.LengthDelimited) {
							// Lazy creation as with the other repeated fields: no field-1 entries
							// leaves Items null on a new instance.
							if (Items == null) Items = new List<VaultAddContent>();
							Items.Add(reader.ReadMessage<VaultAddContent>(new VaultAddContent()));
						}
						else {
							throw new ProtobufException.MessageFormatException(1, "Items");
						}
						break;
					default:
						reader.Skip(fieldIndex, wireType);
						break;
					}
				}
			}
			
			public int CalculateSize(object sizeCacheId) {
				if (cachedSizeId == sizeCacheId) return cachedSize;
				int size = 0;
				if (Items != null && Items.Count > 0) {
					foreach(VaultAddContent e in Items) {if (e != null) {
						size += ProtobufSizeCalculator.GetTagSize(1);
						size += ProtobufSizeCalculator.GetMessageSize(e, sizeCacheId);
					}}
				}
				cachedSizeId = sizeCacheId;
				cachedSize = size;
				return size;
			}
		}
		
		/// <summary>
		/// Response with one VaultContents in field 1, read with the same replace-on-repeat rule as
		/// VaultAddContents.
		/// </summary>
		public class VaultGetContents : IProtobufMessage {
			private object cachedSizeId;
			private int cachedSize;
		
			
			private VaultContents vaultContents;
			public VaultContents VaultContents {
				get { return vaultContents; }
				set { vaultContents = value; }
			}
			
			public void Serialize(ProtobufWriter writer, object sizeCacheId) {	
				if (VaultContents != null) {
					writer.WriteTag(1, WireType.LengthDelimited);
					writer.WriteMessage(VaultContents, sizeCacheId);
				}
			}
			
			public void Deserialize(ProtobufReader reader) {
				int fieldIndex;
				WireType wireType;
				while (reader.ReadHeader(out fieldIndex, out wireType)) {
					switch (fieldIndex) {
					case 1:
						if (wireType == WireType.LengthDelimited) {
							VaultContents = reader.ReadMessage<VaultContents>(new VaultContents());
						}
						else {
							throw new ProtobufException.MessageFormatException(1, "VaultContents");
						}
						break;
					default:
						reader.Skip(fieldIndex, wireType);
						break;
					}
				}
			}
			
			public int CalculateSize(object sizeCacheId) {
				if (cachedSizeId == sizeCacheId) return cachedSize;
				int size = 0;
				if (VaultContents != null) {
					size += ProtobufSizeCalculator.GetTagSize(1);
					size += ProtobufSizeCalculator.GetMessageSize(VaultContents, sizeCacheId);
				}
				cachedSizeId = sizeCacheId;
				cachedSize = size;
				return size;
			}
		}
		
		/// <summary>
		/// Same one-shot asynchronous pattern as the add caller, but only Items is sent and the id
		/// is 178.
		/// </summary>
		public abstract class VaultGetContentsCaller<T> {
			private bool inUse;
			
			public Channel Channel;
			private Callback<T> onSuccess;
			
			public List<VaultAddContent> Items;

			public abstract T Convert(VaultGetContents output);
			
			/// <summary>
			/// The response type here is VaultGetContents, which Convert turns into T.
			/// </summary>
			public T Call() {
				return Convert(Channel.Call<VaultGetContentsArguments, VaultGetContents, PlayerIOError>(178, new VaultGetContentsArguments{
					Items = Items,
				}));
			}
			
			public void CallAsync(Callback<T> onSuccess, Callback<PlayerIOError> onError) {
				if (inUse) {
					throw new Exception("Caller already in use");
				}
				else {
					inUse = true;
					this.onSuccess = onSuccess;
					Channel.Call<VaultGetContentsArguments, VaultGetContents, PlayerIOError>(178, new VaultGetContentsArguments{
						Items = Items,
					}, success, onError);
				}
			}
			
			private void success(VaultGetContents output) {
				T result = Convert(output);
				if (onSuccess != null) onSuccess(result);
			}
		}
		
		/// <summary>
		/// Request with a provider string in field 1, repeated KeyValue purchase arguments in field
		/// 2 and repeated items in field 3, written in that order.
		/// </summary>
		public class VaultArguments : IProtobufMessage {
			private object cachedSizeId;
			private int cachedSize;
		
			
			private string provider;
			public string Provider {
				get { return provider; }
				set { provider = value; }
			}
			
			private List<KeyValue> purchaseArguments;
			public List<KeyValue> PurchaseArguments {
				get { return purchaseArguments; }
				set { purchaseArguments = value; }
			}
			
			private List<VaultAddContent> items;
			public List<VaultAddContent> Items {
				get { return items; }
				set { items = value; }
			}
			
			/// <summary>
			/// CalculateSize walks the same three groups with the same null and empty checks, so
			/// the summed size matches these writes.
			/// </summary>
			public void Serialize(ProtobufWriter writer, object sizeCacheId) {	
				if (Provider != null) {
					writer.WriteTag(1, WireType.LengthDelimited);
					writer.WriteString(Provider);
				}
				if (PurchaseArguments != null && PurchaseArguments.Count > 0) {
					foreach(KeyValue e in PurchaseArguments) {
						if (e != null) {
							writer.WriteTag(2, WireType.LengthDelimited);
							writer.WriteMessage(e, sizeCacheId);
						}
					}
				}
				if (Items != null && Items.Count > 0) {
					foreach(VaultAddContent e in Items) {
						if (e != null) {
							writer.WriteTag(3, WireType.LengthDelimited);
							writer.WriteMessage(e, sizeCacheId);
						}
					}
				}
			}
			
			/// <summary>
			/// Entries for fields 2 and 3 may arrive interleaved; each is appended to its own list
			/// in arrival order.
			/// </summary>
			public void Deserialize(ProtobufReader reader) {
				int fieldIndex;
				WireType wireType;
				while (reader.ReadHeader(out fieldIndex, out wireType)) {
					switch (fieldIndex) {
					case 1:
						if (wireType == WireType.LengthDelimited) {
							Provider = reader.ReadString();
						}
						else {
							throw new ProtobufException.MessageFormatException(1, "Provider");
						}
						break;
					case 2:
						if (wireType == WireType.LengthDelimited) {
							if (PurchaseArguments == null) PurchaseArguments = new List<KeyValue>();
							PurchaseArguments.Add(reader.ReadMessage<KeyValue>(new KeyValue()));
						}
						else {
							throw new ProtobufException.MessageFormatException(2, "PurchaseArguments");
						}
						break;
					case 3:
						if (wireType == WireType.LengthDelimited) {
							if (Items == null) Items = new List<VaultAddContent>();
							Items.Add(reader.ReadMessage<VaultAddContent>(new VaultAddContent()));
						}
						else {
							throw new ProtobufException.MessageFormatException(3, "Items");
						}
						break;
					default:
						reader.Skip(fieldIndex, wireType);
						break;
					}
				}
			}
			
			/// <summary>
			/// Example: Provider set, PurchaseArguments null, one item. The size is tag(1) + string
			/// size of Provider + tag(3) + message size of that item; a null or empty list adds
			/// nothing.
			/// </summary>
			public int CalculateSize(object sizeCacheId) {
				if (cachedSizeId == sizeCacheId) return cachedSize;
				int size = 0;
				if (Provider != null) {
					size += ProtobufSizeCalculator.GetTagSize(1);
					size += ProtobufSizeCalculator.GetStringSize(Provider);
				}
				if (PurchaseArguments != null && PurchaseArguments.Count > 0) {
					foreach(KeyValue e in PurchaseArguments) {if (e != null) {
						size += ProtobufSizeCalculator.GetTagSize(2);
						size += ProtobufSizeCalculator.GetMessageSize(e, sizeCacheId);
					}}
				}
				if (Items != null && Items.Count > 0) {
					foreach(VaultAddContent e in Items) {if (e != null) {
						size += ProtobufSizeCalculator.GetTagSize(3);
						size += ProtobufSizeCalculator.GetMessageSize(e, sizeCacheId);
					}}
				}
				cachedSizeId = sizeCacheId;
				cachedSize = size;
				return size;
			}
		}
		
		/// <summary>
		/// Response with repeated KeyValue entries in field 1; when none arrive, ProviderArguments
		/// stays null.
		/// </summary>
		public class VaultArgumentsResult : IProtobufMessage {
			private object cachedSizeId;
			private int cachedSize;
		
			
			private List<KeyValue> providerArguments;
			public List<KeyValue> ProviderArguments {
				get { return providerArguments; }
				set { providerArguments = value; }
			}
			
			public void Serialize(ProtobufWriter writer, object sizeCacheId) {	
				if (ProviderArguments != null && ProviderArguments.Count > 0) {
					foreach(KeyValue e in ProviderArguments) {
						if (e != null) {
							writer.WriteTag(1, WireType.LengthDelimited);
							writer.WriteMessage(e, sizeCacheId);
						}
					}
				}
			}
			
			public void Deserialize(ProtobufReader reader) {
				int fieldIndex;
				WireType wireType;
				while (reader.ReadHeader(out fieldIndex, out wireType)) {
					switch (fieldIndex) {
					case 1:
						if (wireType == WireType.LengthDelimited) {
							if (ProviderArguments == null) ProviderArguments = new List<KeyValue>();
							ProviderArguments.Add(reader.ReadMessage<KeyValue>(new KeyValue()));
						}
						else {
							throw new ProtobufException.MessageFormatException(1, "ProviderArguments");
						}
						break;
					default:
						reader.Skip(fieldIndex, wireType);
						break;
					}
				}
			}
			
			public int CalculateSize(object sizeCacheId) {
				if (cachedSizeId == sizeCacheId) return cachedSize;
				int size = 0;
				if (ProviderArguments != null && ProviderArguments.Count > 0) {
					foreach(KeyValue e in ProviderArguments) {if (e != null) {
						size += ProtobufSizeCalculator.GetTagSize(1);
						size += ProtobufSizeCalculator.GetMessageSize(e, sizeCacheId);
					}}
				}
				cachedSizeId = sizeCacheId;
				cachedSize = size;
				return size;
			}
		}
		
		/// <summary>
		/// Caller for id 181. It holds purchase arguments as a string dictionary and converts them
		/// to the KeyValue list form every time a request is built.
		/// </summary>
		public abstract class VaultArgumentsCaller<T> {
			private bool inUse;
			
			public Channel Channel;
			private Callback<T> onSuccess;
			
			public string Provider;
			/// <summary>
			/// Run through DictionaryConverter.Convert on each call, so the request reflects the
			/// dictionary's contents at call time.
			/// </summary>
			public Dictionary<string, string> PurchaseArguments;
			public List<VaultAddContent> Items;

			public abstract T Convert(VaultArgumentsResult output);
			
			/// <summary>
			/// Convert maps the VaultArgumentsResult response to T.
			/// </summary>
			public T Call() {
				return Convert(Channel.Call<VaultArguments, VaultArgumentsResult, PlayerIOError>(181, new VaultArguments{
					Provider = Provider,
					PurchaseArguments = DictionaryConverter.Convert(PurchaseArguments),
					Items = Items,
				}));
			}
			
			/// <summary>
			/// inUse is set before the request is built, so if the dictionary conversion throws,
			/// the flag stays set and no call is sent.
			/// </summary>
			public void CallAsync(Callback<T> onSuccess, Callback<PlayerIOError> onError) {
				if (inUse) {
					throw new Exception("Caller already in use");
				}
				else {
					inUse = true;
					this.onSuccess = onSuccess;
					Channel.Call<VaultArguments, VaultArgumentsResult, PlayerIOError>(181, new VaultArguments{
						Provider = Provider,
						PurchaseArguments = DictionaryConverter.Convert(PurchaseArguments),
						Items = Items,
					}, success, onError);
				}
			}
			
			private void success(VaultArgumentsResult output) {
				T result = Convert(output);
				if (onSuccess != null) onSuccess(result);
			}
		}
		
		/// <summary>
		/// Request pairing a provider string in field 1 with repeated KeyValue arguments in field
		/// 2.
		/// </summary>
		public class VaultPurchaseArguments : IProtobufMessage {
			private object cachedSizeId;
			private int cachedSize;
		
			
			private string provider;
			public string Provider {
				get { return provider; }
				set { provider = value; }
			}
			
			private List<KeyValue> providerArguments;
			public List<KeyValue> ProviderArguments {
				get { return providerArguments; }
				set { providerArguments = value; }
			}
			
			public void Serialize(ProtobufWriter writer, object sizeCacheId) {	
				if (Provider != null) {
					writer.WriteTag(1, WireType.LengthDelimited);
					writer.WriteString(Provider);
				}
				if (ProviderArguments != null && ProviderArguments.Count > 0) {
					foreach(KeyValue e in ProviderArguments) {
						if (e != null) {
							writer.WriteTag(2, WireType.LengthDelimited);
							writer.WriteMessage(e, sizeCacheId);
						}
					}
				}
			}
			
			public void Deserialize(ProtobufReader reader) {
				int fieldIndex;
				WireType wireType;
				while (reader.ReadHeader(out fieldIndex, out wireType)) {
					switch (fieldIndex) {
					case 1:
						if (wireType == WireType.LengthDelimited) {
							Provider = reader.ReadString();
						}
						else {
							throw new ProtobufException.MessageFormatException(1, "Provider");
						}
						break;
					case 2:
						if (wireType == WireType.LengthDelimited) {
							if (ProviderArguments == null) ProviderArguments = new List<KeyValue>();
							ProviderArguments.Add(reader.ReadMessage<KeyValue>(new KeyValue()));
						}
						else {
							throw new ProtobufException.MessageFormatException(2, "ProviderArguments");
						}
						break;
					default:
						reader.Skip(fieldIndex, wireType);
						break;
					}
				}
			}
			
			public int CalculateSize(object sizeCacheId) {
				if (cachedSizeId == sizeCacheId) return cachedSize;
				int size = 0;
				if (Provider != null) {
					size += ProtobufSizeCalculator.GetTagSize(1);
					size += ProtobufSizeCalculator.GetStringSize(Provider);
				}
				if (ProviderArguments != null && ProviderArguments.Count > 0) {
					foreach(KeyValue e in ProviderArguments) {if (e != null) {
						size += ProtobufSizeCalculator.GetTagSize(2);
						size += ProtobufSizeCalculator.GetMessageSize(e, sizeCacheId);
					}}
				}
				cachedSizeId = sizeCacheId;
				cachedSize = size;
				return size;
			}
		}
		
		/// <summary>
		/// Response with repeated KeyValue results in field 1 and an optional VaultContents in
		/// field 2. Each is checked on its own, so either may be present without the other.
		/// </summary>
		public class VaultPurchaseResult : IProtobufMessage {
			private object cachedSizeId;
			private int cachedSize;
		
			
			/// <summary>
			/// Null on a fresh instance until the first field-1 entry is read.
			/// </summary>
			private List<KeyValue> providerResults;
			public List<KeyValue> ProviderResults {
				get { return providerResults; }
				set { providerResults = value; }
			}
			
			private VaultContents vaultContents;
			public VaultContents VaultContents {
				get { return vaultContents; }
				set { vaultContents = value; }
			}
			
			public void Serialize(ProtobufWriter writer, object sizeCacheId) {	
				if (ProviderResults != null && ProviderResults.Count > 0) {
					foreach(KeyValue e in ProviderResults) {
						if (e != null) {
							writer.WriteTag(1, WireType.LengthDelimited);
							writer.WriteMessage(e, sizeCacheId);
						}
					}
				}
				if (VaultContents != null) {
					writer.WriteTag(2, WireType.LengthDelimited);
					writer.WriteMessage(VaultContents, sizeCacheId);
				}
			}
			
			public void Deserialize(ProtobufReader reader) {
				int fieldIndex;
				WireType wireType;
				while (reader.ReadHeader(out fieldIndex, out wireType)) {
					switch (fieldIndex) {
					case 1:
						if (wireType == WireType.LengthDelimited) {
							if (ProviderResults == null) ProviderResults = new List<KeyValue>();
							ProviderResults.Add(reader.ReadMessage<KeyValue>(new KeyValue()));
						}
						else {
							throw new ProtobufException.MessageFormatException(1, "ProviderResults");
						}
						break;
					case 2:
						if (wireType == WireType.LengthDelimited) {
							// The last field-2 occurrence wins; any earlier VaultContents is
							// discarded.
							VaultContents = reader.ReadMessage<VaultContents>(new VaultContents());
						}
						else {
							throw new ProtobufException.MessageFormatException(2, "VaultContents");
						}
						break;
					default:
						reader.Skip(fieldIndex, wireType);
						break;
					}
				}
			}
			
			public int CalculateSize(object sizeCacheId) {
				if (cachedSizeId == sizeCacheId) return cachedSize;
				int size = 0;
				if (ProviderResults != null && ProviderResults.Count > 0) {
					foreach(KeyValue e in ProviderResults) {if (e != null) {
						size += ProtobufSizeCalculator.GetTagSize(1);
						size += ProtobufSizeCalculator.GetMessageSize(e, sizeCacheId);
					}}
				}
				if (VaultContents != null) {
					size += ProtobufSizeCalculator.GetTagSize(2);
					size += ProtobufSizeCalculator.GetMessageSize(VaultContents, sizeCacheId);
				}
				cachedSizeId = sizeCacheId;
				cachedSize = size;
				return size;
			}
		}
		
		/// <summary>
		/// Same caller pattern for id 184, converting the ProviderArguments dictionary per call.
		/// </summary>
		public abstract class VaultPurchaseResultCaller<T> {
			private bool inUse;
			
			public Channel Channel;
			private Callback<T> onSuccess;
			
			public string Provider;
			public Dictionary<string, string> ProviderArguments;

			public abstract T Convert(VaultPurchaseResult output);
			
			public T Call() {
				return Convert(Channel.Call<VaultPurchaseArguments, VaultPurchaseResult, PlayerIOError>(184, new VaultPurchaseArguments{
					Provider = Provider,
					ProviderArguments = DictionaryConverter.Convert(ProviderArguments),
				}));
			}
			
			public void CallAsync(Callback<T> onSuccess, Callback<PlayerIOError> onError) {
				if (inUse) {
					throw new Exception("Caller already in use");
				}
				else {
					inUse = true;
					this.onSuccess = onSuccess;
					Channel.Call<VaultPurchaseArguments, VaultPurchaseResult, PlayerIOError>(184, new VaultPurchaseArguments{
						Provider = Provider,
						ProviderArguments = DictionaryConverter.Convert(ProviderArguments),
					}, success, onError);
				}
			}
			
			private void success(VaultPurchaseResult output) {
				T result = Convert(output);
				if (onSuccess != null) onSuccess(result);
			}
		}
		
		/// <summary>
		/// Request with a string Key in field 1 and an unsigned Count in field 2 encoded as a
		/// varint.
		/// </summary>
		public class VaultIncrease : IProtobufMessage {
			private object cachedSizeId;
			private int cachedSize;
		
			
			private string key;
			public string Key {
				get { return key; }
				set { key = value; }
			}
			
			/// <summary>
			/// As a uint it cannot hold negative values; any value up to uint.MaxValue fits in at
			/// most five varint bytes.
			/// </summary>
			private uint count;
			public uint Count {
				get { return count; }
				set { count = value; }
			}
			
			public void Serialize(ProtobufWriter writer, object sizeCacheId) {	
				if (Key != null) {
					writer.WriteTag(1, WireType.LengthDelimited);
					writer.WriteString(Key);
				}
				// Zero is treated as the default and omitted, and the reader then leaves Count at
				// 0, so 0 round-trips with no bytes. Example: Count 5 writes the field-2 varint
				// tag followed by a single byte, since values below 128 fit in one varint byte.
				if (Count != 0) {
					writer.WriteTag(2, WireType.Varint);
					writer.WriteUInt32(Count);
				}
			}
			
			public void Deserialize(ProtobufReader reader) {
				int fieldIndex;
				WireType wireType;
				while (reader.ReadHeader(out fieldIndex, out wireType)) {
					switch (fieldIndex) {
					case 1:
						if (wireType == WireType.LengthDelimited) {
							Key = reader.ReadString();
						}
						else {
							throw new ProtobufException.MessageFormatException(1, "Key");
						}
						break;
					case 2:
						if (wireType == WireType.Varint) {
							// Only the Varint wire type is accepted; field 2 in any other encoding
							// throws.
							Count = reader.ReadUInt32();
						}
						else {
							throw new ProtobufException.MessageFormatException(2, "Count");
						}
						break;
					default:
						reader.Skip(fieldIndex, wireType);
						break;
					}
				}
			}
			
			public int CalculateSize(object sizeCacheId) {
				if (cachedSizeId == sizeCacheId) return cachedSize;
				int size = 0;
				if (Key != null) {
					size += ProtobufSizeCalculator.GetTagSize(1);
					size += ProtobufSizeCalculator.GetStringSize(Key);
				}
				if (Count != 0) {
					size += ProtobufSizeCalculator.GetTagSize(2);
					// Mirrors the Count != 0 check in Serialize, so a zero count adds no bytes.
					size += ProtobufSizeCalculator.GetUInt32Size(Count);
				}
				cachedSizeId = sizeCacheId;
				cachedSize = size;
				return size;
			}
		}
		
		/// <summary>
		/// Response with no fields. Serialize writes nothing, Deserialize consumes and skips every
		/// field it meets, and CalculateSize always yields 0.
		/// </summary>
		public class VaultIncreaseResult : IProtobufMessage {
			private object cachedSizeId;
			private int cachedSize;
		
			public void Serialize(ProtobufWriter writer, object sizeCacheId) {	
			}
			
			public void Deserialize(ProtobufReader reader) {
				int fieldIndex;
				WireType wireType;
				while (reader.ReadHeader(out fieldIndex, out wireType)) {
					reader.Skip(fieldIndex, wireType);
				}
			}
			
			public int CalculateSize(object sizeCacheId) {
				if (cachedSizeId == sizeCacheId) return cachedSize;
				int size = 0;
				cachedSizeId = sizeCacheId;
				cachedSize = size;
				return size;
			}
		}
		
		/// <summary>
		/// Non-generic caller: there is no Convert, Call returns nothing, and the success callback
		/// takes no arguments.
		/// </summary>
		public class VaultIncreaseCaller {
			private bool inUse;
			
			public Channel Channel;
			private Callback onSuccess;
			
			public string Key;
			public uint Count;
			
			/// <summary>
			/// Sends 200 and discards the VaultIncreaseResult that Channel.Call returns.
			/// </summary>
			public void Call() {
				Channel.Call<VaultIncrease, VaultIncreaseResult, PlayerIOError>(200, new VaultIncrease{
					Key = Key,
					Count = Count,
				});
			}
			
			public void CallAsync(Callback onSuccess, Callback<PlayerIOError> onError) {
				if (inUse) {
					throw new Exception("Caller already in use");
				}
				else {
					inUse = true;
					this.onSuccess = onSuccess;
					Channel.Call<VaultIncrease, VaultIncreaseResult, PlayerIOError>(200, new VaultIncrease{
						Key = Key,
						Count = Count,
					}, success, onError);
				}
			}
			
			/// <summary>
			/// Ignores the fieldless response and only signals completion.
			/// </summary>
			private void success(VaultIncreaseResult output) {
				if (onSuccess != null) onSuccess();
			}
		}
		
		/// <summary>
		/// Request with a single PartnerId string in field 1; null omits the field, while an empty
		/// string is still written.
		/// </summary>
		public class VaultLoadArguments : IProtobufMessage {
			private object cachedSizeId;
			private int cachedSize;
		
			
			private string partnerId;
			public string PartnerId {
				get { return partnerId; }
				set { partnerId = value; }
			}
			
			public void Serialize(ProtobufWriter writer, object sizeCacheId) {	
				if (PartnerId != null) {
					writer.WriteTag(1, WireType.LengthDelimited);
					writer.WriteString(PartnerId);
				}
			}
			
			public void Deserialize(ProtobufReader reader) {
				int fieldIndex;
				WireType wireType;
				while (reader.ReadHeader(out fieldIndex, out wireType)) {
					switch (fieldIndex) {
					case 1:
						if (wireType == WireType.LengthDelimited) {
							PartnerId = reader.ReadString();
						}
						else {
							throw new ProtobufException.MessageFormatException(1, "PartnerId");
						}
						break;
					default:
						reader.Skip(fieldIndex, wireType);
						break;
					}
				}
			}
			
			/// <summary>
			/// The result is either 0 or tag(1) plus the length-prefixed string size of PartnerId.
			/// </summary>
			public int CalculateSize(object sizeCacheId) {
				if (cachedSizeId == sizeCacheId) return cachedSize;
				int size = 0;
				if (PartnerId != null) {
					size += ProtobufSizeCalculator.GetTagSize(1);
					size += ProtobufSizeCalculator.GetStringSize(PartnerId);
				}
				cachedSizeId = sizeCacheId;
				cachedSize = size;
				return size;
			}
		}
		
		public partial class VaultEmpty : IProtobufMessage {
			private object cachedSizeId;
			private int cachedSize;
		}
	}
}
