/*
 * Encodes and decodes the protobuf messages for the cluster join reply and for server and room
 * status, and wraps the join request in a reusable handler. Each Deserialize loops over tag
 * headers, checks the wire type for each known tag and skips unknown tags. Serialize and
 * CalculateSize write or count only fields that differ from their zero, false or null default.
 * Sizes are cached per message against a key object that the caller passes in, and the same key is
 * passed down to nested messages. GetClusterInfoHandler builds a JoinClusterArgs from its public
 * fields, sends it through Channel.Call and hands the decoded JoinClusterOutput to the subclass's
 * Convert, either returning the result or passing it to a success callback.
 */
using System;
using System.Collections.Generic;
using PlayerEvriVex;

namespace PlayerEvriVex.Internal
{
    public abstract partial class Channel {
		public partial class JoinClusterOutput : IProtobufMessage {
			/// <summary>
			/// Reads headers until ReadHeader returns false and assigns each known tag to its
			/// field. Nothing is reset first, so fields absent from the input keep whatever they
			/// held before the call. A scalar tag that appears twice keeps its last value, and list
			/// fields keep growing.
			/// </summary>
			public void Deserialize(ProtobufReader reader) {
				int tag; WireType wt;
				while (reader.ReadHeader(out tag, out wt)) {
					switch (tag) {
						// Strings must arrive as LengthDelimited. A Varint or any other wire type
						// for tag 1 throws InvalidWireType, naming the tag and the field, instead
						// of misreading the bytes.
						case 1:
							if (wt == WireType.LengthDelimited) {
								InstanceId = reader.ReadString();
							} else {
								throw new ProtobufException.InvalidWireType(1, "InstanceId");
							}
							break;
						case 2:
							if (wt == WireType.LengthDelimited) {
								JoinedClusterName = reader.ReadString();
							} else {
								throw new ProtobufException.InvalidWireType(2, "JoinedClusterName");
							}
							break;
						case 3:
							// Limits arrive as unsigned varints. ReadUInt32 here pairs with
							// GetUInt32Size in CalculateSize, so changing a field's type means
							// changing both places.
							if (wt == WireType.Varint) {
								MaxPlayersPerRoom = reader.ReadUInt32();
							} else {
								throw new ProtobufException.InvalidWireType(3, "MaxPlayersPerRoom");
							}
							break;
						case 4:
							if (wt == WireType.Varint) {
								MaxCPUWatchTime = reader.ReadUInt32();
							} else {
								throw new ProtobufException.InvalidWireType(4, "MaxCPUWatchTime");
							}
							break;
						case 5:
							if (wt == WireType.Varint) {
								MaxRoomMB = reader.ReadUInt32();
							} else {
								throw new ProtobufException.InvalidWireType(5, "MaxRoomMB");
							}
							break;
						case 6:
							if (wt == WireType.Varint) {
								// Booleans also travel as varints, so tag 6 requires
								// WireType.Varint like the numeric fields.
								CodescanGameCode = reader.ReadBool();
							} else {
								throw new ProtobufException.InvalidWireType(6, "CodescanGameCode");
							}
							break;
						case 7:
							if (wt == WireType.LengthDelimited) {
								// If tag 7 appears more than once, each ReadBytes replaces the
								// previous key, so the last entry wins.
								EncryptionKey = reader.ReadBytes();
							} else {
								throw new ProtobufException.InvalidWireType(7, "EncryptionKey");
							}
							break;
						case 8:
							if (wt == WireType.LengthDelimited) {
								// The list is created on the first tag-8 entry, and each further
								// entry appends one RoomEndpoint decoded into a fresh instance. A
								// reply with no tag 8 leaves ValidEndpoints as it was, which stays
								// null on a new object, not empty.
								if (ValidEndpoints == null) {
									ValidEndpoints = new List<RoomEndpoint>();
								}
								ValidEndpoints.Add(reader.ReadMessage<RoomEndpoint>(new RoomEndpoint()));
							} else {
								throw new ProtobufException.InvalidWireType(8, "ValidEndpoints");
							}
							break;
						case 9:
							if (wt == WireType.LengthDelimited) {
								DevelopmentServerRequiredVersion = reader.ReadString();
							} else {
								throw new ProtobufException.InvalidWireType(9, "DevelopmentServerRequiredVersion");
							}
							break;
						case 10:
							if (wt == WireType.LengthDelimited) {
								DevelopmentServerLatestVersion = reader.ReadString();
							} else {
								throw new ProtobufException.InvalidWireType(10, "DevelopmentServerLatestVersion");
							}
							break;
						case 11:
							if (wt == WireType.LengthDelimited) {
								DevelopmentServerDownloadUrl = reader.ReadString();
							} else {
								throw new ProtobufException.InvalidWireType(11, "DevelopmentServerDownloadUrl");
							}
							break;
						case 12:
							if (wt == WireType.LengthDelimited) {
								DevelopmentServerReleaseNotes = reader.ReadString();
							} else {
								throw new ProtobufException.InvalidWireType(12, "DevelopmentServerReleaseNotes");
							}
							break;
						case 13:
							if (wt == WireType.LengthDelimited) {
								// Same lazy creation for the repeated strings: three tag-13
								// entries add three items.
								if (APIEndpoints == null) {
									APIEndpoints = new List<string>();
								}
								APIEndpoints.Add(reader.ReadString());
							} else {
								throw new ProtobufException.InvalidWireType(13, "APIEndpoints");
							}
							break;
						case 14:
							if (wt == WireType.Varint) {
								MaxRoomCloseAPIRequests = reader.ReadUInt32();
							} else {
								throw new ProtobufException.InvalidWireType(14, "MaxRoomCloseAPIRequests");
							}
							break;
						case 15:
							if (wt == WireType.LengthDelimited) {
								ApiServerName = reader.ReadString();
							} else {
								throw new ProtobufException.InvalidWireType(15, "ApiServerName");
							}
							break;
						case 16:
							if (wt == WireType.LengthDelimited) {
								ApiServerVersion = reader.ReadString();
							} else {
								throw new ProtobufException.InvalidWireType(16, "ApiServerVersion");
							}
							break;
						case 17:
							if (wt == WireType.LengthDelimited) {
								ActivityLog = reader.ReadString();
							} else {
								throw new ProtobufException.InvalidWireType(17, "ActivityLog");
							}
							break;

						default:
							// Skip receives the wire type so it can step over exactly the bytes of
							// a field this class doesn't know, and decoding continues with the
							// next header.
							reader.Skip(tag, wt);
							break;
					}
				}
			}

