/*
 * Defines protobuf message classes nested in Channel, plus two abstract caller classes that send
 * some of them. The message classes write only their set fields, in ascending field-number order,
 * through ProtobufWriter. They read fields back in any order through ProtobufReader and skip field
 * numbers they do not know. Where CalculateSize is present, it adds a tag size and a payload size
 * for each emitted field and caches the total under a caller-supplied token object. Each caller
 * copies its public fields into a fresh request message and passes it to Channel.Call with a fixed
 * number as the first argument. The reply then goes through an abstract Convert that a subclass
 * supplies, either returned directly by Call or delivered through the private success callback by
 * CallAsync.
 */
namespace PlayerEvriVex.Internal
{
	public abstract partial class Channel
	{
        
        public partial class SimpleGetCaptchaArgs : IProtobufMessage
        {
            /// <summary>
            /// Reads headers until ReadHeader returns false, assigning field 1 to GameId, field 2
            /// to Width and field 3 to Height. A known field that arrives with any other wire type
            /// throws ExpectedWireType, so a malformed reply fails instead of being misread. If a
            /// field repeats, the last value read wins, and fields absent from the input keep
            /// whatever the instance already held.
            /// </summary>
            public void Deserialize(ProtobufReader reader)
            {
                int _num;
                WireType _type;
                while (reader.ReadHeader(out _num, out _type))
                {
                    switch (_num)
                    {


                        case 1:

                            // Strings are length-delimited in protobuf, and checking the wire type
                            // before ReadString stops the reader from taking a varint's bytes as a
                            // length prefix and consuming the wrong span.
                            if (_type == WireType.LengthDelimited)
                            {
                                GameId = reader.ReadString();
                            }
                            else
                            {
                                // The exception carries both the field number and the property
                                // name, so a mismatch can be traced to the exact field.
                                throw new ProtobufException.ExpectedWireType(1, "GameId");
                            }

                            break;


                        case 2:

                            if (_type == WireType.Varint)
                            {
                                Width = reader.ReadInt32();
                            }
                            else
                            {
                                throw new ProtobufException.ExpectedWireType(2, "Width");
                            }

                            break;


                        case 3:

                            if (_type == WireType.Varint)
                            {
                                Height = reader.ReadInt32();
                            }
                            else
                            {
                                throw new ProtobufException.ExpectedWireType(3, "Height");
                            }

                            break;
                        default:
                            // Skipping instead of throwing lets a sender add field numbers without
                            // breaking this reader. Skip needs the wire type to know how many
                            // bytes to pass over.
                            reader.Skip(_num, _type); // Unknown; skip
                            break;
                    }
                }
            }

            /// <summary>
            /// Sums tag size plus payload size for each non-default field, then stores the total
            /// under sizeCacheId. The cache test compares object references, so a second call with
            /// the same token returns the stored number even if GameId, Width or Height changed in
            /// between. Pass a new token object whenever the fields may have changed.
            /// </summary>
            public int CalculateSize(object sizeCacheId)
            {
                if (cachedSizeId == sizeCacheId)
                {
                    return cachedSize;
                }

                int size = 0;
                // A null GameId adds nothing. An empty string is not null, so it still counts a
                // tag plus its encoded length.
                if (GameId != null)
                {
                    size += ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetStringSize(GameId);
                }

                // Zero is the protobuf default for int32, so a zero Width is left out and a reader
                // sees 0 either way. Under protobuf varint rules, Width 300 needs two varint bytes
                // plus a one-byte tag, adding 3 in total; a negative Width encodes as ten varint
                // bytes.
                if (Width != 0)
                {
                    size += ProtobufSizeCalculator.GetTagSize(2) + ProtobufSizeCalculator.GetInt32Size(Width);
                }


                if (Height != 0)
                {
                    size += ProtobufSizeCalculator.GetTagSize(3) + ProtobufSizeCalculator.GetInt32Size(Height);
                }

                // cache calculated size
                cachedSizeId = sizeCacheId;
                // The token and the total are stored together, so the next call with the same
                // token returns at the cache check without summing again.
                cachedSize = size;

                return size;
            }
        }

        /// <summary>
        /// Reply message that API_GetCaptchaImage receives from Channel.Call. It has two optional
        /// length-delimited strings: field 1 is CaptchaKey and field 2 is CaptchaImageUrl. A null
        /// property is absent on the wire, and an absent field reads back as null on a fresh
        /// instance.
        /// </summary>
        public class GetCaptchaImageResult : IProtobufMessage
        {

            /// <summary>
            /// Holds the token of the last CalculateSize call. It starts null, so
            /// CalculateSize(null) on a fresh instance matches it and returns the initial
            /// cachedSize of 0 without summing any fields.
            /// </summary>
            private object cachedSizeId = null;
            private int cachedSize = 0;

            private string _CaptchaKey;

            public string CaptchaKey
            {
                get { return _CaptchaKey; }
                set { _CaptchaKey = value; }
            }

            private string _CaptchaImageUrl;

