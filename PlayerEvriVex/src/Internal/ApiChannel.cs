using System;
using System.Collections.Generic;

namespace PlayerEvriVex.Internal
{
	public abstract partial class Channel
	{
		/// <summary> Gets an url based on a present playcode</summary>
		public abstract class GetUrlCall<T>
		{
			public Channel Channel;
			private bool inUse;
			private Callback<T> onSuccess;

			public List<string>  PlayCodes;

			public abstract T Convert(UpdateBroadcastsResponse output);

			/// <summary>
			/// Blocking call to send the `GetUrl` to the server.
			/// Will block until the server responds with a `GetUrl` or the socket throws an exception.
			/// </summary>
			/// <returns>Result of the call converted to the object type returned by the protected implementation.</returns>
			public T Call()
			{
                // The blocking form never touches inUse, so it can run while an async call on the
                // same instance is pending and may be repeated freely.
                return Convert(Channel.Call<PlayCodesResponse, UpdateBroadcastsResponse, PlayerIOError>(244, new PlayCodesResponse()
					{ PlayCodes = PlayCodes }));   

            }

			
			/// <summary>
			/// Non-blocking call to send a `GetUrl`.
			/// Requests are queued and the first come first served.
			/// </summary>
			/// <param name="onSuccess">Code that will execute on success.</param>
			/// <param name="onError">Code that will execute on error.</param>
			public void CallAsync(Callback<T> onSuccess, Callback<PlayerIOError> onError)
			{
				// inUse is set here and never cleared in the shown code, so each instance accepts
				// exactly one CallAsync for its lifetime; a second call throws even after the
				// first completes or fails.
				if(!inUse)
				{
					// The flag is set before the request goes out, so a channel that calls back
					// synchronously still sees the instance as busy.
					inUse = true;
					this.onSuccess = onSuccess;
                    // PlayCodes is passed by reference into the args, so edits to the list before
                    // the request is serialized can change what is sent.
                    Channel.Call<PlayCodesResponse, UpdateBroadcastsResponse, PlayerIOError>(244, new PlayCodesResponse { PlayCodes = PlayCodes }, success, onError);
				}
				else
				{
					throw new Exception("Caller already in use");
				}
			}

			/// <summary>
			/// Convert runs before the user callback, so an exception thrown by Convert means
			/// onSuccess is never invoked for this reply.
			/// </summary>
			private void success(UpdateBroadcastsResponse output)
			{
				var returnValue = Convert(output);
				// A null onSuccess is allowed; the reply is still converted and then dropped.
				if(onSuccess != null) onSuccess(returnValue);
			}
		}

		/// <summary>
		/// A message from the client requesting to get all the requested achievements for a player.
		/// </summary>
		public class GetAchievementProgressArgs : IProtobufMessage
		{
			private object cachedSizeId;
			private int cachedSize;
			private List<string> requestIds;

            /// <summary>
            /// Gets or sets an array of strings referring to achievements(AchievementId).
            /// </summary>
            public List<string> RequestIds
			{
				get { return requestIds; }
				set { requestIds = value; }
			}

        	/// <summary>
        	/// Serialize this message to the writer
        	/// </summary>
        	/// <param name="writer">Writer to output the values in this object to</param>
        	/// <param name="sizeCacheId">Cache of int values used to speed serialization</param>
			public void Serialize(ProtobufWriter writer, object sizeCacheId)
			{
				// Null entries are skipped rather than sent, so the server can receive fewer ids
				// than the list holds; CalculateSize applies the same skip so the two counts
				// agree.
				if (RequestIds != null && RequestIds.Count > 0)
				{
					foreach (var value in RequestIds)
					{
						if(value != null)
						{
							writer.WriteTag(1, WireType.LengthDelimited);
							writer.WriteString(value);
						}
					}
				}
			}
			
			/// <summary>
			/// Deserialize this message from the reader
			/// </summary>
			/// <param name="reader">Reader to input the values from</param>
			public void Deserialize(ProtobufReader reader)
			{
				int fieldNumber;
                WireType wireType;
				// Fields may arrive in any order and repeat; repeated field 1 appends, so a list
				// already set before Deserialize is extended, not replaced.
				while (reader.ReadHeader(out fieldNumber, out wireType))
				{
					switch(fieldNumber)
					{
						case 1:
							if(wireType == WireType.LengthDelimited)
							{
								if(RequestIds == null) RequestIds = new List<string>();
								RequestIds.Add(reader.ReadString());
								break;
							}
							// A known field number with the wrong wire type is a hard failure,
							// while unknown field numbers are skipped below so newer servers can
							// add fields.
							throw new ProtobufException.InvalidWireTypeException(1, "RequestIds");
						default:
							reader.Skip(fieldNumber, wireType);
							break;
					}
				}
			}

        	/// <summary>
        	/// How many bytes will this message consume on the wire?
        	/// Used for optimizing byte[] allocation
        	/// </summary>
        	/// <param name="sizeCacheId">Used to cache the sizes of length delimited messages so the 
        	/// size doesn't have to be recalculated during serialization</param>
			public int CalculateSize(object sizeCacheId)
			{
				// Reference comparison on the cache id: a null id matches a never-set cache, so
				// calling with null first returns 0 without computing anything.
				if (cachedSizeId == sizeCacheId) return cachedSize;
				var calculatedSize = 0;
				if (RequestIds != null && RequestIds.Count > 0)
				{
					foreach (var value in RequestIds)
					{
						if(value != null)
						{
							calculatedSize+= ProtobufSizeCalculator.GetTagSize(1);
							calculatedSize+= ProtobufSizeCalculator.GetStringSize(value);
						}
					}
				}
				
				// The cache is stored after computing, so Serialize for this id must follow with
				// the object unchanged or the written length will disagree with the bytes.
				cachedSizeId = sizeCacheId;
				cachedSize = calculatedSize;
				return calculatedSize;
			}
		}

