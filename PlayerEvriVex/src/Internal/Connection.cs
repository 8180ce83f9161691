/*
 * Defines protobuf message classes nested in Channel, plus caller classes that copy their public
 * fields into a request, send it through Channel.Call and turn the reply into a result. Each
 * message writes its non-null, non-default fields in ascending field-number order, reads fields in
 * any order until the reader reports no more headers, and remembers its computed size for one
 * sizing token. A caller's Call returns the converted response directly, while CallAsync routes
 * the response through a private success method that converts it and invokes the stored callback.
 * Errors in the async path go straight to the onError callback the caller supplies.
 */
using System;
using System.Collections.Generic;
using PlayerEvriVex.Internal;
namespace PlayerEvriVex.Internal {
	public abstract partial class Channel {
		/// <summary>
		/// Subclasses supply Convert to map the raw CheckForUpdateResponse into T; both call paths
		/// build the same request from LastVersion, Endpoints and Enabled at the moment of the
		/// call, so changing those fields afterwards does not affect a request already sent.
		/// </summary>
		public abstract class CheckForUpdateBase<T> {
			public Channel Channel;
			/// <summary>
			/// Once CallAsync sets this, any later CallAsync on the same instance throws, so each
			/// instance handles at most one asynchronous call.
			/// </summary>
			private bool inUse;
			/// <summary>
			/// Held between CallAsync and the response so that success can deliver the converted
			/// result; a null callback means the result is converted and then dropped.
			/// </summary>
			private Callback<T> onSuccess;
			public string LastVersion;
			public List<Endpoint> Endpoints;
			public bool Enabled;
			/// <summary>
			/// Runs on every response in both paths, so a throw here surfaces from Call directly or
			/// escapes success in the async path.
			/// </summary>
			public abstract T Convert(CheckForUpdateResponse output);
			public T Call() {
				// The request object is built fresh on each call with the current field values;
				// the numeric code 222 and the three type arguments must match what Channel.Call
				// expects for this exchange.
				CheckForUpdateResponse output = Channel.Call<NotificationsToggleEndpointsArgs,CheckForUpdateResponse,PlayerIOError>(222, new NotificationsToggleEndpointsArgs () { LastVersion = LastVersion, Endpoints = Endpoints, Enabled = Enabled });
				return Convert(output);
			}
			public void CallAsync(Callback<T> onSuccess, Callback<PlayerIOError> onError) {
				// Checked before any state changes, so a rejected second call leaves the stored
				// callback from the first call in place.
				if (inUse) throw new System.Exception ("Caller already in use");
				inUse = true;
				// Stored before the request is issued so the callback is already present if
				// Channel.Call completes and calls success before returning.
				this.onSuccess = onSuccess;
				// Only success is wrapped; onError is passed through unchanged, so error delivery
				// does not touch onSuccess.
				Channel.Call<NotificationsToggleEndpointsArgs,CheckForUpdateResponse,PlayerIOError>(222, new NotificationsToggleEndpointsArgs () { LastVersion = LastVersion, Endpoints = Endpoints, Enabled = Enabled }, success, onError);
			}
			void success(CheckForUpdateResponse output) {
				// Conversion happens even when no callback was given, so Convert's side effects
				// and exceptions occur either way.
				var output2 = Convert(output);
				if (onSuccess != null) onSuccess(output2);
			}
		}
		/// <summary>
		/// Field 1 holds Version as a string and field 2 repeats one Endpoint message per entry;
		/// both are length-delimited, which in standard protobuf gives tag bytes (1&lt;&lt;3)|2 =
		/// 10 and (2&lt;&lt;3)|2 = 18.
		/// </summary>
		public class CheckForUpdateResponse : IProtobufMessage {
			/// <summary>
			/// Identity of the last sizing token, compared by reference so the cached size is
			/// reused only for the exact same token object within one pass.
			/// </summary>
			private object cachedSizeId;
			private int cachedSize;
			string version;
			List<Endpoint> endpoints;
			public string Version {
				get { return version; }
				set { version = value; }
			}
			public List<Endpoint> Endpoints {
				get { return endpoints; }
				set { endpoints = value; }
			}
			public void Serialize(ProtobufWriter writer, object sizeCacheId) {
				// A null Version is omitted entirely, while an empty string is still written with
				// its tag.
				if (Version != null) {
					writer.WriteTag(1, WireType.LengthDelimited);
					writer.WriteString(Version);
				}
				// Each non-null element gets its own tag and nested message, so three endpoints
				// produce three field-2 entries; null elements are silently skipped and never
				// reach the wire.
				if (Endpoints != null && Endpoints.Count > 0) {
					foreach (var element in Endpoints) {
						if (element != null) {
							writer.WriteTag(2, WireType.LengthDelimited);
							// The same sizeCacheId is passed down so nested messages can reuse
							// sizes computed during CalculateSize for this pass.
							writer.WriteMessage(element, sizeCacheId);
						}
					}
				}
			}
			public void Deserialize(ProtobufReader reader) {
				int fieldNumber;
				WireType wireType;
				// Loops until the reader reports no further header; fields may arrive in any
				// order, and a repeated scalar field overwrites the earlier value, so the last
				// Version wins.
				while (reader.ReadHeader(out fieldNumber, out wireType)) {
					switch (fieldNumber) {
					case 1:
						if (wireType == WireType.LengthDelimited) {
							Version = reader.ReadString();
						} else {
							// A known field number with the wrong wire type aborts the whole read
							// rather than being skipped like an unknown field.
							throw new ProtobufException.WireTypeMismatchException(1, "Version");
						}
						break;
					case 2:
						if (wireType == WireType.LengthDelimited) {
							// The list is created lazily, so Endpoints stays null when no field 2
							// arrives, and deserializing into an instance that already has
							// endpoints appends to them.
							if (Endpoints == null) Endpoints = new List<Endpoint> ();
							// A fresh Endpoint is passed in for each entry, so every list element
							// is a distinct object filled from its own length-delimited block.
							Endpoints.Add(reader.ReadMessage<Endpoint> (new Endpoint ()));
						} else {
							throw new ProtobufException.WireTypeMismatchException(2, "Endpoints");
						}
						break;
					default:
						// Unknown field numbers are skipped according to their wire type, which
						// lets newer senders add fields without breaking this reader.
						reader.Skip(fieldNumber, wireType);
						break;
					}
				}
			}
			/// <summary>
			/// Sums tag size plus payload size for exactly the fields Serialize writes, using the
			/// same null and empty checks, so the two must be changed together or the length prefix
			/// will disagree with the bytes written.
			/// </summary>
			public int CalculateSize(object sizeCacheId) {
				// Returns the stored size without recomputing when the token matches, so mutating
				// the message between sizing and writing with the same token yields a stale
				// length.
				if (cachedSizeId == sizeCacheId) return cachedSize;
				int tag_size = 0;
				if (Version != null) {
					tag_size += ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetStringSize(Version);
				}
				if (Endpoints != null && Endpoints.Count > 0) {
					foreach (var element in Endpoints) {
						if (element != null) {
							// Nested endpoints are sized with the same token, so each caches its
							// own size for the later WriteMessage call.
							tag_size += ProtobufSizeCalculator.GetTagSize(2) + ProtobufSizeCalculator.GetMessageSize(element, sizeCacheId);
						}
					}
				}
				// The token and result are stored together, so the cache always describes the
				// state measured for that token.
				this.cachedSizeId = sizeCacheId;
				this.cachedSize = tag_size;
				return tag_size;
			}
		}
		/// <summary>
		/// Carries two optional strings, Type in field 1 and Identifier in field 2; either may be
		/// null and is then left off the wire.
		/// </summary>
		public class Endpoint : IProtobufMessage {
			private object cachedSizeId;
			private int cachedSize;
			string type;
			string identifier;
			public string Type {
				get { return type; }
				set { type = value; }
			}
			public string Identifier {
				get { return identifier; }
				set { identifier = value; }
			}
			/// <summary>
			/// With Type "ab" and Identifier null, only field 1 is written: tag byte 10 followed by
			/// the string.
			/// </summary>
			public void Serialize(ProtobufWriter writer, object sizeCacheId) {
				if (Type != null) {
					writer.WriteTag(1, WireType.LengthDelimited);
					writer.WriteString(Type);
				}
				if (Identifier != null) {
					writer.WriteTag(2, WireType.LengthDelimited);
					writer.WriteString(Identifier);
				}
			}
			/// <summary>
			/// Reads both strings in any order; a missing field leaves the property at whatever
			/// value it had before Deserialize.
			/// </summary>
			public void Deserialize(ProtobufReader reader) {
				int fieldNumber;
				WireType wireType;
				while (reader.ReadHeader(out fieldNumber, out wireType)) {
					switch (fieldNumber) {
					case 1:
						if (wireType == WireType.LengthDelimited) {
							Type = reader.ReadString();
						} else {
							throw new ProtobufException.WireTypeMismatchException(1, "Type");
						}
						break;
					case 2:
						if (wireType == WireType.LengthDelimited) {
							Identifier = reader.ReadString();
						} else {
							throw new ProtobufException.WireTypeMismatchException(2, "Identifier");
						}
						break;
					default:
						reader.Skip(fieldNumber, wireType);
						break;
					}
				}
			}
			/// <summary>
			/// Mirrors Serialize: a null string adds nothing, so an Endpoint with both fields null
			/// has size 0.
			/// </summary>
			public int CalculateSize(object sizeCacheId) {
				if (cachedSizeId == sizeCacheId) return cachedSize;
				int tag_size = 0;
				if (Type != null) {
					tag_size += ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetStringSize(Type);
				}
				if (Identifier != null) {
					tag_size += ProtobufSizeCalculator.GetTagSize(2) + ProtobufSizeCalculator.GetStringSize(Identifier);
				}
				this.cachedSizeId = sizeCacheId;
				this.cachedSize = tag_size;
				return tag_size;
			}
		}
		/// <summary>
		/// Same wire layout as CheckForUpdateResponse, with LastVersion in field 1 and repeated
		/// Endpoint messages in field 2, built by GetRequestsBase as its outgoing request.
		/// </summary>
		public class GetRequestsRequest : IProtobufMessage {
			private object cachedSizeId;
			private int cachedSize;
			string lastVersion;
			List<Endpoint> endpoints;
			public string LastVersion {
				get { return lastVersion; }
				set { lastVersion = value; }
			}
			public List<Endpoint> Endpoints {
				get { return endpoints; }
				set { endpoints = value; }
			}
			/// <summary>
			/// Writes LastVersion first, then one field-2 entry per non-null endpoint, keeping
			/// ascending field order.
			/// </summary>
			public void Serialize(ProtobufWriter writer, object sizeCacheId) {
				if (LastVersion != null) {
					writer.WriteTag(1, WireType.LengthDelimited);
					writer.WriteString(LastVersion);
				}
				if (Endpoints != null && Endpoints.Count > 0) {
					foreach (var element in Endpoints) {
						if (element != null) {
							writer.WriteTag(2, WireType.LengthDelimited);
							writer.WriteMessage(element, sizeCacheId);
						}
					}
				}
			}
			/// <summary>
			/// Endpoints are appended in arrival order and the list is created only when the first
			/// entry is read.
			/// </summary>
			public void Deserialize(ProtobufReader reader) {
				int fieldNumber;
				WireType wireType;
				while (reader.ReadHeader(out fieldNumber, out wireType)) {
					switch (fieldNumber) {
					case 1:
						if (wireType == WireType.LengthDelimited) {
							LastVersion = reader.ReadString();
						} else {
							throw new ProtobufException.WireTypeMismatchException(1, "LastVersion");
						}
						break;
					case 2:
						if (wireType == WireType.LengthDelimited) {
							if (Endpoints == null) Endpoints = new List<Endpoint> ();
							Endpoints.Add(reader.ReadMessage<Endpoint> (new Endpoint ()));
						} else {
							throw new ProtobufException.WireTypeMismatchException(2, "Endpoints");
						}
						break;
					default:
						reader.Skip(fieldNumber, wireType);
						break;
					}
				}
			}
			/// <summary>
			/// Counts only what Serialize writes, so null endpoints and a null LastVersion add
			/// nothing to the total.
			/// </summary>
			public int CalculateSize(object sizeCacheId) {
				if (cachedSizeId == sizeCacheId) return cachedSize;
				int tag_size = 0;
				if (LastVersion != null) {
					tag_size += ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetStringSize(LastVersion);
				}
				if (Endpoints != null && Endpoints.Count > 0) {
					foreach (var element in Endpoints) {
						if (element != null) {
							tag_size += ProtobufSizeCalculator.GetTagSize(2) + ProtobufSizeCalculator.GetMessageSize(element, sizeCacheId);
						}
					}
				}
				this.cachedSizeId = sizeCacheId;
				this.cachedSize = tag_size;
				return tag_size;
			}
		}
		/// <summary>
		/// Same pattern as CheckForUpdateBase without the Enabled flag; subclasses implement
		/// Convert to turn GetRequestsResponse into T.
		/// </summary>
		public abstract class GetRequestsBase<T> {
			public Channel Channel;
			private bool inUse;
			private Callback<T> onSuccess;
			public string LastVersion;
			public List<Endpoint> Endpoints;
			public abstract T Convert(GetRequestsResponse output);
			public T Call() {
				// Sends a new GetRequestsRequest with code 225 and hands the returned response to
				// Convert.
				GetRequestsResponse output = Channel.Call<GetRequestsRequest,GetRequestsResponse,PlayerIOError>(225, new GetRequestsRequest () { LastVersion = LastVersion, Endpoints = Endpoints });
				return Convert(output);
			}
			public void CallAsync(Callback<T> onSuccess, Callback<PlayerIOError> onError) {
				// Any CallAsync after the first on this instance throws before a request is built.
				if (inUse) throw new System.Exception ("Caller already in use");
				inUse = true;
				this.onSuccess = onSuccess;
				// The private success method wraps the response; onError receives failures
				// directly.
				Channel.Call<GetRequestsRequest,GetRequestsResponse,PlayerIOError>(225, new GetRequestsRequest () { LastVersion = LastVersion, Endpoints = Endpoints }, success, onError);
			}
			void success(GetRequestsResponse output) {
				// Convert runs before the null check, so a missing callback still triggers
				// conversion.
				var output2 = Convert(output);
				if (onSuccess != null) onSuccess(output2);
			}
		}
		/// <summary>
		/// Shares its field layout with CheckForUpdateResponse: Version in field 1 and repeated
		/// Endpoint messages in field 2.
		/// </summary>
		public class GetRequestsResponse : IProtobufMessage {
			private object cachedSizeId;
			private int cachedSize;
			string version;
			List<Endpoint> endpoints;
			public string Version {
				get { return version; }
				set { version = value; }
			}
			public List<Endpoint> Endpoints {
				get { return endpoints; }
				set { endpoints = value; }
			}
			/// <summary>
			/// Omits a null Version and writes each non-null endpoint as its own field-2 entry.
			/// </summary>
			public void Serialize(ProtobufWriter writer, object sizeCacheId) {
				if (Version != null) {
					writer.WriteTag(1, WireType.LengthDelimited);
					writer.WriteString(Version);
				}
				if (Endpoints != null && Endpoints.Count > 0) {
					foreach (var element in Endpoints) {
						if (element != null) {
							writer.WriteTag(2, WireType.LengthDelimited);
							writer.WriteMessage(element, sizeCacheId);
						}
					}
				}
			}
			/// <summary>
			/// Unknown fields are skipped, and a wrong wire type on field 1 or 2 throws.
			/// </summary>
			public void Deserialize(ProtobufReader reader) {
				int fieldNumber;
				WireType wireType;
				while (reader.ReadHeader(out fieldNumber, out wireType)) {
					switch (fieldNumber) {
					case 1:
						if (wireType == WireType.LengthDelimited) {
							Version = reader.ReadString();
						} else {
							throw new ProtobufException.WireTypeMismatchException(1, "Version");
						}
						break;
					case 2:
						if (wireType == WireType.LengthDelimited) {
							if (Endpoints == null) Endpoints = new List<Endpoint> ();
							Endpoints.Add(reader.ReadMessage<Endpoint> (new Endpoint ()));
						} else {
							throw new ProtobufException.WireTypeMismatchException(2, "Endpoints");
						}
						break;
					default:
						reader.Skip(fieldNumber, wireType);
						break;
					}
				}
			}
			/// <summary>
			/// Mirrors Serialize field by field and caches the result under the given token.
			/// </summary>
			public int CalculateSize(object sizeCacheId) {
				if (cachedSizeId == sizeCacheId) return cachedSize;
				int tag_size = 0;
				if (Version != null) {
					tag_size += ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetStringSize(Version);
				}
				if (Endpoints != null && Endpoints.Count > 0) {
					foreach (var element in Endpoints) {
						if (element != null) {
							tag_size += ProtobufSizeCalculator.GetTagSize(2) + ProtobufSizeCalculator.GetMessageSize(element, sizeCacheId);
						}
					}
				}
				this.cachedSizeId = sizeCacheId;
				this.cachedSize = tag_size;
				return tag_size;
			}
		}
		/// <summary>
		/// Field 1 is the type, field 2 repeats one KeyValue per data entry, field 3 repeats one
		/// recipient string per entry.
		/// </summary>
		public class NotifyRequest : IProtobufMessage {
			/// <summary>
			/// Uses the same per-token size cache as the other messages; the three fields mix a
			/// plain string, nested KeyValue messages and repeated plain strings.
			/// </summary>
			private object cachedSizeId;
			private int cachedSize;
			string requestType;
			List<KeyValue> requestData;
			List<String> requestRecipients;
			public string RequestType {
				get { return requestType; }
				set { requestType = value; }
			}
			public List<KeyValue> RequestData {
				get { return requestData; }
				set { requestData = value; }
			}
			public List<String> RequestRecipients {
				get { return requestRecipients; }
				set { requestRecipients = value; }
			}
			public void Serialize(ProtobufWriter writer, object sizeCacheId) {
				if (RequestType != null) {
					writer.WriteTag(1, WireType.LengthDelimited);
					writer.WriteString(RequestType);
				}
				// Null KeyValue entries are skipped, so the count on the wire can be smaller than
				// RequestData.Count.
				if (RequestData != null && RequestData.Count > 0) {
					foreach (var element in RequestData) {
						if (element != null) {
							writer.WriteTag(2, WireType.LengthDelimited);
							writer.WriteMessage(element, sizeCacheId);
						}
					}
				}
				// Recipients are written as separate field-3 strings in list order, one tag per
				// recipient, after all data entries.
				if (RequestRecipients != null && RequestRecipients.Count > 0) {
					foreach (var element in RequestRecipients) {
						if (element != null) {
							writer.WriteTag(3, WireType.LengthDelimited);
							writer.WriteString(element);
						}
					}
				}
			}
			/// <summary>
			/// Data entries and recipients are appended in arrival order, and each list stays null
			/// until its first entry appears.
			/// </summary>
			public void Deserialize(ProtobufReader reader) {
				int fieldNumber;
				WireType wireType;
				while (reader.ReadHeader(out fieldNumber, out wireType)) {
					switch (fieldNumber) {
					case 1:
						if (wireType == WireType.LengthDelimited) {
							RequestType = reader.ReadString();
						} else {
							throw new ProtobufException.WireTypeMismatchException(1, "RequestType");
						}
						break;
					case 2:
						if (wireType == WireType.LengthDelimited) {
							if (RequestData == null) RequestData = new List<KeyValue> ();
							RequestData.Add(reader.ReadMessage<KeyValue> (new KeyValue ()));
						} else {
							throw new ProtobufException.WireTypeMismatchException(2, "RequestData");
						}
						break;
					case 3:
						if (wireType == WireType.LengthDelimited) {
							// Each field-3 occurrence adds one recipient, so two entries of tag
							// byte (3<<3)|2 = 26 yield a two-element list.
							if (RequestRecipients == null) RequestRecipients = new List<String> ();
							RequestRecipients.Add(reader.ReadString());
						} else {
							throw new ProtobufException.WireTypeMismatchException(3, "RequestRecipients");
						}
						break;
					default:
						reader.Skip(fieldNumber, wireType);
						break;
					}
				}
			}
			/// <summary>
			/// Adds tag and string size per non-null recipient, matching the skip rule in
			/// Serialize.
			/// </summary>
			public int CalculateSize(object sizeCacheId) {
				if (cachedSizeId == sizeCacheId) return cachedSize;
				int tag_size = 0;
				if (RequestType != null) {
					tag_size += ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetStringSize(RequestType);
				}
				if (RequestData != null && RequestData.Count > 0) {
					foreach (var element in RequestData) {
						if (element != null) {
							tag_size += ProtobufSizeCalculator.GetTagSize(2) + ProtobufSizeCalculator.GetMessageSize(element, sizeCacheId);
						}
					}
				}
				if (RequestRecipients != null && RequestRecipients.Count > 0) {
					foreach (var element in RequestRecipients) {
						if (element != null) {
							tag_size += ProtobufSizeCalculator.GetTagSize(3) + ProtobufSizeCalculator.GetStringSize(element);
						}
					}
				}
				this.cachedSizeId = sizeCacheId;
				this.cachedSize = tag_size;
				return tag_size;
			}
		}
		/// <summary>
		/// Unlike the generic callers, this one has no result type: both paths send the request,
		/// the response is discarded and the async success callback takes no arguments.
		/// </summary>
		public class NotifyCaller {
			public Channel Channel;
			private bool inUse;
			private Callback onSuccess;
			public string RequestType;
			/// <summary>
			/// Held as a dictionary and turned into the request's KeyValue list by Convert each
			/// time a request is built.
			/// </summary>
			public Dictionary<string,string> RequestData;
			public List<String> RequestRecipients;
			public void Call() {
				// The NotifyResponse returned by Channel.Call is ignored, so Call gives no result.
				Channel.Call<NotifyRequest,NotifyResponse,PlayerIOError>(241, new NotifyRequest () { RequestType = RequestType, RequestData = RequestData.Convert(), RequestRecipients = RequestRecipients });
			}
			public void CallAsync(Callback onSuccess, Callback<PlayerIOError> onError) {
				// A second CallAsync on the same instance throws before any request is built.
				if (inUse) throw new System.Exception ("Caller already in use");
				inUse = true;
				// Saved before sending so success can find it when the response arrives.
				this.onSuccess = onSuccess;
				Channel.Call<NotifyRequest,NotifyResponse,PlayerIOError>(241, new NotifyRequest () { RequestType = RequestType, RequestData = RequestData.Convert(), RequestRecipients = RequestRecipients }, success, onError);
			}
			void success(NotifyResponse output) {
				// The response carries no fields, so success only signals completion.
				if (onSuccess != null) onSuccess();
			}
		}
		/// <summary>
		/// Has no fields of its own: it writes nothing, reads by skipping every field and always
		/// sizes to 0.
		/// </summary>
		public class NotifyResponse : IProtobufMessage {
			private object cachedSizeId;
			private int cachedSize;
			public void Serialize(ProtobufWriter writer, object sizeCacheId) {
			}
			/// <summary>
			/// Skips every incoming field, so any payload the sender adds is consumed and ignored.
			/// </summary>
			public void Deserialize(ProtobufReader reader) {
				int fieldNumber;
				WireType wireType;
				while (reader.ReadHeader(out fieldNumber, out wireType)) {
					reader.Skip(fieldNumber, wireType);
				}
			}
			/// <summary>
			/// Still records the token so repeated sizing in one pass takes the cached path.
			/// </summary>
			public int CalculateSize(object sizeCacheId) {
				if (cachedSizeId == sizeCacheId) return cachedSize;
				int tag_size = 0;
				this.cachedSizeId = sizeCacheId;
				this.cachedSize = tag_size;
				return tag_size;
			}
		}
		/// <summary>
		/// Holds one repeated string field, field 1, with each play code written under its own tag.
		/// </summary>
		public class PlayCodesResponse : IProtobufMessage {
			private object cachedSizeId;
			private int cachedSize;
			List<String> playCodes;
			public List<String> PlayCodes {
				get { return playCodes; }
				set { playCodes = value; }
			}
			/// <summary>
			/// Null codes are skipped, and an empty or null list writes nothing at all.
			/// </summary>
			public void Serialize(ProtobufWriter writer, object sizeCacheId) {
				if (PlayCodes != null && PlayCodes.Count > 0) {
					foreach (var element in PlayCodes) {
						if (element != null) {
							writer.WriteTag(1, WireType.LengthDelimited);
							writer.WriteString(element);
						}
					}
				}
			}
			/// <summary>
			/// Codes are appended in arrival order, and the list is created only once the first
			/// field-1 entry is read.
			/// </summary>
			public void Deserialize(ProtobufReader reader) {
				int fieldNumber;
				WireType wireType;
				while (reader.ReadHeader(out fieldNumber, out wireType)) {
					switch (fieldNumber) {
					case 1:
						if (wireType == WireType.LengthDelimited) {
							if (PlayCodes == null) PlayCodes = new List<String> ();
							PlayCodes.Add(reader.ReadString());
						} else {
							throw new ProtobufException.WireTypeMismatchException(1, "PlayCodes");
						}
						break;
					default:
						reader.Skip(fieldNumber, wireType);
						break;
					}
				}
			}
			/// <summary>
			/// Each non-null code contributes one tag plus its string size.
			/// </summary>
			public int CalculateSize(object sizeCacheId) {
				if (cachedSizeId == sizeCacheId) return cachedSize;
				int tag_size = 0;
				if (PlayCodes != null && PlayCodes.Count > 0) {
					foreach (var element in PlayCodes) {
						if (element != null) {
							tag_size += ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetStringSize(element);
						}
					}
				}
				this.cachedSizeId = sizeCacheId;
				this.cachedSize = tag_size;
				return tag_size;
			}
		}
		/// <summary>
		/// Combines repeated Message entries in field 1, a bool flag in field 2 and repeated
		/// play-code strings in field 3.
		/// </summary>
		public class UpdateBroadcastsResponse : IProtobufMessage {
			private object cachedSizeId;
			private int cachedSize;
			List<Message> requests;
			/// <summary>
			/// Only true is ever written, so a decoded response without field 2 reads as false.
			/// </summary>
			bool moreRequestsWaiting;
			List<string> newPlayCodes;
			public List<Message> Requests {
				get { return requests; }
				set { requests = value; }
			}
			public bool MoreRequestsWaiting {
				get { return moreRequestsWaiting; }
				set { moreRequestsWaiting = value; }
			}
			public List<string> NewPlayCodes {
				get { return newPlayCodes; }
				set { newPlayCodes = value; }
			}
			public void Serialize(ProtobufWriter writer, object sizeCacheId) {
				if (Requests != null && Requests.Count > 0) {
					foreach (var element in Requests) {
						if (element != null) {
							writer.WriteTag(1, WireType.LengthDelimited);
							writer.WriteMessage(element, sizeCacheId);
						}
					}
				}
				// False matches default(bool) and is omitted, which keeps a false flag off the
				// wire.
				if (MoreRequestsWaiting != default(bool)) {
					// Varint wire type 0 on field 2 gives tag byte (2<<3)|0 = 16 in standard
					// protobuf.
					writer.WriteTag(2, WireType.Varint);
					writer.WriteBool(MoreRequestsWaiting);
				}
				if (NewPlayCodes != null && NewPlayCodes.Count > 0) {
					foreach (var element in NewPlayCodes) {
						if (element != null) {
							writer.WriteTag(3, WireType.LengthDelimited);
							writer.WriteString(element);
						}
					}
				}
			}
			/// <summary>
			/// Each field is checked for its own wire type: fields 1 and 3 must be length-delimited
			/// and field 2 must be varint, or the read throws.
			/// </summary>
			public void Deserialize(ProtobufReader reader) {
				int fieldNumber;
				WireType wireType;
				while (reader.ReadHeader(out fieldNumber, out wireType)) {
					switch (fieldNumber) {
					case 1:
						if (wireType == WireType.LengthDelimited) {
							if (Requests == null) Requests = new List<Message> ();
							Requests.Add(reader.ReadMessage<Message> (new Message ()));
						} else {
							throw new ProtobufException.WireTypeMismatchException(1, "Requests");
						}
						break;
					case 2:
						// A later field-2 entry overwrites an earlier one, so the last flag read
						// wins.
						if (wireType == WireType.Varint) {
							MoreRequestsWaiting = reader.ReadBool();
						} else {
							throw new ProtobufException.WireTypeMismatchException(2, "MoreRequestsWaiting");
						}
						break;
					case 3:
						if (wireType == WireType.LengthDelimited) {
							if (NewPlayCodes == null) NewPlayCodes = new List<string> ();
							NewPlayCodes.Add(reader.ReadString());
						} else {
							throw new ProtobufException.WireTypeMismatchException(3, "NewPlayCodes");
						}
						break;
					default:
						reader.Skip(fieldNumber, wireType);
						break;
					}
				}
			}
			/// <summary>
			/// Adds the bool's size only when it is true, in step with Serialize.
			/// </summary>
			public int CalculateSize(object sizeCacheId) {
				if (cachedSizeId == sizeCacheId) return cachedSize;
				int tag_size = 0;
				if (Requests != null && Requests.Count > 0) {
					foreach (var element in Requests) {
						if (element != null) {
							tag_size += ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetMessageSize(element, sizeCacheId);
						}
					}
				}
				if (MoreRequestsWaiting != default(bool)) {
					tag_size += ProtobufSizeCalculator.GetTagSize(2) + ProtobufSizeCalculator.GetBoolSize(MoreRequestsWaiting);
				}
				if (NewPlayCodes != null && NewPlayCodes.Count > 0) {
					foreach (var element in NewPlayCodes) {
						if (element != null) {
							tag_size += ProtobufSizeCalculator.GetTagSize(3) + ProtobufSizeCalculator.GetStringSize(element);
						}
					}
				}
				this.cachedSizeId = sizeCacheId;
				this.cachedSize = tag_size;
				return tag_size;
			}
		}
		/// <summary>
		/// Id, Type and SenderUserId are optional strings; Created is a 64-bit varint; Data repeats
		/// one KeyValue per entry.
		/// </summary>
		public class Message : IProtobufMessage {
			/// <summary>
			/// Strings map to fields 1 through 3, Created to field 4 and the KeyValue entries to
			/// field 5, written in that order.
			/// </summary>
			private object cachedSizeId;
			private int cachedSize;
			string id;
			string type;
			string senderUserId;
			/// <summary>
			/// A Created of 0 equals default(long) and is never written, so it reads back as 0 only
			/// because the field is absent.
			/// </summary>
			long created;
			List<KeyValue> data;
			public string Id {
				get { return id; }
				set { id = value; }
			}
			public string Type {
				get { return type; }
				set { type = value; }
			}
			public string SenderUserId {
				get { return senderUserId; }
				set { senderUserId = value; }
			}
			public long Created {
				get { return created; }
				set { created = value; }
			}
			public List<KeyValue> Data {
				get { return data; }
				set { data = value; }
			}
			/// <summary>
			/// Each optional string is written only when non-null, and Data entries follow last as
			/// separate field-5 messages.
			/// </summary>
			public void Serialize(ProtobufWriter writer, object sizeCacheId) {
				if (Id != null) {
					writer.WriteTag(1, WireType.LengthDelimited);
					writer.WriteString(Id);
				}
				if (Type != null) {
					writer.WriteTag(2, WireType.LengthDelimited);
					writer.WriteString(Type);
				}
				if (SenderUserId != null) {
					writer.WriteTag(3, WireType.LengthDelimited);
					writer.WriteString(SenderUserId);
				}
				// Written as a varint with wire type 0, so field 4 uses tag byte (4<<3)|0 = 32 in
				// standard protobuf.
				if (Created != default(long)) {
					writer.WriteTag(4, WireType.Varint);
					writer.WriteInt64(Created);
				}
				if (Data != null && Data.Count > 0) {
					foreach (var element in Data) {
						if (element != null) {
							writer.WriteTag(5, WireType.LengthDelimited);
							writer.WriteMessage(element, sizeCacheId);
						}
					}
				}
			}
			/// <summary>
			/// Rejects a wrong wire type on any of the five known fields and skips unknown fields.
			/// </summary>
			public void Deserialize(ProtobufReader reader) {
				int fieldNumber;
				WireType wireType;
				while (reader.ReadHeader(out fieldNumber, out wireType)) {
					switch (fieldNumber) {
					case 1:
						if (wireType == WireType.LengthDelimited) {
							Id = reader.ReadString();
						} else {
							throw new ProtobufException.WireTypeMismatchException(1, "Id");
						}
						break;
					case 2:
						if (wireType == WireType.LengthDelimited) {
							Type = reader.ReadString();
						} else {
							throw new ProtobufException.WireTypeMismatchException(2, "Type");
						}
						break;
					case 3:
						if (wireType == WireType.LengthDelimited) {
							SenderUserId = reader.ReadString();
						} else {
							throw new ProtobufException.WireTypeMismatchException(3, "SenderUserId");
						}
						break;
					case 4:
						if (wireType == WireType.Varint) {
							// Read as a varint under the Int64 routine, matching the WriteInt64
							// call used when writing.
							Created = reader.ReadInt64();
						} else {
							throw new ProtobufException.WireTypeMismatchException(4, "Created");
						}
						break;
					case 5:
						if (wireType == WireType.LengthDelimited) {
							if (Data == null) Data = new List<KeyValue> ();
							// A new KeyValue is created for every field-5 entry and appended in
							// arrival order.
							Data.Add(reader.ReadMessage<KeyValue> (new KeyValue ()));
						} else {
							throw new ProtobufException.WireTypeMismatchException(5, "Data");
						}
						break;
					default:
						reader.Skip(fieldNumber, wireType);
						break;
					}
				}
			}
			/// <summary>
			/// Mirrors Serialize's checks, adding Created only when it is non-zero and each
			/// non-null KeyValue under the same token.
			/// </summary>
			public int CalculateSize(object sizeCacheId) {
				if (cachedSizeId == sizeCacheId) return cachedSize;
				int tag_size = 0;
				if (Id != null) {
					tag_size += ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetStringSize(Id);
				}
				if (Type != null) {
					tag_size += ProtobufSizeCalculator.GetTagSize(2) + ProtobufSizeCalculator.GetStringSize(Type);
				}
				if (SenderUserId != null) {
					tag_size += ProtobufSizeCalculator.GetTagSize(3) + ProtobufSizeCalculator.GetStringSize(SenderUserId);
				}
				// Uses the same default test as Serialize so a zero timestamp contributes no bytes
				// to the size.
				if (Created != default(long)) {
					tag_size += ProtobufSizeCalculator.GetTagSize(4) + ProtobufSizeCalculator.GetInt64Size(Created);
				}
				if (Data != null && Data.Count > 0) {
					foreach (var element in Data) {
						if (element != null) {
							tag_size += ProtobufSizeCalculator.GetTagSize(5) + ProtobufSizeCalculator.GetMessageSize(element, sizeCacheId);
						}
					}
				}
				this.cachedSizeId = sizeCacheId;
				this.cachedSize = tag_size;
				return tag_size;
			}
		}
	}
}