			/// <summary>
			/// Returns the encoded byte count, tag plus value, of every non-default field. The
			/// result is cached against sizeCacheId by reference. Calling again with the same key
			/// object returns the old figure even if fields changed in between, while a new key
			/// object forces a recount. Example under protobuf encoding: MaxPlayersPerRoom = 300
			/// adds a 1-byte tag for field 3 plus a 2-byte varint for 300, so 3 bytes. Left at 0,
			/// it adds nothing.
			/// </summary>
			public int CalculateSize(object sizeCacheId) {
				if (cachedSizeId == sizeCacheId) {
					return cachedSize;
				}
				int size = 0;
				if (InstanceId != null) {
					size += ProtobufSizeCalculator.GetTagSize(1);
					size += ProtobufSizeCalculator.GetStringSize(InstanceId);
				}
				if (JoinedClusterName != null) {
					size += ProtobufSizeCalculator.GetTagSize(2);
					size += ProtobufSizeCalculator.GetStringSize(JoinedClusterName);
				}
				// A zero value adds nothing, so a receiver decoding the message sees the field
				// absent and keeps its default 0.
				if (MaxPlayersPerRoom != 0) {
					size += ProtobufSizeCalculator.GetTagSize(3);
					size += ProtobufSizeCalculator.GetUInt32Size(MaxPlayersPerRoom);
				}
				if (MaxCPUWatchTime != 0) {
					size += ProtobufSizeCalculator.GetTagSize(4);
					size += ProtobufSizeCalculator.GetUInt32Size(MaxCPUWatchTime);
				}
				if (MaxRoomMB != 0) {
					size += ProtobufSizeCalculator.GetTagSize(5);
					size += ProtobufSizeCalculator.GetUInt32Size(MaxRoomMB);
				}
				if (CodescanGameCode != false) {
					size += ProtobufSizeCalculator.GetTagSize(6);
					size += ProtobufSizeCalculator.GetBoolSize(CodescanGameCode);
				}
				if (EncryptionKey != null) {
					size += ProtobufSizeCalculator.GetTagSize(7);
					size += ProtobufSizeCalculator.GetBytesSize(EncryptionKey);
				}
				// Each non-null endpoint costs its own tag plus its nested size, and null items
				// are skipped, so [a, null, b] counts two entries. The same sizeCacheId is passed
				// down so each endpoint caches under the same key.
				if (ValidEndpoints != null && ValidEndpoints.Count > 0) {
					foreach (RoomEndpoint ValidEndpoints_item in ValidEndpoints) {
						if (ValidEndpoints_item != null) {
							size += ProtobufSizeCalculator.GetTagSize(8);
							size += ProtobufSizeCalculator.GetMessageSize(ValidEndpoints_item, sizeCacheId);
						}
					}
				}
				if (DevelopmentServerRequiredVersion != null) {
					size += ProtobufSizeCalculator.GetTagSize(9);
					size += ProtobufSizeCalculator.GetStringSize(DevelopmentServerRequiredVersion);
				}
				if (DevelopmentServerLatestVersion != null) {
					size += ProtobufSizeCalculator.GetTagSize(10);
					size += ProtobufSizeCalculator.GetStringSize(DevelopmentServerLatestVersion);
				}
				if (DevelopmentServerDownloadUrl != null) {
					size += ProtobufSizeCalculator.GetTagSize(11);
					size += ProtobufSizeCalculator.GetStringSize(DevelopmentServerDownloadUrl);
				}
				if (DevelopmentServerReleaseNotes != null) {
					size += ProtobufSizeCalculator.GetTagSize(12);
					size += ProtobufSizeCalculator.GetStringSize(DevelopmentServerReleaseNotes);
				}
				if (APIEndpoints != null && APIEndpoints.Count > 0) {
					foreach (string APIEndpoints_item in APIEndpoints) {
						if (APIEndpoints_item != null) {
							size += ProtobufSizeCalculator.GetTagSize(13);
							size += ProtobufSizeCalculator.GetStringSize(APIEndpoints_item);
						}
					}
				}
				if (MaxRoomCloseAPIRequests != 0) {
					size += ProtobufSizeCalculator.GetTagSize(14);
					size += ProtobufSizeCalculator.GetUInt32Size(MaxRoomCloseAPIRequests);
				}
				if (ApiServerName != null) {
					size += ProtobufSizeCalculator.GetTagSize(15);
					size += ProtobufSizeCalculator.GetStringSize(ApiServerName);
				}
				// Field numbers from 16 on no longer fit a one-byte tag under protobuf encoding,
				// so GetTagSize(16) and GetTagSize(17) count 2 bytes each instead of 1.
				if (ApiServerVersion != null) {
					size += ProtobufSizeCalculator.GetTagSize(16);
					size += ProtobufSizeCalculator.GetStringSize(ApiServerVersion);
				}
				if (ActivityLog != null) {
					size += ProtobufSizeCalculator.GetTagSize(17);
					size += ProtobufSizeCalculator.GetStringSize(ActivityLog);
				}
				// The key is stored only after the full sum, so an exception partway through
				// leaves the previous cache in place.
				cachedSizeId = sizeCacheId;
				cachedSize = size;
				return size;
			}
		}