		/// <summary>
		/// A message from the server providing all the requested achievements for a specific player.
		/// </summary>
		public class GetAchievementProgressOutput : IProtobufMessage
		{
			private object cachedSizeId;
			private int cachedSize;
			private List<Message> requests;
			private bool moreRequestsWaiting;

            /// <summary>
            /// Gets or sets an array of achievement progresses for a player.
            /// </summary>
            public List<Message> Requests
			{
				get { return requests; }
				set { requests = value; }
			}

			/// <summary>
			/// Tells if the server has more entries waiting to be sent.
			/// </summary>
			public bool MoreRequestsWaiting
			{
				get { return moreRequestsWaiting; }
				set { moreRequestsWaiting = value; }
			}

        	/// <summary>
        	/// Serialize this message to the writer
        	/// </summary>
        	/// <param name="writer">Writer to output the values in this object to</param>
        	/// <param name="sizeCacheId">Cache of int values used to speed serialization</param>
			public void Serialize(ProtobufWriter writer, object sizeCacheId)
			{
				if (Requests != null && Requests.Count > 0)
				{
					foreach (var value in Requests)
					{
						if(value != null)
						{
							writer.WriteTag(1, WireType.LengthDelimited);
							writer.WriteMessage(value, sizeCacheId);
						}
					}
				}
				// False is the default and is omitted from the wire; a reader that sees no field 2
				// leaves the flag false, so both mean the same.
				if (MoreRequestsWaiting)
				{
					writer.WriteTag(2, WireType.Varint);
					writer.WriteBool(MoreRequestsWaiting);
				}
			}
			
			/// <summary>
			/// Deserialize this message from the reader
			/// </summary>
			/// <param name="reader">Reader to input the values from</param>
			public void Deserialize(ProtobufReader reader)
			{
				int fieldNumber;
                WireType wireType;
				while (reader.ReadHeader(out fieldNumber, out wireType))
				{
					switch(fieldNumber)
					{
						case 1:
							if(wireType == WireType.LengthDelimited)
							{
								if(Requests == null) Requests = new List<Message>();
								// Each entry is read into a fresh object, so entries never share
								// state across list items.
								Requests.Add(reader.ReadMessage<Message>(new Message()));
								break;
							}
							throw new ProtobufException.InvalidWireTypeException(1, "Requests");
						case 2:
							if(wireType == WireType.Varint)
							{
								MoreRequestsWaiting = reader.ReadBool();
								break;
							}
							throw new ProtobufException.InvalidWireTypeException(2, "MoreRequestsWaiting");
						default:
							reader.Skip(fieldNumber, wireType);
							break;
					}
				}
			}

        	/// <summary>
        	/// How many bytes will this message consume on the wire?
        	/// Used for optimizing byte[] allocation
        	/// </summary>
        	/// <param name="sizeCacheId">Used to cache the sizes of length delimited messages so the 
        	/// size doesn't have to be recalculated during serialization</param>
			public int CalculateSize(object sizeCacheId)
			{
				// Child sizes are computed with the same sizeCacheId, letting WriteMessage reuse
				// each entry's cached size during Serialize.
				if (cachedSizeId == sizeCacheId) return cachedSize;
				var calculatedSize = 0;
				if (Requests != null && Requests.Count > 0)
				{
					foreach (var value in Requests)
					{
						if(value != null)
						{
							calculatedSize+= ProtobufSizeCalculator.GetTagSize(1);
							calculatedSize+= ProtobufSizeCalculator.GetMessageSize(value, sizeCacheId);
						}
					}
				}
				// Mirrors the Serialize condition exactly; the two must change together, or the
				// length prefix written for this message will be wrong.
				if (MoreRequestsWaiting)
				{
					calculatedSize+= ProtobufSizeCalculator.GetTagSize(2);
					calculatedSize+= ProtobufSizeCalculator.GetBoolSize(MoreRequestsWaiting);
				}
				
				cachedSizeId = sizeCacheId;
				cachedSize = calculatedSize;
				return calculatedSize;
			}
		}

		/// <summary> Get the current player's progress for the requested achievements</summary>
		public abstract class GetAchievementProgressCall<T>
		{
			public Channel Channel;
			private bool inUse;
			private Callback<T> onSuccess;

			public List<string>  RequestIds;

			public abstract T Convert(GetAchievementProgressOutput output);

			/// <summary>
			/// Blocking call to send the `GetAchievementProgress` to the server.
			/// Will block until the server responds with a `GetAchievementProgress` or the socket throws an exception.
			/// </summary>
			/// <returns>Result of the call converted to the object type returned by the protected implementation.</returns>
			public T Call()
			{
                // Procedure number 247 selects this request on the channel; it must match the
                // server's numbering, and each call class here uses its own number.
                return Convert(Channel.Call<GetAchievementProgressArgs, GetAchievementProgressOutput, PlayerIOError>(247, new GetAchievementProgressArgs()
					{ RequestIds = RequestIds }));   

            }

			
			/// <summary>
			/// Non-blocking call to send a `GetAchievementProgress`.
			/// Requests are queued and the first come first served.
			/// </summary>
			/// <param name="onSuccess">Code that will execute on success.</param>
			/// <param name="onError">Code that will execute on error.</param>
			public void CallAsync(Callback<T> onSuccess, Callback<PlayerIOError> onError)
			{
				// Same single-use rule as the other call classes: once CallAsync has been invoked,
				// this instance cannot start another async request.
				if(!inUse)
				{
					inUse = true;
					this.onSuccess = onSuccess;
                    Channel.Call<GetAchievementProgressArgs, GetAchievementProgressOutput, PlayerIOError>(247, new GetAchievementProgressArgs { RequestIds = RequestIds }, success, onError);
				}
				else
				{
					throw new Exception("Caller already in use");
				}
			}

