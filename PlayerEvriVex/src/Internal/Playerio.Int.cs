/*
 * Defines protobuf messages for vault requests and replies, plus abstract caller classes that send
 * them over the Channel under fixed method ids (160, 163, 166, 169, 172). Each caller copies its
 * public fields into a new input message, passes it to Channel.Call, and hands the decoded output
 * message to an abstract Convert that decides the result type T. Every message class follows the
 * same pattern. Serialize writes only fields that hold a non-default value, and Deserialize loops
 * over field headers. CalculateSize sums tag and value sizes and caches the total per sizeCacheId,
 * and that total must match the bytes Serialize writes.
 */
using System;
using System.Collections.Generic;
using PlayerEvriVex;
using PlayerEvriVex.Internal;

namespace PlayerEvriVex.Internal
{
	public abstract partial class Channel
	{
		public abstract partial class PayVaultReadHistoryCaller<T> {
			/// <summary>
			/// Blocking call on method id 160; the PayVaultReadHistoryArgs is rebuilt from the current Page and
			/// PageSize on every call, so changes to those fields between calls take effect.
			/// </summary>
			public T Call() {
				return Convert(Channel.Call<PayVaultReadHistoryArgs,PayVaultReadHistoryOutput,PlayerIOError>(160, new PayVaultReadHistoryArgs() {
	Page = Page,
	PageSize = PageSize
				}));
			}
			/// <summary>
			/// Non-blocking variant: the reply goes to the private success method, which converts
			/// it before calling onSuccess, while onError receives the PlayerIOError from
			/// Channel.Call unchanged. The inUse flag guards against a second concurrent CallAsync
			/// on this instance.
			/// </summary>
			public void CallAsync(Callback<T> onSuccess, Callback<PlayerIOError> onError) {
				// The flag is set before the request is sent, so a second CallAsync on the same
				// instance throws instead of overwriting the stored onSuccess.
				if(!inUse) {
					inUse = true;
					this.onSuccess = onSuccess;
					Channel.Call<PayVaultReadHistoryArgs,PayVaultReadHistoryOutput,PlayerIOError>(160, new PayVaultReadHistoryArgs() {
	Page = Page,
	PageSize = PageSize
					}, success, onError);
				} else
					throw new Exception("Caller already in use");
			}
			/// <summary>
			/// Convert runs even when onSuccess is null, so any side effects of the subclass's
			/// Convert still happen; only the delivery step is skipped.
			/// </summary>
			private void success(PayVaultReadHistoryOutput output) {
				var res = Convert(output);
				if(onSuccess != null)
					onSuccess(res);
			}
		}
		/// <summary>
		/// Request body for method 163, holding one optional string in field 1. As a protobuf
		/// example, LastVersion "abc" encodes as tag byte 0x0A (field 1, length-delimited), the
		/// length 3, then the three bytes, for 5 bytes in total.
		/// </summary>
		public class GetVaultInput : IProtobufMessage {
			/// <summary>
			/// The sizeCacheId is compared by reference, and cachedSize holds the total computed
			/// under that id. Both fields start out null and 0, so calling CalculateSize with a
			/// null id before any non-null id has been cached returns 0 without measuring.
			/// </summary>
			private object cachedSizeId;
			private int cachedSize;
			private string lastVersion = null;

			public string LastVersion {
				get { return lastVersion; }
				set { lastVersion = value; }
			}

			public void Serialize(ProtobufWriter writer, object sizeCacheId) {
				// A null LastVersion writes nothing, and a reader then leaves the property at its
				// null default. An empty string is not null, so it is written as a zero-length
				// field.
				if(LastVersion != null) {
					writer.WriteTag(1, WireType.LengthDelimited);
					writer.WriteString(LastVersion);
				}
			}