		/// <summary>
		/// Sends the server's machine and cluster details as an JoinClusterArgs under request
		/// code 504 and turns the JoinClusterOutput reply into T through Convert. The public
		/// fields must be set before calling. They are read at call time, and Ports is passed on as
		/// the same list reference.
		/// </summary>
		public abstract class GetClusterInfoHandler<T> {
			/// <summary>
			/// Must be set before Call or CallAsync, since both send through it.
			/// </summary>
			public Channel Channel;
			/// <summary>
			/// Checked and set only by CallAsync. Call never looks at it.
			/// </summary>
			private bool _using;
			/// <summary>
			/// Holds the caller's callback between CallAsync and the reply, because Channel.Call is
			/// given success instead and success reads this field.
			/// </summary>
			private Callback<T> onSuccess;

			/// <summary>
			/// Each field is copied into the matching JoinClusterArgs property, and the lowercase
			/// ones such as os and cpu map to Os and Cpu.
			/// </summary>
			public string ClusterAccessKey;
			public bool IsDevelopmentServer;
			public List<int> Ports;
			public string MachineName;
			public string Version;
			public string MachineId;
			public string os;
			public string cpu;
			public uint cpuCores;
			public uint cpuLogicalCores;
			public uint cpuAddressWidth;
			public uint cpuMaxClockSpeed;
			public uint ramMegabytes;
			public uint ramSpeed;

			/// <summary>
			/// Subclasses turn the decoded reply into T. It runs inside Call on the caller's path
			/// and inside success on the reply path.
			/// </summary>
			public abstract T Convert(JoinClusterOutput output);