			private void success(GetAchievementProgressOutput output)
			{
				var returnValue = Convert(output);
				if(onSuccess != null) onSuccess(returnValue);
			}
		}

		/// <summary>
		/// A message from the client requesting to get all the requested achievements for a game.
		/// </summary>
		public class GetAchievementsArgs : IProtobufMessage
		{
			private object cachedSizeId;
			private int cachedSize;
			private string lastVersion;

            /// <summary>
            /// Gets or sets the version which the client already have.
            /// <br />The server will only send achievements which are newer than <see cref="LastVersion"/>.
            /// </summary>
            public string LastVersion
			{
				get { return lastVersion; }
				set { lastVersion = value; }
			}

        	/// <summary>
        	/// Serialize this message to the writer
        	/// </summary>
        	/// <param name="writer">Writer to output the values in this object to</param>
        	/// <param name="sizeCacheId">Cache of int values used to speed serialization</param>
			public void Serialize(ProtobufWriter writer, object sizeCacheId)
			{
				// A null LastVersion sends no field, which the server treats as no version known;
				// an empty string is still sent as a present field.
				if (LastVersion != null)
				{
					writer.WriteTag(1, WireType.LengthDelimited);
					writer.WriteString(LastVersion);
				}
			}
			
			/// <summary>
			/// Deserialize this message from the reader
			/// </summary>
			/// <param name="reader">Reader to input the values from</param>
			public void Deserialize(ProtobufReader reader)
			{
				int fieldNumber;
                WireType wireType;
				while (reader.ReadHeader(out fieldNumber, out wireType))
				{
					switch(fieldNumber)
					{
						case 1:
							if(wireType == WireType.LengthDelimited)
							{
								// A later duplicate field 1 overwrites the earlier value: last one
								// wins for single-valued fields.
								LastVersion = reader.ReadString();
								break;
							}
							throw new ProtobufException.InvalidWireTypeException(1, "LastVersion");
						default:
							reader.Skip(fieldNumber, wireType);
							break;
					}
				}
			}

        	/// <summary>
        	/// How many bytes will this message consume on the wire?
        	/// Used for optimizing byte[] allocation
        	/// </summary>
        	/// <param name="sizeCacheId">Used to cache the sizes of length delimited messages so the 
        	/// size doesn't have to be recalculated during serialization</param>
			public int CalculateSize(object sizeCacheId)
			{
				if (cachedSizeId == sizeCacheId) return cachedSize;
				var calculatedSize = 0;
				if (LastVersion != null)
				{
					calculatedSize+= ProtobufSizeCalculator.GetTagSize(1);
					calculatedSize+= ProtobufSizeCalculator.GetStringSize(LastVersion);
				}
				
				cachedSizeId = sizeCacheId;
				cachedSize = calculatedSize;
				return calculatedSize;
			}
		}

		/// <summary>
		/// A message from the server providing all the achievements which has been changed since <see cref="GetAchievementsArgs.LastVersion"/>.
		/// </summary>
		public class GetAchievementsOutput : IProtobufMessage
		{
			private object cachedSizeId;
			private int cachedSize;
			private string version;
			private List<AchievementInfo> achievements;

            /// <summary>
            /// Gets or sets the current version of achievements.
            /// </summary>
            public string Version
			{
				get { return version; }
				set { version = value; }
			}

            /// <summary>
            /// Gets or sets an array of achievements with the propertys set as currents for the entire game.
            /// </summary>
            public List<AchievementInfo> Achievements
			{
				get { return achievements; }
				set { achievements = value; }
			}

        	/// <summary>
        	/// Serialize this message to the writer
        	/// </summary>
        	/// <param name="writer">Writer to output the values in this object to</param>
        	/// <param name="sizeCacheId">Cache of int values used to speed serialization</param>
			public void Serialize(ProtobufWriter writer, object sizeCacheId)
			{
				// Version goes out as field 1 before the achievements, but the reader accepts them
				// in either order.
				if (Version != null)
				{
					writer.WriteTag(1, WireType.LengthDelimited);
					writer.WriteString(Version);
				}
				if (Achievements != null && Achievements.Count > 0)
				{
					foreach (var value in Achievements)
					{
						if(value != null)
						{
							writer.WriteTag(2, WireType.LengthDelimited);
							writer.WriteMessage(value, sizeCacheId);
						}
					}
				}
			}
			
			/// <summary>
			/// Deserialize this message from the reader
			/// </summary>
			/// <param name="reader">Reader to input the values from</param>
			public void Deserialize(ProtobufReader reader)
			{
				int fieldNumber;
                WireType wireType;
				while (reader.ReadHeader(out fieldNumber, out wireType))
				{
					switch(fieldNumber)
					{
						case 1:
							if(wireType == WireType.LengthDelimited)
							{
								Version = reader.ReadString();
								break;
							}
							throw new ProtobufException.InvalidWireTypeException(1, "Version");
						case 2:
							if(wireType == WireType.LengthDelimited)
							{
								// The list is created only when at least one entry arrives, so a
								// reply with no achievements leaves Achievements null rather than
								// empty.
								if(Achievements == null) Achievements = new List<AchievementInfo>();
								Achievements.Add(reader.ReadMessage<AchievementInfo>(new AchievementInfo()));
								break;
							}
							throw new ProtobufException.InvalidWireTypeException(2, "Achievements");
						default:
							reader.Skip(fieldNumber, wireType);
							break;
					}
				}
			}