			public void Deserialize(ProtobufReader reader) {
				// ReadHeader yields each field number and wire type until it returns false. Each
				// known field is then read according to its expected wire type.
				while(reader.ReadHeader(out int fn, out WireType wt)) {
					switch(fn) {
						case 1: {
							// A known field number with the wrong wire type aborts parsing with a
							// ParseException that names the field, rather than guessing at how to
							// read the value.
							if(wt == WireType.LengthDelimited) 
								LastVersion = reader.ReadString();
							else
								throw new ProtobufException.ParseException(1, "LastVersion");
							break; }
						// Field numbers this class does not know are passed to reader.Skip and
						// parsing continues, so extra fields from the other side do not make
						// Deserialize throw.
						default:
							reader.Skip(fn, wt);
							break;
					}
				}
			}
			public int CalculateSize(object sizeCacheId) {
				// The cached total is reused whenever the same id object is passed again. After
				// changing a property, callers must pass a different id, or the stale size comes
				// back and no longer matches what Serialize writes.
				if(sizeCacheId == cachedSizeId) return cachedSize;
				int size = 0;
				if(LastVersion != null) {
					size += ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetStringSize(LastVersion);
				}
				cachedSizeId = sizeCacheId;
				cachedSize = size;
				return cachedSize;
			}
		}
		/// <summary>
		/// Output of method 163. It wraps a single nested VaultContents in field 1, which is absent
		/// when VaultContents is null.
		/// </summary>
		public class VaultItems : IProtobufMessage {
			private object cachedSizeId;
			private int cachedSize;
			private VaultContents vaultContents = null;

			public VaultContents VaultContents {
				get { return vaultContents; }
				set { vaultContents = value; }
			}

			public void Serialize(ProtobufWriter writer, object sizeCacheId) {
				if(VaultContents != null) {
					writer.WriteTag(1, WireType.LengthDelimited);
					writer.WriteMessage(VaultContents, sizeCacheId);
				}
			}

			public void Deserialize(ProtobufReader reader) {
				while(reader.ReadHeader(out int fn, out WireType wt)) {
					switch(fn) {
						case 1: {
							// A fresh VaultContents is decoded for each occurrence of field 1. If
							// the field appears twice, the later one replaces the earlier one
							// instead of being merged into it.
							if(wt == WireType.LengthDelimited) 
								VaultContents = reader.ReadMessage<VaultContents>(new VaultContents());
							else
								throw new ProtobufException.ParseException(1, "VaultContents");
							break; }
						default:
							reader.Skip(fn, wt);
							break;
					}
				}
			}
			public int CalculateSize(object sizeCacheId) {
				if(sizeCacheId == cachedSizeId) return cachedSize;
				int size = 0;
				if(VaultContents != null) {
					size += ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetMessageSize(VaultContents, sizeCacheId);
				}
				cachedSizeId = sizeCacheId;
				cachedSize = size;
				return cachedSize;
			}
		}
		/// <summary>
		/// Payload shared by all the vault outputs in this file: a string in field 1, an int in
		/// field 2, and a repeated nested Item in field 3. A Coins value of 0 is not written, so a
		/// reader cannot tell a zero balance from an absent field.
		/// </summary>
		public class VaultContents : IProtobufMessage {
			private object cachedSizeId;
			private int cachedSize;
			private string version = null;
			private int coins = 0;
			private List<Item> items = null;

			public string Version {
				get { return version; }
				set { version = value; }
			}
			public int Coins {
				get { return coins; }
				set { coins = value; }
			}
			public List<Item> Items {
				get { return items; }
				set { items = value; }
			}

			public void Serialize(ProtobufWriter writer, object sizeCacheId) {
				if(Version != null) {
					writer.WriteTag(1, WireType.LengthDelimited);
					writer.WriteString(Version);
				}
				if(Coins != 0) {
					writer.WriteTag(2, WireType.Varint);
					writer.WriteInt32(Coins);
				}
				if(Items != null && Items.Count > 0) {
					// Each non-null list entry becomes its own field 3 record, and null entries
					// are skipped. CalculateSize skips the same entries, which keeps the computed
					// size equal to the bytes written.
					foreach(var item in Items) {
						if(item != null) {
							writer.WriteTag(3, WireType.LengthDelimited);
							writer.WriteMessage(item, sizeCacheId);
						}
					}
				}
			}

