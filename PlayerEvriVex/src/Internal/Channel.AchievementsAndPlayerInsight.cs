/*
 * Nested classes of Channel encode and decode small protobuf payloads by hand: an id string with
 * an int, a list of strings, two strings, or one nested AchievementInfo or PlayerInsightState.
 * Each field is written only when it differs from its default. Each caller class holds its request
 * values in public fields and builds a fresh input message on every call. It passes that message
 * with a fixed numeric id to Channel.Call, either blocking and converting the output, or
 * asynchronously through a private success handler that converts before invoking the stored
 * callback. Channel must be set before any call, and CalculateSize on each message caches its
 * result against a caller-supplied token object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PlayerEvriVex.Internal;

namespace PlayerEvriVex.Internal {
	public abstract partial class Channel {
		public partial class AchievementProgressAddOutput : IProtobufMessage {
			/// <summary>
			/// Sums tag size plus payload size for each field Serialize would write: the nested
			/// Achievement only when non-null and CompletedNow only when true, so a default
			/// instance sizes to 0. The result is stored with the token, and a later call with the
			/// same token object returns the stored value even if properties changed in between.
			/// The comparison is by reference because both sides are typed object, so a mutated
			/// message needs a new token.
			/// </summary>
			public int CalculateSize(object sizeCacheId) {
				if (cachedSizeId == sizeCacheId) { return cachedSize; }
				int __size = 0;
				if (Achievement != null) { __size += ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetMessageSize(Achievement, sizeCacheId); }
				if (CompletedNow) { __size += ProtobufSizeCalculator.GetTagSize(2) + ProtobufSizeCalculator.GetBoolSize(CompletedNow); }
				cachedSizeId = sizeCacheId;
				cachedSize = __size;
				return __size;
			}
		}
		/// <summary>
		/// Base for callers that send AchievementId and Progress as AchievementProgressAddArgs
		/// under id 277; a subclass supplies Convert to turn the AchievementProgressAddOutput into
		/// T. Set Channel, AchievementId and Progress before calling. Both call paths copy the
		/// fields into a new args object at call time, so changing a field later does not alter a
		/// request already built.
		/// </summary>
		public abstract class AwardProgressionProtoCaller<T> {
			public Channel Channel;
			/// <summary>
			/// Set by the first CallAsync and cleared nowhere in this class, so each instance
			/// accepts one asynchronous call; the synchronous Call does not look at it.
			/// </summary>
			private bool inUse;
			private Callback<T> onSuccess;
			public string AchievementId;
			public int Progress;
			public abstract T Convert(AchievementProgressAddOutput output);
			/// <summary>
			/// Blocks on Channel.Call and hands its output straight to Convert; nothing is caught
			/// here, so any failure surfacing from Channel.Call reaches the caller unchanged.
			/// </summary>
			public T Call() {
				return Convert(Channel.Call<AchievementProgressAddArgs, AchievementProgressAddOutput, PlayerIOError>(277, new AchievementProgressAddArgs { AchievementId = AchievementId, Progress = Progress }));
			}
			public void CallAsync(Callback<T> onSuccess, Callback<PlayerIOError> onError) {
				// A second CallAsync on the same instance throws before anything is sent, because
				// the flag stays set after the first.
				if (!inUse) {
					inUse = true;
					// The callback is stored instead of being handed to Channel.Call, because
					// Channel.Call receives the private success method, which must convert the raw
					// output first.
					this.onSuccess = onSuccess;
					Channel.Call<AchievementProgressAddArgs, AchievementProgressAddOutput, PlayerIOError>(277, new AchievementProgressAddArgs { AchievementId = AchievementId, Progress = Progress }, success, onError);
				} else {
					throw new System.Exception("Caller already in use");
				}
			}
			/// <summary>
			/// Converts first, then invokes the stored callback. With a null callback Convert still
			/// runs and its result is dropped, and if Convert throws the callback is never reached.
			/// </summary>
			private void success(AchievementProgressAddOutput output) {
				T returnValue = Convert(output);
				if (onSuccess != null) onSuccess(returnValue);
			}
		}
		/// <summary>
		/// Request with an AchievementId string as field 1 and an int ProgressDelta as field 2.
		/// Serialize, Deserialize and CalculateSize must agree on field numbers, wire types and the
		/// skip-when-default checks, or the computed size will not match the bytes written.
		/// </summary>
		public class ProgressAchievementInput : IProtobufMessage {
			/// <summary>
			/// Token from the last CalculateSize call and the size computed for it, compared by
			/// reference on the next call.
			/// </summary>
			private object cachedSizeId = null;
			private int cachedSize = 0;
			public string AchievementId {
				get { return m_AchievementId; }
				set { m_AchievementId = value; }
			}
			private string m_AchievementId = null;
			public int ProgressDelta {
				get { return m_ProgressDelta; }
				set { m_ProgressDelta = value; }
			}
			private int m_ProgressDelta = 0;
			/// <summary>
			/// A null AchievementId and a zero ProgressDelta are both left out, so a delta of 0 and
			/// an absent delta look identical on the wire and decode as 0. sizeCacheId goes unused
			/// here because neither field is a nested message.
			/// </summary>
			public void Serialize(ProtobufWriter output, object sizeCacheId) {
				if (AchievementId != null) {
					output.WriteTag(1, WireType.LengthDelimited);
					output.WriteString(AchievementId);
				}
				if (ProgressDelta != 0) {
					output.WriteTag(2, WireType.Varint);
					output.WriteInt32(ProgressDelta);
				}
			}

			/// <summary>
			/// Reads headers until ReadHeader returns false, using the tag value directly as the
			/// field number. A known field with the wrong wire type throws
			/// InvalidMessageStreamException naming that field, while unknown fields are skipped
			/// rather than rejected. If a field appears twice the later value overwrites the
			/// earlier one, and fields missing from the stream keep whatever the instance already
			/// held.
			/// </summary>
			public void Deserialize(ProtobufReader input) {
				int tag, fieldNumber;
				WireType wire;
				while (input.ReadHeader(out tag, out wire)) {
					switch (fieldNumber = tag) {
						case 1: {
							if (wire == WireType.LengthDelimited) {
								AchievementId = input.ReadString();
							} else {
								throw new ProtobufException.InvalidMessageStreamException(1, "AchievementId");
							}
							break;
						}
						case 2: {
							if (wire == WireType.Varint) {
								ProgressDelta = input.ReadInt32();
							} else {
								throw new ProtobufException.InvalidMessageStreamException(2, "ProgressDelta");
							}
							break;
						}
						default: input.Skip(tag, wire); break;
					}
				}
			}
			/// <summary>
			/// Mirrors Serialize branch for branch. Example: with AchievementId null and
			/// ProgressDelta 0 both branches are skipped and the result is 0, matching Serialize
			/// writing nothing. Setting only AchievementId adds the field-1 tag size plus its
			/// string size.
			/// </summary>
			public int CalculateSize(object sizeCacheId) {
				// cachedSizeId starts null, so a null token on a fresh instance matches at once
				// and returns the initial 0 without summing. A non-null token is needed, and a new
				// one after any property changes.
				if (cachedSizeId == sizeCacheId) { return cachedSize; }
				int __size = 0;
				if (AchievementId != null) { __size += ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetStringSize(AchievementId); }
				if (ProgressDelta != 0) { __size += ProtobufSizeCalculator.GetTagSize(2) + ProtobufSizeCalculator.GetInt32Size(ProgressDelta); }
				cachedSizeId = sizeCacheId;
				cachedSize = __size;
				return __size;
			}
		}
		/// <summary>
		/// Response holding a nested AchievementInfo as field 1 and a CompletedNow flag as field 2;
		/// SetProgressionOutput and StartAchievementOutput below use the same layout and logic.
		/// </summary>
		public class ProgressAchievementOutput : IProtobufMessage {
			private object cachedSizeId = null;
			private int cachedSize = 0;
			public AchievementInfo Achievement {
				get { return m_Achievement; }
				set { m_Achievement = value; }
			}
			private AchievementInfo m_Achievement = null;
			public bool CompletedNow {
				get { return m_CompletedNow; }
				set { m_CompletedNow = value; }
			}
			private bool m_CompletedNow = false;
			/// <summary>
			/// CompletedNow is written only when true, so false and absent decode the same. The
			/// token is handed to WriteMessage for the nested AchievementInfo.
			/// </summary>
			public void Serialize(ProtobufWriter output, object sizeCacheId) {
				if (Achievement != null) {
					output.WriteTag(1, WireType.LengthDelimited);
					output.WriteMessage(Achievement, sizeCacheId);
				}
				if (CompletedNow) {
					output.WriteTag(2, WireType.Varint);
					output.WriteBool(CompletedNow);
				}
			}

			public void Deserialize(ProtobufReader input) {
				int tag, fieldNumber;
				WireType wire;
				while (input.ReadHeader(out tag, out wire)) {
					switch (fieldNumber = tag) {
						case 1: {
							if (wire == WireType.LengthDelimited) {
								// A new AchievementInfo is built for each field-1 occurrence, so a
								// repeated field 1 replaces the earlier object instead of merging
								// into it.
								Achievement = input.ReadMessage<AchievementInfo>(new AchievementInfo());
							} else {
								throw new ProtobufException.InvalidMessageStreamException(1, "Achievement");
							}
							break;
						}
						case 2: {
							if (wire == WireType.Varint) {
								CompletedNow = input.ReadBool();
							} else {
								throw new ProtobufException.InvalidMessageStreamException(2, "CompletedNow");
							}
							break;
						}
						default: input.Skip(tag, wire); break;
					}
				}
			}
			/// <summary>
			/// Counts the nested message with the same token passed on, and counts the flag only
			/// when true, matching Serialize; a default instance sizes to 0.
			/// </summary>
			public int CalculateSize(object sizeCacheId) {
				if (cachedSizeId == sizeCacheId) { return cachedSize; }
				int __size = 0;
				if (Achievement != null) { __size += ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetMessageSize(Achievement, sizeCacheId); }
				if (CompletedNow) { __size += ProtobufSizeCalculator.GetTagSize(2) + ProtobufSizeCalculator.GetBoolSize(CompletedNow); }
				cachedSizeId = sizeCacheId;
				cachedSize = __size;
				return __size;
			}
		}
		/// <summary>
		/// Same pattern as AwardProgressionProtoCaller, but sends AchievementId with ProgressDelta
		/// as a ProgressAchievementInput under id 280 and converts a ProgressAchievementOutput.
		/// </summary>
		public abstract class ProgressAchievementProtoCaller<T> {
			public Channel Channel;
			/// <summary>
			/// Never reset here, so CallAsync works once per instance and throws on later attempts.
			/// </summary>
			private bool inUse;
			private Callback<T> onSuccess;
			public string AchievementId;
			public int ProgressDelta;
			public abstract T Convert(ProgressAchievementOutput output);
			public T Call() {
				return Convert(Channel.Call<ProgressAchievementInput, ProgressAchievementOutput, PlayerIOError>(280, new ProgressAchievementInput { AchievementId = AchievementId, ProgressDelta = ProgressDelta }));
			}
			public void CallAsync(Callback<T> onSuccess, Callback<PlayerIOError> onError) {
				if (!inUse) {
					inUse = true;
					this.onSuccess = onSuccess;
					Channel.Call<ProgressAchievementInput, ProgressAchievementOutput, PlayerIOError>(280, new ProgressAchievementInput { AchievementId = AchievementId, ProgressDelta = ProgressDelta }, success, onError);
				} else {
					throw new System.Exception("Caller already in use");
				}
			}
			/// <summary>
			/// Convert runs before the callback; a null callback means the converted value is
			/// discarded.
			/// </summary>
			private void success(ProgressAchievementOutput output) {
				T returnValue = Convert(output);
				if (onSuccess != null) onSuccess(returnValue);
			}
		}
		/// <summary>
		/// Same wire layout as ProgressAchievementInput: AchievementId string as field 1 and an int
		/// Progress as field 2, each omitted at its default.
		/// </summary>
		public class SetProgressionInput : IProtobufMessage {
			private object cachedSizeId = null;
			private int cachedSize = 0;
			public string AchievementId {
				get { return m_AchievementId; }
				set { m_AchievementId = value; }
			}
			private string m_AchievementId = null;
			public int Progress {
				get { return m_Progress; }
				set { m_Progress = value; }
			}
			private int m_Progress = 0;
			/// <summary>
			/// A Progress of 0 is not written, so the receiving side reads it back as 0 only
			/// because 0 is the field's starting value.
			/// </summary>
			public void Serialize(ProtobufWriter output, object sizeCacheId) {
				if (AchievementId != null) {
					output.WriteTag(1, WireType.LengthDelimited);
					output.WriteString(AchievementId);
				}
				if (Progress != 0) {
					output.WriteTag(2, WireType.Varint);
					output.WriteInt32(Progress);
				}
			}

			/// <summary>
			/// Wrong wire types for fields 1 or 2 throw, other fields are skipped, and later
			/// occurrences overwrite earlier ones.
			/// </summary>
			public void Deserialize(ProtobufReader input) {
				int tag, fieldNumber;
				WireType wire;
				while (input.ReadHeader(out tag, out wire)) {
					switch (fieldNumber = tag) {
						case 1: {
							if (wire == WireType.LengthDelimited) {
								AchievementId = input.ReadString();
							} else {
								throw new ProtobufException.InvalidMessageStreamException(1, "AchievementId");
							}
							break;
						}
						case 2: {
							if (wire == WireType.Varint) {
								Progress = input.ReadInt32();
							} else {
								throw new ProtobufException.InvalidMessageStreamException(2, "Progress");
							}
							break;
						}
						default: input.Skip(tag, wire); break;
					}
				}
			}
			public int CalculateSize(object sizeCacheId) {
				if (cachedSizeId == sizeCacheId) { return cachedSize; }
				int __size = 0;
				if (AchievementId != null) { __size += ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetStringSize(AchievementId); }
				if (Progress != 0) { __size += ProtobufSizeCalculator.GetTagSize(2) + ProtobufSizeCalculator.GetInt32Size(Progress); }
				cachedSizeId = sizeCacheId;
				cachedSize = __size;
				return __size;
			}
		}
		/// <summary>
		/// Response with a nested AchievementInfo as field 1 and a CompletedNow flag as field 2,
		/// encoded exactly like ProgressAchievementOutput.
		/// </summary>
		public class SetProgressionOutput : IProtobufMessage {
			private object cachedSizeId = null;
			private int cachedSize = 0;
			public AchievementInfo Achievement {
				get { return m_Achievement; }
				set { m_Achievement = value; }
			}
			private AchievementInfo m_Achievement = null;
			public bool CompletedNow {
				get { return m_CompletedNow; }
				set { m_CompletedNow = value; }
			}
			private bool m_CompletedNow = false;
			public void Serialize(ProtobufWriter output, object sizeCacheId) {
				if (Achievement != null) {
					output.WriteTag(1, WireType.LengthDelimited);
					output.WriteMessage(Achievement, sizeCacheId);
				}
				if (CompletedNow) {
					output.WriteTag(2, WireType.Varint);
					output.WriteBool(CompletedNow);
				}
			}

			public void Deserialize(ProtobufReader input) {
				int tag, fieldNumber;
				WireType wire;
				while (input.ReadHeader(out tag, out wire)) {
					switch (fieldNumber = tag) {
						case 1: {
							if (wire == WireType.LengthDelimited) {
								// A fresh AchievementInfo per occurrence, so the last field-1
								// entry wins.
								Achievement = input.ReadMessage<AchievementInfo>(new AchievementInfo());
							} else {
								throw new ProtobufException.InvalidMessageStreamException(1, "Achievement");
							}
							break;
						}
						case 2: {
							if (wire == WireType.Varint) {
								CompletedNow = input.ReadBool();
							} else {
								throw new ProtobufException.InvalidMessageStreamException(2, "CompletedNow");
							}
							break;
						}
						default: input.Skip(tag, wire); break;
					}
				}
			}
			public int CalculateSize(object sizeCacheId) {
				if (cachedSizeId == sizeCacheId) { return cachedSize; }
				int __size = 0;
				if (Achievement != null) { __size += ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetMessageSize(Achievement, sizeCacheId); }
				if (CompletedNow) { __size += ProtobufSizeCalculator.GetTagSize(2) + ProtobufSizeCalculator.GetBoolSize(CompletedNow); }
				cachedSizeId = sizeCacheId;
				cachedSize = __size;
				return __size;
			}
		}
		/// <summary>
		/// Sends AchievementId and Progress as a SetProgressionInput under id 283 and converts the
		/// SetProgressionOutput; a single CallAsync per instance, as in the other callers.
		/// </summary>
		public abstract class SetProgressionProtoCaller<T> {
			public Channel Channel;
			private bool inUse;
			private Callback<T> onSuccess;
			public string AchievementId;
			public int Progress;
			public abstract T Convert(SetProgressionOutput output);
			public T Call() {
				return Convert(Channel.Call<SetProgressionInput, SetProgressionOutput, PlayerIOError>(283, new SetProgressionInput { AchievementId = AchievementId, Progress = Progress }));
			}
			public void CallAsync(Callback<T> onSuccess, Callback<PlayerIOError> onError) {
				if (!inUse) {
					inUse = true;
					this.onSuccess = onSuccess;
					Channel.Call<SetProgressionInput, SetProgressionOutput, PlayerIOError>(283, new SetProgressionInput { AchievementId = AchievementId, Progress = Progress }, success, onError);
				} else {
					throw new System.Exception("Caller already in use");
				}
			}
			private void success(SetProgressionOutput output) {
				T returnValue = Convert(output);
				if (onSuccess != null) onSuccess(returnValue);
			}
		}
		/// <summary>
		/// Request with one AchievementId string as field 1; a null id produces an empty message.
		/// </summary>
		public class StartAchievementInput : IProtobufMessage {
			private object cachedSizeId = null;
			private int cachedSize = 0;
			public string AchievementId {
				get { return m_AchievementId; }
				set { m_AchievementId = value; }
			}
			private string m_AchievementId = null;
			public void Serialize(ProtobufWriter output, object sizeCacheId) {
				if (AchievementId != null) {
					output.WriteTag(1, WireType.LengthDelimited);
					output.WriteString(AchievementId);
				}
			}

			/// <summary>
			/// Only field 1 is recognised; any other field number is skipped, and field 1 with a
			/// non-LengthDelimited wire type throws.
			/// </summary>
			public void Deserialize(ProtobufReader input) {
				int tag, fieldNumber;
				WireType wire;
				while (input.ReadHeader(out tag, out wire)) {
					switch (fieldNumber = tag) {
						case 1: {
							if (wire == WireType.LengthDelimited) {
								AchievementId = input.ReadString();
							} else {
								throw new ProtobufException.InvalidMessageStreamException(1, "AchievementId");
							}
							break;
						}
						default: input.Skip(tag, wire); break;
					}
				}
			}
			public int CalculateSize(object sizeCacheId) {
				if (cachedSizeId == sizeCacheId) { return cachedSize; }
				int __size = 0;
				if (AchievementId != null) { __size += ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetStringSize(AchievementId); }
				cachedSizeId = sizeCacheId;
				cachedSize = __size;
				return __size;
			}
		}
		/// <summary>
		/// Response with a nested AchievementInfo as field 1 and a CompletedNow flag as field 2,
		/// the same layout as the other two achievement outputs.
		/// </summary>
		public class StartAchievementOutput : IProtobufMessage {
			private object cachedSizeId = null;
			private int cachedSize = 0;
			public AchievementInfo Achievement {
				get { return m_Achievement; }
				set { m_Achievement = value; }
			}
			private AchievementInfo m_Achievement = null;
			public bool CompletedNow {
				get { return m_CompletedNow; }
				set { m_CompletedNow = value; }
			}
			private bool m_CompletedNow = false;
			public void Serialize(ProtobufWriter output, object sizeCacheId) {
				if (Achievement != null) {
					output.WriteTag(1, WireType.LengthDelimited);
					output.WriteMessage(Achievement, sizeCacheId);
				}
				if (CompletedNow) {
					output.WriteTag(2, WireType.Varint);
					output.WriteBool(CompletedNow);
				}
			}

			public void Deserialize(ProtobufReader input) {
				int tag, fieldNumber;
				WireType wire;
				while (input.ReadHeader(out tag, out wire)) {
					switch (fieldNumber = tag) {
						case 1: {
							if (wire == WireType.LengthDelimited) {
								Achievement = input.ReadMessage<AchievementInfo>(new AchievementInfo());
							} else {
								throw new ProtobufException.InvalidMessageStreamException(1, "Achievement");
							}
							break;
						}
						case 2: {
							if (wire == WireType.Varint) {
								CompletedNow = input.ReadBool();
							} else {
								throw new ProtobufException.InvalidMessageStreamException(2, "CompletedNow");
							}
							break;
						}
						default: input.Skip(tag, wire); break;
					}
				}
			}
			public int CalculateSize(object sizeCacheId) {
				if (cachedSizeId == sizeCacheId) { return cachedSize; }
				int __size = 0;
				if (Achievement != null) { __size += ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetMessageSize(Achievement, sizeCacheId); }
				if (CompletedNow) { __size += ProtobufSizeCalculator.GetTagSize(2) + ProtobufSizeCalculator.GetBoolSize(CompletedNow); }
				cachedSizeId = sizeCacheId;
				cachedSize = __size;
				return __size;
			}
		}
		/// <summary>
		/// Sends only AchievementId as a StartAchievementInput under id 286 and converts the
		/// StartAchievementOutput.
		/// </summary>
		public abstract class StartAchievementProtoCaller<T> {
			public Channel Channel;
			private bool inUse;
			private Callback<T> onSuccess;
			public string AchievementId;
			public abstract T Convert(StartAchievementOutput output);
			public T Call() {
				return Convert(Channel.Call<StartAchievementInput, StartAchievementOutput, PlayerIOError>(286, new StartAchievementInput { AchievementId = AchievementId }));
			}
			public void CallAsync(Callback<T> onSuccess, Callback<PlayerIOError> onError) {
				if (!inUse) {
					inUse = true;
					this.onSuccess = onSuccess;
					Channel.Call<StartAchievementInput, StartAchievementOutput, PlayerIOError>(286, new StartAchievementInput { AchievementId = AchievementId }, success, onError);
				} else {
					throw new System.Exception("Caller already in use");
				}
			}
			private void success(StartAchievementOutput output) {
				T returnValue = Convert(output);
				if (onSuccess != null) onSuccess(returnValue);
			}
		}
		/// <summary>
		/// Message with no fields: Serialize writes nothing, CalculateSize yields 0, and
		/// Deserialize reads and skips each header until ReadHeader returns false. Any payload is
		/// therefore accepted and discarded.
		/// </summary>
		public class GetAchievementsInput : IProtobufMessage {
			private object cachedSizeId = null;
			private int cachedSize = 0;
			public void Serialize(ProtobufWriter output, object sizeCacheId) {
			}

			public void Deserialize(ProtobufReader input) {
				int tag;
				WireType wire;
				while (input.ReadHeader(out tag, out wire)) {
					input.Skip(tag, wire);
				}
			}
			public int CalculateSize(object sizeCacheId) {
				if (cachedSizeId == sizeCacheId) { return cachedSize; }
				int __size = 0;
				cachedSizeId = sizeCacheId;
				cachedSize = __size;
				return __size;
			}
		}
		/// <summary>
		/// Response with a single nested PlayerInsightState as field 1. It serves as the output
		/// type of GetAchievementsProtoCaller below, and GetStateForSegmentsOutput has the same
		/// layout.
		/// </summary>
		public class PlayerInsightRefreshOutput : IProtobufMessage {
			private object cachedSizeId = null;
			private int cachedSize = 0;
			public PlayerInsightState State {
				get { return m_State; }
				set { m_State = value; }
			}
			private PlayerInsightState m_State = null;
			public void Serialize(ProtobufWriter output, object sizeCacheId) {
				if (State != null) {
					output.WriteTag(1, WireType.LengthDelimited);
					output.WriteMessage(State, sizeCacheId);
				}
			}

			public void Deserialize(ProtobufReader input) {
				int tag, fieldNumber;
				WireType wire;
				while (input.ReadHeader(out tag, out wire)) {
					switch (fieldNumber = tag) {
						case 1: {
							if (wire == WireType.LengthDelimited) {
								// A fresh PlayerInsightState per occurrence, so the last field-1
								// entry wins; with no field 1, State stays null.
								State = input.ReadMessage<PlayerInsightState>(new PlayerInsightState());
							} else {
								throw new ProtobufException.InvalidMessageStreamException(1, "State");
							}
							break;
						}
						default: input.Skip(tag, wire); break;
					}
				}
			}
			public int CalculateSize(object sizeCacheId) {
				if (cachedSizeId == sizeCacheId) { return cachedSize; }
				int __size = 0;
				if (State != null) { __size += ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetMessageSize(State, sizeCacheId); }
				cachedSizeId = sizeCacheId;
				cachedSize = __size;
				return __size;
			}
		}
		/// <summary>
		/// Sends an empty GetAchievementsInput under id 301 and converts the
		/// PlayerInsightRefreshOutput. It has no request fields, so only Channel must be set before
		/// calling.
		/// </summary>
		public abstract class GetAchievementsProtoCaller<T> {
			public Channel Channel;
			private bool inUse;
			private Callback<T> onSuccess;
			public abstract T Convert(PlayerInsightRefreshOutput output);
			public T Call() {
				// A new empty input per call; it carries no data and serializes to zero bytes.
				return Convert(Channel.Call<GetAchievementsInput, PlayerInsightRefreshOutput, PlayerIOError>(301, new GetAchievementsInput()));
			}
			public void CallAsync(Callback<T> onSuccess, Callback<PlayerIOError> onError) {
				if (!inUse) {
					inUse = true;
					this.onSuccess = onSuccess;
					Channel.Call<GetAchievementsInput, PlayerInsightRefreshOutput, PlayerIOError>(301, new GetAchievementsInput(), success, onError);
				} else {
					throw new System.Exception("Caller already in use");
				}
			}
			private void success(PlayerInsightRefreshOutput output) {
				T returnValue = Convert(output);
				if (onSuccess != null) onSuccess(returnValue);
			}
		}
		/// <summary>
		/// Request carrying a repeated string field 1, written as one tag per list element.
		/// </summary>
		public class GetStateForSegmentsInput : IProtobufMessage {
			private object cachedSizeId = null;
			private int cachedSize = 0;
			public List<string> Segments {
				get { return m_Segments; }
				set { m_Segments = value; }
			}
			private List<string> m_Segments = null;
			/// <summary>
			/// Each non-null element becomes its own field-1 entry, in list order; null elements
			/// are skipped, and a null or empty list writes nothing. Example: ["a", null, "b"]
			/// yields two entries, so the receiver decodes a two-element list.
			/// </summary>
			public void Serialize(ProtobufWriter output, object sizeCacheId) {
				if (Segments != null && Segments.Count > 0) {
					foreach (string segment in Segments) {
						if (segment != null) {
							output.WriteTag(1, WireType.LengthDelimited);
							output.WriteString(segment);
						}
					}
				}
			}

			/// <summary>
			/// Each field-1 entry appends one string, and the list is created on the first entry.
			/// With no entries Segments stays null rather than empty, and decoding into an instance
			/// that already has a list appends to it.
			/// </summary>
			public void Deserialize(ProtobufReader input) {
				int tag, fieldNumber;
				WireType wire;
				while (input.ReadHeader(out tag, out wire)) {
					switch (fieldNumber = tag) {
						case 1: {
							if (wire == WireType.LengthDelimited) {
								if (Segments == null) {
									Segments = new List<string>();
								}
								Segments.Add(input.ReadString());
							} else {
								throw new ProtobufException.InvalidMessageStreamException(1, "Segments");
							}
							break;
						}
						default: input.Skip(tag, wire); break;
					}
				}
			}
			/// <summary>
			/// Must skip null elements exactly as Serialize does; for ["a", null, "b"] it adds two
			/// tag sizes and two string sizes, not three.
			/// </summary>
			public int CalculateSize(object sizeCacheId) {
				if (cachedSizeId == sizeCacheId) { return cachedSize; }
				int __size = 0;
				if (Segments != null && Segments.Count > 0) {
					foreach (string segment in Segments) {
						if (segment != null) { __size += ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetStringSize(segment); }
					}
				}
				cachedSizeId = sizeCacheId;
				cachedSize = __size;
				return __size;
			}
		}
		/// <summary>
		/// Response with one nested PlayerInsightState as field 1, decoded into a fresh instance
		/// per occurrence.
		/// </summary>
		public class GetStateForSegmentsOutput : IProtobufMessage {
			private object cachedSizeId = null;
			private int cachedSize = 0;
			public PlayerInsightState State {
				get { return m_State; }
				set { m_State = value; }
			}
			private PlayerInsightState m_State = null;
			public void Serialize(ProtobufWriter output, object sizeCacheId) {
				if (State != null) {
					output.WriteTag(1, WireType.LengthDelimited);
					output.WriteMessage(State, sizeCacheId);
				}
			}

			public void Deserialize(ProtobufReader input) {
				int tag, fieldNumber;
				WireType wire;
				while (input.ReadHeader(out tag, out wire)) {
					switch (fieldNumber = tag) {
						case 1: {
							if (wire == WireType.LengthDelimited) {
								State = input.ReadMessage<PlayerInsightState>(new PlayerInsightState());
							} else {
								throw new ProtobufException.InvalidMessageStreamException(1, "State");
							}
							break;
						}
						default: input.Skip(tag, wire); break;
					}
				}
			}
			public int CalculateSize(object sizeCacheId) {
				if (cachedSizeId == sizeCacheId) { return cachedSize; }
				int __size = 0;
				if (State != null) { __size += ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetMessageSize(State, sizeCacheId); }
				cachedSizeId = sizeCacheId;
				cachedSize = __size;
				return __size;
			}
		}
		/// <summary>
		/// Sends Segments under id 304. The input receives the same List instance held in this
		/// field, not a copy.
		/// </summary>
		public abstract class GetStateForSegmentsProtoCaller<T> {
			public Channel Channel;
			private bool inUse;
			private Callback<T> onSuccess;
			public List<string> Segments;
			public abstract T Convert(GetStateForSegmentsOutput output);
			public T Call() {
				return Convert(Channel.Call<GetStateForSegmentsInput, GetStateForSegmentsOutput, PlayerIOError>(304, new GetStateForSegmentsInput { Segments = Segments }));
			}
			public void CallAsync(Callback<T> onSuccess, Callback<PlayerIOError> onError) {
				if (!inUse) {
					inUse = true;
					this.onSuccess = onSuccess;
					Channel.Call<GetStateForSegmentsInput, GetStateForSegmentsOutput, PlayerIOError>(304, new GetStateForSegmentsInput { Segments = Segments }, success, onError);
				} else {
					throw new System.Exception("Caller already in use");
				}
			}
			private void success(GetStateForSegmentsOutput output) {
				T returnValue = Convert(output);
				if (onSuccess != null) onSuccess(returnValue);
			}
		}
		/// <summary>
		/// Request with two optional strings: InvitingUserId as field 1 and InvitationChannel as
		/// field 2.
		/// </summary>
		public class TrackEnteredForSegmentsInput : IProtobufMessage {
			private object cachedSizeId = null;
			private int cachedSize = 0;
			public string InvitingUserId {
				get { return m_InvitingUserId; }
				set { m_InvitingUserId = value; }
			}
			private string m_InvitingUserId = null;
			public string InvitationChannel {
				get { return m_InvitationChannel; }
				set { m_InvitationChannel = value; }
			}
			private string m_InvitationChannel = null;
			/// <summary>
			/// Each string is skipped only when null, so either can be sent alone, and with both
			/// null the message is empty.
			/// </summary>
			public void Serialize(ProtobufWriter output, object sizeCacheId) {
				if (InvitingUserId != null) {
					output.WriteTag(1, WireType.LengthDelimited);
					output.WriteString(InvitingUserId);
				}
				if (InvitationChannel != null) {
					output.WriteTag(2, WireType.LengthDelimited);
					output.WriteString(InvitationChannel);
				}
			}

			/// <summary>
			/// Both known fields must arrive LengthDelimited, or InvalidMessageStreamException is
			/// thrown; other field numbers are skipped.
			/// </summary>
			public void Deserialize(ProtobufReader input) {
				int tag, fieldNumber;
				WireType wire;
				while (input.ReadHeader(out tag, out wire)) {
					switch (fieldNumber = tag) {
						case 1: {
							if (wire == WireType.LengthDelimited) {
								InvitingUserId = input.ReadString();
							} else {
								throw new ProtobufException.InvalidMessageStreamException(1, "InvitingUserId");
							}
							break;
						}
						case 2: {
							if (wire == WireType.LengthDelimited) {
								InvitationChannel = input.ReadString();
							} else {
								throw new ProtobufException.InvalidMessageStreamException(2, "InvitationChannel");
							}
							break;
						}
						default: input.Skip(tag, wire); break;
					}
				}
			}
			public int CalculateSize(object sizeCacheId) {
				if (cachedSizeId == sizeCacheId) { return cachedSize; }
				int __size = 0;
				if (InvitingUserId != null) { __size += ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetStringSize(InvitingUserId); }
				if (InvitationChannel != null) { __size += ProtobufSizeCalculator.GetTagSize(2) + ProtobufSizeCalculator.GetStringSize(InvitationChannel); }
				cachedSizeId = sizeCacheId;
				cachedSize = __size;
				return __size;
			}
		}
		/// <summary>
		/// Empty response: every field read is skipped, and Serialize and CalculateSize produce
		/// nothing.
		/// </summary>
		public class TrackEnteredForSegmentsOutput : IProtobufMessage {
			private object cachedSizeId = null;
			private int cachedSize = 0;
			public void Serialize(ProtobufWriter output, object sizeCacheId) {
			}

			public void Deserialize(ProtobufReader input) {
				int tag;
				WireType wire;
				while (input.ReadHeader(out tag, out wire)) {
					input.Skip(tag, wire);
				}
			}
			public int CalculateSize(object sizeCacheId) {
				if (cachedSizeId == sizeCacheId) { return cachedSize; }
				int __size = 0;
				cachedSizeId = sizeCacheId;
				cachedSize = __size;
				return __size;
			}
		}
		/// <summary>
		/// Non-generic caller with no Convert step: Call returns nothing and discards the decoded
		/// output, and the async success callback takes no arguments. It sends InvitingUserId and
		/// InvitationChannel under id 307. Both default to null and are then left off the wire.
		/// </summary>
		public class TrackEnteredForSegmentsProtoCaller {
			public Channel Channel;
			private bool inUse;
			private Callback onSuccess;
			public string InvitingUserId = null;
			public string InvitationChannel = null;
			/// <summary>
			/// The response is decoded by Channel.Call but its value is dropped.
			/// </summary>
			public void Call() {
				Channel.Call<TrackEnteredForSegmentsInput, TrackEnteredForSegmentsOutput, PlayerIOError>(307, new TrackEnteredForSegmentsInput { InvitingUserId = InvitingUserId, InvitationChannel = InvitationChannel });
			}
			public void CallAsync(Callback onSuccess, Callback<PlayerIOError> onError) {
				if (!inUse) {
					inUse = true;
					this.onSuccess = onSuccess;
					Channel.Call<TrackEnteredForSegmentsInput, TrackEnteredForSegmentsOutput, PlayerIOError>(307, new TrackEnteredForSegmentsInput { InvitingUserId = InvitingUserId, InvitationChannel = InvitationChannel }, success, onError);
				} else {
					throw new System.Exception("Caller already in use");
				}
			}
			/// <summary>
			/// The empty output carries nothing, so only completion is signalled.
			/// </summary>
			private void success(TrackEnteredForSegmentsOutput output) {
				if (onSuccess != null) onSuccess();
			}
		}
		public partial class GetAchievementsMessagesOutput : IProtobufMessage {
			private object cachedSizeId = null;
			private int cachedSize = 0;
			/// <summary>
			/// Messages starts null and is exposed by reference, so readers must handle null and
			/// share the stored list.
			/// </summary>
			public List<AchievementsMessage> Messages {
				get { return m_Messages; }
				set { m_Messages = value; }
			}
			private List<AchievementsMessage> m_Messages = null;
		}
	}
}