        	/// <summary>
        	/// How many bytes will this message consume on the wire?
        	/// Used for optimizing byte[] allocation
        	/// </summary>
        	/// <param name="sizeCacheId">Used to cache the sizes of length delimited messages so the 
        	/// size doesn't have to be recalculated during serialization</param>
			public int CalculateSize(object sizeCacheId)
			{
				if (cachedSizeId == sizeCacheId) return cachedSize;
				var calculatedSize = 0;
				if (Version != null)
				{
					calculatedSize+= ProtobufSizeCalculator.GetTagSize(1);
					calculatedSize+= ProtobufSizeCalculator.GetStringSize(Version);
				}
				if (Achievements != null && Achievements.Count > 0)
				{
					foreach (var value in Achievements)
					{
						if(value != null)
						{
							calculatedSize+= ProtobufSizeCalculator.GetTagSize(2);
							calculatedSize+= ProtobufSizeCalculator.GetMessageSize(value, sizeCacheId);
						}
					}
				}
				
				cachedSizeId = sizeCacheId;
				cachedSize = calculatedSize;
				return calculatedSize;
			}
		}

		/// <summary>
		/// A message from the server to the client containing information about a achievement, the players progress and description.
		/// </summary>
		public class AchievementInfo : IProtobufMessage
		{
			private object cachedSizeId;
			private int cachedSize;
			private string identifier;
			private string title;
			private string description;
			private string imageUrl;
			private uint progressGoal;
			private uint progress;
			private long lastUpdated;

            /// <summary>
            /// Gets or sets the key which identifier the achievement in the database.
            /// </summary>
            public string Identifier
			{
				get { return identifier; }
				set { identifier = value; }
			}

            /// <summary>
            /// Gets or sets the title of the achievement.
            /// </summary>
            public string Title
			{
				get { return title; }
				set { title = value; }
			}

            /// <summary>
            /// Gets or sets the description for the achievement.
            /// </summary>
            public string Description
			{
				get { return description; }
				set { description = value; }
			}

            /// <summary>
            /// Gets or sets the url to the image for the achievement.
            /// </summary>
            public string ImageUrl
			{
				get { return imageUrl; }
				set { imageUrl = value; }
			}

            /// <summary>
            /// Gets or sets the maximum progress value.
            /// </summary>
            public uint ProgressGoal
			{
				get { return progressGoal; }
				set { progressGoal = value; }
			}

            /// <summary>
            /// Gets or sets the current progress.
            /// </summary>
            public uint Progress
			{
				get { return progress; }
				set { progress = value; }
			}

        	/// <summary>
        	/// Gets or sets the date and time the achievement was last updated.
        	/// </summary>
            public long LastUpdated
			{
				get { return lastUpdated; }
				set { lastUpdated = value; }
			}

        	/// <summary>
        	/// Serialize this message to the writer
        	/// </summary>
        	/// <param name="writer">Writer to output the values in this object to</param>
        	/// <param name="sizeCacheId">Cache of int values used to speed serialization</param>
			public void Serialize(ProtobufWriter writer, object sizeCacheId)
			{
				if (Identifier != null)
				{
					writer.WriteTag(1, WireType.LengthDelimited);
					writer.WriteString(Identifier);
				}
				if (Title != null)
				{
					writer.WriteTag(2, WireType.LengthDelimited);
					writer.WriteString(Title);
				}
				if (Description != null)
				{
					writer.WriteTag(3, WireType.LengthDelimited);
					writer.WriteString(Description);
				}
				if (ImageUrl != null)
				{
					writer.WriteTag(4, WireType.LengthDelimited);
					writer.WriteString(ImageUrl);
				}
				// Zero values for the numeric fields are not written, so a zero progress or goal
				// cannot be told apart from an absent one on the reading side.
				if (ProgressGoal != 0)
				{
					writer.WriteTag(5, WireType.Varint);
					writer.WriteUInt32(ProgressGoal);
				}
				if (Progress != 0)
				{
					writer.WriteTag(6, WireType.Varint);
					writer.WriteUInt32(Progress);
				}
				// LastUpdated is written as a plain varint Int64, so any negative value costs the
				// full ten bytes; only the raw number is carried, its unit is set elsewhere.
				if (LastUpdated != 0L)
				{
					writer.WriteTag(7, WireType.Varint);
					writer.WriteInt64(LastUpdated);
				}
			}
			