			public void Deserialize(ProtobufReader reader) {
				while(reader.ReadHeader(out int fn, out WireType wt)) {
					switch(fn) {
						case 1: {
							if(wt == WireType.LengthDelimited) 
								Version = reader.ReadString();
							else
								throw new ProtobufException.ParseException(1, "Version");
							break; }
						case 2: {
							if(wt == WireType.Varint) 
								Coins = reader.ReadInt32();
							else
								throw new ProtobufException.ParseException(2, "Coins");
							break; }
						case 3: {
							if(wt == WireType.LengthDelimited) {
								// The list is created on the first field 3 record, and later
								// records are appended to it. Deserializing into an instance whose
								// Items is already set therefore adds to the existing entries; a
								// message with no field 3 leaves Items null, not empty.
								if(Items == null) Items = new List<Item>();
								Items.Add(reader.ReadMessage<Item>(new Item()));
							} else
								throw new ProtobufException.ParseException(3, "Items");
							break; }
						default:
							reader.Skip(fn, wt);
							break;
					}
				}
			}
			/// <summary>
			/// The conditions here mirror Serialize field for field. Nested Items are measured with
			/// the same sizeCacheId, so each Item can reuse its own cached size under that id.
			/// </summary>
			public int CalculateSize(object sizeCacheId) {
				if(sizeCacheId == cachedSizeId) return cachedSize;
				int size = 0;
				if(Version != null) {
					size += ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetStringSize(Version);
				}
				if(Coins != 0) {
					size += ProtobufSizeCalculator.GetTagSize(2) + ProtobufSizeCalculator.GetInt32Size(Coins);
				}
				if(Items != null && Items.Count > 0) {
					foreach(var item in Items) {
						if(item != null) {
							size += ProtobufSizeCalculator.GetTagSize(3) + ProtobufSizeCalculator.GetMessageSize(item, sizeCacheId);
						}
					}
				}
				cachedSizeId = sizeCacheId;
				cachedSize = size;
				return cachedSize;
			}
		}
		/// <summary>
		/// One vault entry, with two strings (fields 1 and 2), a 64-bit varint in field 3, and
		/// repeated nested ObjectProperty messages in field 4. Those nested messages are decoded
		/// through ObjectProperty's own IProtobufMessage methods.
		/// </summary>
		public class Item : IProtobufMessage {
			private object cachedSizeId;
			private int cachedSize;
			private string id = null;
			private string itemKey = null;
			private long purchaseDate = 0L;
			private List<ObjectProperty> properties = null;

			public string Id {
				get { return id; }
				set { id = value; }
			}
			public string ItemKey {
				get { return itemKey; }
				set { itemKey = value; }
			}
			public long PurchaseDate {
				get { return purchaseDate; }
				set { purchaseDate = value; }
			}
			public List<ObjectProperty> Properties {
				get { return properties; }
				set { properties = value; }
			}

			public void Serialize(ProtobufWriter writer, object sizeCacheId) {
				if(Id != null) {
					writer.WriteTag(1, WireType.LengthDelimited);
					writer.WriteString(Id);
				}
				if(ItemKey != null) {
					writer.WriteTag(2, WireType.LengthDelimited);
					writer.WriteString(ItemKey);
				}
				// A PurchaseDate of 0 is left out of the output and comes back as 0 after
				// Deserialize, so zero and absent read the same.
				if(PurchaseDate != 0L) {
					writer.WriteTag(3, WireType.Varint);
					writer.WriteInt64(PurchaseDate);
				}
				if(Properties != null && Properties.Count > 0) {
					foreach(var item in Properties) {
						if(item != null) {
							writer.WriteTag(4, WireType.LengthDelimited);
							writer.WriteMessage(item, sizeCacheId);
						}
					}
				}
			}