			/// <summary>
			/// Blocking form: the reply returned by Channel.Call goes straight to Convert. Nothing
			/// here catches, so an exception from either call reaches the caller.
			/// </summary>
			public T Call() {
				JoinClusterOutput result = Channel.Call<JoinClusterArgs,JoinClusterOutput,PlayerIOError>(504, new JoinClusterArgs() {
					ClusterAccessKey = ClusterAccessKey,
					IsDevelopmentServer = IsDevelopmentServer,
					Ports = Ports,
					MachineName = MachineName,
					Version = Version,
					MachineId = MachineId,
					Os = os,
					Cpu = cpu,
					CpuCores = cpuCores,
					CpuLogicalCores = cpuLogicalCores,
					CpuAddressWidth = cpuAddressWidth,
					CpuMaxClockSpeed = cpuMaxClockSpeed,
					RamMegabytes = ramMegabytes,
					RamSpeed = ramSpeed
				});
				return Convert(result);
			}

			public void CallAsync(Callback<T> onSuccess, Callback<PlayerIOError> onError) {
				// A second CallAsync on the same handler throws before anything is sent, so each
				// instance carries one asynchronous request.
				if (_using) throw new Exception("Caller already in use");
				_using = true;

				// Stored before sending so it is already in place when success runs.
				this.onSuccess = onSuccess;
				// The reply goes to success, which applies Convert and then invokes onSuccess.
				// Errors go straight to onError with no conversion.
				Channel.Call<JoinClusterArgs,JoinClusterOutput,PlayerIOError>(504, new JoinClusterArgs() {
					ClusterAccessKey = ClusterAccessKey,
					IsDevelopmentServer = IsDevelopmentServer,
					Ports = Ports,
					MachineName = MachineName,
					Version = Version,
					MachineId = MachineId,
					Os = os,
					Cpu = cpu,
					CpuCores = cpuCores,
					CpuLogicalCores = cpuLogicalCores,
					CpuAddressWidth = cpuAddressWidth,
					CpuMaxClockSpeed = cpuMaxClockSpeed,
					RamMegabytes = ramMegabytes,
					RamSpeed =ramSpeed
				}, success, onError);
			}

			/// <summary>
			/// Convert runs even when onSuccess is null, so its side effects still happen. If
			/// Convert throws, onSuccess is not called.
			/// </summary>
			private void success(JoinClusterOutput output) {
				T output2 = Convert(output);
				if (onSuccess != null) onSuccess(output2);
			}
		}

		/// <summary>
		/// Status message whose fields use tags 2 to 9 and 11 to 19. No field uses tag 1 or tag 10,
		/// so if either arrives, Deserialize skips it through the default branch.
		/// </summary>
		public class ServerStatus : IProtobufMessage {
			/// <summary>
			/// Key object and byte count from the last CalculateSize call. The count is reused only
			/// while the same key object is passed.
			/// </summary>
			private object cachedSizeId;
			private int cachedSize;
			public string ServerId { get { return _ServerId; } set { _ServerId = value; } }
			private string _ServerId;
			public int AppDomains { get { return _AppDomains; } set { _AppDomains = value; } }
			private int _AppDomains;
			public int ServerTypes { get { return _ServerTypes; } set { _ServerTypes = value; } }
			private int _ServerTypes;
			public int MachineCPU { get { return _MachineCPU; } set { _MachineCPU = value; } }
			private int _MachineCPU;
			public int ProcessCPU { get { return _ProcessCPU; } set { _ProcessCPU = value; } }
			private int _ProcessCPU;
			public int MemoryUsage { get { return _MemoryUsage; } set { _MemoryUsage = value; } }
			private int _MemoryUsage;
			public int AvaliableMemory { get { return _AvaliableMemory; } set { _AvaliableMemory = value; } }
			private int _AvaliableMemory;
			public int FreeMemory { get { return _FreeMemory; } set { _FreeMemory = value; } }
			private int _FreeMemory;
			/// <summary>
			/// The list properties stay null until assigned or until Deserialize meets their first
			/// tag. Serialize and CalculateSize treat null and empty alike.
			/// </summary>
			public List<RunningRoomsMax> RunningRooms { get { return _RunningRooms; } set { _RunningRooms = value; } }
			private List<RunningRoomsMax> _RunningRooms;
			public List<HostResource> UsedResources { get { return _UsedResources; } set { _UsedResources = value; } }
			private List<HostResource> _UsedResources;
			public uint APIRequests { get { return _APIRequests; } set { _APIRequests = value; } }
			private uint _APIRequests;
			public uint APIRequestsError { get { return _APIRequestsError; } set { _APIRequestsError = value; } }
			private uint _APIRequestsError;
			public uint APIRequestsFailed { get { return _APIRequestsFailed; } set { _APIRequestsFailed = value; } }
			private uint _APIRequestsFailed;
			public uint APIRequestsExecuting { get { return _APIRequestsExecuting; } set { _APIRequestsExecuting = value; } }
			private uint _APIRequestsExecuting;
			public uint APIRequestsQueued { get { return _APIRequestsQueued; } set { _APIRequestsQueued = value; } }
			private uint _APIRequestsQueued;
			public uint APIRequestsTime { get { return _APIRequestsTime; } set { _APIRequestsTime = value; } }
			private uint _APIRequestsTime;
			public long ServerUnixTimeUtc { get { return _ServerUnixTimeUtc; } set { _ServerUnixTimeUtc = value; } }
			private long _ServerUnixTimeUtc;