			/// <summary>
			/// Deserialize this message from the reader
			/// </summary>
			/// <param name="reader">Reader to input the values from</param>
			public void Deserialize(ProtobufReader reader)
			{
				int fieldNumber;
                WireType wireType;
				while (reader.ReadHeader(out fieldNumber, out wireType))
				{
					switch(fieldNumber)
					{
						case 1:
							if(wireType == WireType.LengthDelimited)
							{
								Identifier = reader.ReadString();
								break;
							}
							throw new ProtobufException.InvalidWireTypeException(1, "Identifier");
						case 2:
							if(wireType == WireType.LengthDelimited)
							{
								Title = reader.ReadString();
								break;
							}
							throw new ProtobufException.InvalidWireTypeException(2, "Title");
						case 3:
							if(wireType == WireType.LengthDelimited)
							{
								Description = reader.ReadString();
								break;
							}
							throw new ProtobufException.InvalidWireTypeException(3, "Description");
						case 4:
							if(wireType == WireType.LengthDelimited)
							{
								ImageUrl = reader.ReadString();
								break;
							}
							throw new ProtobufException.InvalidWireTypeException(4, "ImageUrl");
						case 5:
							if(wireType == WireType.Varint)
							{
								ProgressGoal = reader.ReadUInt32();
								break;
							}
							throw new ProtobufException.InvalidWireTypeException(5, "ProgressGoal");
						case 6:
							if(wireType == WireType.Varint)
							{
								// Progress and ProgressGoal are unsigned here, while the update
								// request carries a signed delta; the reply state is never
								// negative.
								Progress = reader.ReadUInt32();
								break;
							}
							throw new ProtobufException.InvalidWireTypeException(6, "Progress");
						case 7:
							if(wireType == WireType.Varint)
							{
								LastUpdated = reader.ReadInt64();
								break;
							}
							throw new ProtobufException.InvalidWireTypeException(7, "LastUpdated");
						default:
							reader.Skip(fieldNumber, wireType);
							break;
					}
				}
			}

        	/// <summary>
        	/// How many bytes will this message consume on the wire?
        	/// Used for optimizing byte[] allocation
        	/// </summary>
        	/// <param name="sizeCacheId">Used to cache the sizes of length delimited messages so the 
        	/// size doesn't have to be recalculated during serialization</param>
			public int CalculateSize(object sizeCacheId)
			{
				// Every property is sized with the same null or zero test that Serialize uses,
				// keeping the length prefix in step with the bytes written.
				if (cachedSizeId == sizeCacheId) return cachedSize;
				var calculatedSize = 0;
				if (Identifier != null)
				{
					calculatedSize+= ProtobufSizeCalculator.GetTagSize(1);
					calculatedSize+= ProtobufSizeCalculator.GetStringSize(Identifier);
				}
				if (Title != null)
				{
					calculatedSize+= ProtobufSizeCalculator.GetTagSize(2);
					calculatedSize+= ProtobufSizeCalculator.GetStringSize(Title);
				}
				if (Description != null)
				{
					calculatedSize+= ProtobufSizeCalculator.GetTagSize(3);
					calculatedSize+= ProtobufSizeCalculator.GetStringSize(Description);
				}
				if (ImageUrl != null)
				{
					calculatedSize+= ProtobufSizeCalculator.GetTagSize(4);
					calculatedSize+= ProtobufSizeCalculator.GetStringSize(ImageUrl);
				}
				if (ProgressGoal != 0)
				{
					calculatedSize+= ProtobufSizeCalculator.GetTagSize(5);
					calculatedSize+= ProtobufSizeCalculator.GetUInt32Size(ProgressGoal);
				}
				if (Progress != 0)
				{
					calculatedSize+= ProtobufSizeCalculator.GetTagSize(6);
					calculatedSize+= ProtobufSizeCalculator.GetUInt32Size(Progress);
				}
				if (LastUpdated != 0L)
				{
					calculatedSize+= ProtobufSizeCalculator.GetTagSize(7);
					calculatedSize+= ProtobufSizeCalculator.GetInt64Size(LastUpdated);
				}
				
				cachedSizeId = sizeCacheId;
				cachedSize = calculatedSize;
				return calculatedSize;
			}
		}

		/// <summary> Get the game's achievements passing a special parameter to only get achievements newer than that</summary>
		public abstract class GetAchievementsCall<T>
		{
			public Channel Channel;
			private bool inUse;
			private Callback<T> onSuccess;

			public string LastVersion;

			public abstract T Convert(GetAchievementsOutput output);

			/// <summary>
			/// Blocking call to send the `GetAchievements` to the server.
			/// Will block until the server responds with a `GetAchievements` or the socket throws an exception.
			/// </summary>
			/// <returns>Result of the call converted to the object type returned by the protected implementation.</returns>
			public T Call()
			{
                // Procedure number 271 selects this request; the reply is converted on the calling
                // thread once the channel returns.
                return Convert(Channel.Call<GetAchievementsArgs, GetAchievementsOutput, PlayerIOError>(271, new GetAchievementsArgs()
					{ LastVersion = LastVersion }));   

            }

			
			/// <summary>
			/// Non-blocking call to send a `GetAchievements`.
			/// Requests are queued and the first come first served.
			/// </summary>
			/// <param name="onSuccess">Code that will execute on success.</param>
			/// <param name="onError">Code that will execute on error.</param>
			public void CallAsync(Callback<T> onSuccess, Callback<PlayerIOError> onError)
			{
				if(!inUse)
				{
					inUse = true;
					this.onSuccess = onSuccess;
                    // LastVersion is read at call time, so changing the field afterwards has no
                    // effect on a request already sent.
                    Channel.Call<GetAchievementsArgs, GetAchievementsOutput, PlayerIOError>(271, new GetAchievementsArgs { LastVersion = LastVersion }, success, onError);
				}
				else
				{
					throw new Exception("Caller already in use");
				}
			}

			private void success(GetAchievementsOutput output)
			{
				var returnValue = Convert(output);
				if(onSuccess != null) onSuccess(returnValue);
			}
		}

		/// <summary>
		/// A message from the client requesting to get all the requested achievements for a list of users.
		/// </summary>
		public class GetUsersAchievementsArgs : IProtobufMessage
		{
			private object cachedSizeId;
			private int cachedSize;
			private List<string> userIds;

            /// <summary>
            /// Gets or sets an array of strings referring to players(UserId).
            /// </summary>
            public List<string> UserIds
			{
				get { return userIds; }
				set { userIds = value; }
			}