			public void Deserialize(ProtobufReader reader) {
				while(reader.ReadHeader(out int fn, out WireType wt)) {
					switch(fn) {
						case 1: {
							if(wt == WireType.LengthDelimited) 
								Id = reader.ReadString();
							else
								throw new ProtobufException.ParseException(1, "Id");
							break; }
						case 2: {
							if(wt == WireType.LengthDelimited) 
								ItemKey = reader.ReadString();
							else
								throw new ProtobufException.ParseException(2, "ItemKey");
							break; }
						case 3: {
							if(wt == WireType.Varint) 
								PurchaseDate = reader.ReadInt64();
							else
								throw new ProtobufException.ParseException(3, "PurchaseDate");
							break; }
						case 4: {
							if(wt == WireType.LengthDelimited) {
								// Properties follows the same lazy list rule as
								// VaultContents.Items: it stays null until the first field 4
								// record arrives, and each record appends one fresh
								// ObjectProperty.
								if(Properties == null) Properties = new List<ObjectProperty>();
								Properties.Add(reader.ReadMessage<ObjectProperty>(new ObjectProperty()));
							} else
								throw new ProtobufException.ParseException(4, "Properties");
							break; }
						default:
							reader.Skip(fn, wt);
							break;
					}
				}
			}
			public int CalculateSize(object sizeCacheId) {
				if(sizeCacheId == cachedSizeId) return cachedSize;
				int size = 0;
				if(Id != null) {
					size += ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetStringSize(Id);
				}
				if(ItemKey != null) {
					size += ProtobufSizeCalculator.GetTagSize(2) + ProtobufSizeCalculator.GetStringSize(ItemKey);
				}
				if(PurchaseDate != 0L) {
					size += ProtobufSizeCalculator.GetTagSize(3) + ProtobufSizeCalculator.GetInt64Size(PurchaseDate);
				}
				if(Properties != null && Properties.Count > 0) {
					foreach(var item in Properties) {
						if(item != null) {
							size += ProtobufSizeCalculator.GetTagSize(4) + ProtobufSizeCalculator.GetMessageSize(item, sizeCacheId);
						}
					}
				}
				cachedSizeId = sizeCacheId;
				cachedSize = size;
				return cachedSize;
			}
		}
		/// <summary>
		/// Caller for method 163. Subclasses supply Convert, and Channel must be assigned before
		/// either Call or CallAsync is used.
		/// </summary>
		public abstract class GetVault<T> {
			public Channel Channel;
			private bool inUse = false;
			private Callback<T> onSuccess;
			public string LastVersion;
			public abstract T Convert(VaultItems output);
			/// <summary>
			/// Blocks until Channel.Call returns the decoded VaultItems, then converts it. This
			/// path does not check or set inUse, so it can run even while an async call on the same
			/// instance is pending.
			/// </summary>
			public T Call() {
				return Convert(Channel.Call<GetVaultInput,VaultItems,PlayerIOError>(163, new GetVaultInput() {
	LastVersion = LastVersion
				}));
			}
			/// <summary>
			/// LastVersion is read when the request is built, so changing the field after CallAsync
			/// returns does not affect the request already sent.
			/// </summary>
			public void CallAsync(Callback<T> onSuccess, Callback<PlayerIOError> onError) {
				// In this class inUse is only ever set to true, never back to false, so each
				// instance accepts exactly one CallAsync and throws on every later attempt.
				if(!inUse) {
					inUse = true;
					this.onSuccess = onSuccess;
					Channel.Call<GetVaultInput,VaultItems,PlayerIOError>(163, new GetVaultInput() {
	LastVersion = LastVersion
					}, success, onError);
				} else
					throw new Exception("Caller already in use");
			}
			/// <summary>
			/// Receives the decoded output from Channel.Call and applies Convert before delivering
			/// the result. A null onSuccess silently drops the converted result.
			/// </summary>
			private void success(VaultItems output) {
				var res = Convert(output);
				if(onSuccess != null)
					onSuccess(res);
			}
		}
		/// <summary>
		/// Request body for method 166: a repeated string in field 1, with one record per id. A
		/// null or empty Ids list writes nothing at all.
		/// </summary>
		public class GetVaultItemsInput : IProtobufMessage {
			private object cachedSizeId;
			private int cachedSize;
			private List<string> ids = null;

			public List<string> Ids {
				get { return ids; }
				set { ids = value; }
			}

