/*
 * Defines the protobuf messages and caller classes for three channel requests: simple registration
 * (request type 403), password recovery (406) and Kongregate connect (412), along with the
 * arguments of a captcha request. The message classes write only fields that are set (non-null
 * strings and messages, true booleans, nonzero ints). They read tag by tag in a loop that throws
 * when a known field carries the wrong wire type and skips unknown field numbers. Those with
 * CalculateSize cache the total against the sizeCacheId object. A caller copies its public fields
 * into an args message and passes it to Channel.Call. It then either converts the reply directly,
 * or stores the success callback in CallAsync and converts the reply when the channel delivers it.
 */
using System;
using System.Collections.Generic;
using PlayerEvriVex.Internal;

namespace PlayerEvriVex.Internal
{
  #region Messages

    public abstract partial class Channel
    {
        public partial class SimpleRegisterOutput : IProtobufMessage
        {
          #region Serializing
      
          /// <summary>
          /// Writes each field as a tag followed by its value, in field-number order 1 to 6. Null
          /// strings, a null PlayerInsightState and a false ShowBranding are left out, so a
          /// default-valued field costs no bytes and reads back as its default. The conditions here
          /// must stay in step with CalculateSize, or any length derived from that size would not
          /// match the bytes written.
          /// </summary>
          public void Serialize(ProtobufWriter writer, object sizeCacheId)
          {
            if (Token != null)
            {
              writer.WriteTag(1, WireType.LengthDelimited);
              writer.WriteString(Token);
            }
      
            if (UserId != null)
            {
              writer.WriteTag(2, WireType.LengthDelimited);
              writer.WriteString(UserId);
            }
      
            // False is the protobuf default for a bool, so omitting it decodes to the same value;
            // only true produces a tag-3 varint.
            if (ShowBranding)
            {
              writer.WriteTag(3, WireType.Varint);
              writer.WriteBool(ShowBranding);
            }
      
            if (GameFSRedirectMap != null)
            {
              writer.WriteTag(4, WireType.LengthDelimited);
              writer.WriteString(GameFSRedirectMap);
            }
      
            if (PartnerId != null)
            {
              writer.WriteTag(5, WireType.LengthDelimited);
              writer.WriteString(PartnerId);
            }
      
            // The same sizeCacheId is handed to the nested message, tying its size cache to the
            // same pass as this message.
            if (PlayerInsightState != null)
            {
              writer.WriteTag(6, WireType.LengthDelimited);
              writer.WriteMessage(PlayerInsightState, sizeCacheId);
            }
          }
      
          #endregion
          #region Deserializing
          
