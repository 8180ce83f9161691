/*
 * Defines the message classes for several calls, plus one caller per call that sends them through
 * a Channel. Each message class writes only its set fields, tagged with their field numbers. It
 * reads them back in a loop that skips unknown field numbers and throws on a wrong wire type. It
 * also caches its computed size, keyed by the sizeCacheId object it was last asked with. Each
 * caller builds its argument message from its public fields and sends it under a fixed method
 * number. The decoded output then goes through the subclass's Convert before the result reaches
 * the user.
 */
namespace PlayerEvriVex.Internal
{
	public abstract partial class Channel
	{
		public partial class DevServerLoginOutput : IProtobufMessage
		{
			/// <summary>
			/// Reads field headers until the reader reports none are left. Fields 1 and 2 must be
			/// length-delimited strings; any other field number is skipped, so unknown fields are
			/// tolerated rather than rejected.
			/// </summary>
			public void Deserialize(ProtobufReader reader)
			{
				int fieldNumber;
				WireType tag;
				while(reader.ReadHeader(out fieldNumber, out tag))
				{
					int field=fieldNumber;
					switch(field)
					{
						case 1:
							if(tag==WireType.LengthDelimited)ClusterAccessKey=reader.ReadString();
							else throw new ProtobufException.InvalidProtobufStream(1,"ClusterAccessKey");
							break;
						case 2:
							if(tag==WireType.LengthDelimited)Username=reader.ReadString();
							else throw new ProtobufException.InvalidProtobufStream(2,"Username");
							break;
						default:
							reader.Skip(fieldNumber,tag);
							break;
					}
				}
			}
			/// <summary>
			/// Returns the cached size when called again with the same sizeCacheId object, compared
			/// by reference. Otherwise it sums tag size plus string size for each non-null string,
			/// and null fields add nothing.
			/// </summary>
			public int CalculateSize(object sizeCacheId)
			{
				if(cachedSizeId==sizeCacheId)return cachedSize;
				int size=0;
				if(ClusterAccessKey!=null)size+=ProtobufSizeCalculator.GetTagSize(1)+ProtobufSizeCalculator.GetStringSize(ClusterAccessKey);
				if(Username!=null)size+=ProtobufSizeCalculator.GetTagSize(2)+ProtobufSizeCalculator.GetStringSize(Username);
				this.cachedSizeId=sizeCacheId;
				this.cachedSize=size;
				return size;
			}
		}
		/// <summary>
		/// Caller for method number 524. Username and Password are copied into a new LoginArgs at
		/// the moment a call starts, so they must be set before Call or CallAsync.
		/// </summary>
		public abstract class DevServerLoginCaller<T>
		{
			public Channel Channel;
			/// <summary>
			/// Set by the first CallAsync and never cleared in this class, so any later CallAsync
			/// on the same instance throws.
			/// </summary>
			bool inUse;
			/// <summary>
			/// Stored by CallAsync and read when the channel delivers the decoded output.
			/// </summary>
			Callback<T> onSuccess;
			public string Username;
			public string Password;
			/// <summary>
			/// Turns the decoded output into the caller's result type; it runs on both the blocking
			/// and the asynchronous path.
			/// </summary>
			public abstract T Convert(DevServerLoginOutput output);
			/// <summary>
			/// Call is blocking. The Unity channel in Channel.UnityChannel.cs throws on this path, so only
			/// CallAsync works there.
			/// </summary>
			public T Call()
			{
				return Convert(Channel.Call<LoginArgs,DevServerLoginOutput,PlayerIOError>(524,new LoginArgs{Username=Username,Password=Password}));
			}
			public void CallAsync(Callback<T> onSuccess, Callback<PlayerIOError> onError)
			{
				if(!inUse)
				{
					inUse=true;
					this.onSuccess=onSuccess;
					// Passes the private success method rather than onSuccess, so Convert runs
					// before the user's callback. Errors go straight to onError.
					Channel.Call<LoginArgs,DevServerLoginOutput,PlayerIOError>(524,new LoginArgs{Username=Username,Password=Password},success,onError);
				}
				else throw new System.Exception("Caller already in use");
			}
			/// <summary>
			/// Converts first, then invokes the stored callback if one was given. If Convert throws
			/// under UnityChannel, the exception is caught and logged there. onError is not called,
			/// because the result was already marked delivered.
			/// </summary>
			void success(DevServerLoginOutput output)
			{
				T returnValue=Convert(output);
				if(onSuccess!=null)onSuccess.Invoke(returnValue);
			}
		}
		/// <summary>
		/// Argument message with no fields: nothing is written, every incoming field is skipped and
		/// the size is always 0.
		/// </summary>
		public class WebserviceOnlineTestArgs : IProtobufMessage
		{
			private object cachedSizeId;
			private int cachedSize;
			public void Serialize(ProtobufWriter writer, object sizeCacheId)
			{
			}
			public void Deserialize(ProtobufReader reader)
			{
				int fieldNumber;
				WireType tag;
				while(reader.ReadHeader(out fieldNumber, out tag))
				{
					reader.Skip(fieldNumber, tag);
				}
			}
			public int CalculateSize(object sizeCacheId)
			{
				if(cachedSizeId == sizeCacheId)return cachedSize;
				int size=0;
				
				
				this.cachedSizeId = sizeCacheId;
				this.cachedSize=size;
				return size;
			}
		}
		/// <summary>
		/// Output with one optional string at field 1.
		/// </summary>
		public class WebserviceOnlineTestOutput : IProtobufMessage
		{
			private object cachedSizeId;
			private int cachedSize;
			private string message;
			public string Message
			{
				get
				{
					return message;
				}
				set
				{
					message=value;
				}
			}
			public void Serialize(ProtobufWriter writer, object sizeCacheId)
			{
				// A null Message is omitted, so decoding a message without field 1 leaves Message
				// null.
				if(Message!=null)
				{
					writer.WriteTag(1, WireType.LengthDelimited);
					writer.WriteString(Message);
				}
			}
			public void Deserialize(ProtobufReader reader)
			{
				int fieldNumber;
				WireType tag;
				while(reader.ReadHeader(out fieldNumber, out tag))
				{
					int field=fieldNumber;
					switch(field)
					{
						case 1:
							if(tag==WireType.LengthDelimited)Message=reader.ReadString();
							else throw new ProtobufException.InvalidProtobufStream(1,"Message");
							break;
						default:
							reader.Skip(fieldNumber,tag);
							break;
					}
				}
			}
			public int CalculateSize(object sizeCacheId)
			{
				if(cachedSizeId==sizeCacheId)return cachedSize;
				int size=0;
				if(Message!=null)size+=ProtobufSizeCalculator.GetTagSize(1)+ProtobufSizeCalculator.GetStringSize(Message);
				this.cachedSizeId=sizeCacheId;
				this.cachedSize=size;
				return size;
			}
		}
		/// <summary>
		/// Caller for method number 533. It takes no input, so each call sends a fresh empty
		/// argument message.
		/// </summary>
		public abstract class WebserviceOnlineTestCaller<T>
		{
			public Channel Channel;
			bool inUse;
			Callback<T> onSuccess;
			public abstract T Convert(WebserviceOnlineTestOutput output);
			public T Call()
			{
				return Convert(Channel.Call<WebserviceOnlineTestArgs,WebserviceOnlineTestOutput,PlayerIOError>(533,new WebserviceOnlineTestArgs()));
			}
			public void CallAsync(Callback<T> onSuccess, Callback<PlayerIOError> onError)
			{
				if(!inUse)
				{
					inUse=true;
					this.onSuccess=onSuccess;
					Channel.Call<WebserviceOnlineTestArgs,WebserviceOnlineTestOutput,PlayerIOError>(533,new WebserviceOnlineTestArgs(),success,onError);
				}
				else throw new System.Exception("Caller already in use");
			}
			void success(WebserviceOnlineTestOutput output)
			{
				T returnValue=Convert(output);
				if(onSuccess!=null)onSuccess.Invoke(returnValue);
			}
		}
		/// <summary>
		/// Arguments with one optional string at field 1; a null MachineId sends an empty message.
		/// </summary>
		public class GetServerInfoArgs : IProtobufMessage
		{
			private object cachedSizeId;
			private int cachedSize;
			private string machineId;
			public string MachineId
			{
				get
				{
					return machineId;
				}
				set
				{
					machineId=value;
				}
			}
			public void Serialize(ProtobufWriter writer, object sizeCacheId)
			{
				if(MachineId!=null)
				{
					writer.WriteTag(1, WireType.LengthDelimited);
					writer.WriteString(MachineId);
				}
			}
			public void Deserialize(ProtobufReader reader)
			{
				int fieldNumber;
				WireType tag;
				while(reader.ReadHeader(out fieldNumber, out tag))
				{
					int field=fieldNumber;
					switch(field)
					{
						case 1:
							if(tag==WireType.LengthDelimited)MachineId=reader.ReadString();
							else throw new ProtobufException.InvalidProtobufStream(1,"MachineId");
							break;
						default:
							reader.Skip(fieldNumber,tag);
							break;
					}
				}
			}
			public int CalculateSize(object sizeCacheId)
			{
				if(cachedSizeId==sizeCacheId)return cachedSize;
				int size=0;
				if(MachineId!=null)size+=ProtobufSizeCalculator.GetTagSize(1)+ProtobufSizeCalculator.GetStringSize(MachineId);
				this.cachedSizeId=sizeCacheId;
				this.cachedSize=size;
				return size;
			}
		}
		/// <summary>
		/// Output holding a repeated int32 at field 1.
		/// </summary>
		public class GetServerInfoOutput : IProtobufMessage
		{
			private object cachedSizeId;
			private int cachedSize;
			private System.Collections.Generic.List<int> listenPorts;
			public System.Collections.Generic.List<int> ListenPorts
			{
				get
				{
					return listenPorts;
				}
				set
				{
					listenPorts=value;
				}
			}
			public void Serialize(ProtobufWriter writer, object sizeCacheId)
			{
				// Each element is written as its own tag and varint, not as one packed block. A
				// null or empty list writes nothing, so an empty list reads back as null.
				if(ListenPorts!=null&&ListenPorts.Count>0)
				{
					foreach(int element in ListenPorts)
					{
						writer.WriteTag(1, WireType.Varint);
						writer.WriteInt32(element);
					}
				}
			}
			public void Deserialize(ProtobufReader reader)
			{
				int fieldNumber;
				WireType tag;
				while(reader.ReadHeader(out fieldNumber, out tag))
				{
					int field=fieldNumber;
					switch(field)
					{
						case 1:
							// Only unpacked varint entries are accepted; a length-delimited field
							// 1 throws InvalidProtobufStream.
							if(tag==WireType.Varint)
							{
								// The list is created on the first element, and later elements are
								// appended in stream order.
								if(ListenPorts==null)ListenPorts=new System.Collections.Generic.List<int>();
								ListenPorts.Add(reader.ReadInt32());
							}
							else throw new ProtobufException.InvalidProtobufStream(1,"ListenPorts");
							break;
						default:
							reader.Skip(fieldNumber,tag);
							break;
					}
				}
			}
			public int CalculateSize(object sizeCacheId)
			{
				if(cachedSizeId==sizeCacheId)return cachedSize;
				int size=0;
				// Each element costs its own tag plus its varint size. Under standard protobuf
				// varint sizes, ports 80 and 443 give (1+1)+(1+2)=5 bytes.
				if(ListenPorts!=null&&ListenPorts.Count>0)
				{
					foreach(int val in ListenPorts)
						size+=ProtobufSizeCalculator.GetTagSize(1)+ProtobufSizeCalculator.GetInt32Size(val);
				}
				this.cachedSizeId=sizeCacheId;
				this.cachedSize=size;
				return size;
			}
		}
		/// <summary>
		/// Caller for method number 540. MachineId is copied into the arguments when the call
		/// starts.
		/// </summary>
		public abstract class GetServerInfoCaller<T>
		{
			public Channel Channel;
			bool inUse;
			Callback<T> onSuccess;
			public string MachineId;
			public abstract T Convert(GetServerInfoOutput output);
			public T Call()
			{
				return Convert(Channel.Call<GetServerInfoArgs,GetServerInfoOutput,PlayerIOError>(540,new GetServerInfoArgs{MachineId=MachineId}));
			}
			public void CallAsync(Callback<T> onSuccess, Callback<PlayerIOError> onError)
			{
				if(!inUse)
				{
					inUse=true;
					this.onSuccess=onSuccess;
					Channel.Call<GetServerInfoArgs,GetServerInfoOutput,PlayerIOError>(540,new GetServerInfoArgs{MachineId=MachineId},success,onError);
				}
				else throw new System.Exception("Caller already in use");
			}
			void success(GetServerInfoOutput output)
			{
				T returnValue=Convert(output);
				if(onSuccess!=null)onSuccess.Invoke(returnValue);
			}
		}
		/// <summary>
		/// Argument message with no fields, built the same way as the online-test arguments.
		/// </summary>
		public class SocialRefreshArgs : IProtobufMessage
		{
			private object cachedSizeId;
			private int cachedSize;
			public void Serialize(ProtobufWriter writer, object sizeCacheId)
			{
			}
			public void Deserialize(ProtobufReader reader)
			{
				int fieldNumber;
				WireType tag;
				while(reader.ReadHeader(out fieldNumber, out tag))
				{
					reader.Skip(fieldNumber, tag);
				}
			}
			public int CalculateSize(object sizeCacheId)
			{
				if(cachedSizeId == sizeCacheId)return cachedSize;
				int size=0;
				
				
				this.cachedSizeId = sizeCacheId;
				this.cachedSize=size;
				return size;
			}
		}
		/// <summary>
		/// Output with a nested profile at field 1, repeated profiles at field 2 and repeated
		/// strings at field 3.
		/// </summary>
		public class SocialRefreshOutput : IProtobufMessage
		{
			private object cachedSizeId;
			private int cachedSize;
			private SocialProfile myProfile;
			public SocialProfile MyProfile
			{
				get
				{
					return myProfile;
				}
				set
				{
					myProfile=value;
				}
			}
			private System.Collections.Generic.List<SocialProfile> friends;
			public System.Collections.Generic.List<SocialProfile> Friends
			{
				get
				{
					return friends;
				}
				set
				{
					friends=value;
				}
			}
			private System.Collections.Generic.List<string> blocked;
			public System.Collections.Generic.List<string> Blocked
			{
				get
				{
					return blocked;
				}
				set
				{
					blocked=value;
				}
			}
			public void Serialize(ProtobufWriter writer, object sizeCacheId)
			{
				if(MyProfile!=null)
				{
					writer.WriteTag(1, WireType.LengthDelimited);
					// Nested messages are written length-delimited. The same sizeCacheId is passed
					// down, matching the key CalculateSize used for each nested profile.
					writer.WriteMessage(MyProfile,sizeCacheId);
				}
				if(Friends!=null&&Friends.Count>0)
				{
					foreach(SocialProfile element in Friends)
					{
						// Null entries are skipped both here and in CalculateSize, so the computed
						// size and the written bytes stay in step.
						if(element!=null)
						{
							writer.WriteTag(2, WireType.LengthDelimited);
							writer.WriteMessage(element,sizeCacheId);
						}
					}
				}
				// Blocked entries are written one tag per string, in list order.
				if(Blocked!=null&&Blocked.Count>0)
				{
					foreach(string element in Blocked)
					{
						if(element!=null)
						{
							writer.WriteTag(3, WireType.LengthDelimited);
							writer.WriteString(element);
						}
					}
				}
			}
			public void Deserialize(ProtobufReader reader)
			{
				int fieldNumber;
				WireType tag;
				while(reader.ReadHeader(out fieldNumber, out tag))
				{
					int field=fieldNumber;
					switch(field)
					{
						case 1:
							// Each occurrence decodes into a new SocialProfile, so a repeated
							// field 1 replaces the earlier value.
							if(tag==WireType.LengthDelimited)MyProfile=(SocialProfile)reader.ReadMessage(new SocialProfile());
							else throw new ProtobufException.InvalidProtobufStream(1,"MyProfile");
							break;
						case 2:
							if(tag==WireType.LengthDelimited)
							{
								// The list is created lazily; with no field 2 in the stream,
								// Friends stays null.
								if(Friends==null)Friends=new System.Collections.Generic.List<SocialProfile>();
								Friends.Add((SocialProfile)reader.ReadMessage(new SocialProfile()));
							}
							else throw new ProtobufException.InvalidProtobufStream(2,"Friends");
							break;
						case 3:
							if(tag==WireType.LengthDelimited)
							{
								if(Blocked==null)Blocked=new System.Collections.Generic.List<string>();
								Blocked.Add(reader.ReadString());
							}
							else throw new ProtobufException.InvalidProtobufStream(3,"Blocked");
							break;
						default:
							reader.Skip(fieldNumber,tag);
							break;
					}
				}
			}
			public int CalculateSize(object sizeCacheId)
			{
				// A different sizeCacheId forces a full recount, including each nested profile,
				// which is asked with the same key.
				if(cachedSizeId==sizeCacheId)return cachedSize;
				int size=0;
				if(MyProfile!=null)size+=ProtobufSizeCalculator.GetTagSize(1)+ProtobufSizeCalculator.GetMessageSize(MyProfile,sizeCacheId);
				if(Friends!=null&&Friends.Count>0)
				{
					foreach(SocialProfile element in Friends)
					{
						if(element!=null)size+=ProtobufSizeCalculator.GetTagSize(2)+ProtobufSizeCalculator.GetMessageSize(element,sizeCacheId);
					}
				}
				if(Blocked!=null&&Blocked.Count>0)
				{
					foreach(string element in Blocked)
					{
						if(element!=null)size+=ProtobufSizeCalculator.GetTagSize(3)+ProtobufSizeCalculator.GetStringSize(element);
					}
				}
				this.cachedSizeId=sizeCacheId;
				this.cachedSize=size;
				return size;
			}
		}
		/// <summary>
		/// Profile message with four optional strings and a 64-bit varint at field 4.
		/// </summary>
		public class SocialProfile : IProtobufMessage
		{
			private object cachedSizeId;
			private int cachedSize;
			private string userId;
			public string UserId
			{
				get
				{
					return userId;
				}
				set
				{
					userId=value;
				}
			}
			private string displayName;
			public string DisplayName
			{
				get
				{
					return displayName;
				}
				set
				{
					displayName=value;
				}
			}
			private string avatarUrl;
			public string AvatarUrl
			{
				get
				{
					return avatarUrl;
				}
				set
				{
					avatarUrl=value;
				}
			}
			private long lastOnline;
			public long LastOnline
			{
				get
				{
					return lastOnline;
				}
				set
				{
					lastOnline=value;
				}
			}
			private string countryCode;
			public string CountryCode
			{
				get
				{
					return countryCode;
				}
				set
				{
					countryCode=value;
				}
			}
			public void Serialize(ProtobufWriter writer, object sizeCacheId)
			{
				if(UserId!=null)
				{
					writer.WriteTag(1, WireType.LengthDelimited);
					writer.WriteString(UserId);
				}
				if(DisplayName!=null)
				{
					writer.WriteTag(2, WireType.LengthDelimited);
					writer.WriteString(DisplayName);
				}
				if(AvatarUrl!=null)
				{
					writer.WriteTag(3, WireType.LengthDelimited);
					writer.WriteString(AvatarUrl);
				}
				// A LastOnline of 0 is not written and reads back as 0, so zero and absent cannot
				// be told apart.
				if(LastOnline!=0)
				{
					writer.WriteTag(4, WireType.Varint);
					writer.WriteInt64(LastOnline);
				}
				if(CountryCode!=null)
				{
					writer.WriteTag(5, WireType.LengthDelimited);
					writer.WriteString(CountryCode);
				}
			}
			public void Deserialize(ProtobufReader reader)
			{
				int fieldNumber;
				WireType tag;
				while(reader.ReadHeader(out fieldNumber, out tag))
				{
					int field=fieldNumber;
					switch(field)
					{
						case 1:
							if(tag==WireType.LengthDelimited)UserId=reader.ReadString();
							else throw new ProtobufException.InvalidProtobufStream(1,"UserId");
							break;
						case 2:
							if(tag==WireType.LengthDelimited)DisplayName=reader.ReadString();
							else throw new ProtobufException.InvalidProtobufStream(2,"DisplayName");
							break;
						case 3:
							if(tag==WireType.LengthDelimited)AvatarUrl=reader.ReadString();
							else throw new ProtobufException.InvalidProtobufStream(3,"AvatarUrl");
							break;
						case 4:
							// Field 4 must be a varint and is read as a 64-bit value.
							if(tag==WireType.Varint)LastOnline=reader.ReadInt64();
							else throw new ProtobufException.InvalidProtobufStream(4,"LastOnline");
							break;
						case 5:
							if(tag==WireType.LengthDelimited)CountryCode=reader.ReadString();
							else throw new ProtobufException.InvalidProtobufStream(5,"CountryCode");
							break;
						default:
							reader.Skip(fieldNumber,tag);
							break;
					}
				}
			}
			public int CalculateSize(object sizeCacheId)
			{
				if(cachedSizeId==sizeCacheId)return cachedSize;
				int size=0;
				if(UserId!=null)size+=ProtobufSizeCalculator.GetTagSize(1)+ProtobufSizeCalculator.GetStringSize(UserId);
				if(DisplayName!=null)size+=ProtobufSizeCalculator.GetTagSize(2)+ProtobufSizeCalculator.GetStringSize(DisplayName);
				if(AvatarUrl!=null)size+=ProtobufSizeCalculator.GetTagSize(3)+ProtobufSizeCalculator.GetStringSize(AvatarUrl);
				// The size test uses the same zero check as Serialize, so an omitted field adds no
				// bytes.
				if(LastOnline!=0)size+=ProtobufSizeCalculator.GetTagSize(4)+ProtobufSizeCalculator.GetInt64Size(LastOnline);
				if(CountryCode!=null)size+=ProtobufSizeCalculator.GetTagSize(5)+ProtobufSizeCalculator.GetStringSize(CountryCode);
				this.cachedSizeId=sizeCacheId;
				this.cachedSize=size;
				return size;
			}
		}
		/// <summary>
		/// Caller for method number 601; it takes no input.
		/// </summary>
		public abstract class SocialRefreshCaller<T>
		{
			public Channel Channel;
			bool inUse;
			Callback<T> onSuccess;
			public abstract T Convert(SocialRefreshOutput output);
			public T Call()
			{
				return Convert(Channel.Call<SocialRefreshArgs,SocialRefreshOutput,PlayerIOError>(601,new SocialRefreshArgs()));
			}
			public void CallAsync(Callback<T> onSuccess, Callback<PlayerIOError> onError)
			{
				if(!inUse)
				{
					inUse=true;
					this.onSuccess=onSuccess;
					Channel.Call<SocialRefreshArgs,SocialRefreshOutput,PlayerIOError>(601,new SocialRefreshArgs(),success,onError);
				}
				else throw new System.Exception("Caller already in use");
			}
			void success(SocialRefreshOutput output)
			{
				T returnValue=Convert(output);
				if(onSuccess!=null)onSuccess.Invoke(returnValue);
			}
		}
		/// <summary>
		/// Arguments holding a repeated string at field 1.
		/// </summary>
		public class SocialLoadProfilesArgs : IProtobufMessage
		{
			private object cachedSizeId;
			private int cachedSize;
			private System.Collections.Generic.List<string> userIds;
			public System.Collections.Generic.List<string> UserIds
			{
				get
				{
					return userIds;
				}
				set
				{
					userIds=value;
				}
			}
			public void Serialize(ProtobufWriter writer, object sizeCacheId)
			{
				// Null ids are left out of both the write and the size sum, and an empty list
				// writes nothing.
				if(UserIds!=null&&UserIds.Count>0)
				{
					foreach(string element in UserIds)
					{
						if(element!=null)
						{
							writer.WriteTag(1, WireType.LengthDelimited);
							writer.WriteString(element);
						}
					}
				}
			}
			public void Deserialize(ProtobufReader reader)
			{
				int fieldNumber;
				WireType tag;
				while(reader.ReadHeader(out fieldNumber, out tag))
				{
					int field=fieldNumber;
					switch(field)
					{
						case 1:
							if(tag==WireType.LengthDelimited)
							{
								if(UserIds==null)UserIds=new System.Collections.Generic.List<string>();
								UserIds.Add(reader.ReadString());
							}
							else throw new ProtobufException.InvalidProtobufStream(1,"UserIds");
							break;
						default:
							reader.Skip(fieldNumber,tag);
							break;
					}
				}
			}
			public int CalculateSize(object sizeCacheId)
			{
				if(cachedSizeId==sizeCacheId)return cachedSize;
				int size=0;
				if(UserIds!=null&&UserIds.Count>0)
				{
					foreach(string element in UserIds)
					{
						if(element!=null)size+=ProtobufSizeCalculator.GetTagSize(1)+ProtobufSizeCalculator.GetStringSize(element);
					}
				}
				this.cachedSizeId=sizeCacheId;
				this.cachedSize=size;
				return size;
			}
		}
		/// <summary>
		/// Output holding repeated profiles at field 1.
		/// </summary>
		public class SocialLoadProfilesOutput : IProtobufMessage
		{
			private object cachedSizeId;
			private int cachedSize;
			private System.Collections.Generic.List<SocialProfile> profiles;
			public System.Collections.Generic.List<SocialProfile> Profiles
			{
				get
				{
					return profiles;
				}
				set
				{
					profiles=value;
				}
			}
			public void Serialize(ProtobufWriter writer, object sizeCacheId)
			{
				if(Profiles!=null&&Profiles.Count>0)
				{
					foreach(SocialProfile element in Profiles)
					{
						if(element!=null)
						{
							writer.WriteTag(1, WireType.LengthDelimited);
							writer.WriteMessage(element,sizeCacheId);
						}
					}
				}
			}
			public void Deserialize(ProtobufReader reader)
			{
				int fieldNumber;
				WireType tag;
				while(reader.ReadHeader(out fieldNumber, out tag))
				{
					int field=fieldNumber;
					switch(field)
					{
						case 1:
							if(tag==WireType.LengthDelimited)
							{
								if(Profiles==null)Profiles=new System.Collections.Generic.List<SocialProfile>();
								// Profiles are appended in stream order, each decoded into a fresh
								// SocialProfile.
								Profiles.Add((SocialProfile)reader.ReadMessage(new SocialProfile()));
							}
							else throw new ProtobufException.InvalidProtobufStream(1,"Profiles");
							break;
						default:
							reader.Skip(fieldNumber,tag);
							break;
					}
				}
			}
			public int CalculateSize(object sizeCacheId)
			{
				if(cachedSizeId==sizeCacheId)return cachedSize;
				int size=0;
				if(Profiles!=null&&Profiles.Count>0)
				{
					foreach(SocialProfile element in Profiles)
					{
						if(element!=null)size+=ProtobufSizeCalculator.GetTagSize(1)+ProtobufSizeCalculator.GetMessageSize(element,sizeCacheId);
					}
				}
				this.cachedSizeId=sizeCacheId;
				this.cachedSize=size;
				return size;
			}
		}
		/// <summary>
		/// Caller for method number 604. The UserIds list is assigned, not copied, into the
		/// arguments when a call starts.
		/// </summary>
		public abstract class SocialLoadProfilesCaller<T>
		{
			public Channel Channel;
			bool inUse;
			Callback<T> onSuccess;
			public System.Collections.Generic.List<string> UserIds;
			public abstract T Convert(SocialLoadProfilesOutput output);
			public T Call()
			{
				return Convert(Channel.Call<SocialLoadProfilesArgs,SocialLoadProfilesOutput,PlayerIOError>(604,new SocialLoadProfilesArgs{UserIds=UserIds}));
			}
			public void CallAsync(Callback<T> onSuccess, Callback<PlayerIOError> onError)
			{
				if(!inUse)
				{
					inUse=true;
					this.onSuccess=onSuccess;
					Channel.Call<SocialLoadProfilesArgs,SocialLoadProfilesOutput,PlayerIOError>(604,new SocialLoadProfilesArgs{UserIds=UserIds},success,onError);
				}
				else throw new System.Exception("Caller already in use");
			}
			/// <summary>
			/// Converts the output, then invokes the stored callback if one was given.
			/// </summary>
			void success(SocialLoadProfilesOutput output)
			{
				T returnValue=Convert(output);
				if(onSuccess!=null)onSuccess.Invoke(returnValue);
			}
		}
	}
}