			public void Serialize(ProtobufWriter writer, object sizeCacheId) {
				// Null ids are skipped, and empty strings are still written as zero-length
				// records. For example, ["a", null, "bc"] produces two records, "a" and "bc".
				if(Ids != null && Ids.Count > 0) {
					foreach(var item in Ids) {
						if(item != null) {
							writer.WriteTag(1, WireType.LengthDelimited);
							writer.WriteString(item);
						}
					}
				}
			}

			public void Deserialize(ProtobufReader reader) {
				while(reader.ReadHeader(out int fn, out WireType wt)) {
					switch(fn) {
						case 1: {
							if(wt == WireType.LengthDelimited) {
								if(Ids == null) Ids = new List<string>();
								// Each field 1 record appends one string, so the order of ids on
								// the wire is kept in the list.
								Ids.Add(reader.ReadString());
							} else
								throw new ProtobufException.ParseException(1, "Ids");
							break; }
						default:
							reader.Skip(fn, wt);
							break;
					}
				}
			}
			public int CalculateSize(object sizeCacheId) {
				if(sizeCacheId == cachedSizeId) return cachedSize;
				int size = 0;
				if(Ids != null && Ids.Count > 0) {
					foreach(var item in Ids) {
						if(item != null) {
							size += ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetStringSize(item);
						}
					}
				}
				cachedSizeId = sizeCacheId;
				cachedSize = size;
				return cachedSize;
			}
		}
		/// <summary>
		/// Output of method 166. It has the same single-field layout as VaultItems: an optional
		/// nested VaultContents in field 1.
		/// </summary>
		public class VaultItemsOutput : IProtobufMessage {
			private object cachedSizeId;
			private int cachedSize;
			private VaultContents vaultContents = null;

			public VaultContents VaultContents {
				get { return vaultContents; }
				set { vaultContents = value; }
			}

			public void Serialize(ProtobufWriter writer, object sizeCacheId) {
				if(VaultContents != null) {
					writer.WriteTag(1, WireType.LengthDelimited);
					writer.WriteMessage(VaultContents, sizeCacheId);
				}
			}

			public void Deserialize(ProtobufReader reader) {
				while(reader.ReadHeader(out int fn, out WireType wt)) {
					switch(fn) {
						case 1: {
							if(wt == WireType.LengthDelimited) 
								VaultContents = reader.ReadMessage<VaultContents>(new VaultContents());
							else
								throw new ProtobufException.ParseException(1, "VaultContents");
							break; }
						default:
							reader.Skip(fn, wt);
							break;
					}
				}
			}
			public int CalculateSize(object sizeCacheId) {
				if(sizeCacheId == cachedSizeId) return cachedSize;
				int size = 0;
				if(VaultContents != null) {
					size += ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetMessageSize(VaultContents, sizeCacheId);
				}
				cachedSizeId = sizeCacheId;
				cachedSize = size;
				return cachedSize;
			}
		}
		/// <summary>
		/// Caller for method 166. The list in Ids is placed into the request by reference at call
		/// time, so edits made to the list before the request is serialized would show up in it.
		/// </summary>
		public abstract class GetVaultItems<T> {
			public Channel Channel;
			private bool inUse = false;
			private Callback<T> onSuccess;
			public List<string> Ids;
			public abstract T Convert(VaultItemsOutput output);
			/// <summary>
			/// A null Ids gives a request with no fields, because Serialize writes nothing for a
			/// null list.
			/// </summary>
			public T Call() {
				return Convert(Channel.Call<GetVaultItemsInput,VaultItemsOutput,PlayerIOError>(166, new GetVaultItemsInput() {
	Ids = Ids
				}));
			}
			public void CallAsync(Callback<T> onSuccess, Callback<PlayerIOError> onError) {
				if(!inUse) {
					inUse = true;
					this.onSuccess = onSuccess;
					Channel.Call<GetVaultItemsInput,VaultItemsOutput,PlayerIOError>(166, new GetVaultItemsInput() {
	Ids = Ids
					}, success, onError);
				} else
					throw new Exception("Caller already in use");
			}
			private void success(VaultItemsOutput output) {
				var res = Convert(output);
				if(onSuccess != null)
					onSuccess(res);
			}
		}
		/// <summary>
		/// Request body for method 169: an unsigned amount as a varint in field 1 and an optional
		/// reason string in field 2. Because the amount is uint, negative values cannot be
		/// expressed here.
		/// </summary>
		public class AddCoinsInput : IProtobufMessage {
			private object cachedSizeId;
			private int cachedSize;
			private uint amount = 0;
			private string reason = null;