            public string CaptchaImageUrl
            {
                get { return _CaptchaImageUrl; }
                set { _CaptchaImageUrl = value; }
            }


            /// <summary>
            /// Writes field 1 and then field 2, each as a tag followed by the string, skipping null
            /// properties. These skip rules must stay identical to CalculateSize so that the
            /// computed size equals the bytes actually written.
            /// </summary>
            public void Serialize(ProtobufWriter writer, object sizeCacheId)
            {
                if (_CaptchaKey != null)
                {
                    writer.WriteTag(1, WireType.LengthDelimited);
                    writer.WriteString(_CaptchaKey);
                }

                if (_CaptchaImageUrl != null)
                {
                    writer.WriteTag(2, WireType.LengthDelimited);
                    writer.WriteString(_CaptchaImageUrl);
                }
            }

            /// <summary>
            /// Field 1 fills CaptchaKey and field 2 fills CaptchaImageUrl. A wrong wire type on
            /// either throws, unknown numbers are skipped, and a repeated field overwrites the
            /// earlier value, so the last one wins.
            /// </summary>
            public void Deserialize(ProtobufReader reader)
            {
                int _num;
                WireType _type;
                while (reader.ReadHeader(out _num, out _type))
                {
                    switch (_num)
                    {


                        case 1:

                            if (_type == WireType.LengthDelimited)
                            {
                                _CaptchaKey = reader.ReadString();
                            }
                            else
                            {
                                throw new ProtobufException.ExpectedWireType(1, "CaptchaKey");
                            }

                            break;

                        case 2:

                            if (_type == WireType.LengthDelimited)
                            {
                                _CaptchaImageUrl = reader.ReadString();
                            }
                            else
                            {
                                throw new ProtobufException.ExpectedWireType(2, "CaptchaImageUrl");
                            }

                            break;

                        default:
                            reader.Skip(_num, _type); // Unknown; skip
                            break;
                    }
                }
            }

            /// <summary>
            /// Under the protobuf wire format, the tag for field 1 with the length-delimited wire
            /// type is (1 &lt;&lt; 3) | 2 = 10, a single byte. So a set CaptchaKey with a null URL
            /// costs 1 plus whatever GetStringSize reports, and the null URL adds nothing. The
            /// total is cached by token reference, as in the other messages.
            /// </summary>
            public int CalculateSize(object sizeCacheId)
            {
                if (cachedSizeId == sizeCacheId)
                {
                    return cachedSize;
                }

                int size = 0;
                if (_CaptchaKey != null)
                {
                    size += ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetStringSize(_CaptchaKey);
                }

                if (_CaptchaImageUrl != null)
                {
                    size += ProtobufSizeCalculator.GetTagSize(2) + ProtobufSizeCalculator.GetStringSize(_CaptchaImageUrl);
                }

                // cache calculated size
                cachedSizeId = sizeCacheId;
                cachedSize = size;

                return size;
            }
        }

        /// <summary>
        /// Caller for one request: set Channel, GameId, Width and Height, then use Call for a
        /// directly returned result or CallAsync for callbacks. t_GetCaptchaImageResult is whatever
        /// type the subclass's Convert builds from the wire-level GetCaptchaImageResult.
        /// </summary>
        public abstract class API_GetCaptchaImage<t_GetCaptchaImageResult>
        {
            /// <summary>
            /// Must be assigned before Call or CallAsync. Both dereference it, so a null Channel
            /// throws NullReferenceException.
            /// </summary>
            public Channel Channel;

            /// <summary>
            /// Set to true by CallAsync. Once true, every later CallAsync on this instance throws
            /// "Caller already in use". Call does not consult this flag.
            /// </summary>
            private bool inUse = false;
            /// <summary>
            /// Stored by CallAsync so that success, which is passed to Channel.Call as the success
            /// callback, can hand the converted value to the caller.
            /// </summary>
            private Callback<t_GetCaptchaImageResult> onSuccess = null;

            public string GameId;

            public int Width;
            public int Height;

            // override this
            public abstract t_GetCaptchaImageResult Convert(GetCaptchaImageResult output);

            /// <summary>
            /// Builds a fresh SimpleGetCaptchaArgs from the current GameId, Width and Height,
            /// passes it to Channel.Call with 415 as the first argument, and returns Convert of the
            /// reply. Keep 415 identical to the value used in CallAsync. Call ignores inUse, so it
            /// can run while a CallAsync on the same instance is outstanding.
            /// </summary>
            public t_GetCaptchaImageResult Call()
            {
                return Convert(Channel.Call<SimpleGetCaptchaArgs, GetCaptchaImageResult, PlayerIOError>(415, new SimpleGetCaptchaArgs()
                {

                    GameId = GameId,
                    Width = Width,
                    Height = Height

                }));
            }

