/*
 * Message types and caller classes for two request-and-reply exchanges with a channel, plus the
 * arguments and reply for joining a cluster. The message types read fields from a ProtobufReader
 * by field number, check each known field's wire type and skip unknown ones. Where they write or
 * size themselves, they include only fields that differ from their default: null, false, zero or
 * an empty list. Sizes are cached against the identity of the sizeCacheId object passed in, and
 * nested messages receive the same id. The abstract callers build a request from their public
 * fields, send it through Channel.Call under a fixed method id, and turn the reply into T through
 * the subclass's Convert.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace PlayerEvriVex.Internal
{
	public abstract partial class Channel
	{
		public partial class ExchangeSteamSessionTicketResult : IProtobufMessage
		{
			/// <summary>
			/// Reads field headers until ReadHeader returns false. A known field number must arrive
			/// with its expected wire type, or InvalidProtobufStream is thrown with that number and
			/// the property name. Unknown numbers are skipped, so extra fields in the stream do not
			/// break reading. A field seen twice overwrites the earlier value, so the last one
			/// wins.
			/// </summary>
			public void Deserialize(ProtobufReader reader)
			{
				int fieldNumber;
				WireType wireType;
				while (reader.ReadHeader(out fieldNumber, out wireType))
				{
					switch (fieldNumber)
					{
						case 1:
						{
							if (wireType == WireType.LengthDelimited)
							{
								Token = reader.ReadString();
								break;
							}

							throw new ProtobufException.InvalidProtobufStream(1, "Token");
						}
						case 2:
						{
							if (wireType == WireType.LengthDelimited)
							{
								UserId = reader.ReadString();
								break;
							}

							throw new ProtobufException.InvalidProtobufStream(2, "UserId");
						}
						case 3:
						{
							if (wireType == WireType.Varint)
							{
								ShowBranding = reader.ReadBool();
								break;
							}

							throw new ProtobufException.InvalidProtobufStream(3, "ShowBranding");
						}
						case 4:
						{
							if (wireType == WireType.LengthDelimited)
							{
								GameFSRedirectMap = reader.ReadString();
								break;
							}

							throw new ProtobufException.InvalidProtobufStream(4, "GameFSRedirectMap");
						}
						case 5:
						{
							if (wireType == WireType.LengthDelimited)
							{
								PartnerId = reader.ReadString();
								break;
							}

							throw new ProtobufException.InvalidProtobufStream(5, "PartnerId");
						}
						case 6:
						{
							if (wireType == WireType.LengthDelimited)
							{
								// Each occurrence decodes into a fresh PlayerInsightState, so a
								// repeated field 6 replaces the earlier object rather than merging
								// into it.
								PlayerInsightState = reader.ReadMessage<Channel.PlayerInsightState>(new Channel.PlayerInsightState());
								break;
							}

							throw new ProtobufException.InvalidProtobufStream(6, "PlayerInsightState");
						}
						default:
						{
							reader.Skip(fieldNumber, wireType);
							break;
						}
					}
				}
			}

			/// <summary>
			/// Returns the cached size when called again with the same sizeCacheId object. Because
			/// == on object compares references, any other object forces a recount. A property
			/// changed after sizing under the same id leaves the old cached value in place, so
			/// reuse an id only while the message is unchanged.
			/// </summary>
			public int CalculateSize(object sizeCacheId)
			{
				if (cachedSizeId == sizeCacheId)
				{
					return cachedSize;
				}

				// Null strings, a false flag and a null nested message are treated as absent and
				// add nothing to the total.
				int size = 0;
				if ((null != Token))
				{
					size += (ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetStringSize(Token));
				}

				if ((null != UserId))
				{
					size += (ProtobufSizeCalculator.GetTagSize(2) + ProtobufSizeCalculator.GetStringSize(UserId));
				}

				// ShowBranding counts only when true. Under the standard encoding that is one tag
				// byte for field 3 plus one value byte, 2 bytes in all.
				if (ShowBranding)
				{
					size += (ProtobufSizeCalculator.GetTagSize(3) + ProtobufSizeCalculator.GetBoolSize(ShowBranding));
				}

				if ((null != GameFSRedirectMap))
				{
					size += (ProtobufSizeCalculator.GetTagSize(4) + ProtobufSizeCalculator.GetStringSize(GameFSRedirectMap));
				}

				if ((null != PartnerId))
				{
					size += (ProtobufSizeCalculator.GetTagSize(5) + ProtobufSizeCalculator.GetStringSize(PartnerId));
				}

				if (null != PlayerInsightState)
				{
					// The nested message is sized with the same sizeCacheId, so its own cache is
					// tied to this pass as well.
					size += (ProtobufSizeCalculator.GetTagSize(6) + ProtobufSizeCalculator.GetMessageSize(PlayerInsightState, sizeCacheId));
				}

				// Stores the id and the size together, so the next call with this id returns at
				// once.
				cachedSizeId = sizeCacheId;
				cachedSize = size;
				return size;
			}
		}

		/// <summary>
		/// Abstract caller for request 421: a subclass supplies Convert, the public fields are
		/// filled in, and the request is then sent either blocking through Call or with callbacks
		/// through CallAsync.
		/// </summary>
		public abstract class SteamConnectCaller<T>
		{
			public Channel Channel = null;
			/// <summary>
			/// Set by the first CallAsync and cleared nowhere in this class, so one instance serves
			/// at most one asynchronous call. Call neither checks nor sets it.
			/// </summary>
			private bool inUse = false;
			/// <summary>
			/// Stored by CallAsync, so that the private success handler can hand on the converted
			/// result.
			/// </summary>
			private Callback<T> onSuccess = null;
			public string GameId;
			public string SteamAppId;
			public string SteamSessionTicket;
			/// <summary>
			/// Each public field is read at the moment Call or CallAsync builds the request, so all
			/// of them need to be set beforehand.
			/// </summary>
			public List<string> PlayerInsightSegments;
			public string ClientAPI;
			public Dictionary<string, string> ClientInfo;

			/// <summary>
			/// Maps the raw reply into the caller's result type. Both the blocking path and the
			/// callback path go through it.
			/// </summary>
			public abstract T Convert(ExchangeSteamSessionTicketResult output);

			/// <summary>
			/// Sends request 421 and converts the reply. ClientInfo passes through
			/// DictionaryConverter.Convert before it is placed on the request, while the other
			/// fields are assigned directly.
			/// </summary>
			public T Call()
			{
				return Convert(Channel.Call<ExchangeSteamSessionTicketRequest, ExchangeSteamSessionTicketResult, PlayerIOError>(421,
					new ExchangeSteamSessionTicketRequest()
					{
						GameId = GameId,
						SteamAppId = SteamAppId,
						SteamSessionTicket = SteamSessionTicket,
						PlayerInsightSegments = PlayerInsightSegments,
						ClientAPI = ClientAPI,
						ClientInfo = DictionaryConverter.Convert(ClientInfo),
					}));
			}

			/// <summary>
			/// Builds the same request as Call, but the reply goes to success, which converts it
			/// before calling onSuccess. onError is handed to Channel.Call unchanged. A second
			/// CallAsync on the same instance throws before anything is sent.
			/// </summary>
			public void CallAsync(Callback<T> onSuccess, Callback<PlayerIOError> onError)
			{
				if (!inUse)
				{
					inUse = true;
					this.onSuccess = onSuccess;
					Channel.Call<ExchangeSteamSessionTicketRequest, ExchangeSteamSessionTicketResult, PlayerIOError>(421,
						new ExchangeSteamSessionTicketRequest()
						{
							GameId = GameId,
							SteamAppId = SteamAppId,
							SteamSessionTicket = SteamSessionTicket,
							PlayerInsightSegments = PlayerInsightSegments,
							ClientAPI = ClientAPI,
							ClientInfo = DictionaryConverter.Convert(ClientInfo),
						}, success, onError);
				}
				else
				{
					throw new System.Exception("Caller already in use");
				}
			}

			/// <summary>
			/// Convert runs even when onSuccess is null. The result is then simply discarded.
			/// </summary>
			void success(ExchangeSteamSessionTicketResult output)
			{
				T value = Convert(output);
				if (null != onSuccess)
				{
					onSuccess(value);
				}
			}
		}

		/// <summary>
		/// Request with no fields: it writes nothing, drops every field it reads, and sizes to 0.
		/// </summary>
		public class SimpleUserGetSecureLoginInfoArgs : IProtobufMessage
		{
			private object cachedSizeId;
			private int cachedSize;

			public void Serialize(ProtobufWriter writer, object sizeCacheId)
			{
			}

			public void Deserialize(ProtobufReader reader)
			{
				int fieldNumber;
				WireType wireType;
				while (reader.ReadHeader(out fieldNumber, out wireType))
				{
					// Every field present is skipped, so input that carries data is accepted and
					// ignored rather than rejected.
					reader.Skip(fieldNumber, wireType);
				}
			}

			public int CalculateSize(object sizeCacheId)
			{
				if (cachedSizeId == sizeCacheId)
				{
					return cachedSize;
				}

				int size = 0;
				cachedSizeId = sizeCacheId;
				cachedSize = size;
				return size;
			}
		}

		/// <summary>
		/// Reply with PublicKey as raw bytes in field 1 and Nonce as a string in field 2. Both stay
		/// null until they are read.
		/// </summary>
		public class SimpleUserGetSecureLoginInfoOutput : IProtobufMessage
		{
			private object cachedSizeId;
			private int cachedSize;

			private byte[] publicKey = null;
			public byte[] PublicKey
			{
				get
				{
					return publicKey;
				}
				set
				{
					publicKey = value;
				}
			}

			private string nonce = null;
			public string Nonce
			{
				get
				{
					return nonce;
				}
				set
				{
					nonce = value;
				}
			}

			/// <summary>
			/// Null fields are left out. An empty but non-null array or string is still written, as
			/// a tag followed by a zero length.
			/// </summary>
			public void Serialize(ProtobufWriter writer, object sizeCacheId)
			{
				if ((null != PublicKey))
				{
					writer.WriteTag(1, WireType.LengthDelimited);
					writer.WriteBytes(PublicKey);
				}

				if ((null != Nonce))
				{
					writer.WriteTag(2, WireType.LengthDelimited);
					writer.WriteString(Nonce);
				}
			}

			public void Deserialize(ProtobufReader reader)
			{
				int fieldNumber;
				WireType wireType;
				while (reader.ReadHeader(out fieldNumber, out wireType))
				{
					switch (fieldNumber)
					{
						case 1:
						{
							if (wireType == WireType.LengthDelimited)
							{
								PublicKey = reader.ReadBytes();
								break;
							}

							throw new ProtobufException.InvalidProtobufStream(1, "PublicKey");
						}
						case 2:
						{
							if (wireType == WireType.LengthDelimited)
							{
								Nonce = reader.ReadString();
								break;
							}

							throw new ProtobufException.InvalidProtobufStream(2, "Nonce");
						}
						default:
						{
							reader.Skip(fieldNumber, wireType);
							break;
						}
					}
				}
			}

			/// <summary>
			/// Counts the same fields under the same null checks as Serialize, so the two agree.
			/// Under the standard encoding, a 32-byte PublicKey takes 1 tag byte, 1 length byte and
			/// 32 data bytes on the wire, 34 in all.
			/// </summary>
			public int CalculateSize(object sizeCacheId)
			{
				if (cachedSizeId == sizeCacheId)
				{
					return cachedSize;
				}

				int size = 0;
				if ((null != PublicKey))
				{
					size += (ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetBytesSize(PublicKey));
				}

				if ((null != Nonce))
				{
					size += (ProtobufSizeCalculator.GetTagSize(2) + ProtobufSizeCalculator.GetStringSize(Nonce));
				}

				cachedSizeId = sizeCacheId;
				cachedSize = size;
				return size;
			}
		}

		/// <summary>
		/// Caller for request 424 that follows the SteamConnectCaller pattern. The request carries
		/// no arguments, so Channel is the only field the send uses.
		/// </summary>
		public abstract class SimpleUserGetSecureLoginInfoCaller<T>
		{
			public Channel Channel = null;
			/// <summary>
			/// The same one-shot guard as in SteamConnectCaller: set by CallAsync and cleared
			/// nowhere in this class.
			/// </summary>
			private bool inUse = false;
			private Callback<T> onSuccess = null;

			public abstract T Convert(Channel.SimpleUserGetSecureLoginInfoOutput output);

			public T Call()
			{
				// Sends an empty args message, so the whole result comes from the reply through
				// Convert.
				return Convert(Channel.Call<Channel.SimpleUserGetSecureLoginInfoArgs, Channel.SimpleUserGetSecureLoginInfoOutput, PlayerIOError>(424,
					new Channel.SimpleUserGetSecureLoginInfoArgs()));
			}

			public void CallAsync(Callback<T> onSuccess, Callback<PlayerIOError> onError)
			{
				if (!inUse)
				{
					inUse = true;
					this.onSuccess = onSuccess;
					Channel.Call<Channel.SimpleUserGetSecureLoginInfoArgs, Channel.SimpleUserGetSecureLoginInfoOutput, PlayerIOError>(424,
						new Channel.SimpleUserGetSecureLoginInfoArgs()
						{
						}, success, onError);
				}
				else
				{
					throw new System.Exception("Caller already in use");
				}
			}

			/// <summary>
			/// As in SteamConnectCaller, Convert runs before the null check on onSuccess.
			/// </summary>
			void success(Channel.SimpleUserGetSecureLoginInfoOutput output)
			{
				T value = Convert(output);
				if (null != onSuccess)
				{
					onSuccess(value);
				}
			}
		}

		/// <summary>
		/// Message holding an access key string, a development flag, a list of ports, and
		/// machine-description strings and counters. Its field numbers are 1 to 5 and 10 to 18.
		/// </summary>
		public class JoinClusterArgs : IProtobufMessage
		{
			private object cachedSizeId;
			private int cachedSize;

			private string clusterAccessKey = null;
			public string ClusterAccessKey
			{
				get
				{
					return clusterAccessKey;
				}
				set
				{
					clusterAccessKey = value;
				}
			}

			/// <summary>
			/// False counts as not sent, because Serialize writes field 2 only when the flag is
			/// true. A reader therefore cannot tell false from absent.
			/// </summary>
			private bool isDevelopmentServer = false;
			public bool IsDevelopmentServer
			{
				get
				{
					return isDevelopmentServer;
				}
				set
				{
					isDevelopmentServer = value;
				}
			}

			/// <summary>
			/// A null list and an empty list both produce no port entries. After Deserialize on a
			/// new instance, the list stays null unless at least one field 3 arrived.
			/// </summary>
			private List<int> ports = null;
			public List<int> Ports
			{
				get
				{
					return ports;
				}
				set
				{
					ports = value;
				}
			}

			private string machineName = null;
			public string MachineName
			{
				get
				{
					return machineName;
				}
				set
				{
					machineName = value;
				}
			}

			private string version = null;
			public string Version
			{
				get
				{
					return version;
				}
				set
				{
					version = value;
				}
			}

			private string machineId = null;
			public string MachineId
			{
				get
				{
					return machineId;
				}
				set
				{
					machineId = value;
				}
			}

			private string os = null;
			public string Os
			{
				get
				{
					return os;
				}
				set
				{
					os = value;
				}
			}

			private string cpu = null;
			public string Cpu
			{
				get
				{
					return cpu;
				}
				set
				{
					cpu = value;
				}
			}

			/// <summary>
			/// Like every uint field here, 0 means unset: it is neither written nor counted, so a
			/// real value of zero reads back as the default.
			/// </summary>
			private uint cpuCores = 0;
			public uint CpuCores
			{
				get
				{
					return cpuCores;
				}
				set
				{
					cpuCores = value;
				}
			}

			private uint cpuLogicalCores = 0;
			public uint CpuLogicalCores
			{
				get
				{
					return cpuLogicalCores;
				}
				set
				{
					cpuLogicalCores = value;
				}
			}

			private uint cpuAddressWidth = 0;
			public uint CpuAddressWidth
			{
				get
				{
					return cpuAddressWidth;
				}
				set
				{
					cpuAddressWidth = value;
				}
			}

			private uint cpuMaxClockSpeed = 0;
			public uint CpuMaxClockSpeed
			{
				get
				{
					return cpuMaxClockSpeed;
				}
				set
				{
					cpuMaxClockSpeed = value;
				}
			}

			private uint ramMegabytes = 0;
			public uint RamMegabytes
			{
				get
				{
					return ramMegabytes;
				}
				set
				{
					ramMegabytes = value;
				}
			}

			private uint ramSpeed = 0;
			public uint RamSpeed
			{
				get
				{
					return ramSpeed;
				}
				set
				{
					ramSpeed = value;
				}
			}

			public void Serialize(ProtobufWriter writer, object sizeCacheId)
			{
				if ((null != ClusterAccessKey))
				{
					writer.WriteTag(1, WireType.LengthDelimited);
					writer.WriteString(ClusterAccessKey);
				}

				if (IsDevelopmentServer)
				{
					writer.WriteTag(2, WireType.Varint);
					writer.WriteBool(IsDevelopmentServer);
				}

				// Ports is written unpacked, with one tag 3 and one varint per element. So [8184,
				// 8185] becomes two separate tag-value pairs, not one length-delimited block.
				if ((null != Ports) && Ports.Count > 0)
				{
					foreach (int item in Ports)
					{
						writer.WriteTag(3, WireType.Varint);
						writer.WriteInt32(item);
					}
				}

				if ((null != MachineName))
				{
					writer.WriteTag(4, WireType.LengthDelimited);
					writer.WriteString(MachineName);
				}

				if ((null != Version))
				{
					writer.WriteTag(5, WireType.LengthDelimited);
					writer.WriteString(Version);
				}

				// Numbering jumps to 10 here. Field numbers 6 to 9 are neither written nor read by
				// this class.
				if ((null != MachineId))
				{
					writer.WriteTag(10, WireType.LengthDelimited);
					writer.WriteString(MachineId);
				}

				if ((null != Os))
				{
					writer.WriteTag(11, WireType.LengthDelimited);
					writer.WriteString(Os);
				}

				if ((null != Cpu))
				{
					writer.WriteTag(12, WireType.LengthDelimited);
					writer.WriteString(Cpu);
				}

				if (0u != CpuCores)
				{
					writer.WriteTag(13, WireType.Varint);
					writer.WriteUInt32(CpuCores);
				}

				if (0u != CpuLogicalCores)
				{
					writer.WriteTag(14, WireType.Varint);
					writer.WriteUInt32(CpuLogicalCores);
				}

				if (0u != CpuAddressWidth)
				{
					writer.WriteTag(15, WireType.Varint);
					writer.WriteUInt32(CpuAddressWidth);
				}

				if (0u != CpuMaxClockSpeed)
				{
					writer.WriteTag(16, WireType.Varint);
					writer.WriteUInt32(CpuMaxClockSpeed);
				}

				if (0u != RamMegabytes)
				{
					writer.WriteTag(17, WireType.Varint);
					writer.WriteUInt32(RamMegabytes);
				}

				if (0u != RamSpeed)
				{
					writer.WriteTag(18, WireType.Varint);
					writer.WriteUInt32(RamSpeed);
				}
			}

			/// <summary>
			/// Fills properties in whatever order fields arrive. Scalars take the last value seen,
			/// while Ports collects every occurrence. Properties absent from the stream keep their
			/// current values, so an instance that is read into again keeps its old data.
			/// </summary>
			public void Deserialize(ProtobufReader reader)
			{
				int fieldNumber;
				WireType wireType;
				while (reader.ReadHeader(out fieldNumber, out wireType))
				{
					switch (fieldNumber)
					{
						case 1:
						{
							if (wireType == WireType.LengthDelimited)
							{
								ClusterAccessKey = reader.ReadString();
								break;
							}

							throw new ProtobufException.InvalidProtobufStream(1, "ClusterAccessKey");
						}
						case 2:
						{
							if (wireType == WireType.Varint)
							{
								IsDevelopmentServer = reader.ReadBool();
								break;
							}

							throw new ProtobufException.InvalidProtobufStream(2, "IsDevelopmentServer");
						}
						case 3:
						{
							// Only the unpacked Varint form is accepted. A packed,
							// length-delimited field 3 throws InvalidProtobufStream.
							if (wireType == WireType.Varint)
							{
								// The list is created on the first port read only. If Ports was
								// already set before Deserialize, the ports read are appended to
								// that list.
								if (null == Ports)
								{
									Ports = new List<int>();
								}

								Ports.Add(reader.ReadInt32());
							break;
							}

							throw new ProtobufException.InvalidProtobufStream(3, "Ports");
						}
						case 4:
						{
							if (wireType == WireType.LengthDelimited)
							{
								MachineName = reader.ReadString();
								break;
							}

							throw new ProtobufException.InvalidProtobufStream(4, "MachineName");
						}
						case 5:
						{
							if (wireType == WireType.LengthDelimited)
							{
								Version = reader.ReadString();
								break;
							}

							throw new ProtobufException.InvalidProtobufStream(5, "Version");
						}
						case 10:
						{
							if (wireType == WireType.LengthDelimited)
							{
								MachineId = reader.ReadString();
								break;
							}

							throw new ProtobufException.InvalidProtobufStream(10, "MachineId");
						}
						case 11:
						{
							if (wireType == WireType.LengthDelimited)
							{
								Os = reader.ReadString();
								break;
							}

							throw new ProtobufException.InvalidProtobufStream(11, "os");
						}
						case 12:
						{
							if (wireType == WireType.LengthDelimited)
							{
								Cpu = reader.ReadString();
								break;
							}

							throw new ProtobufException.InvalidProtobufStream(12, "cpu");
						}
						case 13:
						{
							if (wireType == WireType.Varint)
							{
								CpuCores = reader.ReadUInt32();
								break;
							}

							throw new ProtobufException.InvalidProtobufStream(13, "cpuCores");
						}
						case 14:
						{
							if (wireType == WireType.Varint)
							{
								CpuLogicalCores = reader.ReadUInt32();
								break;
							}

							throw new ProtobufException.InvalidProtobufStream(14, "cpuLogicalCores");
						}
						case 15:
						{
							if (wireType == WireType.Varint)
							{
								CpuAddressWidth = reader.ReadUInt32();
								break;
							}

							throw new ProtobufException.InvalidProtobufStream(15, "cpuAddressWidth");
						}
						case 16:
						{
							if (wireType == WireType.Varint)
							{
								CpuMaxClockSpeed = reader.ReadUInt32();
								break;
							}

							throw new ProtobufException.InvalidProtobufStream(16, "cpuMaxClockSpeed");
						}
						case 17:
						{
							if (wireType == WireType.Varint)
							{
								RamMegabytes = reader.ReadUInt32();
								break;
							}

							throw new ProtobufException.InvalidProtobufStream(17, "ramMegabytes");
						}
						case 18:
						{
							if (wireType == WireType.Varint)
							{
								RamSpeed = reader.ReadUInt32();
								break;
							}

							throw new ProtobufException.InvalidProtobufStream(18, "ramSpeed");
						}
						default:
						{
							reader.Skip(fieldNumber, wireType);
							break;
						}
					}
				}
			}

			/// <summary>
			/// Mirrors Serialize condition for condition. A field added to one method must be added
			/// to the other, or the reported size will not match the bytes written. Example under
			/// standard varint sizes: Ports [8184, 8185] adds 1 + 2 twice, 6 bytes, because field 3
			/// has a one-byte tag and each value lies between 128 and 16383 and so takes two varint
			/// bytes.
			/// </summary>
			public int CalculateSize(object sizeCacheId)
			{
				if (cachedSizeId == sizeCacheId)
				{
					return cachedSize;
				}

				int size = 0;
				if ((null != ClusterAccessKey))
				{
					size += (ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetStringSize(ClusterAccessKey));
				}

				if (IsDevelopmentServer)
				{
					size += (ProtobufSizeCalculator.GetTagSize(2) + ProtobufSizeCalculator.GetBoolSize(IsDevelopmentServer));
				}

				if ((null != Ports) && Ports.Count > 0)
				{
					foreach (var element in Ports)
					{
						size += (ProtobufSizeCalculator.GetTagSize(3) + ProtobufSizeCalculator.GetInt32Size(element));
					}
				}

				if ((null != MachineName))
				{
					size += (ProtobufSizeCalculator.GetTagSize(4) + ProtobufSizeCalculator.GetStringSize(MachineName));
				}

				if ((null != Version))
				{
					size += (ProtobufSizeCalculator.GetTagSize(5) + ProtobufSizeCalculator.GetStringSize(Version));
				}

				if ((null != MachineId))
				{
					size += (ProtobufSizeCalculator.GetTagSize(10) + ProtobufSizeCalculator.GetStringSize(MachineId));
				}

				if ((null != Os))
				{
					size += (ProtobufSizeCalculator.GetTagSize(11) + ProtobufSizeCalculator.GetStringSize(Os));
				}

				if ((null != Cpu))
				{
					size += (ProtobufSizeCalculator.GetTagSize(12) + ProtobufSizeCalculator.GetStringSize(Cpu));
				}

				if (0u != CpuCores)
				{
					size += (ProtobufSizeCalculator.GetTagSize(13) + ProtobufSizeCalculator.GetUInt32Size(CpuCores));
				}

				if (0u != CpuLogicalCores)
				{
					size += (ProtobufSizeCalculator.GetTagSize(14) + ProtobufSizeCalculator.GetUInt32Size(CpuLogicalCores));
				}

				if (0u != CpuAddressWidth)
				{
					size += (ProtobufSizeCalculator.GetTagSize(15) + ProtobufSizeCalculator.GetUInt32Size(CpuAddressWidth));
				}

				if (0u != CpuMaxClockSpeed)
				{
					size += (ProtobufSizeCalculator.GetTagSize(16) + ProtobufSizeCalculator.GetUInt32Size(CpuMaxClockSpeed));
				}

				if (0u != RamMegabytes)
				{
					size += (ProtobufSizeCalculator.GetTagSize(17) + ProtobufSizeCalculator.GetUInt32Size(RamMegabytes));
				}

				if (0u != RamSpeed)
				{
					size += (ProtobufSizeCalculator.GetTagSize(18) + ProtobufSizeCalculator.GetUInt32Size(RamSpeed));
				}

				cachedSizeId = sizeCacheId;
				cachedSize = size;
				return size;
			}
		}

		public partial class JoinClusterOutput : IProtobufMessage
		{
			/// <summary>
			/// Size-cache slots in the same pattern as the other messages. Serialize below does not
			/// read them.
			/// </summary>
			private object cachedSizeId;
			private int cachedSize;

			private string instanceId = null;
			public string InstanceId
			{
				get
				{
					return instanceId;
				}
				set
				{
					instanceId = value;
				}
			}

			private string joinedClusterName = null;
			public string JoinedClusterName
			{
				get
				{
					return joinedClusterName;
				}
				set
				{
					joinedClusterName = value;
				}
			}

			private uint maxPlayersPerRoom = 0;
			public uint MaxPlayersPerRoom
			{
				get
				{
					return maxPlayersPerRoom;
				}
				set
				{
					maxPlayersPerRoom = value;
				}
			}

			private uint maxCPUWatchTime = 0;
			public uint MaxCPUWatchTime
			{
				get
				{
					return maxCPUWatchTime;
				}
				set
				{
					maxCPUWatchTime = value;
				}
			}

			private uint maxRoomMB = 0;
			public uint MaxRoomMB
			{
				get
				{
					return maxRoomMB;
				}
				set
				{
					maxRoomMB = value;
				}
			}

			private bool codescanGameCode = false;
			public bool CodescanGameCode
			{
				get
				{
					return codescanGameCode;
				}
				set
				{
					codescanGameCode = value;
				}
			}

			private byte[] encryptionKey = null;
			public byte[] EncryptionKey
			{
				get
				{
					return encryptionKey;
				}
				set
				{
					encryptionKey = value;
				}
			}

			private List<RoomEndpoint> validEndpoints = null;
			public List<RoomEndpoint> ValidEndpoints
			{
				get
				{
					return validEndpoints;
				}
				set
				{
					validEndpoints = value;
				}
			}

			private string developmentServerRequiredVersion = null;
			public string DevelopmentServerRequiredVersion
			{
				get
				{
					return developmentServerRequiredVersion;
				}
				set
				{
					developmentServerRequiredVersion = value;
				}
			}

			private string developmentServerLatestVersion = null;
			public string DevelopmentServerLatestVersion
			{
				get
				{
					return developmentServerLatestVersion;
				}
				set
				{
					developmentServerLatestVersion = value;
				}
			}

			private string developmentServerDownloadUrl = null;
			public string DevelopmentServerDownloadUrl
			{
				get
				{
					return developmentServerDownloadUrl;
				}
				set
				{
					developmentServerDownloadUrl = value;
				}
			}

			private string developmentServerReleaseNotes = null;
			public string DevelopmentServerReleaseNotes
			{
				get
				{
					return developmentServerReleaseNotes;
				}
				set
				{
					developmentServerReleaseNotes = value;
				}
			}

			private List<string> apiEndpoints = null;
			public List<string> APIEndpoints
			{
				get
				{
					return apiEndpoints;
				}
				set
				{
					apiEndpoints = value;
				}
			}

			private uint maxRoomCloseAPIRequests = 0;
			public uint MaxRoomCloseAPIRequests
			{
				get
				{
					return maxRoomCloseAPIRequests;
				}
				set
				{
					maxRoomCloseAPIRequests = value;
				}
			}

			private string apiServerName = null;
			public string ApiServerName
			{
				get
				{
					return apiServerName;
				}
				set
				{
					apiServerName = value;
				}
			}

			private string apiServerVersion = null;
			public string ApiServerVersion
			{
				get
				{
					return apiServerVersion;
				}
				set
				{
					apiServerVersion = value;
				}
			}

			private string activityLog = null;
			public string ActivityLog
			{
				get
				{
					return activityLog;
				}
				set
				{
					activityLog = value;
				}
			}

			/// <summary>
			/// Writes fields 1 to 17 in number order, skipping null strings and arrays, false
			/// flags, zero counters, and null or empty lists. Only the nested RoomEndpoint messages
			/// receive sizeCacheId.
			/// </summary>
			public void Serialize(ProtobufWriter writer, object sizeCacheId)
			{
				if ((null != InstanceId))
				{
					writer.WriteTag(1, WireType.LengthDelimited);
					writer.WriteString(InstanceId);
				}

				if ((null != JoinedClusterName))
				{
					writer.WriteTag(2, WireType.LengthDelimited);
					writer.WriteString(JoinedClusterName);
				}

				if (0u != MaxPlayersPerRoom)
				{
					writer.WriteTag(3, WireType.Varint);
					writer.WriteUInt32(MaxPlayersPerRoom);
				}

				if (0u != MaxCPUWatchTime)
				{
					writer.WriteTag(4, WireType.Varint);
					writer.WriteUInt32(MaxCPUWatchTime);
				}

				if (0u != MaxRoomMB)
				{
					writer.WriteTag(5, WireType.Varint);
					writer.WriteUInt32(MaxRoomMB);
				}

				if (CodescanGameCode)
				{
					writer.WriteTag(6, WireType.Varint);
					writer.WriteBool(CodescanGameCode);
				}

				if ((null != EncryptionKey))
				{
					writer.WriteTag(7, WireType.LengthDelimited);
					writer.WriteBytes(EncryptionKey);
				}

				if ((null != ValidEndpoints) && ValidEndpoints.Count > 0)
				{
					foreach (var element in ValidEndpoints)
					{
						// Null entries are skipped, so a reader can get fewer endpoints back than
						// ValidEndpoints.Count.
						if (null != element)
						{
							writer.WriteTag(8, WireType.LengthDelimited);
							writer.WriteMessage(element, sizeCacheId);
						}
					}
				}

				if ((null != DevelopmentServerRequiredVersion))
				{
					writer.WriteTag(9, WireType.LengthDelimited);
					writer.WriteString(DevelopmentServerRequiredVersion);
				}

				if ((null != DevelopmentServerLatestVersion))
				{
					writer.WriteTag(10, WireType.LengthDelimited);
					writer.WriteString(DevelopmentServerLatestVersion);
				}

				if ((null != DevelopmentServerDownloadUrl))
				{
					writer.WriteTag(11, WireType.LengthDelimited);
					writer.WriteString(DevelopmentServerDownloadUrl);
				}

				if ((null != DevelopmentServerReleaseNotes))
				{
					writer.WriteTag(12, WireType.LengthDelimited);
					writer.WriteString(DevelopmentServerReleaseNotes);
				}

				if ((null != APIEndpoints) && APIEndpoints.Count > 0)
				{
					foreach (var element in APIEndpoints)
					{
						// Null entries are dropped here too: each non-null string gets its own tag
						// 13, so ["a", null, "b"] writes two fields.
						if (null != element)
						{
							writer.WriteTag(13, WireType.LengthDelimited);
							writer.WriteString(element);
						}
					}
				}

				if (0u != MaxRoomCloseAPIRequests)
				{
					writer.WriteTag(14, WireType.Varint);
					writer.WriteUInt32(MaxRoomCloseAPIRequests);
				}

				if ((null != ApiServerName))
				{
					writer.WriteTag(15, WireType.LengthDelimited);
					writer.WriteString(ApiServerName);
				}

				if ((null != ApiServerVersion))
				{
					writer.WriteTag(16, WireType.LengthDelimited);
					writer.WriteString(ApiServerVersion);
				}

				if ((null != ActivityLog))
				{
					writer.WriteTag(17, WireType.LengthDelimited);
					writer.WriteString(ActivityLog);
				}
			}
		}
	}
}
#pragma warning restore 1591, 1573, 0612