        	/// <summary>
        	/// Serialize this message to the writer
        	/// </summary>
        	/// <param name="writer">Writer to output the values in this object to</param>
        	/// <param name="sizeCacheId">Cache of int values used to speed serialization</param>
			public void Serialize(ProtobufWriter writer, object sizeCacheId)
			{
				if (UserIds != null && UserIds.Count > 0)
				{
					foreach (var value in UserIds)
					{
						if(value != null)
						{
							writer.WriteTag(1, WireType.LengthDelimited);
							writer.WriteString(value);
						}
					}
				}
			}
			
			/// <summary>
			/// Deserialize this message from the reader
			/// </summary>
			/// <param name="reader">Reader to input the values from</param>
			public void Deserialize(ProtobufReader reader)
			{
				int fieldNumber;
                WireType wireType;
				while (reader.ReadHeader(out fieldNumber, out wireType))
				{
					switch(fieldNumber)
					{
						case 1:
							if(wireType == WireType.LengthDelimited)
							{
								// As with the other repeated string fields, ids arrive one per
								// field-1 entry and are appended in wire order.
								if(UserIds == null) UserIds = new List<string>();
								UserIds.Add(reader.ReadString());
								break;
							}
							throw new ProtobufException.InvalidWireTypeException(1, "UserIds");
						default:
							reader.Skip(fieldNumber, wireType);
							break;
					}
				}
			}

        	/// <summary>
        	/// How many bytes will this message consume on the wire?
        	/// Used for optimizing byte[] allocation
        	/// </summary>
        	/// <param name="sizeCacheId">Used to cache the sizes of length delimited messages so the 
        	/// size doesn't have to be recalculated during serialization</param>
			public int CalculateSize(object sizeCacheId)
			{
				if (cachedSizeId == sizeCacheId) return cachedSize;
				var calculatedSize = 0;
				if (UserIds != null && UserIds.Count > 0)
				{
					foreach (var value in UserIds)
					{
						if(value != null)
						{
							calculatedSize+= ProtobufSizeCalculator.GetTagSize(1);
							calculatedSize+= ProtobufSizeCalculator.GetStringSize(value);
						}
					}
				}
				
				cachedSizeId = sizeCacheId;
				cachedSize = calculatedSize;
				return calculatedSize;
			}
		}

		/// <summary>
		/// A message from the server providing all the requested achievements for a list of users.
		/// </summary>
		public class GetUsersAchievementsOutput : IProtobufMessage
		{
			private object cachedSizeId;
			private int cachedSize;
			private List<UserAchievementsInfo> userAchievements;

            /// <summary>
            /// Gets or sets an array of achievement progresses for a list of users.
            /// </summary>
            public List<UserAchievementsInfo> UserAchievements
			{
				get { return userAchievements; }
				set { userAchievements = value; }
			}

        	/// <summary>
        	/// Serialize this message to the writer
        	/// </summary>
        	/// <param name="writer">Writer to output the values in this object to</param>
        	/// <param name="sizeCacheId">Cache of int values used to speed serialization</param>
			public void Serialize(ProtobufWriter writer, object sizeCacheId)
			{
				if (UserAchievements != null && UserAchievements.Count > 0)
				{
					foreach (var value in UserAchievements)
					{
						if(value != null)
						{
							writer.WriteTag(1, WireType.LengthDelimited);
							writer.WriteMessage(value, sizeCacheId);
						}
					}
				}
			}
			
			/// <summary>
			/// Deserialize this message from the reader
			/// </summary>
			/// <param name="reader">Reader to input the values from</param>
			public void Deserialize(ProtobufReader reader)
			{
				int fieldNumber;
                WireType wireType;
				while (reader.ReadHeader(out fieldNumber, out wireType))
				{
					switch(fieldNumber)
					{
						case 1:
							if(wireType == WireType.LengthDelimited)
							{
								if(UserAchievements == null) UserAchievements = new List<UserAchievementsInfo>();
								UserAchievements.Add(reader.ReadMessage<UserAchievementsInfo>(new UserAchievementsInfo()));
								break;
							}
							throw new ProtobufException.InvalidWireTypeException(1, "UserAchievements");
						default:
							reader.Skip(fieldNumber, wireType);
							break;
					}
				}
			}

        	/// <summary>
        	/// How many bytes will this message consume on the wire?
        	/// Used for optimizing byte[] allocation
        	/// </summary>
        	/// <param name="sizeCacheId">Used to cache the sizes of length delimited messages so the 
        	/// size doesn't have to be recalculated during serialization</param>
			public int CalculateSize(object sizeCacheId)
			{
				if (cachedSizeId == sizeCacheId) return cachedSize;
				var calculatedSize = 0;
				if (UserAchievements != null && UserAchievements.Count > 0)
				{
					foreach (var value in UserAchievements)
					{
						if(value != null)
						{
							calculatedSize+= ProtobufSizeCalculator.GetTagSize(1);
							calculatedSize+= ProtobufSizeCalculator.GetMessageSize(value, sizeCacheId);
						}
					}
				}
				
				cachedSizeId = sizeCacheId;
				cachedSize = calculatedSize;
				return calculatedSize;
			}
		}

		/// <summary>
		/// A message from the server to the client containing the achievements of a single player.
		/// </summary>
		public class UserAchievementsInfo : IProtobufMessage
		{
			private object cachedSizeId;
			private int cachedSize;
			private string userId;
			private List<AchievementInfo> achievements;

            /// <summary>
            /// Gets or sets the key which identifier the player in the database.
            /// </summary>
            public string UserId
			{
				get { return userId; }
				set { userId = value; }
			}

