using System;
using System.Collections.Generic;
using PlayerEvriVex.Internal;

namespace PlayerEvriVex.Internal
{
  #region Messages

    public abstract partial class Channel
    {
        public partial class identifier609 : IProtobufMessage
        {
          #region Serializing
      
          public void Serialize(ProtobufWriter writer, object sizeCacheId)
          {
            // Absent fields are omitted entirely; a null string is never written, while an empty
            // string is written as a tag plus a zero length.
            if (identifier610 != null)
            {
              writer.WriteTag(1, WireType.LengthDelimited);
              writer.WriteString(identifier610);
            }
      
            if (identifier611 != null)
            {
              writer.WriteTag(2, WireType.LengthDelimited);
              writer.WriteString(identifier611);
            }
      
            // Only true is written, so false and absent are indistinguishable to the reader, which
            // leaves the field at its default of false.
            if (identifier612)
            {
              writer.WriteTag(3, WireType.Varint);
              writer.WriteBool(identifier612);
            }
      
            if (identifier613 != null)
            {
              writer.WriteTag(4, WireType.LengthDelimited);
              writer.WriteString(identifier613);
            }
      
            if (identifier614 != null)
            {
              writer.WriteTag(5, WireType.LengthDelimited);
              writer.WriteString(identifier614);
            }
      
            if (identifier615 != null)
            {
              writer.WriteTag(6, WireType.LengthDelimited);
              // The nested message is written with its length prefix, which the writer takes from
              // the size computed under the same sizeCacheId.
              writer.WriteMessage(identifier615, sizeCacheId);
            }
          }
      
          #endregion
          #region Deserializing
          