			public uint Amount {
				get { return amount; }
				set { amount = value; }
			}
			public string Reason {
				get { return reason; }
				set { reason = value; }
			}

			public void Serialize(ProtobufWriter writer, object sizeCacheId) {
				// An Amount of 0 is omitted, so the receiver sees the same bytes as when no amount
				// is set at all.
				if(Amount != 0) {
					writer.WriteTag(1, WireType.Varint);
					writer.WriteUInt32(Amount);
				}
				if(Reason != null) {
					writer.WriteTag(2, WireType.LengthDelimited);
					writer.WriteString(Reason);
				}
			}

			public void Deserialize(ProtobufReader reader) {
				while(reader.ReadHeader(out int fn, out WireType wt)) {
					switch(fn) {
						case 1: {
							if(wt == WireType.Varint) 
								Amount = reader.ReadUInt32();
							else
								throw new ProtobufException.ParseException(1, "Amount");
							break; }
						case 2: {
							if(wt == WireType.LengthDelimited) 
								Reason = reader.ReadString();
							else
								throw new ProtobufException.ParseException(2, "Reason");
							break; }
						default:
							reader.Skip(fn, wt);
							break;
					}
				}
			}
			public int CalculateSize(object sizeCacheId) {
				if(sizeCacheId == cachedSizeId) return cachedSize;
				int size = 0;
				if(Amount != 0) {
					size += ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetUInt32Size(Amount);
				}
				if(Reason != null) {
					size += ProtobufSizeCalculator.GetTagSize(2) + ProtobufSizeCalculator.GetStringSize(Reason);
				}
				cachedSizeId = sizeCacheId;
				cachedSize = size;
				return cachedSize;
			}
		}
		/// <summary>
		/// Output of method 169. It carries the resulting VaultContents in field 1 and has the same
		/// layout as the other output wrappers.
		/// </summary>
		public class AddCoinsOutput : IProtobufMessage {
			private object cachedSizeId;
			private int cachedSize;
			private VaultContents vaultContents = null;

			public VaultContents VaultContents {
				get { return vaultContents; }
				set { vaultContents = value; }
			}

			public void Serialize(ProtobufWriter writer, object sizeCacheId) {
				if(VaultContents != null) {
					writer.WriteTag(1, WireType.LengthDelimited);
					writer.WriteMessage(VaultContents, sizeCacheId);
				}
			}

			public void Deserialize(ProtobufReader reader) {
				while(reader.ReadHeader(out int fn, out WireType wt)) {
					switch(fn) {
						case 1: {
							if(wt == WireType.LengthDelimited) 
								VaultContents = reader.ReadMessage<VaultContents>(new VaultContents());
							else
								throw new ProtobufException.ParseException(1, "VaultContents");
							break; }
						default:
							reader.Skip(fn, wt);
							break;
					}
				}
			}
			public int CalculateSize(object sizeCacheId) {
				if(sizeCacheId == cachedSizeId) return cachedSize;
				int size = 0;
				if(VaultContents != null) {
					size += ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetMessageSize(VaultContents, sizeCacheId);
				}
				cachedSizeId = sizeCacheId;
				cachedSize = size;
				return cachedSize;
			}
		}
		/// <summary>
		/// Caller for method 169. Amount and Reason are copied into a new AddCoinsInput on each
		/// Call or CallAsync, and the reply is passed to Convert.
		/// </summary>
		public abstract class AddCoins<T> {
			public Channel Channel;
			private bool inUse = false;
			private Callback<T> onSuccess;
			public uint Amount;
			public string Reason;
			public abstract T Convert(AddCoinsOutput output);
			public T Call() {
				return Convert(Channel.Call<AddCoinsInput,AddCoinsOutput,PlayerIOError>(169, new AddCoinsInput() {
	Amount = Amount,
	Reason = Reason
				}));
			}
			/// <summary>
			/// The single-use rule from GetVault.CallAsync applies here as well: inUse is only set
			/// to true within this class.
			/// </summary>
			public void CallAsync(Callback<T> onSuccess, Callback<PlayerIOError> onError) {
				if(!inUse) {
					inUse = true;
					this.onSuccess = onSuccess;
					Channel.Call<AddCoinsInput,AddCoinsOutput,PlayerIOError>(169, new AddCoinsInput() {
	Amount = Amount,
	Reason = Reason
					}, success, onError);
				} else
					throw new Exception("Caller already in use");
			}
			private void success(AddCoinsOutput output) {
				var res = Convert(output);
				if(onSuccess != null)
					onSuccess(res);
			}
		}
		/// <summary>
		/// Request body for method 172, with the same field layout as AddCoinsInput: a uint varint
		/// in field 1 and a string in field 2.
		/// </summary>
		public class AddItemInput : IProtobufMessage {
			private object cachedSizeId;
			private int cachedSize;
			private uint amount = 0;
			private string reason = null;