			/// <summary>
			/// Writes fields in ascending tag order, each as a tag followed by its value. It omits
			/// zero, null and empty values under the same conditions CalculateSize uses, so the
			/// count from CalculateSize matches the bytes written here. A field added to one method
			/// and not the other would break that match.
			/// </summary>
			public void Serialize(ProtobufWriter writer, object sizeCacheId) {
				if (ServerId != null) {
					writer.WriteTag(2, WireType.LengthDelimited);
					writer.WriteString(ServerId);
				}
				// Int32 fields use WriteInt32, paired with GetInt32Size and ReadInt32. A field
				// such as MachineCPU at 0 is not written and decodes back as 0.
				if (AppDomains != 0) {
					writer.WriteTag(3, WireType.Varint);
					writer.WriteInt32(AppDomains);
				}
				if (ServerTypes != 0) {
					writer.WriteTag(4, WireType.Varint);
					writer.WriteInt32(ServerTypes);
				}
				if (MachineCPU != 0) {
					writer.WriteTag(5, WireType.Varint);
					writer.WriteInt32(MachineCPU);
				}
				if (ProcessCPU != 0) {
					writer.WriteTag(6, WireType.Varint);
					writer.WriteInt32(ProcessCPU);
				}
				if (MemoryUsage != 0) {
					writer.WriteTag(7, WireType.Varint);
					writer.WriteInt32(MemoryUsage);
				}
				if (AvaliableMemory != 0) {
					writer.WriteTag(8, WireType.Varint);
					writer.WriteInt32(AvaliableMemory);
				}
				if (FreeMemory != 0) {
					writer.WriteTag(9, WireType.Varint);
					writer.WriteInt32(FreeMemory);
				}
				// Each non-null room becomes its own tag-11 entry, written through WriteMessage
				// with the same sizeCacheId. Null items are dropped, so [a, null] writes one
				// entry.
				if (RunningRooms != null && RunningRooms.Count > 0) {
					foreach (RunningRoomsMax RunningRooms_item in RunningRooms) {
						if (RunningRooms_item != null) {
							writer.WriteTag(11, WireType.LengthDelimited);
							writer.WriteMessage(RunningRooms_item, sizeCacheId);
						}
					}
				}
				if (UsedResources != null && UsedResources.Count > 0) {
					foreach (HostResource UsedResources_item in UsedResources) {
						if (UsedResources_item != null) {
							writer.WriteTag(12, WireType.LengthDelimited);
							writer.WriteMessage(UsedResources_item, sizeCacheId);
						}
					}
				}
				// The request counters use the unsigned writer to match their uint properties,
				// GetUInt32Size and ReadUInt32.
				if (APIRequests != 0) {
					writer.WriteTag(13, WireType.Varint);
					writer.WriteUInt32(APIRequests);
				}
				if (APIRequestsError != 0) {
					writer.WriteTag(14, WireType.Varint);
					writer.WriteUInt32(APIRequestsError);
				}
				if (APIRequestsFailed != 0) {
					writer.WriteTag(15, WireType.Varint);
					writer.WriteUInt32(APIRequestsFailed);
				}
				if (APIRequestsExecuting != 0) {
					writer.WriteTag(16, WireType.Varint);
					writer.WriteUInt32(APIRequestsExecuting);
				}
				if (APIRequestsQueued != 0) {
					writer.WriteTag(17, WireType.Varint);
					writer.WriteUInt32(APIRequestsQueued);
				}
				if (APIRequestsTime != 0) {
					writer.WriteTag(18, WireType.Varint);
					writer.WriteUInt32(APIRequestsTime);
				}
				// The 64-bit timestamp uses WriteInt64. A value of 0 is not written, so on the
				// wire it looks the same as an unset one.
				if (ServerUnixTimeUtc != 0) {
					writer.WriteTag(19, WireType.Varint);
					writer.WriteInt64(ServerUnixTimeUtc);
				}
			}