            /// <summary>
            /// Gets or sets an array of achievements with the propertys set as currents for the specific player.
            /// </summary>
            public List<AchievementInfo> Achievements
			{
				get { return achievements; }
				set { achievements = value; }
			}

        	/// <summary>
        	/// Serialize this message to the writer
        	/// </summary>
        	/// <param name="writer">Writer to output the values in this object to</param>
        	/// <param name="sizeCacheId">Cache of int values used to speed serialization</param>
			public void Serialize(ProtobufWriter writer, object sizeCacheId)
			{
				if (UserId != null)
				{
					writer.WriteTag(1, WireType.LengthDelimited);
					writer.WriteString(UserId);
				}
				if (Achievements != null && Achievements.Count > 0)
				{
					foreach (var value in Achievements)
					{
						if(value != null)
						{
							writer.WriteTag(2, WireType.LengthDelimited);
							writer.WriteMessage(value, sizeCacheId);
						}
					}
				}
			}
			
			/// <summary>
			/// Deserialize this message from the reader
			/// </summary>
			/// <param name="reader">Reader to input the values from</param>
			public void Deserialize(ProtobufReader reader)
			{
				int fieldNumber;
                WireType wireType;
				while (reader.ReadHeader(out fieldNumber, out wireType))
				{
					switch(fieldNumber)
					{
						case 1:
							if(wireType == WireType.LengthDelimited)
							{
								UserId = reader.ReadString();
								break;
							}
							throw new ProtobufException.InvalidWireTypeException(1, "UserId");
						case 2:
							if(wireType == WireType.LengthDelimited)
							{
								if(Achievements == null) Achievements = new List<AchievementInfo>();
								Achievements.Add(reader.ReadMessage<AchievementInfo>(new AchievementInfo()));
								break;
							}
							throw new ProtobufException.InvalidWireTypeException(2, "Achievements");
						default:
							reader.Skip(fieldNumber, wireType);
							break;
					}
				}
			}

        	/// <summary>
        	/// How many bytes will this message consume on the wire?
        	/// Used for optimizing byte[] allocation
        	/// </summary>
        	/// <param name="sizeCacheId">Used to cache the sizes of length delimited messages so the 
        	/// size doesn't have to be recalculated during serialization</param>
			public int CalculateSize(object sizeCacheId)
			{
				if (cachedSizeId == sizeCacheId) return cachedSize;
				var calculatedSize = 0;
				if (UserId != null)
				{
					calculatedSize+= ProtobufSizeCalculator.GetTagSize(1);
					calculatedSize+= ProtobufSizeCalculator.GetStringSize(UserId);
				}
				if (Achievements != null && Achievements.Count > 0)
				{
					foreach (var value in Achievements)
					{
						if(value != null)
						{
							calculatedSize+= ProtobufSizeCalculator.GetTagSize(2);
							calculatedSize+= ProtobufSizeCalculator.GetMessageSize(value, sizeCacheId);
						}
					}
				}
				
				cachedSizeId = sizeCacheId;
				cachedSize = calculatedSize;
				return calculatedSize;
			}
		}

		/// <summary> Get the achievements of a list of users</summary>
		public abstract class GetUsersAchievementsCall<T>
		{
			public Channel Channel;
			private bool inUse;
			private Callback<T> onSuccess;

			public List<string>  UserIds;

			/// <summary>
			/// Each CalculateSize caches its result by reference identity of sizeCacheId, so an
			/// object mutated after sizing with the same id reports its old size; pass a fresh id
			/// per send.
			/// </summary>
			public abstract T Convert(GetUsersAchievementsOutput output);

			/// <summary>
			/// Blocking call to send the `GetUsersAchievements` to the server.
			/// Will block until the server responds with a `GetUsersAchievements` or the socket throws an exception.
			/// </summary>
			/// <returns>Result of the call converted to the object type returned by the protected implementation.</returns>
			public T Call()
			{
                // Procedure number 274 selects this request; UserIds null or empty sends a message
                // with no fields at all.
                return Convert(Channel.Call<GetUsersAchievementsArgs, GetUsersAchievementsOutput, PlayerIOError>(274, new GetUsersAchievementsArgs()
					{ UserIds = UserIds }));   

            }

			
			/// <summary>
			/// Non-blocking call to send a `GetUsersAchievements`.
			/// Requests are queued and the first come first served.
			/// </summary>
			/// <param name="onSuccess">Code that will execute on success.</param>
			/// <param name="onError">Code that will execute on error.</param>
			public void CallAsync(Callback<T> onSuccess, Callback<PlayerIOError> onError)
			{
				if(!inUse)
				{
					inUse = true;
					this.onSuccess = onSuccess;
                    // The same list reference is handed to the args, so it should not be modified
                    // until the request has been written.
                    Channel.Call<GetUsersAchievementsArgs, GetUsersAchievementsOutput, PlayerIOError>(274, new GetUsersAchievementsArgs { UserIds = UserIds }, success, onError);
				}
				else
				{
					throw new Exception("Caller already in use");
				}
			}

			private void success(GetUsersAchievementsOutput output)
			{
				var returnValue = Convert(output);
				if(onSuccess != null) onSuccess(returnValue);
			}
		}

		/// <summary>
		/// A message from the client requesting increasing or decreasing an achievement in the database.
		/// </summary>
		public class AchievementProgressAddArgs : IProtobufMessage
		{
			private object cachedSizeId;
			private int cachedSize;
			private string achievementId;
			/// <summary>
			/// Signed, unlike AchievementInfo.Progress, because it carries a delta that may
			/// decrease the value.
			/// </summary>
			private int progress;