			public uint Amount {
				get { return amount; }
				set { amount = value; }
			}
			public string Reason {
				get { return reason; }
				set { reason = value; }
			}

			public void Serialize(ProtobufWriter writer, object sizeCacheId) {
				if(Amount != 0) {
					writer.WriteTag(1, WireType.Varint);
					writer.WriteUInt32(Amount);
				}
				if(Reason != null) {
					writer.WriteTag(2, WireType.LengthDelimited);
					writer.WriteString(Reason);
				}
			}

			public void Deserialize(ProtobufReader reader) {
				while(reader.ReadHeader(out int fn, out WireType wt)) {
					switch(fn) {
						case 1: {
							if(wt == WireType.Varint) 
								Amount = reader.ReadUInt32();
							else
								throw new ProtobufException.ParseException(1, "Amount");
							break; }
						case 2: {
							if(wt == WireType.LengthDelimited) 
								Reason = reader.ReadString();
							else
								throw new ProtobufException.ParseException(2, "Reason");
							break; }
						default:
							reader.Skip(fn, wt);
							break;
					}
				}
			}
			public int CalculateSize(object sizeCacheId) {
				if(sizeCacheId == cachedSizeId) return cachedSize;
				int size = 0;
				if(Amount != 0) {
					size += ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetUInt32Size(Amount);
				}
				if(Reason != null) {
					size += ProtobufSizeCalculator.GetTagSize(2) + ProtobufSizeCalculator.GetStringSize(Reason);
				}
				cachedSizeId = sizeCacheId;
				cachedSize = size;
				return cachedSize;
			}
		}
		/// <summary>
		/// Output of method 172: an optional VaultContents in field 1, decoded into a fresh
		/// instance for each occurrence.
		/// </summary>
		public class AddItemOutput : IProtobufMessage {
			private object cachedSizeId;
			private int cachedSize;
			private VaultContents vaultContents = null;

			public VaultContents VaultContents {
				get { return vaultContents; }
				set { vaultContents = value; }
			}

			public void Serialize(ProtobufWriter writer, object sizeCacheId) {
				if(VaultContents != null) {
					writer.WriteTag(1, WireType.LengthDelimited);
					writer.WriteMessage(VaultContents, sizeCacheId);
				}
			}