			/// <summary>
			/// Works like the JoinClusterOutput reader: each tag is assigned to its field, and
			/// lists are created on their first entry and then appended to. Nothing is cleared
			/// first, so decoding into a reused instance adds to its existing RunningRooms and
			/// UsedResources.
			/// </summary>
			public void Deserialize(ProtobufReader reader) {
				int tag; WireType wt;
				while (reader.ReadHeader(out tag, out wt)) {
					switch (tag) {
						case 2:
							if (wt == WireType.LengthDelimited) {
								ServerId = reader.ReadString();
							} else {
								throw new ProtobufException.InvalidWireType(2, "ServerId");
							}
							break;
						case 3:
							if (wt == WireType.Varint) {
								AppDomains = reader.ReadInt32();
							} else {
								throw new ProtobufException.InvalidWireType(3, "AppDomains");
							}
							break;
						case 4:
							if (wt == WireType.Varint) {
								ServerTypes = reader.ReadInt32();
							} else {
								throw new ProtobufException.InvalidWireType(4, "ServerTypes");
							}
							break;
						case 5:
							if (wt == WireType.Varint) {
								MachineCPU = reader.ReadInt32();
							} else {
								throw new ProtobufException.InvalidWireType(5, "MachineCPU");
							}
							break;
						case 6:
							if (wt == WireType.Varint) {
								ProcessCPU = reader.ReadInt32();
							} else {
								throw new ProtobufException.InvalidWireType(6, "ProcessCPU");
							}
							break;
						case 7:
							if (wt == WireType.Varint) {
								MemoryUsage = reader.ReadInt32();
							} else {
								throw new ProtobufException.InvalidWireType(7, "MemoryUsage");
							}
							break;
						case 8:
							if (wt == WireType.Varint) {
								AvaliableMemory = reader.ReadInt32();
							} else {
								throw new ProtobufException.InvalidWireType(8, "AvaliableMemory");
							}
							break;
						case 9:
							if (wt == WireType.Varint) {
								FreeMemory = reader.ReadInt32();
							} else {
								throw new ProtobufException.InvalidWireType(9, "FreeMemory");
							}
							break;
						case 11:
							if (wt == WireType.LengthDelimited) {
								// The list appears only when the first tag-11 entry arrives, and
								// every entry is read into a new RunningRoomsMax.
								if (RunningRooms == null) {
									RunningRooms = new List<RunningRoomsMax>();
								}
								RunningRooms.Add(reader.ReadMessage<RunningRoomsMax>(new RunningRoomsMax()));
							} else {
								throw new ProtobufException.InvalidWireType(11, "RunningRooms");
							}
							break;
						case 12:
							if (wt == WireType.LengthDelimited) {
								if (UsedResources == null) {
									UsedResources = new List<HostResource>();
								}
								UsedResources.Add(reader.ReadMessage<HostResource>(new HostResource()));
							} else {
								throw new ProtobufException.InvalidWireType(12, "UsedResources");
							}
							break;
						case 13:
							if (wt == WireType.Varint) {
								APIRequests = reader.ReadUInt32();
							} else {
								throw new ProtobufException.InvalidWireType(13, "APIRequests");
							}
							break;
						case 14:
							if (wt == WireType.Varint) {
								APIRequestsError = reader.ReadUInt32();
							} else {
								throw new ProtobufException.InvalidWireType(14, "APIRequestsError");
							}
							break;
						case 15:
							if (wt == WireType.Varint) {
								APIRequestsFailed = reader.ReadUInt32();
							} else {
								throw new ProtobufException.InvalidWireType(15, "APIRequestsFailed");
							}
							break;
						case 16:
							if (wt == WireType.Varint) {
								APIRequestsExecuting = reader.ReadUInt32();
							} else {
								throw new ProtobufException.InvalidWireType(16, "APIRequestsExecuting");
							}
							break;
						case 17:
							if (wt == WireType.Varint) {
								APIRequestsQueued = reader.ReadUInt32();
							} else {
								throw new ProtobufException.InvalidWireType(17, "APIRequestsQueued");
							}
							break;
						case 18:
							if (wt == WireType.Varint) {
								APIRequestsTime = reader.ReadUInt32();
							} else {
								throw new ProtobufException.InvalidWireType(18, "APIRequestsTime");
							}
							break;
						case 19:
							if (wt == WireType.Varint) {
								// ReadInt64 matches WriteInt64 in Serialize, so a timestamp
								// round-trips unchanged.
								ServerUnixTimeUtc = reader.ReadInt64();
							} else {
								throw new ProtobufException.InvalidWireType(19, "ServerUnixTimeUtc");
							}
							break;

						default:
							reader.Skip(tag, wt);
							break;
					}
				}
			}