            /// <summary>
            /// Guards against reuse, records onSuccess, and then issues the same request as Call,
            /// with success and onError as the callbacks. onError is passed through unchanged, so
            /// error values reach the caller as PlayerIOError without going through Convert.
            /// </summary>
            public void CallAsync(Callback<t_GetCaptchaImageResult> onSuccess, Callback<PlayerIOError> onError)
            {
                if (!inUse)
                {
                    // The flag is raised before the request is sent. If Channel.Call invokes
                    // success synchronously and the callback calls CallAsync again on this
                    // instance, that nested call also throws.
                    inUse = true;
                    this.onSuccess = onSuccess;

                    Channel.Call<SimpleGetCaptchaArgs, GetCaptchaImageResult, PlayerIOError>(415, new SimpleGetCaptchaArgs()
                    {

                        GameId = GameId,
                        Width = Width,
                        Height = Height

                    }, success, onError);
                }
                else
                {
                    // Reached on any CallAsync after the first on this instance, so create a new
                    // caller object for each asynchronous request.
                    throw new System.Exception("Caller already in use");
                }
            }

            /// <summary>
            /// Converts the wire reply first and then invokes onSuccess only if one was supplied.
            /// So CallAsync(null, onError) is allowed, and the conversion still runs.
            /// </summary>
            private void success(GetCaptchaImageResult output)
            {
                var ret = Convert(output);
                if (onSuccess != null) onSuccess(ret);
            }
        }

		/// <summary>
		/// Request message for API_RandomAccessToken with six fields: strings GameId (1),
		/// AccessToken (2), PartnerId (3) and ClientAPI (5), repeated string PlayerInsightSegments
		/// (4), and repeated embedded KeyValue ClientInfo (6). Repeated fields are written as one
		/// tag-plus-value per element.
		/// </summary>
		public class RandomAccessTokenRequest : IProtobufMessage
		{
			private string _GameId;
			public string GameId { get { return _GameId; } set { _GameId = value; } }

			private string _AccessToken;
			public string AccessToken { get { return _AccessToken; } set { _AccessToken = value; } }

			private string _PartnerId;
			public string PartnerId { get { return _PartnerId; } set { _PartnerId = value; } }

			/// <summary>
			/// Null and empty lists are the same on the wire. Both emit nothing, and a reader then
			/// leaves the list null.
			/// </summary>
			private System.Collections.Generic.List<string> _PlayerInsightSegments;
			public System.Collections.Generic.List<string> PlayerInsightSegments { get { return _PlayerInsightSegments; } set { _PlayerInsightSegments = value; } }

            private string _ClientAPI;
			public string ClientAPI { get { return _ClientAPI; } set { _ClientAPI = value; } }

            /// <summary>
            /// Each KeyValue becomes its own field-6 embedded message. API_RandomAccessToken fills
            /// this list from a Dictionary via DictionaryConverter.Convert.
            /// </summary>
            private System.Collections.Generic.List<KeyValue> _ClientInfo;
            public System.Collections.Generic.List<KeyValue> ClientInfo { get { return _ClientInfo; } set { _ClientInfo = value; } }
		
			

			/// <summary>
			/// Size cache state read and written only by CalculateSize: the token object of the
			/// last computation and its result. Because it starts at null, a null token on a fresh
			/// instance returns 0 without computing anything.
			/// </summary>
			private object cachedSizeId = null;
			private int cachedSize = 0;
			
			/// <summary>
			/// Emits fields in ascending number order, each only when set. Null strings are skipped
			/// and null list elements are dropped silently, so a list of three with one null
			/// arrives as two entries. The same conditions appear in CalculateSize and must stay
			/// aligned with it.
			/// </summary>
			public void Serialize(ProtobufWriter writer, object sizeCacheId) {
                if (_GameId != null) {
					writer.WriteTag(1, WireType.LengthDelimited);
					writer.WriteString(_GameId);
				}
                if (_AccessToken != null) {
					writer.WriteTag(2, WireType.LengthDelimited);
					writer.WriteString(_AccessToken);
				}
                if (_PartnerId != null) {
					writer.WriteTag(3, WireType.LengthDelimited);
					writer.WriteString(_PartnerId);
				}
				// Each element gets its own tag 4, and list order becomes wire order. Deserialize
				// appends in read order, so element order round-trips.
				if (_PlayerInsightSegments != null && _PlayerInsightSegments.Count > 0) {
					foreach (string element in _PlayerInsightSegments) {
						if (element != null) {
							writer.WriteTag(4, WireType.LengthDelimited);
							writer.WriteString(element);
						}
					}
				}
                if (_ClientAPI != null) {
                    writer.WriteTag(5, WireType.LengthDelimited);
                    writer.WriteString(_ClientAPI);
                }
                if (_ClientInfo != null && _ClientInfo.Count > 0) {
                    foreach (KeyValue element in _ClientInfo) {
                        if (element != null) {
                            writer.WriteTag(6, WireType.LengthDelimited);
                            // sizeCacheId is forwarded so that the embedded KeyValue's size lookup
                            // uses the same token as this message's CalculateSize.
                            writer.WriteMessage(element, sizeCacheId);
                        }
                    }
                }
			}
			
