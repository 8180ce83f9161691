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
			/// Reads fields in whatever order they arrive until the reader runs out of headers. A
			/// repeated scalar field overwrites the earlier value, unknown field numbers are
			/// skipped so newer senders stay readable, and a known number with the wrong wire type
			/// throws, naming the field.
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
								PlayerInsightState = reader.ReadMessage<Channel.identifier136>(new Channel.identifier136());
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
			/// The result is cached per pass, keyed by the reference identity of sizeCacheId, so a
			/// caller must pass a fresh object whenever any field may have changed, or the old size
			/// comes back. Every condition below must match the one that writes the same field, or
			/// the length prefixes written around this message will disagree with the bytes that
			/// follow.
			/// </summary>
			public int CalculateSize(object sizeCacheId)
			{
				if (cachedSizeId == sizeCacheId)
				{
					return cachedSize;
				}

				int size = 0;
				if ((null != Token))
				{
					size += (ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetStringSize(Token));
				}

				if ((null != UserId))
				{
					size += (ProtobufSizeCalculator.GetTagSize(2) + ProtobufSizeCalculator.GetStringSize(UserId));
				}

				// A false bool costs nothing on the wire, because the reader leaves the default of
				// false in place when the field is absent.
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
					// The same sizeCacheId goes down to the nested message so that its own cache
					// belongs to the same pass.
					size += (ProtobufSizeCalculator.GetTagSize(6) + ProtobufSizeCalculator.GetMessageSize(PlayerInsightState, sizeCacheId));
				}

				cachedSizeId = sizeCacheId;
				cachedSize = size;
				return size;
			}
		}

		/// <summary>
		/// Typed wrapper around remote method 421. A subclass supplies Convert, which turns the raw
		/// reply into the caller's type.
		/// </summary>
		public abstract class identifier681<T>
		{
			public Channel Channel = null;
			private bool inUse = false;
			private Callback<T> onSuccess = null;
			public string GameId;
			public string SteamAppId;
			public string SteamSessionTicket;
			public List<string> PlayerInsightSegments;
			public string ClientAPI;
			public Dictionary<string, string> ClientInfo;

			public abstract T Convert(ExchangeSteamSessionTicketResult output);

			/// <summary>
			/// Blocking form. The request is built fresh from the public fields at call time, so
			/// changing them afterwards has no effect on a request already sent.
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
			/// Each instance accepts one asynchronous call, because inUse is set here and nothing
			/// in this class clears it. A second call throws before any request is sent.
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
			/// Convert runs before onSuccess is checked, so a reply is always converted even when
			/// no success callback was given.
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
		/// Request with no fields. It writes zero bytes and skips whatever fields it is sent.
		/// </summary>
		public class identifier682 : IProtobufMessage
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
		/// Reply to method 424. Both fields are optional, and a null field is left out of the
		/// output entirely rather than written as empty.
		/// </summary>
		public class identifier683 : IProtobufMessage
		{
			private object cachedSizeId;
			private int cachedSize;

			private byte[] publicKey = null;
			public byte[] identifier684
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
			public string identifier685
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

			public void Serialize(ProtobufWriter writer, object sizeCacheId)
			{
				// A zero-length array is not null, so it is still written as a tag followed by a
				// zero length. The reader then gets an empty array back, not null.
				if ((null != identifier684))
				{
					writer.WriteTag(1, WireType.LengthDelimited);
					writer.WriteBytes(identifier684);
				}

				if ((null != identifier685))
				{
					writer.WriteTag(2, WireType.LengthDelimited);
					writer.WriteString(identifier685);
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
								identifier684 = reader.ReadBytes();
								break;
							}

							throw new ProtobufException.InvalidProtobufStream(1, "PublicKey");
						}
						case 2:
						{
							if (wireType == WireType.LengthDelimited)
							{
								identifier685 = reader.ReadString();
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

			public int CalculateSize(object sizeCacheId)
			{
				if (cachedSizeId == sizeCacheId)
				{
					return cachedSize;
				}

				int size = 0;
				if ((null != identifier684))
				{
					size += (ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetBytesSize(identifier684));
				}

				if ((null != identifier685))
				{
					size += (ProtobufSizeCalculator.GetTagSize(2) + ProtobufSizeCalculator.GetStringSize(identifier685));
				}

				cachedSizeId = sizeCacheId;
				cachedSize = size;
				return size;
			}
		}

		/// <summary>
		/// Same pattern as the method 421 wrapper, but for method 424, which takes an empty
		/// request.
		/// </summary>
		public abstract class identifier686<T>
		{
			public Channel Channel = null;
			private bool inUse = false;
			private Callback<T> onSuccess = null;

			public abstract T Convert(Channel.identifier683 output);

			public T Call()
			{
				return Convert(Channel.Call<Channel.identifier682, Channel.identifier683, PlayerIOError>(424,
					new Channel.identifier682()));
			}

			public void CallAsync(Callback<T> onSuccess, Callback<PlayerIOError> onError)
			{
				if (!inUse)
				{
					inUse = true;
					this.onSuccess = onSuccess;
					Channel.Call<Channel.identifier682, Channel.identifier683, PlayerIOError>(424,
						new Channel.identifier682()
						{
						}, success, onError);
				}
				else
				{
					throw new System.Exception("Caller already in use");
				}
			}

			void success(Channel.identifier683 output)
			{
				T value = Convert(output);
				if (null != onSuccess)
				{
					onSuccess(value);
				}
			}
		}

		public class identifier687 : IProtobufMessage
		{
			private object cachedSizeId;
			private int cachedSize;

			private string clusterAccessKey = null;
			public string identifier688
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

			private bool isDevelopmentServer = false;
			public bool identifier689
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

			private List<int> ports = null;
			public List<int> identifier690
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
			public string identifier691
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
			public string identifier692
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
			public string identifier693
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
			public string identifier694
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
			public string identifier695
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

			private uint cpuCores = 0;
			public uint identifier696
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
			public uint identifier697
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
			public uint identifier698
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
			public uint identifier699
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
			public uint identifier700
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
			public uint identifier701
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

			/// <summary>
			/// Scalars equal to their defaults (false, 0) and null references are left out. The
			/// reader's field defaults are the same, so a round trip keeps the values, although it
			/// cannot tell "unset" from "zero".
			/// </summary>
			public void Serialize(ProtobufWriter writer, object sizeCacheId)
			{
				if ((null != identifier688))
				{
					writer.WriteTag(1, WireType.LengthDelimited);
					writer.WriteString(identifier688);
				}

				if (identifier689)
				{
					writer.WriteTag(2, WireType.Varint);
					writer.WriteBool(identifier689);
				}

				// Ports are written unpacked, one tag per element. A null list and an empty list
				// both produce no bytes, and both come back as null after decoding.
				if ((null != identifier690) && identifier690.Count > 0)
				{
					foreach (int item in identifier690)
					{
						writer.WriteTag(3, WireType.Varint);
						writer.WriteInt32(item);
					}
				}

				if ((null != identifier691))
				{
					writer.WriteTag(4, WireType.LengthDelimited);
					writer.WriteString(identifier691);
				}

				if ((null != identifier692))
				{
					writer.WriteTag(5, WireType.LengthDelimited);
					writer.WriteString(identifier692);
				}

				if ((null != identifier693))
				{
					// Field numbers jump from 5 to 10. The numbers are part of the wire contract
					// with the server and must not be renumbered to close the gap.
					writer.WriteTag(10, WireType.LengthDelimited);
					writer.WriteString(identifier693);
				}

				if ((null != identifier694))
				{
					writer.WriteTag(11, WireType.LengthDelimited);
					writer.WriteString(identifier694);
				}

				if ((null != identifier695))
				{
					writer.WriteTag(12, WireType.LengthDelimited);
					writer.WriteString(identifier695);
				}

				if (0u != identifier696)
				{
					writer.WriteTag(13, WireType.Varint);
					writer.WriteUInt32(identifier696);
				}

				if (0u != identifier697)
				{
					writer.WriteTag(14, WireType.Varint);
					writer.WriteUInt32(identifier697);
				}

				if (0u != identifier698)
				{
					writer.WriteTag(15, WireType.Varint);
					writer.WriteUInt32(identifier698);
				}

				// From field 16 on, the tag needs two bytes instead of one. The tag is (16 << 3) |
				// 0 = 128, which no longer fits in seven bits. Fields 1 to 15 need only one byte.
				if (0u != identifier699)
				{
					writer.WriteTag(16, WireType.Varint);
					writer.WriteUInt32(identifier699);
				}

				if (0u != identifier700)
				{
					writer.WriteTag(17, WireType.Varint);
					writer.WriteUInt32(identifier700);
				}

				if (0u != identifier701)
				{
					writer.WriteTag(18, WireType.Varint);
					writer.WriteUInt32(identifier701);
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
								identifier688 = reader.ReadString();
								break;
							}

							throw new ProtobufException.InvalidProtobufStream(1, "ClusterAccessKey");
						}
						case 2:
						{
							if (wireType == WireType.Varint)
							{
								identifier689 = reader.ReadBool();
								break;
							}

							throw new ProtobufException.InvalidProtobufStream(2, "IsDevelopmentServer");
						}
						// Each occurrence of field 3 adds one port, so the list is created on the
						// first one and a repeated field builds up instead of replacing.
						case 3:
						{
							if (wireType == WireType.Varint)
							{
								if (null == identifier690)
								{
									identifier690 = new List<int>();
								}

								identifier690.Add(reader.ReadInt32());
							break;
							}

							throw new ProtobufException.InvalidProtobufStream(3, "Ports");
						}
						case 4:
						{
							if (wireType == WireType.LengthDelimited)
							{
								identifier691 = reader.ReadString();
								break;
							}

							throw new ProtobufException.InvalidProtobufStream(4, "MachineName");
						}
						case 5:
						{
							if (wireType == WireType.LengthDelimited)
							{
								identifier692 = reader.ReadString();
								break;
							}

							throw new ProtobufException.InvalidProtobufStream(5, "Version");
						}
						case 10:
						{
							if (wireType == WireType.LengthDelimited)
							{
								identifier693 = reader.ReadString();
								break;
							}

							throw new ProtobufException.InvalidProtobufStream(10, "MachineId");
						}
						case 11:
						{
							if (wireType == WireType.LengthDelimited)
							{
								identifier694 = reader.ReadString();
								break;
							}

							throw new ProtobufException.InvalidProtobufStream(11, "os");
						}
						case 12:
						{
							if (wireType == WireType.LengthDelimited)
							{
								identifier695 = reader.ReadString();
								break;
							}

							throw new ProtobufException.InvalidProtobufStream(12, "cpu");
						}
						case 13:
						{
							if (wireType == WireType.Varint)
							{
								identifier696 = reader.ReadUInt32();
								break;
							}

							throw new ProtobufException.InvalidProtobufStream(13, "cpuCores");
						}
						case 14:
						{
							if (wireType == WireType.Varint)
							{
								identifier697 = reader.ReadUInt32();
								break;
							}

							throw new ProtobufException.InvalidProtobufStream(14, "cpuLogicalCores");
						}
						case 15:
						{
							if (wireType == WireType.Varint)
							{
								identifier698 = reader.ReadUInt32();
								break;
							}

							throw new ProtobufException.InvalidProtobufStream(15, "cpuAddressWidth");
						}
						case 16:
						{
							if (wireType == WireType.Varint)
							{
								identifier699 = reader.ReadUInt32();
								break;
							}

							throw new ProtobufException.InvalidProtobufStream(16, "cpuMaxClockSpeed");
						}
						case 17:
						{
							if (wireType == WireType.Varint)
							{
								identifier700 = reader.ReadUInt32();
								break;
							}

							throw new ProtobufException.InvalidProtobufStream(17, "ramMegabytes");
						}
						case 18:
						{
							if (wireType == WireType.Varint)
							{
								identifier701 = reader.ReadUInt32();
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
			/// The conditions must match Serialize line for line, including the per-element tag on
			/// ports. For example, ports [80, 443] add 1 + 1 for 80 and 1 + 2 for 443, which is 5
			/// bytes.
			/// </summary>
			public int CalculateSize(object sizeCacheId)
			{
				if (cachedSizeId == sizeCacheId)
				{
					return cachedSize;
				}

				int size = 0;
				if ((null != identifier688))
				{
					size += (ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetStringSize(identifier688));
				}

				if (identifier689)
				{
					size += (ProtobufSizeCalculator.GetTagSize(2) + ProtobufSizeCalculator.GetBoolSize(identifier689));
				}

				if ((null != identifier690) && identifier690.Count > 0)
				{
					foreach (var element in identifier690)
					{
						size += (ProtobufSizeCalculator.GetTagSize(3) + ProtobufSizeCalculator.GetInt32Size(element));
					}
				}

				if ((null != identifier691))
				{
					size += (ProtobufSizeCalculator.GetTagSize(4) + ProtobufSizeCalculator.GetStringSize(identifier691));
				}

				if ((null != identifier692))
				{
					size += (ProtobufSizeCalculator.GetTagSize(5) + ProtobufSizeCalculator.GetStringSize(identifier692));
				}

				if ((null != identifier693))
				{
					size += (ProtobufSizeCalculator.GetTagSize(10) + ProtobufSizeCalculator.GetStringSize(identifier693));
				}

				if ((null != identifier694))
				{
					size += (ProtobufSizeCalculator.GetTagSize(11) + ProtobufSizeCalculator.GetStringSize(identifier694));
				}

				if ((null != identifier695))
				{
					size += (ProtobufSizeCalculator.GetTagSize(12) + ProtobufSizeCalculator.GetStringSize(identifier695));
				}

				if (0u != identifier696)
				{
					size += (ProtobufSizeCalculator.GetTagSize(13) + ProtobufSizeCalculator.GetUInt32Size(identifier696));
				}

				if (0u != identifier697)
				{
					size += (ProtobufSizeCalculator.GetTagSize(14) + ProtobufSizeCalculator.GetUInt32Size(identifier697));
				}

				if (0u != identifier698)
				{
					size += (ProtobufSizeCalculator.GetTagSize(15) + ProtobufSizeCalculator.GetUInt32Size(identifier698));
				}

				if (0u != identifier699)
				{
					size += (ProtobufSizeCalculator.GetTagSize(16) + ProtobufSizeCalculator.GetUInt32Size(identifier699));
				}

				if (0u != identifier700)
				{
					size += (ProtobufSizeCalculator.GetTagSize(17) + ProtobufSizeCalculator.GetUInt32Size(identifier700));
				}

				if (0u != identifier701)
				{
					size += (ProtobufSizeCalculator.GetTagSize(18) + ProtobufSizeCalculator.GetUInt32Size(identifier701));
				}

				cachedSizeId = sizeCacheId;
				cachedSize = size;
				return size;
			}
		}

		public partial class identifier702 : IProtobufMessage
		{
			private object cachedSizeId;
			private int cachedSize;

			private string field1 = null;
			public string identifier703
			{
				get
				{
					return field1;
				}
				set
				{
					field1 = value;
				}
			}

			private string field2 = null;
			public string identifier704
			{
				get
				{
					return field2;
				}
				set
				{
					field2 = value;
				}
			}

			private uint field3 = 0;
			public uint identifier705
			{
				get
				{
					return field3;
				}
				set
				{
					field3 = value;
				}
			}

			private uint field4 = 0;
			public uint identifier706
			{
				get
				{
					return field4;
				}
				set
				{
					field4 = value;
				}
			}

			private uint field5 = 0;
			public uint identifier707
			{
				get
				{
					return field5;
				}
				set
				{
					field5 = value;
				}
			}

			private bool field6 = false;
			public bool identifier708
			{
				get
				{
					return field6;
				}
				set
				{
					field6 = value;
				}
			}

			private byte[] field7 = null;
			public byte[] identifier709
			{
				get
				{
					return field7;
				}
				set
				{
					field7 = value;
				}
			}

			private List<RoomEndpoint> field8 = null;
			public List<RoomEndpoint> identifier710
			{
				get
				{
					return field8;
				}
				set
				{
					field8 = value;
				}
			}

			private string field9 = null;
			public string identifier711
			{
				get
				{
					return field9;
				}
				set
				{
					field9 = value;
				}
			}

			private string field10 = null;
			public string identifier712
			{
				get
				{
					return field10;
				}
				set
				{
					field10 = value;
				}
			}

			private string field11 = null;
			public string identifier713
			{
				get
				{
					return field11;
				}
				set
				{
					field11 = value;
				}
			}

			private string field12 = null;
			public string identifier714
			{
				get
				{
					return field12;
				}
				set
				{
					field12 = value;
				}
			}

			private List<string> field13 = null;
			public List<string> identifier715
			{
				get
				{
					return field13;
				}
				set
				{
					field13 = value;
				}
			}

			private uint field14 = 0;
			public uint identifier716
			{
				get
				{
					return field14;
				}
				set
				{
					field14 = value;
				}
			}

			private string field15 = null;
			public string identifier717
			{
				get
				{
					return field15;
				}
				set
				{
					field15 = value;
				}
			}

			private string field16 = null;
			public string identifier718
			{
				get
				{
					return field16;
				}
				set
				{
					field16 = value;
				}
			}

			private string field17 = null;
			public string identifier719
			{
				get
				{
					return field17;
				}
				set
				{
					field17 = value;
				}
			}

			/// <summary>
			/// Same omission rules as the other messages: null references, false and zero are not
			/// written.
			/// </summary>
			public void Serialize(ProtobufWriter writer, object sizeCacheId)
			{
				if ((null != identifier703))
				{
					writer.WriteTag(1, WireType.LengthDelimited);
					writer.WriteString(identifier703);
				}

				if ((null != identifier704))
				{
					writer.WriteTag(2, WireType.LengthDelimited);
					writer.WriteString(identifier704);
				}

				if (0u != identifier705)
				{
					writer.WriteTag(3, WireType.Varint);
					writer.WriteUInt32(identifier705);
				}

				if (0u != identifier706)
				{
					writer.WriteTag(4, WireType.Varint);
					writer.WriteUInt32(identifier706);
				}

				if (0u != identifier707)
				{
					writer.WriteTag(5, WireType.Varint);
					writer.WriteUInt32(identifier707);
				}

				if (identifier708)
				{
					writer.WriteTag(6, WireType.Varint);
					writer.WriteBool(identifier708);
				}

				if ((null != identifier709))
				{
					writer.WriteTag(7, WireType.LengthDelimited);
					writer.WriteBytes(identifier709);
				}

				// Null entries in the list are skipped, not written as empty messages, so the
				// decoded list can be shorter than this one. The shared sizeCacheId lets each
				// element reuse the size computed for it in the same pass.
				if ((null != identifier710) && identifier710.Count > 0)
				{
					foreach (var element in identifier710)
					{
						if (null != element)
						{
							writer.WriteTag(8, WireType.LengthDelimited);
							writer.WriteMessage(element, sizeCacheId);
						}
					}
				}

				if ((null != identifier711))
				{
					writer.WriteTag(9, WireType.LengthDelimited);
					writer.WriteString(identifier711);
				}

				if ((null != identifier712))
				{
					writer.WriteTag(10, WireType.LengthDelimited);
					writer.WriteString(identifier712);
				}

				if ((null != identifier713))
				{
					writer.WriteTag(11, WireType.LengthDelimited);
					writer.WriteString(identifier713);
				}

				if ((null != identifier714))
				{
					writer.WriteTag(12, WireType.LengthDelimited);
					writer.WriteString(identifier714);
				}

				// Each string entry gets its own tag 13, and null entries are dropped in the same
				// way as for field 8.
				if ((null != identifier715) && identifier715.Count > 0)
				{
					foreach (var element in identifier715)
					{
						if (null != element)
						{
							writer.WriteTag(13, WireType.LengthDelimited);
							writer.WriteString(element);
						}
					}
				}

				if (0u != identifier716)
				{
					writer.WriteTag(14, WireType.Varint);
					writer.WriteUInt32(identifier716);
				}

				if ((null != identifier717))
				{
					writer.WriteTag(15, WireType.LengthDelimited);
					writer.WriteString(identifier717);
				}

				if ((null != identifier718))
				{
					writer.WriteTag(16, WireType.LengthDelimited);
					writer.WriteString(identifier718);
				}

				if ((null != identifier719))
				{
					writer.WriteTag(17, WireType.LengthDelimited);
					writer.WriteString(identifier719);
				}
			}
		}
	}
}
#pragma warning restore 1591, 1573, 0612