          /// <summary>
          /// Reads headers until ReadHeader returns false, assigning each known field as it
          /// arrives, in any order. A field number that appears twice overwrites the earlier value,
          /// so the last occurrence wins. Fields that do not appear keep whatever value the
          /// instance already held, since nothing here resets them. A known field with an
          /// unexpected wire type throws InvalidProtobufStream with the field number and name.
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
                  if (wireType == WireType.LengthDelimited)
                      Token = reader.ReadString();
                  else
                      throw new ProtobufException.InvalidProtobufStream(1, "Token");
                break;
                case 2:
                  if (wireType == WireType.LengthDelimited)
                      UserId = reader.ReadString();
                  else
                      throw new ProtobufException.InvalidProtobufStream(2, "UserId");
                break;
                // Field 3 must arrive as a varint, matching the WriteBool call in Serialize; any
                // other wire type aborts the read.
                case 3:
                  if (wireType == WireType.Varint)
                      ShowBranding = reader.ReadBool();
                  else
                      throw new ProtobufException.InvalidProtobufStream(3, "ShowBranding");
                break;
                case 4:
                  if (wireType == WireType.LengthDelimited)
                      GameFSRedirectMap = reader.ReadString();
                  else
                      throw new ProtobufException.InvalidProtobufStream(4, "GameFSRedirectMap");
                break;
                case 5:
                  if (wireType == WireType.LengthDelimited)
                      PartnerId = reader.ReadString();
                  else
                      throw new ProtobufException.InvalidProtobufStream(5, "PartnerId");
                break;
                case 6:
                  // Each occurrence reads into a fresh PlayerInsightState and assigns the result,
                  // so a second field 6 replaces the earlier object instead of merging into it.
                  if (wireType == WireType.LengthDelimited)
                      PlayerInsightState = reader.ReadMessage(new Channel.PlayerInsightState());
                  else
                      throw new ProtobufException.InvalidProtobufStream(6, "PlayerInsightState");
                break;
                // Unknown field numbers are consumed by Skip according to their wire type, which
                // keeps the loop aligned on the next header instead of failing.
                default:
                  reader.Skip(fieldNumber, wireType);
                  break;
              }
            }
          }
      
          #endregion
          #region Size
          
          /// <summary>
          /// Returns the cached total when sizeCacheId is the same object as on the last call. The
          /// comparison is by reference, since both sides are typed object. Otherwise it sums tag
          /// size plus value size for exactly the fields Serialize would write, using the same
          /// tests. Reusing one id after changing a property returns the old size, so a new id
          /// object is needed for each pass over changed data. Example: with only Token set and
          /// ShowBranding true, the result is
          /// GetTagSize(1)+GetStringSize(Token)+GetTagSize(3)+GetBoolSize(true).
          /// </summary>
          public int CalculateSize(object sizeCacheId)
          {
            if (cachedSizeId == sizeCacheId)
                return cachedSize;
      
            int size = 0;
      
            if (Token != null)
              size += ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetStringSize(Token);
      
            if (UserId != null)
              size += ProtobufSizeCalculator.GetTagSize(2) + ProtobufSizeCalculator.GetStringSize(UserId);
      
            if (ShowBranding)
              size += ProtobufSizeCalculator.GetTagSize(3) + ProtobufSizeCalculator.GetBoolSize(ShowBranding);
      
            if (GameFSRedirectMap != null)
              size += ProtobufSizeCalculator.GetTagSize(4) + ProtobufSizeCalculator.GetStringSize(GameFSRedirectMap);
      
            if (PartnerId != null)
              size += ProtobufSizeCalculator.GetTagSize(5) + ProtobufSizeCalculator.GetStringSize(PartnerId);
      
            // The nested size is computed with the same sizeCacheId, keeping the nested message's
            // cache keyed to this pass.
            if (PlayerInsightState != null)
              size += ProtobufSizeCalculator.GetTagSize(6) + ProtobufSizeCalculator.GetMessageSize(PlayerInsightState, sizeCacheId);
      
            // Storing id and size together lets a later call with the same id skip the recount.
            cachedSizeId = sizeCacheId;
            cachedSize = size;
            return size;
          }
      
          #endregion
      }
        /// <summary>
        /// Registration failure details: a numeric ErrorCode plus optional strings for a general
        /// message and for the username, password, email and captcha inputs, encoded as protobuf
        /// fields 1 to 6.
        /// </summary>
        public class SimpleRegisterError : IProtobufMessage
        {
          #region Fields
      
          /// <summary>
          /// Written only when nonzero, so an ErrorCode of 0 and an absent ErrorCode are
          /// indistinguishable on the wire.
          /// </summary>
          int errorCode;
      
          string message;
      
          string usernameError;
      
          string passwordError;
      
          string emailError;
      
          string captchaError;
      
          #endregion
          #region Properties
      
          public int ErrorCode { get { return errorCode; } set { errorCode = value; } }
      
          public string Message { get { return message; } set { message = value; } }
      
          public string UsernameError { get { return usernameError; } set { usernameError = value; } }
      
          public string PasswordError { get { return passwordError; } set { passwordError = value; } }
      
          public string EmailError { get { return emailError; } set { emailError = value; } }
      
          public string CaptchaError { get { return captchaError; } set { captchaError = value; } }
      
          #endregion
          #region Serializing
      
          /// <summary>
          /// Size cache pair used by CalculateSize; cachedSizeId starts as null and is compared by
          /// reference with the caller's id.
          /// </summary>
          object cachedSizeId;
          int cachedSize;
      
          /// <summary>
          /// ErrorCode goes out as a varint only when nonzero, and each string only when non-null.
          /// An empty string is still written, because the test is for null, not for length.
          /// </summary>
          public void Serialize(ProtobufWriter writer, object sizeCacheId)
          {
            if (ErrorCode != 0)
            {
              writer.WriteTag(1, WireType.Varint);
              writer.WriteInt32(ErrorCode);
            }
      
            if (Message != null)
            {
              writer.WriteTag(2, WireType.LengthDelimited);
              writer.WriteString(Message);
            }
      
            if (UsernameError != null)
            {
              writer.WriteTag(3, WireType.LengthDelimited);
              writer.WriteString(UsernameError);
            }
      
            if (PasswordError != null)
            {
              writer.WriteTag(4, WireType.LengthDelimited);
              writer.WriteString(PasswordError);
            }
      
            if (EmailError != null)
            {
              writer.WriteTag(5, WireType.LengthDelimited);
              writer.WriteString(EmailError);
            }
      
            if (CaptchaError != null)
            {
              writer.WriteTag(6, WireType.LengthDelimited);
              writer.WriteString(CaptchaError);
            }
          }
      
          #endregion
          #region Deserializing
          
          /// <summary>
          /// Assigns fields as they arrive. Absent fields keep their current values, repeated ones
          /// take the last value, and the wrong wire type for a known field throws.
          /// </summary>
          public void Deserialize(ProtobufReader reader)
          {
            int fieldNumber;
            WireType wireType;
      
            while (reader.ReadHeader(out fieldNumber, out wireType))
            {
              switch (fieldNumber)
              {
                // Field 1 must be a varint, matching how Serialize writes it with WriteInt32.
                case 1:
                  if (wireType == WireType.Varint)
                      ErrorCode = reader.ReadInt32();
                  else
                      throw new ProtobufException.InvalidProtobufStream(1, "ErrorCode");
                break;
                case 2:
                  if (wireType == WireType.LengthDelimited)
                      Message = reader.ReadString();
                  else
                      throw new ProtobufException.InvalidProtobufStream(2, "Message");
                break;
                case 3:
                  if (wireType == WireType.LengthDelimited)
                      UsernameError = reader.ReadString();
                  else
                      throw new ProtobufException.InvalidProtobufStream(3, "UsernameError");
                break;
                case 4:
                  if (wireType == WireType.LengthDelimited)
                      PasswordError = reader.ReadString();
                  else
                      throw new ProtobufException.InvalidProtobufStream(4, "PasswordError");
                break;
                case 5:
                  if (wireType == WireType.LengthDelimited)
                      EmailError = reader.ReadString();
                  else
                      throw new ProtobufException.InvalidProtobufStream(5, "EmailError");
                break;
                case 6:
                  if (wireType == WireType.LengthDelimited)
                      CaptchaError = reader.ReadString();
                  else
                      throw new ProtobufException.InvalidProtobufStream(6, "CaptchaError");
                break;
                default:
                  // Unknown fields are skipped by wire type so the loop stays aligned on the next
                  // header.
                  reader.Skip(fieldNumber, wireType);
                  break;
              }
            }
          }
      
          #endregion
          #region Size
          
          /// <summary>
          /// Mirrors Serialize's conditions one for one, and caches the result under sizeCacheId
          /// the same way as the other messages here.
          /// </summary>
          public int CalculateSize(object sizeCacheId)
          {
            if (cachedSizeId == sizeCacheId)
                return cachedSize;
      
            int size = 0;
      
            if (ErrorCode != 0)
              size += ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetInt32Size(ErrorCode);
      
            if (Message != null)
              size += ProtobufSizeCalculator.GetTagSize(2) + ProtobufSizeCalculator.GetStringSize(Message);
      
            if (UsernameError != null)
              size += ProtobufSizeCalculator.GetTagSize(3) + ProtobufSizeCalculator.GetStringSize(UsernameError);
      
            if (PasswordError != null)
              size += ProtobufSizeCalculator.GetTagSize(4) + ProtobufSizeCalculator.GetStringSize(PasswordError);
      
            if (EmailError != null)
              size += ProtobufSizeCalculator.GetTagSize(5) + ProtobufSizeCalculator.GetStringSize(EmailError);
      
            if (CaptchaError != null)
              size += ProtobufSizeCalculator.GetTagSize(6) + ProtobufSizeCalculator.GetStringSize(CaptchaError);
      
            cachedSizeId = sizeCacheId;
            cachedSize = size;
            return size;
          }
      
          #endregion
      }
        /// <summary>
        /// Abstract caller for request type 403. Set the public fields to the request inputs before
        /// calling. A subclass supplies Convert to turn the SimpleRegisterOutput into the result
        /// type T.
        /// </summary>
        public abstract class SimpleRegisterCaller<T>
        {
          public Channel Channel;
      
          /// <summary>
          /// A second CallAsync on the same instance throws, because inUse stays set once CallAsync
          /// has run; Call does not consult it.
          /// </summary>
          bool inUse;
          /// <summary>
          /// Holds the callback given to CallAsync until the reply arrives and success runs.
          /// </summary>
          Callback<T> onSuccess;
      
          public string GameId;
      
          public string Username;
      
          public string Password;
      
          public string Email;
      
          public string CaptchaKey;
      
          public string CaptchaValue;
      
          public Dictionary<string, string> ExtraData;
      
          public string PartnerId;
      
          public List<string> PlayerInsightSegments;
      
          public string ClientAPI;
      
          public Dictionary<string, string> ClientInfo;
      
          /// <summary>
          /// Maps the raw reply to T; it runs on both the synchronous path in Call and the
          /// asynchronous path in success.
          /// </summary>
          public abstract T Convert(Channel.SimpleRegisterOutput output);
      
          /// <summary>
          /// Builds the args from the current field values and returns the converted output once
          /// Channel.Call has produced it. It neither checks nor sets inUse, so it can be called
          /// repeatedly on one instance. ExtraData and ClientInfo are dictionaries here and go
          /// through DictionaryConverter.Convert into the form the args message holds.
          /// </summary>
          public T Call()
          {
              // Request type 403 pairs the registration request with the reply type SimpleRegisterOutput;
              // registration failures are reported as PlayerIORegistrationError rather than the
              // plain PlayerIOError used by the other callers here.
              return Convert(Channel.Call<SimpleRegisterArgs, SimpleRegisterOutput, PlayerIORegistrationError>(403, new SimpleRegisterArgs() {
                GameId = GameId,
                Username = Username,
                Password = Password,
                Email = Email,
                CaptchaKey = CaptchaKey,
                CaptchaValue = CaptchaValue,
                ExtraData = DictionaryConverter.Convert(ExtraData),
                PartnerId = PartnerId,
                PlayerInsightSegments = PlayerInsightSegments,
                ClientAPI = ClientAPI,
                ClientInfo = DictionaryConverter.Convert(ClientInfo)
              }));
          }
      
          /// <summary>
          /// Rejects reuse of the instance, saves onSuccess, then starts Channel.Call with success
          /// as the reply handler and onError passed straight through. As a result, a failed
          /// request never reaches Convert, and the args are built from the field values as they
          /// stand at this moment.
          /// </summary>
          public void CallAsync(Callback<T> onSuccess, Callback<PlayerIORegistrationError> onError)
          {
            if (inUse)
                throw new Exception("Caller already in use");
      
            // The flag is set before the channel call, so even a CallAsync made from inside a
            // callback triggered by this request hits the guard.
            inUse = true;
      
            this.onSuccess = onSuccess;
            Channel.Call(403, new SimpleRegisterArgs {
              GameId = GameId,
              Username = Username,
              Password = Password,
              Email = Email,
              CaptchaKey = CaptchaKey,
              CaptchaValue = CaptchaValue,
              ExtraData = DictionaryConverter.Convert(ExtraData),
              PartnerId = PartnerId,
              PlayerInsightSegments = PlayerInsightSegments,
              ClientAPI = ClientAPI,
              ClientInfo = DictionaryConverter.Convert(ClientInfo)
            }, new Callback<SimpleRegisterOutput>(success), onError);
          }
      
          /// <summary>
          /// Runs when the channel delivers the reply. Convert is applied even if no success
          /// callback was given, and a null onSuccess simply drops the result.
          /// </summary>
          void success(SimpleRegisterOutput output)
          {
            T result = Convert(output);
      
            if (onSuccess != null)
              onSuccess(result);
          }
        }
        /// <summary>
        /// Request body for password recovery (type 406): two optional strings as fields 1 and 2,
        /// each written only when non-null.
        /// </summary>
        public class SimpleRecoverPasswordArgs : IProtobufMessage
        {
          #region Fields
          
          string gameId;
      
          string usernameOrEmail;
      
          #endregion
          #region Properties
      
          public string GameId { get { return gameId; } set { gameId = value; } }
      
          public string UsernameOrEmail { get { return usernameOrEmail; } set { usernameOrEmail = value; } }
      
          #endregion
          #region Serializing
      
          object cachedSizeId;
          int cachedSize;
      
          /// <summary>
          /// Writes GameId as field 1 and UsernameOrEmail as field 2, omitting whichever is null.
          /// </summary>
          public void Serialize(ProtobufWriter writer, object sizeCacheId)
          {
            if (GameId != null)
            {
              writer.WriteTag(1, WireType.LengthDelimited);
              writer.WriteString(GameId);
            }
      
            if (UsernameOrEmail != null)
            {
              writer.WriteTag(2, WireType.LengthDelimited);
              writer.WriteString(UsernameOrEmail);
            }
          }
      
          #endregion
          #region Deserializing
          
          /// <summary>
          /// Both known fields must be length-delimited; anything else under field 1 or 2 throws,
          /// and other field numbers are skipped.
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
                  if (wireType == WireType.LengthDelimited)
                      GameId = reader.ReadString();
                  else
                      throw new ProtobufException.InvalidProtobufStream(1, "GameId");
                break;
                case 2:
                  if (wireType == WireType.LengthDelimited)
                      UsernameOrEmail = reader.ReadString();
                  else
                      throw new ProtobufException.InvalidProtobufStream(2, "UsernameOrEmail");
                break;
                default:
                  reader.Skip(fieldNumber, wireType);
                  break;
              }
            }
          }
      
          #endregion
          #region Size
          
          /// <summary>
          /// Sums tag and string sizes for the non-null fields, caching the total under sizeCacheId
          /// like the other messages.
          /// </summary>
          public int CalculateSize(object sizeCacheId)
          {
            if (cachedSizeId == sizeCacheId)
                return cachedSize;
      
            int size = 0;
      
            if (GameId != null)
              size += ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetStringSize(GameId);
      
            if (UsernameOrEmail != null)
              size += ProtobufSizeCalculator.GetTagSize(2) + ProtobufSizeCalculator.GetStringSize(UsernameOrEmail);
      
            cachedSizeId = sizeCacheId;
            cachedSize = size;
            return size;
          }
      
          #endregion
      }
        /// <summary>
        /// Empty reply message. It writes nothing and reports size 0. When read, it skips every
        /// field, so any content in the reply is consumed and discarded, and receiving it only
        /// signals that the request succeeded.
        /// </summary>
        public class SimpleRecoverPasswordOutput : IProtobufMessage
        {
          #region Serializing
      
          object cachedSizeId;
          int cachedSize;
      
          public void Serialize(ProtobufWriter writer, object sizeCacheId)
          {
          }
      
          #endregion
          #region Deserializing
          
          public void Deserialize(ProtobufReader reader)
          {
            int fieldNumber;
            WireType wireType;
      
            while (reader.ReadHeader(out fieldNumber, out wireType))
            {
              // Every field is skipped by wire type until ReadHeader reports the end, so no field
              // number causes an error here.
              reader.Skip(fieldNumber, wireType);
            }
          }
      
          #endregion
          #region Size
          
          /// <summary>
          /// The result is always 0. The id is still recorded, so this method follows the same
          /// cache protocol as the other messages.
          /// </summary>
          public int CalculateSize(object sizeCacheId)
          {
            if (cachedSizeId == sizeCacheId)
                return cachedSize;
      
            int size = 0;
      
            cachedSizeId = sizeCacheId;
            cachedSize = size;
            return size;
          }
      
          #endregion
      }
        /// <summary>
        /// Non-generic caller for request type 406. Because the reply carries no data, Call returns
        /// nothing and the success callback takes no arguments.
        /// </summary>
        public class SimpleRecoverPasswordCaller
        {
          public Channel Channel;
      
          /// <summary>
          /// Same single-use guard as the other callers: once CallAsync has run on this instance, a
          /// further CallAsync throws.
          /// </summary>
          bool inUse;
          Callback onSuccess;
      
          public string GameId;
      
          public string UsernameOrEmail;
      
          /// <summary>
          /// Sends the request and discards the empty output; it returns only after Channel.Call
          /// has produced a reply, and it does not touch inUse.
          /// </summary>
          public void Call()
          {
              Channel.Call<SimpleRecoverPasswordArgs, SimpleRecoverPasswordOutput, PlayerIOError>(406, new SimpleRecoverPasswordArgs() {
                GameId = GameId,
                UsernameOrEmail = UsernameOrEmail
              });
          }
      
          /// <summary>
          /// Saves onSuccess and starts the request, with success handling the reply and onError,
          /// which receives PlayerIOError, passed straight to the channel.
          /// </summary>
          public void CallAsync(Callback onSuccess, Callback<PlayerIOError> onError)
          {
            if (inUse)
                throw new Exception("Caller already in use");
      
            inUse = true;
      
            this.onSuccess = onSuccess;
            Channel.Call(406, new SimpleRecoverPasswordArgs {
              GameId = GameId,
              UsernameOrEmail = UsernameOrEmail
            }, new Callback<SimpleRecoverPasswordOutput>(success), onError);
          }
      
          /// <summary>
          /// Ignores the output, which has no fields, and notifies onSuccess only when one was
          /// given.
          /// </summary>
          void success(SimpleRecoverPasswordOutput output)
          {
            if (onSuccess != null)
              onSuccess();
          }
        }
        /// <summary>
        /// Request body for type 412. GameId, UserId and GameAuthToken are strings 1 to 3, and
        /// ClientAPI is field 5. PlayerInsightSegments (4) and ClientInfo (6) are repeated fields,
        /// written with one tag per element.
        /// </summary>
        public class KongregateConnectArgs : IProtobufMessage
        {
          #region Fields
          
          string gameId;
      
          string userId;
      
          string gameAuthToken;
      
          /// <summary>
          /// Repeated field 4; on a freshly constructed instance it stays null unless set or filled
          /// by Deserialize.
          /// </summary>
          List<string> playerInsightSegments;
      
          string clientAPI;
      
          /// <summary>
          /// Repeated field 6 of nested KeyValue messages, one length-delimited entry per element.
          /// </summary>
          List<Channel.KeyValue> clientInfo;
      
          #endregion
          #region Properties
      
          public string GameId { get { return gameId; } set { gameId = value; } }
      
          public string UserId { get { return userId; } set { userId = value; } }
      
          public string GameAuthToken { get { return gameAuthToken; } set { gameAuthToken = value; } }
      
          public List<string> PlayerInsightSegments { get { return playerInsightSegments; } set { playerInsightSegments = value; } }
      
          public string ClientAPI { get { return clientAPI; } set { clientAPI = value; } }
      
          public List<Channel.KeyValue> ClientInfo { get { return clientInfo; } set { clientInfo = value; } }
      
          #endregion
          #region Serializing
      
          object cachedSizeId;
          int cachedSize;
      
          public void Serialize(ProtobufWriter writer, object sizeCacheId)
          {
            if (GameId != null)
            {
              writer.WriteTag(1, WireType.LengthDelimited);
              writer.WriteString(GameId);
            }
      
            if (UserId != null)
            {
              writer.WriteTag(2, WireType.LengthDelimited);
              writer.WriteString(UserId);
            }
      
            if (GameAuthToken != null)
            {
              writer.WriteTag(3, WireType.LengthDelimited);
              writer.WriteString(GameAuthToken);
            }
      
            // One tag-4 entry per element, with null entries skipped. For example, ["a", null,
            // "b"] goes out as two entries and reads back as a two-element list. A null or empty
            // list writes nothing, and on a fresh instance it reads back as null rather than as an
            // empty list.
            if (PlayerInsightSegments != null && PlayerInsightSegments.Count > 0)
            {
              foreach (string segment in PlayerInsightSegments)
              {
                if (segment != null)
                {
                  writer.WriteTag(4, WireType.LengthDelimited);
                  writer.WriteString(segment);
                }
              }
            }
      
            if (ClientAPI != null)
            {
              writer.WriteTag(5, WireType.LengthDelimited);
              writer.WriteString(ClientAPI);
            }
      
            // Each KeyValue is written as its own length-delimited message under tag 6, again
            // skipping null elements, and sizeCacheId is handed down to each element.
            if (ClientInfo != null && ClientInfo.Count > 0)
            {
              foreach (Channel.KeyValue info in ClientInfo)
              {
                if (info != null)
                {
                  writer.WriteTag(6, WireType.LengthDelimited);
                  writer.WriteMessage(info, sizeCacheId);
                }
              }
            }
          }
      
          #endregion
          #region Deserializing
          
          /// <summary>
          /// The scalar fields are overwritten by their last occurrence. The repeated fields 4 and
          /// 6 instead append to the existing list, creating it on the first element. So
          /// deserializing into an instance that already holds a list adds to that list rather than
          /// replacing it.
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
                  if (wireType == WireType.LengthDelimited)
                      GameId = reader.ReadString();
                  else
                      throw new ProtobufException.InvalidProtobufStream(1, "GameId");
                break;
                case 2:
                  if (wireType == WireType.LengthDelimited)
                      UserId = reader.ReadString();
                  else
                      throw new ProtobufException.InvalidProtobufStream(2, "UserId");
                break;
                case 3:
                  if (wireType == WireType.LengthDelimited)
                      GameAuthToken = reader.ReadString();
                  else
                      throw new ProtobufException.InvalidProtobufStream(3, "GameAuthToken");
                break;
                case 4:
                  if (wireType == WireType.LengthDelimited)
                  {
                    // The list is created only when a field-4 entry actually arrives, so an absent
                    // field leaves the property as it was.
                    if (PlayerInsightSegments == null)
                        PlayerInsightSegments = new List<string>();
                    PlayerInsightSegments.Add(reader.ReadString());
                  }
                  else
                      throw new ProtobufException.InvalidProtobufStream(4, "PlayerInsightSegments");
                break;
                case 5:
                  if (wireType == WireType.LengthDelimited)
                      ClientAPI = reader.ReadString();
                  else
                      throw new ProtobufException.InvalidProtobufStream(5, "ClientAPI");
                break;
                case 6:
                  if (wireType == WireType.LengthDelimited)
                  {
                    if (ClientInfo == null)
                        ClientInfo = new List<Channel.KeyValue>();
                    // Each element is read into a fresh KeyValue and appended in arrival order, so
                    // element order on the wire is preserved.
                    ClientInfo.Add(reader.ReadMessage(new Channel.KeyValue()));
                  }
                  else
                      throw new ProtobufException.InvalidProtobufStream(6, "ClientInfo");
                break;
                default:
                  reader.Skip(fieldNumber, wireType);
                  break;
              }
            }
          }
      
          #endregion
          #region Size
          
          /// <summary>
          /// Counts every non-null list element with its own tag, matching Serialize element by
          /// element. Example: two non-null segments add 2 × GetTagSize(4) plus both GetStringSize
          /// values; under standard protobuf encoding, a field number up to 15 takes a one-byte
          /// tag. Null elements add nothing, just as they write nothing.
          /// </summary>
          public int CalculateSize(object sizeCacheId)
          {
            if (cachedSizeId == sizeCacheId)
                return cachedSize;
      
            int size = 0;
      
            if (GameId != null)
              size += ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetStringSize(GameId);
      
            if (UserId != null)
              size += ProtobufSizeCalculator.GetTagSize(2) + ProtobufSizeCalculator.GetStringSize(UserId);
      
            if (GameAuthToken != null)
              size += ProtobufSizeCalculator.GetTagSize(3) + ProtobufSizeCalculator.GetStringSize(GameAuthToken);
      
            if (PlayerInsightSegments != null && PlayerInsightSegments.Count > 0)
            {
              foreach (string segment in PlayerInsightSegments)
              {
                if (segment != null)
                  size += ProtobufSizeCalculator.GetTagSize(4) + ProtobufSizeCalculator.GetStringSize(segment);
              }
            }
      
            if (ClientAPI != null)
              size += ProtobufSizeCalculator.GetTagSize(5) + ProtobufSizeCalculator.GetStringSize(ClientAPI);
      
            if (ClientInfo != null && ClientInfo.Count > 0)
            {
              foreach (Channel.KeyValue info in ClientInfo)
              {
                // Each element's size is computed with the same sizeCacheId, so the KeyValue
                // caches are keyed to this pass as well.
                if (info != null)
                  size += ProtobufSizeCalculator.GetTagSize(6) + ProtobufSizeCalculator.GetMessageSize(info, sizeCacheId);
              }
            }
      
            cachedSizeId = sizeCacheId;
            cachedSize = size;
            return size;
          }
      
          #endregion
      }
        /// <summary>
        /// Reply to type 412. It has the same fields as SimpleRegisterOutput except PartnerId, so
        /// PlayerInsightState is field 5 here instead of 6. The field numbers of the two reply
        /// types are therefore not interchangeable.
        /// </summary>
        public class KongregateConnectOutput : IProtobufMessage
        {
          #region Fields
      
          string token;
      
          string userId;
      
          bool showBranding;
      
          string gameFSRedirectMap;
      
          Channel.PlayerInsightState playerInsightState;
      
          #endregion
          #region Properties
      
          public string Token { get { return token; } set { token = value; } }
      
          public string UserId { get { return userId; } set { userId = value; } }
      
          public bool ShowBranding { get { return showBranding; } set { showBranding = value; } }
      
          public string GameFSRedirectMap { get { return gameFSRedirectMap; } set { gameFSRedirectMap = value; } }
      
          public Channel.PlayerInsightState PlayerInsightState { get { return playerInsightState; } set { playerInsightState = value; } }
      
          #endregion
          #region Serializing
      
          object cachedSizeId;
          int cachedSize;
      
          /// <summary>
          /// Writes fields 1 to 5 in order, omitting null strings, a null PlayerInsightState and a
          /// false ShowBranding.
          /// </summary>
          public void Serialize(ProtobufWriter writer, object sizeCacheId)
          {
            if (Token != null)
            {
              writer.WriteTag(1, WireType.LengthDelimited);
              writer.WriteString(Token);
            }
      
            if (UserId != null)
            {
              writer.WriteTag(2, WireType.LengthDelimited);
              writer.WriteString(UserId);
            }
      
            // Only true is sent; false is the protobuf default and decodes the same when the field
            // is absent.
            if (ShowBranding)
            {
              writer.WriteTag(3, WireType.Varint);
              writer.WriteBool(ShowBranding);
            }
      
            if (GameFSRedirectMap != null)
            {
              writer.WriteTag(4, WireType.LengthDelimited);
              writer.WriteString(GameFSRedirectMap);
            }
      
            // The nested message is written under tag 5, with the same sizeCacheId handed down.
            if (PlayerInsightState != null)
            {
              writer.WriteTag(5, WireType.LengthDelimited);
              writer.WriteMessage(PlayerInsightState, sizeCacheId);
            }
          }
      
          #endregion
          #region Deserializing
          
          /// <summary>
          /// Assigns known fields as they arrive, with the last occurrence winning, and throws on a
          /// wrong wire type. Unknown numbers are skipped, including a field 6, which this message
          /// does not define.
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
                  if (wireType == WireType.LengthDelimited)
                      Token = reader.ReadString();
                  else
                      throw new ProtobufException.InvalidProtobufStream(1, "Token");
                break;
                case 2:
                  if (wireType == WireType.LengthDelimited)
                      UserId = reader.ReadString();
                  else
                      throw new ProtobufException.InvalidProtobufStream(2, "UserId");
                break;
                case 3:
                  if (wireType == WireType.Varint)
                      ShowBranding = reader.ReadBool();
                  else
                      throw new ProtobufException.InvalidProtobufStream(3, "ShowBranding");
                break;
                case 4:
                  if (wireType == WireType.LengthDelimited)
                      GameFSRedirectMap = reader.ReadString();
                  else
                      throw new ProtobufException.InvalidProtobufStream(4, "GameFSRedirectMap");
                break;
                // A fresh PlayerInsightState is read for each occurrence and replaces any earlier
                // one.
                case 5:
                  if (wireType == WireType.LengthDelimited)
                      PlayerInsightState = reader.ReadMessage(new Channel.PlayerInsightState());
                  else
                      throw new ProtobufException.InvalidProtobufStream(5, "PlayerInsightState");
                break;
                default:
                  reader.Skip(fieldNumber, wireType);
                  break;
              }
            }
          }
      
          #endregion
          #region Size
          
          /// <summary>
          /// Applies the same tests as Serialize, so the computed size matches the bytes written;
          /// the result is cached under sizeCacheId.
          /// </summary>
          public int CalculateSize(object sizeCacheId)
          {
            if (cachedSizeId == sizeCacheId)
                return cachedSize;
      
            int size = 0;
      
            if (Token != null)
              size += ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetStringSize(Token);
      
            if (UserId != null)
              size += ProtobufSizeCalculator.GetTagSize(2) + ProtobufSizeCalculator.GetStringSize(UserId);
      
            if (ShowBranding)
              size += ProtobufSizeCalculator.GetTagSize(3) + ProtobufSizeCalculator.GetBoolSize(ShowBranding);
      
            if (GameFSRedirectMap != null)
              size += ProtobufSizeCalculator.GetTagSize(4) + ProtobufSizeCalculator.GetStringSize(GameFSRedirectMap);
      
            if (PlayerInsightState != null)
              size += ProtobufSizeCalculator.GetTagSize(5) + ProtobufSizeCalculator.GetMessageSize(PlayerInsightState, sizeCacheId);
      
            cachedSizeId = sizeCacheId;
            cachedSize = size;
            return size;
          }
      
          #endregion
      }
        /// <summary>
        /// Abstract caller for request type 412, built like SimpleRegisterCaller. Set the public
        /// fields, then use Call for a converted result, or CallAsync once per instance; failures
        /// are reported as PlayerIOError.
        /// </summary>
        public abstract class KongregateConnectCaller<T>
        {
          public Channel Channel;
      
          /// <summary>
          /// Set by the first CallAsync and checked on every later one; Call ignores it.
          /// </summary>
          bool inUse;
          Callback<T> onSuccess;
      
          public string GameId;
      
          public string UserId;
      
          public string GameAuthToken;
      
          public List<string> PlayerInsightSegments;
      
          public string ClientAPI;
      
          public Dictionary<string, string> ClientInfo;
      
          public abstract T Convert(Channel.KongregateConnectOutput output);
      
          /// <summary>
          /// Only ClientInfo needs conversion from a dictionary; PlayerInsightSegments is assigned
          /// to the args directly.
          /// </summary>
          public T Call()
          {
              return Convert(Channel.Call<KongregateConnectArgs, KongregateConnectOutput, PlayerIOError>(412, new KongregateConnectArgs() {
                GameId = GameId,
                UserId = UserId,
                GameAuthToken = GameAuthToken,
                PlayerInsightSegments = PlayerInsightSegments,
                ClientAPI = ClientAPI,
                ClientInfo = DictionaryConverter.Convert(ClientInfo)
              }));
          }
      
          /// <summary>
          /// Guards against reuse, stores onSuccess, and passes onError straight to the channel, so
          /// a failed request never reaches Convert.
          /// </summary>
          public void CallAsync(Callback<T> onSuccess, Callback<PlayerIOError> onError)
          {
            if (inUse)
                throw new Exception("Caller already in use");
      
            inUse = true;
      
            this.onSuccess = onSuccess;
            Channel.Call(412, new KongregateConnectArgs {
              GameId = GameId,
              UserId = UserId,
              GameAuthToken = GameAuthToken,
              PlayerInsightSegments = PlayerInsightSegments,
              ClientAPI = ClientAPI,
              ClientInfo = DictionaryConverter.Convert(ClientInfo)
            }, new Callback<KongregateConnectOutput>(success), onError);
          }
      
          /// <summary>
          /// Converts the reply even when no success callback was given, then invokes onSuccess
          /// only if it is non-null.
          /// </summary>
          void success(KongregateConnectOutput output)
          {
            T result = Convert(output);
      
            if (onSuccess != null)
              onSuccess(result);
          }
        }
        public partial class SimpleGetCaptchaArgs : IProtobufMessage
        {
          #region Fields
      
          /// <summary>
          /// Captcha request fields: GameId as a string and Width and Height as int32 values.
          /// </summary>
          string gameId;
      
          int width;
      
          int height;
      
          #endregion
          #region Properties
      
          public string GameId { get { return gameId; } set { gameId = value; } }
      
          public int Width { get { return width; } set { width = value; } }
      
          public int Height { get { return height; } set { height = value; } }
      
          #endregion
          #region Serializing
      
          /// <summary>
          /// Size cache pair of the same kind the other messages use, keyed by the sizeCacheId
          /// object.
          /// </summary>
          object cachedSizeId;
          int cachedSize;
      
          /// <summary>
          /// Writes GameId as field 1 and the two dimensions as varint fields 2 and 3, in that
          /// order.
          /// </summary>
          public void Serialize(ProtobufWriter writer, object sizeCacheId)
          {
            if (GameId != null)
            {
              writer.WriteTag(1, WireType.LengthDelimited);
              writer.WriteString(GameId);
            }
      
            // A zero Width or Height is left out, so a zero dimension and an absent one look the
            // same on the wire.
            if (Width != 0)
            {
              writer.WriteTag(2, WireType.Varint);
              writer.WriteInt32(Width);
            }
      
            if (Height != 0)
            {
              writer.WriteTag(3, WireType.Varint);
              writer.WriteInt32(Height);
            }
          }
      
          #endregion
        }
    }

    #endregion
}