			/// <summary>
			/// Reads fields in any order. Scalar strings overwrite on repeat, while fields 4 and 6
			/// append one element per occurrence and create their list on first use. A list field
			/// with no occurrences keeps whatever it held before, which is null on a fresh
			/// instance.
			/// </summary>
			public void Deserialize(ProtobufReader reader) {
                int _num; WireType _type;
				while (reader.ReadHeader(out _num, out _type)) {
					switch (_num) {

						case 1: {
							if (_type == WireType.LengthDelimited) {
								_GameId = reader.ReadString();
							} else {
								throw new ProtobufException.ExpectedWireType(1, "GameId");
							}
						} break;
						case 2: {
							if (_type == WireType.LengthDelimited) {
								_AccessToken = reader.ReadString();
							} else {
								throw new ProtobufException.ExpectedWireType(2, "AccessToken");
							}
						} break;
						case 3: {
							if (_type == WireType.LengthDelimited) {
								_PartnerId = reader.ReadString();
							} else {
								throw new ProtobufException.ExpectedWireType(3, "PartnerId");
							}
						} break;
						case 4: {
							if (_type == WireType.LengthDelimited) {
								// Creating the list lazily keeps a message with no segments at
								// null, matching how Serialize treats null and empty the same.
								if (_PlayerInsightSegments == null)
									_PlayerInsightSegments = new System.Collections.Generic.List<string>();
								_PlayerInsightSegments.Add(reader.ReadString());
							} else {
								throw new ProtobufException.ExpectedWireType(4, "PlayerInsightSegments");
							}
						} break;
                        case 5:
                            {
                                if (_type == WireType.LengthDelimited)
                                {
                                    _ClientAPI = reader.ReadString();
                                }
                                else
                                {
                                    throw new ProtobufException.ExpectedWireType(5, "ClientAPI");
                                }
                            }
                            break;
                        case 6:
                            {
                                if (_type == WireType.LengthDelimited)
                                {
                                    if (_ClientInfo == null)
                                        _ClientInfo = new System.Collections.Generic.List<KeyValue>();
                                    // Each field-6 occurrence is decoded into a new KeyValue and
                                    // appended, so duplicate keys are kept as separate entries
                                    // instead of merged.
                                    _ClientInfo.Add(reader.ReadMessage(new KeyValue()));
                                }
                                else
                                {
                                    throw new ProtobufException.ExpectedWireType(6, "ClientInfo");
                                }
                            }
                            break;
                        default:
                            reader.Skip(_num, _type); // Unknown; skip
                            break;
					}
				}
			}

			/// <summary>
			/// Adds tag size plus payload size for every field Serialize would write, counting list
			/// elements one by one and skipping null elements exactly as Serialize does. For
			/// example, two non-null segments and one null add two field-4 tags and two string
			/// sizes, and the null adds nothing. Nested KeyValue sizes go through GetMessageSize
			/// with the same token, and the total is cached by token reference.
			/// </summary>
			public int CalculateSize(object sizeCacheId) {
                if (cachedSizeId == sizeCacheId) {
					return cachedSize;
				}
				
				int size = 0;
				if (_GameId != null) {
					size += ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetStringSize(_GameId);
				}
				if (_AccessToken != null) {
					size += ProtobufSizeCalculator.GetTagSize(2) + ProtobufSizeCalculator.GetStringSize(_AccessToken);
				}
				if (_PartnerId != null) {
					size += ProtobufSizeCalculator.GetTagSize(3) + ProtobufSizeCalculator.GetStringSize(_PartnerId);
				}
				if (_PlayerInsightSegments != null && _PlayerInsightSegments.Count > 0) {
					foreach (string element in _PlayerInsightSegments) {
						if (element != null) {
							size += ProtobufSizeCalculator.GetTagSize(4) + ProtobufSizeCalculator.GetStringSize(element);
						}
					}
				}
				if (_ClientAPI != null) {
					size += ProtobufSizeCalculator.GetTagSize(5) + ProtobufSizeCalculator.GetStringSize(_ClientAPI);
				}
				if (_ClientInfo != null && _ClientInfo.Count > 0) {
					foreach (KeyValue element in _ClientInfo) {
						if (element != null)
							size += ProtobufSizeCalculator.GetTagSize(6) + ProtobufSizeCalculator.GetMessageSize(element, sizeCacheId);
					}
				}

				// cache calculated size
				cachedSizeId = sizeCacheId;
				cachedSize = size;
				
				return size;
			}
		}

		/// <summary>
		/// Reply message for API_RandomAccessToken with seven fields: strings Token (1), UserId
		/// (2), GameFSRedirectMap (4), FacebookUserId (5) and PartnerId (6), bool ShowBranding (3)
		/// as a varint, and embedded PlayerInsightState (7).
		/// </summary>
		public class RandomAccessTokenResult : IProtobufMessage
        {
			private object cachedSizeId = null;
			private int cachedSize = 0;

			private string _Token;
            public string Token { get { return _Token; } set { _Token = value; } }