			/// <summary>
			/// Sums tag and value sizes for the same fields and conditions that Serialize writes,
			/// and caches the result against sizeCacheId by reference. Example: ServerId "ab" adds
			/// a 1-byte tag, a 1-byte length and 2 bytes of text, 4 bytes in all. With every other
			/// field at its default, the whole message sizes to 4.
			/// </summary>
			public int CalculateSize(object sizeCacheId) {
				if (cachedSizeId == sizeCacheId) {
					return cachedSize;
				}
				int size = 0;
				if (ServerId != null) {
					size += ProtobufSizeCalculator.GetTagSize(2);
					size += ProtobufSizeCalculator.GetStringSize(ServerId);
				}
				if (AppDomains != 0) {
					size += ProtobufSizeCalculator.GetTagSize(3);
					size += ProtobufSizeCalculator.GetInt32Size(AppDomains);
				}
				if (ServerTypes != 0) {
					size += ProtobufSizeCalculator.GetTagSize(4);
					size += ProtobufSizeCalculator.GetInt32Size(ServerTypes);
				}
				if (MachineCPU != 0) {
					size += ProtobufSizeCalculator.GetTagSize(5);
					size += ProtobufSizeCalculator.GetInt32Size(MachineCPU);
				}
				if (ProcessCPU != 0) {
					size += ProtobufSizeCalculator.GetTagSize(6);
					size += ProtobufSizeCalculator.GetInt32Size(ProcessCPU);
				}
				if (MemoryUsage != 0) {
					size += ProtobufSizeCalculator.GetTagSize(7);
					size += ProtobufSizeCalculator.GetInt32Size(MemoryUsage);
				}
				if (AvaliableMemory != 0) {
					size += ProtobufSizeCalculator.GetTagSize(8);
					size += ProtobufSizeCalculator.GetInt32Size(AvaliableMemory);
				}
				if (FreeMemory != 0) {
					size += ProtobufSizeCalculator.GetTagSize(9);
					size += ProtobufSizeCalculator.GetInt32Size(FreeMemory);
				}
				// Nested rooms are sized with the same key, so a later call with that key returns
				// the cached total without visiting them again.
				if (RunningRooms != null && RunningRooms.Count > 0) {
					foreach (RunningRoomsMax RunningRooms_item in RunningRooms) {
						if (RunningRooms_item != null) {
							size += ProtobufSizeCalculator.GetTagSize(11);
							size += ProtobufSizeCalculator.GetMessageSize(RunningRooms_item, sizeCacheId);
						}
					}
				}
				if (UsedResources != null && UsedResources.Count > 0) {
					foreach (HostResource UsedResources_item in UsedResources) {
						if (UsedResources_item != null) {
							size += ProtobufSizeCalculator.GetTagSize(12);
							size += ProtobufSizeCalculator.GetMessageSize(UsedResources_item, sizeCacheId);
						}
					}
				}
				if (APIRequests != 0) {
					size += ProtobufSizeCalculator.GetTagSize(13);
					size += ProtobufSizeCalculator.GetUInt32Size(APIRequests);
				}
				if (APIRequestsError != 0) {
					size += ProtobufSizeCalculator.GetTagSize(14);
					size += ProtobufSizeCalculator.GetUInt32Size(APIRequestsError);
				}
				if (APIRequestsFailed != 0) {
					size += ProtobufSizeCalculator.GetTagSize(15);
					size += ProtobufSizeCalculator.GetUInt32Size(APIRequestsFailed);
				}
				if (APIRequestsExecuting != 0) {
					size += ProtobufSizeCalculator.GetTagSize(16);
					size += ProtobufSizeCalculator.GetUInt32Size(APIRequestsExecuting);
				}
				if (APIRequestsQueued != 0) {
					size += ProtobufSizeCalculator.GetTagSize(17);
					size += ProtobufSizeCalculator.GetUInt32Size(APIRequestsQueued);
				}
				if (APIRequestsTime != 0) {
					size += ProtobufSizeCalculator.GetTagSize(18);
					size += ProtobufSizeCalculator.GetUInt32Size(APIRequestsTime);
				}
				// Only exactly 0 is skipped, so a negative timestamp is still counted.
				if (ServerUnixTimeUtc != 0) {
					size += ProtobufSizeCalculator.GetTagSize(19);
					size += ProtobufSizeCalculator.GetInt64Size(ServerUnixTimeUtc);
				}
				cachedSizeId = sizeCacheId;
				cachedSize = size;
				return size;
			}
		}