			public void Deserialize(ProtobufReader reader) {
				while(reader.ReadHeader(out int fn, out WireType wt)) {
					switch(fn) {
						case 1: {
							if(wt == WireType.LengthDelimited) 
								VaultContents = reader.ReadMessage<VaultContents>(new VaultContents());
							else
								throw new ProtobufException.ParseException(1, "VaultContents");
							break; }
						default:
							reader.Skip(fn, wt);
							break;
					}
				}
			}
			public int CalculateSize(object sizeCacheId) {
				if(sizeCacheId == cachedSizeId) return cachedSize;
				int size = 0;
				if(VaultContents != null) {
					size += ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetMessageSize(VaultContents, sizeCacheId);
				}
				cachedSizeId = sizeCacheId;
				cachedSize = size;
				return cachedSize;
			}
		}
		/// <summary>
		/// Caller for method 172. Amount and Reason are sent exactly as they are set on the caller,
		/// and no range checks are made before the request goes out.
		/// </summary>
		public abstract class AddItem<T> {
			public Channel Channel;
			private bool inUse = false;
			private Callback<T> onSuccess;
			public uint Amount;
			public string Reason;
			public abstract T Convert(AddItemOutput output);
			public T Call() {
				return Convert(Channel.Call<AddItemInput,AddItemOutput,PlayerIOError>(172, new AddItemInput() {
	Amount = Amount,
	Reason = Reason
				}));
			}
			public void CallAsync(Callback<T> onSuccess, Callback<PlayerIOError> onError) {
				if(!inUse) {
					inUse = true;
					this.onSuccess = onSuccess;
					Channel.Call<AddItemInput,AddItemOutput,PlayerIOError>(172, new AddItemInput() {
	Amount = Amount,
	Reason = Reason
					}, success, onError);
				} else
					throw new Exception("Caller already in use");
			}
			private void success(AddItemOutput output) {
				var res = Convert(output);
				if(onSuccess != null)
					onSuccess(res);
			}
		}
		/// <summary>
		/// Message with a repeated nested VaultAddContent in field 1 and a bool in field 2. No
		/// caller for it appears in this file.
		/// </summary>
		public class VaultShopListInput : IProtobufMessage {
			private object cachedSizeId;
			private int cachedSize;
			private bool storeItems = false;
			private List<VaultAddContent> items = null;

			public List<VaultAddContent> Items {
				get { return items; }
				set { items = value; }
			}
			public bool StoreItems {
				get { return storeItems; }
				set { storeItems = value; }
			}

			/// <summary>
			/// The repeated field 1 is written before field 2 even though the properties are
			/// declared in the opposite order, because output order follows field numbers here.
			/// </summary>
			public void Serialize(ProtobufWriter writer, object sizeCacheId) {
				if(Items != null && Items.Count > 0) {
					foreach(var item in Items) {
						if(item != null) {
							writer.WriteTag(1, WireType.LengthDelimited);
							writer.WriteMessage(item, sizeCacheId);
						}
					}
				}
				// A false StoreItems writes nothing, and true writes tag 2 followed by the varint
				// value, so only true ever reaches the wire.
				if(StoreItems != false) {
					writer.WriteTag(2, WireType.Varint);
					writer.WriteBool(StoreItems);
				}
			}

			/// <summary>
			/// The two fields can arrive in any order or be interleaved, because each header is
			/// dispatched on its own number. Every field 1 record appends one VaultAddContent.
			/// </summary>
			public void Deserialize(ProtobufReader reader) {
				while(reader.ReadHeader(out int fn, out WireType wt)) {
					switch(fn) {
						case 1: {
							if(wt == WireType.LengthDelimited) {
								if(Items == null) Items = new List<VaultAddContent>();
								Items.Add(reader.ReadMessage<VaultAddContent>(new VaultAddContent()));
							} else
								throw new ProtobufException.ParseException(1, "Items");
							break; }
						case 2: {
							if(wt == WireType.Varint) 
								StoreItems = reader.ReadBool();
							else
								throw new ProtobufException.ParseException(2, "StoreItems");
							break; }
						default:
							reader.Skip(fn, wt);
							break;
					}
				}
			}
			public int CalculateSize(object sizeCacheId) {
				if(sizeCacheId == cachedSizeId) return cachedSize;
				int size = 0;
				if(Items != null && Items.Count > 0) {
					foreach(var item in Items) {
						if(item != null) {
							size += ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetMessageSize(item, sizeCacheId);
						}
					}
				}
				// The size of the bool is added only under the same condition Serialize uses, so a
				// false StoreItems contributes nothing to the total.
				if(StoreItems != false) {
					size += ProtobufSizeCalculator.GetTagSize(2) + ProtobufSizeCalculator.GetBoolSize(StoreItems);
				}
				cachedSizeId = sizeCacheId;
				cachedSize = size;
				return cachedSize;
			}
		}
	}
}