            private string _UserId;
            public string UserId { get { return _UserId; } set { _UserId = value; } }

            /// <summary>
            /// False is the protobuf default for bool and is never written, so a reader cannot tell
            /// an explicit false from an absent field.
            /// </summary>
            private bool _ShowBranding;
            public bool ShowBranding { get { return _ShowBranding; } set { _ShowBranding = value; } }

            private string _GameFSRedirectMap;
            public string GameFSRedirectMap { get { return _GameFSRedirectMap; } set { _GameFSRedirectMap = value; } }

            private string _FacebookUserId;
            public string FacebookUserId { get { return _FacebookUserId; } set { _FacebookUserId = value; } }

            private string _PartnerId;
            public string PartnerId { get { return _PartnerId; } set { _PartnerId = value; } }

            /// <summary>
            /// Embedded message; null means field 7 is absent from the wire.
            /// </summary>
            private PlayerInsightState _PlayerInsightState;
            public PlayerInsightState PlayerInsightState { get { return _PlayerInsightState; } set { _PlayerInsightState = value; } }
		
            /// <summary>Serializes the message and writes it to the given serialization context.</summary>
			public void Serialize(ProtobufWriter writer, object sizeCacheId) {

                if (_Token != null) {
					writer.WriteTag(1, WireType.LengthDelimited);
					writer.WriteString(_Token);
				}
                if (_UserId != null)
                {
                    writer.WriteTag(2, WireType.LengthDelimited);
                    writer.WriteString(_UserId);
                }
                // Only true is written, as tag 3 with the varint wire type. The same test guards
                // GetBoolSize in CalculateSize.
                if (_ShowBranding != false)
                {
                    writer.WriteTag(3, WireType.Varint);
                    writer.WriteBool(_ShowBranding);
                }
                if (_GameFSRedirectMap != null)
                {
                    writer.WriteTag(4, WireType.LengthDelimited);
                    writer.WriteString(_GameFSRedirectMap);
                }
                if (_FacebookUserId != null)
                {
                    writer.WriteTag(5, WireType.LengthDelimited);
                    writer.WriteString(_FacebookUserId);
                }
                if (_PartnerId != null)
                {
                    writer.WriteTag(6, WireType.LengthDelimited);
                    writer.WriteString(_PartnerId);
                }
                if (_PlayerInsightState != null)
                {
                    writer.WriteTag(7, WireType.LengthDelimited);
                    // Field 7 is length-delimited. sizeCacheId is forwarded so the nested
                    // message's size is looked up under the same token as this message's own.
                    writer.WriteMessage(_PlayerInsightState, sizeCacheId);
                }
            }
		
			/// <summary>
			/// Each of fields 1 to 7 checks its wire type and throws ExpectedWireType on a
			/// mismatch. Unknown numbers are skipped, and a repeated field overwrites the earlier
			/// value.
			/// </summary>
			public void Deserialize(ProtobufReader reader) {
                int _num; WireType _type;
				while (reader.ReadHeader(out _num, out _type)) {
					switch (_num) {
						case 1: {
							if (_type == WireType.LengthDelimited) {
								_Token = reader.ReadString();
							} else {
								throw new ProtobufException.ExpectedWireType(1, "Token");
							}
						} break;
                        case 2: {
                            if (_type == WireType.LengthDelimited) {
                                _UserId = reader.ReadString();
                            } else {
                                throw new ProtobufException.ExpectedWireType(2, "UserId");
                            }
                        } break;
                        case 3: {
                            if (_type == WireType.Varint) {
                                _ShowBranding = reader.ReadBool();
                            } else {
                                throw new ProtobufException.ExpectedWireType(3, "ShowBranding");
                            }
                        } break;
                        case 4: {
                            if (_type == WireType.LengthDelimited) {
                                _GameFSRedirectMap = reader.ReadString();
                            } else {
                                throw new ProtobufException.ExpectedWireType(4, "GameFSRedirectMap");
                            }
                        } break;
                        case 5: {
                            if (_type == WireType.LengthDelimited) {
                                _FacebookUserId = reader.ReadString();
                            } else {
                                throw new ProtobufException.ExpectedWireType(5, "FacebookUserId");
                            }
                        } break;
                        case 6: {
                            if (_type == WireType.LengthDelimited) {
                                _PartnerId = reader.ReadString();
                            } else {
                                throw new ProtobufException.ExpectedWireType(6, "PartnerId");
                            }
                        } break;
                        case 7: {
                            if (_type == WireType.LengthDelimited) {
                                // A fresh PlayerInsightState is read for each field-7 occurrence,
                                // so a repeat replaces the earlier object instead of merging into
                                // it.
                                _PlayerInsightState = reader.ReadMessage(new PlayerInsightState());
                            } else {
                                throw new ProtobufException.ExpectedWireType(7, "PlayerInsightState");
                            }
                        } break;
                        default:
							reader.Skip(_num, _type); // Unknown; skip
							break;
					}
				}
			}
		