            /// <summary>
            /// Gets or sets the key which identifier the achievement in the database.
            /// </summary>
            public string AchievementId
			{
				get { return achievementId; }
				set { achievementId = value; }
			}

        	/// <summary>
        	/// Gets or sets the value to add to the achievement. For negative values to decrease an achievements use the minus sign (Eg. -5).
        	/// </summary>
            public int Progress
			{
				get { return progress; }
				set { progress = value; }
			}

        	/// <summary>
        	/// Serialize this message to the writer
        	/// </summary>
        	/// <param name="writer">Writer to output the values in this object to</param>
        	/// <param name="sizeCacheId">Cache of int values used to speed serialization</param>
			public void Serialize(ProtobufWriter writer, object sizeCacheId)
			{
				if (AchievementId != null)
				{
					writer.WriteTag(1, WireType.LengthDelimited);
					writer.WriteString(AchievementId);
				}
				// A zero delta is omitted entirely, so a request with Progress 0 goes out with
				// only the identifier.
				if (Progress != 0)
				{
					writer.WriteTag(2, WireType.Varint);
					// WriteInt32 on a negative delta is sign-extended to a ten-byte varint; for
					// example -5 costs ten bytes plus one tag byte.
					writer.WriteInt32(Progress);
				}
			}
			
			/// <summary>
			/// Deserialize this message from the reader
			/// </summary>
			/// <param name="reader">Reader to input the values from</param>
			public void Deserialize(ProtobufReader reader)
			{
				int fieldNumber;
                WireType wireType;
				while (reader.ReadHeader(out fieldNumber, out wireType))
				{
					switch(fieldNumber)
					{
						case 1:
							if(wireType == WireType.LengthDelimited)
							{
								AchievementId = reader.ReadString();
								break;
							}
							throw new ProtobufException.InvalidWireTypeException(1, "AchievementId");
						case 2:
							if(wireType == WireType.Varint)
							{
								Progress = reader.ReadInt32();
								break;
							}
							throw new ProtobufException.InvalidWireTypeException(2, "Progress");
						default:
							reader.Skip(fieldNumber, wireType);
							break;
					}
				}
			}

        	/// <summary>
        	/// How many bytes will this message consume on the wire?
        	/// Used for optimizing byte[] allocation
        	/// </summary>
        	/// <param name="sizeCacheId">Used to cache the sizes of length delimited messages so the 
        	/// size doesn't have to be recalculated during serialization</param>
			public int CalculateSize(object sizeCacheId)
			{
				if (cachedSizeId == sizeCacheId) return cachedSize;
				var calculatedSize = 0;
				if (AchievementId != null)
				{
					calculatedSize+= ProtobufSizeCalculator.GetTagSize(1);
					calculatedSize+= ProtobufSizeCalculator.GetStringSize(AchievementId);
				}
				if (Progress != 0)
				{
					calculatedSize+= ProtobufSizeCalculator.GetTagSize(2);
					// GetInt32Size must match WriteInt32's sign-extension, so -5 counts as ten
					// bytes here too.
					calculatedSize+= ProtobufSizeCalculator.GetInt32Size(Progress);
				}
				
				cachedSizeId = sizeCacheId;
				cachedSize = calculatedSize;
				return calculatedSize;
			}
		}

		/// <summary>
		/// A message from the server providing the new state of an achievement in the database.
		/// </summary>
		public partial class AchievementProgressAddOutput : IProtobufMessage
		{
			private object cachedSizeId;
			private int cachedSize;
			private AchievementInfo achievement;
			private bool completedNow;

            /// <summary>
            /// Gets or sets an achievement with the latest status from the database.
            /// </summary>
            public AchievementInfo Achievement
			{
				get { return achievement; }
				set { achievement = value; }
			}

			/// <summary>
			/// Tells if the player completed the achievement now.
			/// </summary>
			public bool CompletedNow
			{
				get { return completedNow; }
				set { completedNow = value; }
			}

        	/// <summary>
        	/// Serialize this message to the writer
        	/// </summary>
        	/// <param name="writer">Writer to output the values in this object to</param>
        	/// <param name="sizeCacheId">Cache of int values used to speed serialization</param>
			public void Serialize(ProtobufWriter writer, object sizeCacheId)
			{
				if (Achievement != null)
				{
					writer.WriteTag(1, WireType.LengthDelimited);
					writer.WriteMessage(Achievement, sizeCacheId);
				}
				// CompletedNow is written only when true; an absent field 2 reads back as false.
				if (CompletedNow)
				{
					writer.WriteTag(2, WireType.Varint);
					writer.WriteBool(CompletedNow);
				}
			}
			
			/// <summary>
			/// Deserialize this message from the reader
			/// </summary>
			/// <param name="reader">Reader to input the values from</param>
			public void Deserialize(ProtobufReader reader)
			{
				int fieldNumber;
                WireType wireType;
				while (reader.ReadHeader(out fieldNumber, out wireType))
				{
					switch(fieldNumber)
					{
						case 1:
							if(wireType == WireType.LengthDelimited)
							{
								// A repeated field 1 replaces the earlier Achievement with a new
								// object instead of merging into it.
								Achievement = reader.ReadMessage<AchievementInfo>(new AchievementInfo());
								break;
							}
							throw new ProtobufException.InvalidWireTypeException(1, "Achievement");
						case 2:
							if(wireType == WireType.Varint)
							{
								CompletedNow = reader.ReadBool();
								break;
							}
							throw new ProtobufException.InvalidWireTypeException(2, "CompletedNow");
						default:
							reader.Skip(fieldNumber, wireType);
							break;
					}
				}
			}
		}
	}
}