          /// <summary>
          /// Reads fields until the reader reports no more headers; fields may arrive in any order,
          /// and a repeated single field keeps the last value read.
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
                  // A known field number with the wrong wire type is treated as a corrupt message
                  // and aborts decoding, rather than being skipped.
                  if (wireType == WireType.LengthDelimited)
                      identifier610 = reader.ReadString();
                  else
                      throw new ProtobufException.InvalidProtobufStream(1, "Token");
                break;
                case 2:
                  if (wireType == WireType.LengthDelimited)
                      identifier611 = reader.ReadString();
                  else
                      throw new ProtobufException.InvalidProtobufStream(2, "UserId");
                break;
                case 3:
                  if (wireType == WireType.Varint)
                      identifier612 = reader.ReadBool();
                  else
                      throw new ProtobufException.InvalidProtobufStream(3, "ShowBranding");
                break;
                case 4:
                  if (wireType == WireType.LengthDelimited)
                      identifier613 = reader.ReadString();
                  else
                      throw new ProtobufException.InvalidProtobufStream(4, "GameFSRedirectMap");
                break;
                case 5:
                  if (wireType == WireType.LengthDelimited)
                      identifier614 = reader.ReadString();
                  else
                      throw new ProtobufException.InvalidProtobufStream(5, "PartnerId");
                break;
                case 6:
                  if (wireType == WireType.LengthDelimited)
                      identifier615 = reader.ReadMessage(new Channel.identifier136());
                  else
                      throw new ProtobufException.InvalidProtobufStream(6, "PlayerInsightState");
                break;
                // Unknown field numbers are skipped so that replies carrying newer fields still
                // decode.
                default:
                  reader.Skip(fieldNumber, wireType);
                  break;
              }
            }
          }
      
          #endregion
          #region Size
          
          /// <summary>
          /// The size is memoised per sizeCacheId by reference; a caller must pass a fresh object
          /// for each serialization pass, or a message changed since the last pass reports its old
          /// size. Serialize relies on nested sizes computed under the same id.
          /// </summary>
          public int CalculateSize(object sizeCacheId)
          {
            // Reference comparison: on the first call cachedSizeId is null, so passing null as the
            // id returns the unset cached size of 0 instead of computing it.
            if (cachedSizeId == sizeCacheId)
                return cachedSize;
      
            int size = 0;
      
            if (identifier610 != null)
              size += ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetStringSize(identifier610);
      
            if (identifier611 != null)
              size += ProtobufSizeCalculator.GetTagSize(2) + ProtobufSizeCalculator.GetStringSize(identifier611);
      
            if (identifier612)
              size += ProtobufSizeCalculator.GetTagSize(3) + ProtobufSizeCalculator.GetBoolSize(identifier612);
      
            if (identifier613 != null)
              size += ProtobufSizeCalculator.GetTagSize(4) + ProtobufSizeCalculator.GetStringSize(identifier613);
      
            if (identifier614 != null)
              size += ProtobufSizeCalculator.GetTagSize(5) + ProtobufSizeCalculator.GetStringSize(identifier614);
      
            if (identifier615 != null)
              size += ProtobufSizeCalculator.GetTagSize(6) + ProtobufSizeCalculator.GetMessageSize(identifier615, sizeCacheId);
      
            cachedSizeId = sizeCacheId;
            cachedSize = size;
            return size;
          }
      
          #endregion
      }
        /// <summary>
        /// Error details returned by registration; each string names the problem with one input,
        /// and null means that input raised no error.
        /// </summary>
        public class identifier616 : IProtobufMessage
        {
          #region Fields
      
          int errorCode;
      
          string message;
      
          string usernameError;
      
          string passwordError;
      
          string emailError;
      
          string captchaError;
      
          #endregion
          #region Properties
      
          public int identifier617 { get { return errorCode; } set { errorCode = value; } }
      
          public string identifier618 { get { return message; } set { message = value; } }
      
          public string identifier619 { get { return usernameError; } set { usernameError = value; } }
      
          public string identifier620 { get { return passwordError; } set { passwordError = value; } }
      
          public string identifier621 { get { return emailError; } set { emailError = value; } }
      
          public string identifier622 { get { return captchaError; } set { captchaError = value; } }
      
          #endregion
          #region Serializing
      
          object cachedSizeId;
          int cachedSize;
      
          public void Serialize(ProtobufWriter writer, object sizeCacheId)
          {
            // An error code of zero is not written, so zero reads back the same as absent.
            if (identifier617 != 0)
            {
              writer.WriteTag(1, WireType.Varint);
              // WriteInt32 takes a varint; with the usual encoding a negative code costs ten
              // bytes, while a code of 5 costs one byte plus a one-byte tag.
              writer.WriteInt32(identifier617);
            }
      
            if (identifier618 != null)
            {
              writer.WriteTag(2, WireType.LengthDelimited);
              writer.WriteString(identifier618);
            }
      
            if (identifier619 != null)
            {
              writer.WriteTag(3, WireType.LengthDelimited);
              writer.WriteString(identifier619);
            }
      
            if (identifier620 != null)
            {
              writer.WriteTag(4, WireType.LengthDelimited);
              writer.WriteString(identifier620);
            }
      
            if (identifier621 != null)
            {
              writer.WriteTag(5, WireType.LengthDelimited);
              writer.WriteString(identifier621);
            }
      
            if (identifier622 != null)
            {
              writer.WriteTag(6, WireType.LengthDelimited);
              writer.WriteString(identifier622);
            }
          }
      
          #endregion
          #region Deserializing
          
          public void Deserialize(ProtobufReader reader)
          {
            int fieldNumber;
            WireType wireType;
      
            while (reader.ReadHeader(out fieldNumber, out wireType))
            {
              switch (fieldNumber)
              {
                case 1:
                  if (wireType == WireType.Varint)
                      identifier617 = reader.ReadInt32();
                  else
                      throw new ProtobufException.InvalidProtobufStream(1, "ErrorCode");
                break;
                case 2:
                  if (wireType == WireType.LengthDelimited)
                      identifier618 = reader.ReadString();
                  else
                      throw new ProtobufException.InvalidProtobufStream(2, "Message");
                break;
                case 3:
                  if (wireType == WireType.LengthDelimited)
                      identifier619 = reader.ReadString();
                  else
                      throw new ProtobufException.InvalidProtobufStream(3, "UsernameError");
                break;
                case 4:
                  if (wireType == WireType.LengthDelimited)
                      identifier620 = reader.ReadString();
                  else
                      throw new ProtobufException.InvalidProtobufStream(4, "PasswordError");
                break;
                case 5:
                  if (wireType == WireType.LengthDelimited)
                      identifier621 = reader.ReadString();
                  else
                      throw new ProtobufException.InvalidProtobufStream(5, "EmailError");
                break;
                case 6:
                  if (wireType == WireType.LengthDelimited)
                      identifier622 = reader.ReadString();
                  else
                      throw new ProtobufException.InvalidProtobufStream(6, "CaptchaError");
                break;
                default:
                  reader.Skip(fieldNumber, wireType);
                  break;
              }
            }
          }
      
          #endregion
          #region Size
          
          public int CalculateSize(object sizeCacheId)
          {
            if (cachedSizeId == sizeCacheId)
                return cachedSize;
      
            int size = 0;
      
            // Must mirror Serialize field for field, including the skip-on-default rules, or the
            // length prefix written for this message will not match its bytes.
            if (identifier617 != 0)
              size += ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetInt32Size(identifier617);
      
            if (identifier618 != null)
              size += ProtobufSizeCalculator.GetTagSize(2) + ProtobufSizeCalculator.GetStringSize(identifier618);
      
            if (identifier619 != null)
              size += ProtobufSizeCalculator.GetTagSize(3) + ProtobufSizeCalculator.GetStringSize(identifier619);
      
            if (identifier620 != null)
              size += ProtobufSizeCalculator.GetTagSize(4) + ProtobufSizeCalculator.GetStringSize(identifier620);
      
            if (identifier621 != null)
              size += ProtobufSizeCalculator.GetTagSize(5) + ProtobufSizeCalculator.GetStringSize(identifier621);
      
            if (identifier622 != null)
              size += ProtobufSizeCalculator.GetTagSize(6) + ProtobufSizeCalculator.GetStringSize(identifier622);
      
            cachedSizeId = sizeCacheId;
            cachedSize = size;
            return size;
          }
      
          #endregion
      }
        /// <summary>
        /// Blocking and callback-based caller for account registration; subclasses decide what the
        /// caller receives by implementing Convert.
        /// </summary>
        public abstract class identifier623<T>
        {
          public Channel Channel;
      
          bool inUse;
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
      
          public abstract T Convert(Channel.identifier609 output);
      
          /// <summary>
          /// Blocking variant: it does not touch inUse, so it can be used any number of times, and
          /// failures surface from Channel.Call rather than through a callback.
          /// </summary>
          public T Call()
          {
              // Request type 403 pairs the registration request with the reply type identifier609;
              // registration failures are reported as PlayerIORegistrationError rather than the
              // plain PlayerIOError used by the other callers here.
              return Convert(Channel.Call<identifier597, identifier609, PlayerIORegistrationError>(403, new identifier597() {
                identifier598 = GameId,
                identifier599 = Username,
                identifier600 = Password,
                identifier601 = Email,
                identifier602 = CaptchaKey,
                identifier603 = CaptchaValue,
                identifier604 = DictionaryConverter.Convert(ExtraData),
                identifier605 = PartnerId,
                identifier606 = PlayerInsightSegments,
                identifier607 = ClientAPI,
                identifier608 = DictionaryConverter.Convert(ClientInfo)
              }));
          }
      
          /// <summary>
          /// Guarded by inUse so one caller object carries at most one asynchronous request; create
          /// a new caller for each request.
          /// </summary>
          public void CallAsync(Callback<T> onSuccess, Callback<PlayerIORegistrationError> onError)
          {
            if (inUse)
                throw new Exception("Caller already in use");
      
            inUse = true;
      
            // The callback is stored before the channel call so that a reply arriving immediately
            // still finds it.
            this.onSuccess = onSuccess;
            Channel.Call(403, new identifier597 {
              identifier598 = GameId,
              identifier599 = Username,
              identifier600 = Password,
              identifier601 = Email,
              identifier602 = CaptchaKey,
              identifier603 = CaptchaValue,
              identifier604 = DictionaryConverter.Convert(ExtraData),
              identifier605 = PartnerId,
              identifier606 = PlayerInsightSegments,
              identifier607 = ClientAPI,
              identifier608 = DictionaryConverter.Convert(ClientInfo)
            }, new Callback<identifier609>(success), onError);
          }
      
          /// <summary>
          /// The reply is converted before the null check, so Convert runs even when the caller
          /// passed no success callback.
          /// </summary>
          void success(identifier609 output)
          {
            T result = Convert(output);
      
            if (onSuccess != null)
              onSuccess(result);
          }
        }
        /// <summary>
        /// Request for password recovery, identifying the account by a single value that may be
        /// either a username or an email address.
        /// </summary>
        public class identifier624 : IProtobufMessage
        {
          #region Fields
          
          string gameId;
      
          string usernameOrEmail;
      
          #endregion
          #region Properties
      
          public string identifier625 { get { return gameId; } set { gameId = value; } }
      
          public string identifier626 { get { return usernameOrEmail; } set { usernameOrEmail = value; } }
      
          #endregion
          #region Serializing
      
          object cachedSizeId;
          int cachedSize;
      
          public void Serialize(ProtobufWriter writer, object sizeCacheId)
          {
            if (identifier625 != null)
            {
              writer.WriteTag(1, WireType.LengthDelimited);
              writer.WriteString(identifier625);
            }
      
            if (identifier626 != null)
            {
              writer.WriteTag(2, WireType.LengthDelimited);
              writer.WriteString(identifier626);
            }
          }
      
          #endregion
          #region Deserializing
          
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
                      identifier625 = reader.ReadString();
                  else
                      throw new ProtobufException.InvalidProtobufStream(1, "GameId");
                break;
                case 2:
                  if (wireType == WireType.LengthDelimited)
                      identifier626 = reader.ReadString();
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
          
          public int CalculateSize(object sizeCacheId)
          {
            if (cachedSizeId == sizeCacheId)
                return cachedSize;
      
            int size = 0;
      
            if (identifier625 != null)
              size += ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetStringSize(identifier625);
      
            if (identifier626 != null)
              size += ProtobufSizeCalculator.GetTagSize(2) + ProtobufSizeCalculator.GetStringSize(identifier626);
      
            cachedSizeId = sizeCacheId;
            cachedSize = size;
            return size;
          }
      
          #endregion
      }
        /// <summary>
        /// Empty reply: it carries no fields, so its size is always zero and decoding skips
        /// whatever the stream contains.
        /// </summary>
        public class identifier627 : IProtobufMessage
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
      
            // Every field is skipped, so extra fields added to this reply later do not break
            // decoding.
            while (reader.ReadHeader(out fieldNumber, out wireType))
            {
              reader.Skip(fieldNumber, wireType);
            }
          }
      
          #endregion
          #region Size
          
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
        /// Caller for password recovery; success delivers no data, only the fact that the request
        /// completed.
        /// </summary>
        public class identifier628
        {
          public Channel Channel;
      
          bool inUse;
          Callback onSuccess;
      
          public string GameId;
      
          public string UsernameOrEmail;
      
          public void Call()
          {
              // Request type 406; the empty reply is discarded, and only an error thrown by the
              // channel signals failure.
              Channel.Call<identifier624, identifier627, PlayerIOError>(406, new identifier624() {
                identifier625 = GameId,
                identifier626 = UsernameOrEmail
              });
          }
      
          public void CallAsync(Callback onSuccess, Callback<PlayerIOError> onError)
          {
            if (inUse)
                throw new Exception("Caller already in use");
      
            inUse = true;
      
            this.onSuccess = onSuccess;
            Channel.Call(406, new identifier624 {
              identifier625 = GameId,
              identifier626 = UsernameOrEmail
            }, new Callback<identifier627>(success), onError);
          }
      
          void success(identifier627 output)
          {
            if (onSuccess != null)
              onSuccess();
          }
        }
        /// <summary>
        /// Request for authenticating an already-known user in a game with a token, rather than
        /// with a username and password.
        /// </summary>
        public class identifier629 : IProtobufMessage
        {
          #region Fields
          
          string gameId;
      
          string userId;
      
          string gameAuthToken;
      
          List<string> playerInsightSegments;
      
          string clientAPI;
      
          List<Channel.identifier126> clientInfo;
      
          #endregion
          #region Properties
      
          public string identifier630 { get { return gameId; } set { gameId = value; } }
      
          public string identifier631 { get { return userId; } set { userId = value; } }
      
          public string identifier632 { get { return gameAuthToken; } set { gameAuthToken = value; } }
      
          public List<string> identifier633 { get { return playerInsightSegments; } set { playerInsightSegments = value; } }
      
          public string identifier634 { get { return clientAPI; } set { clientAPI = value; } }
      
          public List<Channel.identifier126> identifier635 { get { return clientInfo; } set { clientInfo = value; } }
      
          #endregion
          #region Serializing
      
          object cachedSizeId;
          int cachedSize;
      
          public void Serialize(ProtobufWriter writer, object sizeCacheId)
          {
            if (identifier630 != null)
            {
              writer.WriteTag(1, WireType.LengthDelimited);
              writer.WriteString(identifier630);
            }
      
            if (identifier631 != null)
            {
              writer.WriteTag(2, WireType.LengthDelimited);
              writer.WriteString(identifier631);
            }
      
            if (identifier632 != null)
            {
              writer.WriteTag(3, WireType.LengthDelimited);
              writer.WriteString(identifier632);
            }
      
            // Repeated field: each non-null segment is written as its own tag 4 entry, in list
            // order. Null entries are dropped, so a list of three with one null reads back as a
            // list of two.
            if (identifier633 != null && identifier633.Count > 0)
            {
              foreach (string segment in identifier633)
              {
                if (segment != null)
                {
                  writer.WriteTag(4, WireType.LengthDelimited);
                  writer.WriteString(segment);
                }
              }
            }
      
            if (identifier634 != null)
            {
              writer.WriteTag(5, WireType.LengthDelimited);
              writer.WriteString(identifier634);
            }
      
            // Null entries are dropped here and in CalculateSize alike, keeping the two in step.
            if (identifier635 != null && identifier635.Count > 0)
            {
              foreach (Channel.identifier126 info in identifier635)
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
                      identifier630 = reader.ReadString();
                  else
                      throw new ProtobufException.InvalidProtobufStream(1, "GameId");
                break;
                case 2:
                  if (wireType == WireType.LengthDelimited)
                      identifier631 = reader.ReadString();
                  else
                      throw new ProtobufException.InvalidProtobufStream(2, "UserId");
                break;
                case 3:
                  if (wireType == WireType.LengthDelimited)
                      identifier632 = reader.ReadString();
                  else
                      throw new ProtobufException.InvalidProtobufStream(3, "GameAuthToken");
                break;
                case 4:
                  // Each occurrence appends to the list, which is created on the first one. A
                  // message with no segments leaves the property null rather than holding an empty
                  // list.
                  if (wireType == WireType.LengthDelimited)
                  {
                    if (identifier633 == null)
                        identifier633 = new List<string>();
                    identifier633.Add(reader.ReadString());
                  }
                  else
                      throw new ProtobufException.InvalidProtobufStream(4, "PlayerInsightSegments");
                break;
                case 5:
                  if (wireType == WireType.LengthDelimited)
                      identifier634 = reader.ReadString();
                  else
                      throw new ProtobufException.InvalidProtobufStream(5, "ClientAPI");
                break;
                case 6:
                  if (wireType == WireType.LengthDelimited)
                  {
                    if (identifier635 == null)
                        identifier635 = new List<Channel.identifier126>();
                    identifier635.Add(reader.ReadMessage(new Channel.identifier126()));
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
          
          public int CalculateSize(object sizeCacheId)
          {
            if (cachedSizeId == sizeCacheId)
                return cachedSize;
      
            int size = 0;
      
            if (identifier630 != null)
              size += ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetStringSize(identifier630);
      
            if (identifier631 != null)
              size += ProtobufSizeCalculator.GetTagSize(2) + ProtobufSizeCalculator.GetStringSize(identifier631);
      
            if (identifier632 != null)
              size += ProtobufSizeCalculator.GetTagSize(3) + ProtobufSizeCalculator.GetStringSize(identifier632);
      
            // The count check only spares an empty loop; an empty list and null both add zero
            // bytes.
            if (identifier633 != null && identifier633.Count > 0)
            {
              foreach (string segment in identifier633)
              {
                if (segment != null)
                  size += ProtobufSizeCalculator.GetTagSize(4) + ProtobufSizeCalculator.GetStringSize(segment);
              }
            }
      
            if (identifier634 != null)
              size += ProtobufSizeCalculator.GetTagSize(5) + ProtobufSizeCalculator.GetStringSize(identifier634);
      
            if (identifier635 != null && identifier635.Count > 0)
            {
              foreach (Channel.identifier126 info in identifier635)
              {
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
        /// Reply to game authentication: the session token and user id, plus optional settings for
        /// the client.
        /// </summary>
        public class identifier636 : IProtobufMessage
        {
          #region Fields
      
          string token;
      
          string userId;
      
          bool showBranding;
      
          string gameFSRedirectMap;
      
          Channel.identifier136 playerInsightState;
      
          #endregion
          #region Properties
      
          public string identifier637 { get { return token; } set { token = value; } }
      
          public string identifier638 { get { return userId; } set { userId = value; } }
      
          public bool identifier639 { get { return showBranding; } set { showBranding = value; } }
      
          public string identifier640 { get { return gameFSRedirectMap; } set { gameFSRedirectMap = value; } }
      
          public Channel.identifier136 identifier641 { get { return playerInsightState; } set { playerInsightState = value; } }
      
          #endregion
          #region Serializing
      
          object cachedSizeId;
          int cachedSize;
      
          public void Serialize(ProtobufWriter writer, object sizeCacheId)
          {
            if (identifier637 != null)
            {
              writer.WriteTag(1, WireType.LengthDelimited);
              writer.WriteString(identifier637);
            }
      
            if (identifier638 != null)
            {
              writer.WriteTag(2, WireType.LengthDelimited);
              writer.WriteString(identifier638);
            }
      
            // As in the registration reply, a false value is not written and decodes back as
            // false.
            if (identifier639)
            {
              writer.WriteTag(3, WireType.Varint);
              writer.WriteBool(identifier639);
            }
      
            if (identifier640 != null)
            {
              writer.WriteTag(4, WireType.LengthDelimited);
              writer.WriteString(identifier640);
            }
      
            if (identifier641 != null)
            {
              writer.WriteTag(5, WireType.LengthDelimited);
              writer.WriteMessage(identifier641, sizeCacheId);
            }
          }
      
          #endregion
          #region Deserializing
          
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
                      identifier637 = reader.ReadString();
                  else
                      throw new ProtobufException.InvalidProtobufStream(1, "Token");
                break;
                case 2:
                  if (wireType == WireType.LengthDelimited)
                      identifier638 = reader.ReadString();
                  else
                      throw new ProtobufException.InvalidProtobufStream(2, "UserId");
                break;
                case 3:
                  if (wireType == WireType.Varint)
                      identifier639 = reader.ReadBool();
                  else
                      throw new ProtobufException.InvalidProtobufStream(3, "ShowBranding");
                break;
                case 4:
                  if (wireType == WireType.LengthDelimited)
                      identifier640 = reader.ReadString();
                  else
                      throw new ProtobufException.InvalidProtobufStream(4, "GameFSRedirectMap");
                break;
                case 5:
                  if (wireType == WireType.LengthDelimited)
                      identifier641 = reader.ReadMessage(new Channel.identifier136());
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
          
          public int CalculateSize(object sizeCacheId)
          {
            if (cachedSizeId == sizeCacheId)
                return cachedSize;
      
            int size = 0;
      
            if (identifier637 != null)
              size += ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetStringSize(identifier637);
      
            if (identifier638 != null)
              size += ProtobufSizeCalculator.GetTagSize(2) + ProtobufSizeCalculator.GetStringSize(identifier638);
      
            if (identifier639)
              size += ProtobufSizeCalculator.GetTagSize(3) + ProtobufSizeCalculator.GetBoolSize(identifier639);
      
            if (identifier640 != null)
              size += ProtobufSizeCalculator.GetTagSize(4) + ProtobufSizeCalculator.GetStringSize(identifier640);
      
            if (identifier641 != null)
              size += ProtobufSizeCalculator.GetTagSize(5) + ProtobufSizeCalculator.GetMessageSize(identifier641, sizeCacheId);
      
            cachedSizeId = sizeCacheId;
            cachedSize = size;
            return size;
          }
      
          #endregion
      }
        /// <summary>
        /// Caller for game authentication, with blocking and callback variants; subclasses turn the
        /// reply into the caller's result type.
        /// </summary>
        public abstract class identifier642<T>
        {
          public Channel Channel;
      
          bool inUse;
          Callback<T> onSuccess;
      
          public string GameId;
      
          public string UserId;
      
          public string GameAuthToken;
      
          public List<string> PlayerInsightSegments;
      
          public string ClientAPI;
      
          public Dictionary<string, string> ClientInfo;
      
          public abstract T Convert(Channel.identifier636 output);
      
          public T Call()
          {
              // Request type 412; the segment list is passed by reference, not flattened, while
              // ClientInfo is converted into key/value messages.
              return Convert(Channel.Call<identifier629, identifier636, PlayerIOError>(412, new identifier629() {
                identifier630 = GameId,
                identifier631 = UserId,
                identifier632 = GameAuthToken,
                identifier633 = PlayerInsightSegments,
                identifier634 = ClientAPI,
                identifier635 = DictionaryConverter.Convert(ClientInfo)
              }));
          }
      
          /// <summary>
          /// Like the registration caller, each instance allows only one asynchronous call, because
          /// inUse is set and never cleared.
          /// </summary>
          public void CallAsync(Callback<T> onSuccess, Callback<PlayerIOError> onError)
          {
            if (inUse)
                throw new Exception("Caller already in use");
      
            inUse = true;
      
            this.onSuccess = onSuccess;
            Channel.Call(412, new identifier629 {
              identifier630 = GameId,
              identifier631 = UserId,
              identifier632 = GameAuthToken,
              identifier633 = PlayerInsightSegments,
              identifier634 = ClientAPI,
              identifier635 = DictionaryConverter.Convert(ClientInfo)
            }, new Callback<identifier636>(success), onError);
          }
      
          void success(identifier636 output)
          {
            T result = Convert(output);
      
            if (onSuccess != null)
              onSuccess(result);
          }
        }
        public partial class identifier643 : IProtobufMessage
        {
          #region Fields
      
          string field1;
      
          int field2;
      
          int field3;
      
          #endregion
          #region Properties
      
          public string identifier644 { get { return field1; } set { field1 = value; } }
      
          public int identifier645 { get { return field2; } set { field2 = value; } }
      
          public int identifier646 { get { return field3; } set { field3 = value; } }
      
          #endregion
          #region Serializing
      
          object cachedSizeId;
          int cachedSize;
      
          public void Serialize(ProtobufWriter writer, object sizeCacheId)
          {
            if (identifier644 != null)
            {
              writer.WriteTag(1, WireType.LengthDelimited);
              writer.WriteString(identifier644);
            }
      
            // Both integer fields are skipped at zero, so zero cannot be told apart from absent on
            // the receiving side.
            if (identifier645 != 0)
            {
              writer.WriteTag(2, WireType.Varint);
              writer.WriteInt32(identifier645);
            }
      
            if (identifier646 != 0)
            {
              writer.WriteTag(3, WireType.Varint);
              writer.WriteInt32(identifier646);
            }
          }
      
          #endregion
        }
    }

    #endregion
}