			/// <summary>
			/// Mirrors Serialize's conditions field by field. For example, Token set, UserId null,
			/// ShowBranding true and the rest unset gives tag(1) + Token's string size + tag(3) +
			/// bool size. Under protobuf rules the bool adds one byte, and each tag here is one
			/// byte because (15 &lt;&lt; 3) | 7 = 127 still fits in a single varint byte.
			/// </summary>
			public int CalculateSize(object sizeCacheId) {
                if (cachedSizeId == sizeCacheId) {
					return cachedSize;
				}
				
				int size = 0;
				if (_Token != null) {
					size += ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetStringSize(_Token);
				}
                if (_UserId != null) {
                    size += ProtobufSizeCalculator.GetTagSize(2) + ProtobufSizeCalculator.GetStringSize(_UserId);
                }
                if (_ShowBranding != false) {
                    size += ProtobufSizeCalculator.GetTagSize(3) + ProtobufSizeCalculator.GetBoolSize(_ShowBranding);
                }
                if (_GameFSRedirectMap != null) {
                    size += ProtobufSizeCalculator.GetTagSize(4) + ProtobufSizeCalculator.GetStringSize(_GameFSRedirectMap);
                }
                if (_FacebookUserId != null) {
                    size += ProtobufSizeCalculator.GetTagSize(5) + ProtobufSizeCalculator.GetStringSize(_FacebookUserId);
                }
                if (_PartnerId != null) {
                    size += ProtobufSizeCalculator.GetTagSize(6) + ProtobufSizeCalculator.GetStringSize(_PartnerId);
                }
                if (_PlayerInsightState != null) {
                    size += ProtobufSizeCalculator.GetTagSize(7) + ProtobufSizeCalculator.GetMessageSize(_PlayerInsightState, sizeCacheId);
                }

				// cache calculated size
				cachedSizeId = sizeCacheId;
				cachedSize = size;
				
				return size;
			}
		}

        /// <summary>
        /// Caller for RandomAccessTokenRequest: fill the public fields, set Channel, then use Call
        /// or CallAsync. It works like API_GetCaptchaImage, but passes 418 as Channel.Call's first
        /// argument and converts a RandomAccessTokenResult.
        /// </summary>
        public abstract class API_RandomAccessToken<t_RandomAccessTokenResult>
		{
			public Channel Channel;
			
			private bool inUse = false;
			private Callback<t_RandomAccessTokenResult> onSuccess = null;
			
			public string GameId;
			public string AccessToken;
			public string PartnerId;
			/// <summary>
			/// Handed to the request as the same List object, not a copy, because the property
			/// setter stores the reference.
			/// </summary>
			public System.Collections.Generic.List<string> PlayerInsightSegments;
            public string ClientAPI;
            /// <summary>
            /// Converted to the request's List&lt;KeyValue&gt; by DictionaryConverter.Convert on
            /// every Call and every CallAsync.
            /// </summary>
            public System.Collections.Generic.Dictionary<string, string> ClientInfo;
            
			// override this
            public abstract t_RandomAccessTokenResult Convert(RandomAccessTokenResult output);
			
			/// <summary>
			/// Builds a fresh RandomAccessTokenRequest from the current fields and returns Convert
			/// of the reply. Call ignores inUse, and 418 must stay equal to the value used in
			/// CallAsync.
			/// </summary>
			public t_RandomAccessTokenResult Call()
			{
				return Convert(Channel.Call<RandomAccessTokenRequest, RandomAccessTokenResult, PlayerIOError>(418, new RandomAccessTokenRequest() {
					
					GameId = GameId,
                    AccessToken = AccessToken,
                    PartnerId = PartnerId,
                    PlayerInsightSegments = PlayerInsightSegments,
                    ClientAPI = ClientAPI,
                    ClientInfo = DictionaryConverter.Convert(ClientInfo)
				}));
			}
			
			/// <summary>
			/// Uses the same single-use guard and callback routing as
			/// API_GetCaptchaImage.CallAsync. inUse is raised before the request goes out,
			/// onSuccess is stored for success, and onError goes straight to Channel.Call.
			/// </summary>
			public void CallAsync(Callback<t_RandomAccessTokenResult> onSuccess, Callback<PlayerIOError> onError)
			{
                if (!inUse) {
					inUse = true;
					this.onSuccess = onSuccess;
					
					Channel.Call<RandomAccessTokenRequest, RandomAccessTokenResult, PlayerIOError>(418, new RandomAccessTokenRequest() {
						
						GameId = GameId,
                        AccessToken = AccessToken,
                        PartnerId = PartnerId,
                        PlayerInsightSegments = PlayerInsightSegments,
                        ClientAPI = ClientAPI,
                        ClientInfo = DictionaryConverter.Convert(ClientInfo)
                    }, success, onError);
				} else {
					// Thrown for any CallAsync after the first on this instance, so use a new
					// caller for each asynchronous request.
					throw new System.Exception("Caller already in use");
				}
			}
			