		public partial class RunningRoomsMax : IProtobufMessage {
			private object cachedSizeId;
			private int cachedSize;
			public string ExtendedRoomId { get { return _ExtendedRoomId; } set { _ExtendedRoomId = value; } }
			private string _ExtendedRoomId;
			public int OnlineCount { get { return _OnlineCount; } set { _OnlineCount = value; } }
			private int _OnlineCount;
			public List<KeyValue> RoomData { get { return _RoomData; } set { _RoomData = value; } }
			private List<KeyValue> _RoomData;
			public List<uint> OnlineUserIds { get { return _OnlineUserIds; } set { _OnlineUserIds = value; } }
			private List<uint> _OnlineUserIds;
			public List<string> OnlinePlayerTokens { get { return _OnlinePlayerTokens; } set { _OnlinePlayerTokens = value; } }
			private List<string> _OnlinePlayerTokens;

			/// <summary>
			/// Writes a room in tag order 1 to 5, leaving out null, zero and empty values. Each
			/// item of a list becomes its own tag-plus-value entry, so a room with three user ids
			/// writes tag 4 three times.
			/// </summary>
			public void Serialize(ProtobufWriter writer, object sizeCacheId) {
				if (ExtendedRoomId != null) {
					writer.WriteTag(1, WireType.LengthDelimited);
					writer.WriteString(ExtendedRoomId);
				}
				if (OnlineCount != 0) {
					writer.WriteTag(2, WireType.Varint);
					writer.WriteInt32(OnlineCount);
				}
				if (RoomData != null && RoomData.Count > 0) {
					foreach (KeyValue RoomData_item in RoomData) {
						if (RoomData_item != null) {
							writer.WriteTag(3, WireType.LengthDelimited);
							writer.WriteMessage(RoomData_item, sizeCacheId);
						}
					}
				}
				// User ids are value types, so there is no null check. Every id, 0 included, is
				// written as its own Varint after a tag-4 header rather than as one packed block.
				if (OnlineUserIds != null && OnlineUserIds.Count > 0) {
					foreach (uint OnlineUserIds_item in OnlineUserIds) {
						writer.WriteTag(4, WireType.Varint);
						writer.WriteUInt32(OnlineUserIds_item);
					}
				}
				// Null tokens are skipped, so the count decoded on the other side can be lower
				// than OnlinePlayerTokens.Count.
				if (OnlinePlayerTokens != null && OnlinePlayerTokens.Count > 0) {
					foreach (string OnlinePlayerTokens_item in OnlinePlayerTokens) {
						if (OnlinePlayerTokens_item != null) {
							writer.WriteTag(5, WireType.LengthDelimited);
							writer.WriteString(OnlinePlayerTokens_item);
						}
					}
				}
			}

			/// <summary>
			/// Decodes a room. Each repeated tag appends to a list created on its first entry, a
			/// repeated scalar tag keeps its last value, and unknown tags are skipped.
			/// </summary>
			public void Deserialize(ProtobufReader reader) {
				int tag; WireType wt;
				while (reader.ReadHeader(out tag, out wt)) {
					switch (tag) {
						case 1:
							if (wt == WireType.LengthDelimited) {
								ExtendedRoomId = reader.ReadString();
							} else {
								throw new ProtobufException.InvalidWireType(1, "ExtendedRoomId");
							}
							break;
						case 2:
							if (wt == WireType.Varint) {
								OnlineCount = reader.ReadInt32();
							} else {
								throw new ProtobufException.InvalidWireType(2, "OnlineCount");
							}
							break;
						case 3:
							if (wt == WireType.LengthDelimited) {
								if (RoomData == null) {
									RoomData = new List<KeyValue>();
								}
								RoomData.Add(reader.ReadMessage<KeyValue>(new KeyValue()));
							} else {
								throw new ProtobufException.InvalidWireType(3, "RoomData");
							}
							break;
						case 4:
							// Tag 4 is accepted only with the Varint wire type, one id per entry,
							// matching how Serialize writes it. A length-delimited block under tag
							// 4 throws InvalidWireType.
							if (wt == WireType.Varint) {
								if (OnlineUserIds == null) {
									OnlineUserIds = new List<uint>();
								}
								OnlineUserIds.Add(reader.ReadUInt32());
							} else {
								throw new ProtobufException.InvalidWireType(4, "OnlineUserIds");
							}
							break;
						case 5:
							if (wt == WireType.LengthDelimited) {
								if (OnlinePlayerTokens == null) {
									OnlinePlayerTokens = new List<string>();
								}
								OnlinePlayerTokens.Add(reader.ReadString());
							} else {
								throw new ProtobufException.InvalidWireType(5, "OnlinePlayerTokens");
							}
							break;

						default:
							reader.Skip(tag, wt);
							break;
					}
				}
			}
		}
	}
}