			/// <summary>
			/// Converts before checking onSuccess, so Convert runs even when no success callback
			/// was given.
			/// </summary>
			private void success(RandomAccessTokenResult output)
			{
				var ret = Convert(output);
				if(onSuccess != null) onSuccess(ret);
			}
		}

		/// <summary>
		/// Request message shaped like RandomAccessTokenRequest, except that fields 2 and 3 carry
		/// SteamAppId and SteamSessionTicket in place of AccessToken and PartnerId. Fields 1, 4, 5
		/// and 6 have identical numbers, types and handling.
		/// </summary>
		public class ExchangeSteamSessionTicketRequest : IProtobufMessage
		{
			private string _GameId;
			public string GameId { get { return _GameId; } set { _GameId = value; } }

			private string _SteamAppId;
			public string SteamAppId { get { return _SteamAppId; } set { _SteamAppId = value; } }

			private string _SteamSessionTicket;
			public string SteamSessionTicket { get { return _SteamSessionTicket; } set { _SteamSessionTicket = value; } }

			private System.Collections.Generic.List<string> _PlayerInsightSegments;
			public System.Collections.Generic.List<string> PlayerInsightSegments { get { return _PlayerInsightSegments; } set { _PlayerInsightSegments = value; } }

            private string _ClientAPI;
			public string ClientAPI { get { return _ClientAPI; } set { _ClientAPI = value; } }

            private System.Collections.Generic.List<KeyValue> _ClientInfo;
            public System.Collections.Generic.List<KeyValue> ClientInfo { get { return _ClientInfo; } set { _ClientInfo = value; } }
		
			

			private object cachedSizeId = null;
			private int cachedSize = 0;
			
			/// <summary>
			/// Follows the same emission rules as RandomAccessTokenRequest.Serialize: set strings
			/// only, null list elements dropped, one tag per element, and sizeCacheId forwarded to
			/// each KeyValue.
			/// </summary>
			public void Serialize(ProtobufWriter writer, object sizeCacheId) {
                if (_GameId != null) {
					writer.WriteTag(1, WireType.LengthDelimited);
					writer.WriteString(_GameId);
				}
                if (_SteamAppId != null)
                {
                    writer.WriteTag(2, WireType.LengthDelimited);
                    writer.WriteString(_SteamAppId);
                }
                if (_SteamSessionTicket != null) {
					writer.WriteTag(3, WireType.LengthDelimited);
					writer.WriteString(_SteamSessionTicket);
				}
				if (_PlayerInsightSegments != null && _PlayerInsightSegments.Count > 0) {
					foreach (string element in _PlayerInsightSegments) {
						if (element != null) {
							writer.WriteTag(4, WireType.LengthDelimited);
							writer.WriteString(element);
						}
					}
				}
                if (_ClientAPI != null)
                {
                    writer.WriteTag(5, WireType.LengthDelimited);
                    writer.WriteString(_ClientAPI);
                }
                if (_ClientInfo != null && _ClientInfo.Count > 0)
                {
                    foreach (KeyValue element in _ClientInfo)                
                    {
                        if (element != null)
                        {
                            writer.WriteTag(6, WireType.LengthDelimited);
                            writer.WriteMessage(element, sizeCacheId);
                        }
                    }
                }
            }
			
			/// <summary>
			/// Fields 1 to 3 and 5 overwrite on repeat, while fields 4 and 6 append and create
			/// their lists on first occurrence. A wrong wire type on any known field throws, and
			/// unknown numbers are skipped.
			/// </summary>
			public void Deserialize(ProtobufReader reader) {
                int _num; WireType _type;
				while (reader.ReadHeader(out _num, out _type)) {
					switch (_num) {

						case 1: {
							if (_type == WireType.LengthDelimited) {
								_GameId = reader.ReadString();
							} else {
								throw new ProtobufException.ExpectedWireType(1, "GameId");
							}
						} break;
						case 2: {
							if (_type == WireType.LengthDelimited) {
								_SteamAppId = reader.ReadString();
							} else {
								throw new ProtobufException.ExpectedWireType(2, "SteamAppId");
							}
						} break;
                        case 3: {
							if (_type == WireType.LengthDelimited) {
								_SteamSessionTicket = reader.ReadString();
							} else {
								throw new ProtobufException.ExpectedWireType(3, "SteamSessionTicket");
							}
						} break;
						case 4: {
							if (_type == WireType.LengthDelimited) {
								if (_PlayerInsightSegments == null)
									_PlayerInsightSegments = new System.Collections.Generic.List<string>();
								_PlayerInsightSegments.Add(reader.ReadString());
							} else {
								throw new ProtobufException.ExpectedWireType(4, "PlayerInsightSegments");
							}
						} break;
                        case 5:
                            {
                                if (_type == WireType.LengthDelimited)
                                {
                                    _ClientAPI = reader.ReadString();
                                }
                                else
                                {
                                    throw new ProtobufException.ExpectedWireType(5, "ClientAPI");
                                }
                            }
                            break;
                        case 6:
                            {
                                if (_type == WireType.LengthDelimited)
                                {
                                    if (_ClientInfo == null)
                                        _ClientInfo = new System.Collections.Generic.List<KeyValue>();
                                    _ClientInfo.Add(reader.ReadMessage(new KeyValue()));
                                }
                                else
                                {
                                    throw new ProtobufException.ExpectedWireType(6, "ClientInfo");
                                }
                            }
                            break;
                        default:
                            reader.Skip(_num, _type); // Unknown; skip
							break;
					}
				}
			}

			/// <summary>
			/// Must match Serialize condition for condition. For example, GameId and
			/// SteamSessionTicket set with everything else null gives tag(1) + string size + tag(3)
			/// + string size, with two one-byte tags in all. An empty PlayerInsightSegments list
			/// adds nothing.
			/// </summary>
			public int CalculateSize(object sizeCacheId) {
                if (cachedSizeId == sizeCacheId) {
					return cachedSize;
				}
				
				int size = 0;
				if (_GameId != null) {
					size += ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetStringSize(_GameId);
				}
				if (_SteamAppId != null) {
					size += ProtobufSizeCalculator.GetTagSize(2) + ProtobufSizeCalculator.GetStringSize(_SteamAppId);
				}
				if (_SteamSessionTicket != null) {
					size += ProtobufSizeCalculator.GetTagSize(3) + ProtobufSizeCalculator.GetStringSize(_SteamSessionTicket);
				}
				if (_PlayerInsightSegments != null && _PlayerInsightSegments.Count > 0) {
					foreach (string element in _PlayerInsightSegments) {
						if (element != null) {
							size += ProtobufSizeCalculator.GetTagSize(4) + ProtobufSizeCalculator.GetStringSize(element);
						}
					}
				}
				if (_ClientAPI != null) {
					size += ProtobufSizeCalculator.GetTagSize(5) + ProtobufSizeCalculator.GetStringSize(_ClientAPI);
				}
				if (_ClientInfo != null && _ClientInfo.Count > 0) {
					foreach (KeyValue element in _ClientInfo) {
						if (element != null)
							size += ProtobufSizeCalculator.GetTagSize(6) + ProtobufSizeCalculator.GetMessageSize(element, sizeCacheId);
					}
				}

				// cache calculated size
				cachedSizeId = sizeCacheId;
				cachedSize = size;
				
				return size;
			}
		}

		public partial class ExchangeSteamSessionTicketResult : IProtobufMessage
        {
			private object cachedSizeId = null;
			private int cachedSize = 0;

			private string _Token;
			public string Token { get { return _Token; } set { _Token = value; } }

            private string _UserId;
            public string UserId { get { return _UserId; } set { _UserId = value; } }

            private bool _ShowBranding;
            public bool ShowBranding { get { return _ShowBranding; } set { _ShowBranding = value; } }

            private string _GameFSRedirectMap;
            public string GameFSRedirectMap { get { return _GameFSRedirectMap; } set { _GameFSRedirectMap = value; } }

            /// <summary>
            /// PartnerId is field 5 here, whereas RandomAccessTokenResult puts FacebookUserId at 5
            /// and PartnerId at 6, so bytes written by one type do not decode as the other.
            /// </summary>
            private string _PartnerId;
            public string PartnerId { get { return _PartnerId; } set { _PartnerId = value; } }

            /// <summary>
            /// Written as field 6 in this type but as field 7 in RandomAccessTokenResult.
            /// </summary>
            private PlayerInsightState _PlayerInsightState;
			public PlayerInsightState PlayerInsightState { get { return _PlayerInsightState; } set { _PlayerInsightState = value; } }
		
			

            /// <summary>Serializes the message and writes it to the given serialization context.</summary>
			public void Serialize(ProtobufWriter writer, object sizeCacheId) {
                // Writes fields 1 to 6 in ascending order with the same skip rules as
                // RandomAccessTokenResult: null strings, a false ShowBranding and a null
                // PlayerInsightState are omitted.
                if (_Token != null) {
					writer.WriteTag(1, WireType.LengthDelimited);
					writer.WriteString(_Token);
				}
                if (_UserId != null)
                {
                    writer.WriteTag(2, WireType.LengthDelimited);
                    writer.WriteString(_UserId);
                }
                if (_ShowBranding != false)
                {
                    writer.WriteTag(3, WireType.Varint);
                    writer.WriteBool(_ShowBranding);
                }
                if (_GameFSRedirectMap != null)
                {
                    writer.WriteTag(4, WireType.LengthDelimited);
                    writer.WriteString(_GameFSRedirectMap);
                }
                if (_PartnerId != null)
                {
                    writer.WriteTag(5, WireType.LengthDelimited);
                    writer.WriteString(_PartnerId);
                }
                if (_PlayerInsightState != null)
                {
                    writer.WriteTag(6, WireType.LengthDelimited);
                    // sizeCacheId is forwarded so the nested message's size lookup uses the token
                    // of this write.
                    writer.WriteMessage(_PlayerInsightState, sizeCacheId);
                }
            }
		}
	}
}
