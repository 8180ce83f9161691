/*
 * Exposes remote operations as typed C# methods over one abstract transport: connection and
 * authentication, rooms, error logging, database objects, PayVault, partner pay and notifications.
 * Each operation comes as a pair of overloads. The blocking one returns the reply of the returning
 * Call. The other takes success and error callbacks and goes through the void Call. Both build a
 * fresh argument message from their parameters, run every dictionary argument through
 * Converter.Convert, and pass the same fixed integer method id. Replies are either returned whole
 * or cut down to one field, and the callback overloads wrap onSuccess so it gets the same value
 * the blocking overload would return.
 */
using System;
using System.Collections.Generic;
using PlayerEvriVex.Internal;

namespace PlayerEvriVex.Internal {
	public abstract partial class PlayerEvriVexService {
		private string storedValue;

		/// <summary>
		/// Blocking transport hook that a subclass implements. It receives the method id and the
		/// argument message and must produce the reply as an O. Every returning method below takes
		/// its result straight from this value. Every caller here passes PlayerIOError as E. The
		/// new() constraints on A and O let an implementation create message instances of those
		/// types itself.
		/// </summary>
		public abstract O Call<A, O, E>(int methodId, A args) where A : ProtocolMessage, new() where O : ProtocolMessage, new() where E : Exception;

		/// <summary>
		/// Callback transport hook that a subclass implements. It returns nothing and reports its
		/// outcome through success or error instead. Each callback overload below passes a wrapper
		/// for success, which is null when the caller gave no onSuccess, and hands the caller's
		/// onError through unchanged.
		/// </summary>
		public abstract void Call<A, O, E>(int methodId, A args, Callback<O> success, Callback<E> error) where A : ProtocolMessage, new() where O : ProtocolMessage, new() where E : Exception;

		/// <summary>
		/// Abstract, so each subclass supplies its own storage and accessors; none of the methods
		/// here read or write it.
		/// </summary>
		public abstract string Version { get; set; }

		/// <summary>
		/// Sends method id 10 with a ConnectArgs built from the parameters and returns the
		/// BasicResult unchanged. The strings and the segment list go into the message as given.
		/// Only clientInfo passes through Converter.Convert, which is the step every Dictionary
		/// argument in this class takes before it enters a message. How failures surface is left to
		/// the subclass's blocking Call.
		/// </summary>
		public BasicResult Connect(string gameId, string connectionId, string userId, string auth, string partnerId, List<string> playerInsightSegments, string clientAPI, Dictionary<string, string> clientInfo )
		{
            BasicResult args = Call<ConnectArgs,BasicResult,global::PlayerEvriVex.PlayerIOError>(10, 
                new ConnectArgs {
                    gameId = gameId
                    ,connectionId = connectionId
                    ,userId = userId
                    ,auth = auth
                    ,partnerId = partnerId
                    ,playerInsightSegments = playerInsightSegments
                    ,clientAPI = clientAPI
                    ,clientInfo = Converter.Convert(clientInfo)
                }
                );
			// The reply is returned as is, with no null check, so callers see whatever the
			// blocking Call produced.
			return args;
		}
		
		/// <summary>
		/// Callback form of Connect that uses the same id 10 and an identical message, so both
		/// overloads must be changed together. The wrapper only forwards the BasicResult, so
		/// onSuccess receives exactly what the blocking overload would return.
		/// </summary>
		public void Connect(string gameId, string connectionId, string userId, string auth, string partnerId, List<string> playerInsightSegments, string clientAPI, Dictionary<string, string> clientInfo, Callback<BasicResult> onSuccess, Callback<global::PlayerEvriVex.PlayerIOError> onError)
		{
			// The cast gives the conditional a type for its null branch. With a null onSuccess,
			// null goes to Call instead of a wrapper that would invoke a null delegate.
			Callback<BasicResult> onSuccessC = onSuccess == null ? (Callback<BasicResult>)null : new Callback<BasicResult>(delegate(BasicResult args) { onSuccess(args); });
            Call<ConnectArgs,BasicResult,global::PlayerEvriVex.PlayerIOError>(10, 
                new ConnectArgs {
                    gameId = gameId
                    ,connectionId = connectionId
                    ,userId = userId
                    ,auth = auth
                    ,partnerId = partnerId
                    ,playerInsightSegments = playerInsightSegments
                    ,clientAPI = clientAPI
                    ,clientInfo = Converter.Convert(clientInfo)
                }
                , onSuccessC, onError);
		}

		/// <summary>
		/// Sends method id 13 and returns the whole AuthenticationResult. Two dictionaries,
		/// authenticationArguments and clientInfo, each go through Converter.Convert on their own.
		/// The lists playerInsightSegments and playCodes are assigned to the message as they stand.
		/// </summary>
		public AuthenticationResult Authenticate(string gameId, string connectionId, Dictionary<string, string> authenticationArguments, List<string> playerInsightSegments, string clientAPI, Dictionary<string, string> clientInfo, List<string> playCodes )
		{
            AuthenticationResult args = Call<AuthenticateArgs,AuthenticationResult,global::PlayerEvriVex.PlayerIOError>(13, 
                new AuthenticateArgs {
                    gameId = gameId
                    ,connectionId = connectionId
                    ,authenticationArguments = Converter.Convert(authenticationArguments)
                    ,playerInsightSegments = playerInsightSegments
                    ,clientAPI = clientAPI
                    ,clientInfo = Converter.Convert(clientInfo)
                    ,playCodes = playCodes
                }
                );
			// Returned unchanged, like Connect; any reduction of the reply is left to the caller.
			return args;
		}
		
		/// <summary>
		/// Callback form of Authenticate that uses the same id 13 and the same message fields. Keep
		/// the initializer in step with the blocking overload, because a field added to only one of
		/// them would make the two overloads send different requests.
		/// </summary>
		public void Authenticate(string gameId, string connectionId, Dictionary<string, string> authenticationArguments, List<string> playerInsightSegments, string clientAPI, Dictionary<string, string> clientInfo, List<string> playCodes, Callback<AuthenticationResult> onSuccess, Callback<global::PlayerEvriVex.PlayerIOError> onError)
		{
			// Identity wrapper: it adds a delegate layer but passes the AuthenticationResult on
			// untouched, mirroring the shape of the other overloads.
			Callback<AuthenticationResult> onSuccessC = onSuccess == null ? (Callback<AuthenticationResult>)null : new Callback<AuthenticationResult>(delegate(AuthenticationResult args) { onSuccess(args); });
            Call<AuthenticateArgs,AuthenticationResult,global::PlayerEvriVex.PlayerIOError>(13, 
                new AuthenticateArgs {
                    gameId = gameId
                    ,connectionId = connectionId
                    ,authenticationArguments = Converter.Convert(authenticationArguments)
                    ,playerInsightSegments = playerInsightSegments
                    ,clientAPI = clientAPI
                    ,clientInfo = Converter.Convert(clientInfo)
                    ,playCodes = playCodes
                }
                , onSuccessC, onError);
		}

		/// <summary>
		/// Sends method id 21 but, unlike Connect, returns only the extendedRoomId field of the
		/// CreateRoomResult, not the reply itself. roomData is converted, and the two Boolean flags
		/// are sent as given. For example, a reply whose extendedRoomId is "r1" makes the method
		/// return "r1", and every other field of the reply is dropped.
		/// </summary>
		public string CreateRoom(string roomId, string roomType, Boolean visible, Dictionary<string, string> roomData, Boolean isDevRoom)
		{
            CreateRoomResult result = Call<CreateRoomArgs, CreateRoomResult, global::PlayerEvriVex.PlayerIOError>(21,
                new CreateRoomArgs
                {
                    roomId = roomId
                    , roomType = roomType
                    , visible = visible
                    , roomData = Converter.Convert(roomData)
                    , isDevRoom = isDevRoom
                }
                );
            // Reading the field dereferences the reply, so a null result from Call would throw
            // NullReferenceException at this line.
            return result.extendedRoomId;
		}
		
		/// <summary>
		/// The caller's callback is typed Callback&lt;string&gt; while Call produces a
		/// CreateRoomResult, so the wrapper has to adapt between the two types.
		/// </summary>
		public void CreateRoom(string roomId, string roomType, Boolean visible, Dictionary<string, string> roomData, Boolean isDevRoom, Callback<string> onSuccess, Callback<global::PlayerEvriVex.PlayerIOError> onError)
		{
            // The extendedRoomId is read inside the delegate, so the reduction only happens if and
            // when Call invokes the wrapper with a reply.
            Callback<CreateRoomResult> onSuccessC = onSuccess == null ? (Callback<CreateRoomResult>)null : new Callback<CreateRoomResult>(delegate(CreateRoomResult result) { onSuccess(result.extendedRoomId); });
            Call<CreateRoomArgs, CreateRoomResult, global::PlayerEvriVex.PlayerIOError>(21,
                new CreateRoomArgs
                {
                    roomId = roomId
                    , roomType = roomType
                    , visible = visible
                    , roomData = Converter.Convert(roomData)
                    , isDevRoom = isDevRoom
                },
                onSuccessC, onError
                );
        }

		/// <summary>
		/// Sends method id 24 with the room id, the converted joinData and the dev flag, and
		/// returns the JoinRoomResult whole.
		/// </summary>
		public JoinRoomResult JoinRoom(string roomId, Dictionary<string, string> joinData, Boolean isDevRoom)
		{
            JoinRoomResult args = Call<JoinRoomArgs,JoinRoomResult,global::PlayerEvriVex.PlayerIOError>(24, 
                new JoinRoomArgs {
                    roomId = roomId
                    ,joinData = Converter.Convert(joinData)
                    ,isDevRoom = isDevRoom
                }
                );
			return args;
		}
		
		/// <summary>
		/// Callback form of JoinRoom with the same id 24. The wrapper forwards the JoinRoomResult
		/// unchanged, and onError goes straight to Call.
		/// </summary>
		public void JoinRoom(string roomId, Dictionary<string, string> joinData, Boolean isDevRoom, Callback<JoinRoomResult> onSuccess, Callback<global::PlayerEvriVex.PlayerIOError> onError)
		{
			Callback<JoinRoomResult> onSuccessC = onSuccess == null ? (Callback<JoinRoomResult>)null : new Callback<JoinRoomResult>(delegate(JoinRoomResult args) { onSuccess(args); });
            Call<JoinRoomArgs,JoinRoomResult,global::PlayerEvriVex.PlayerIOError>(24, 
                new JoinRoomArgs {
                    roomId = roomId
                    ,joinData = Converter.Convert(joinData)
                    ,isDevRoom = isDevRoom
                }
                , onSuccessC, onError);
        }

		/// <summary>
		/// Sends method id 27 with the union of the CreateRoom and JoinRoom arguments. roomData and
		/// joinData are converted by separate calls, so each dictionary maps to its own message
		/// field. The whole CreateJoinRoomResult is returned rather than a single id.
		/// </summary>
		public CreateJoinRoomResult CreateJoinRoom(string roomId, string roomType, Boolean visible, Dictionary<string, string> roomData, Dictionary<string, string> joinData, Boolean isDevRoom)
		{
            CreateJoinRoomResult args = Call<CreateJoinRoomArgs,CreateJoinRoomResult,global::PlayerEvriVex.PlayerIOError>(27, 
                new CreateJoinRoomArgs {
                    roomId = roomId
                    ,roomType = roomType
                    ,visible = visible
                    ,roomData = Converter.Convert(roomData)
                    ,joinData = Converter.Convert(joinData)
                    ,isDevRoom = isDevRoom
                }
                );
			return args;
		}
		
		/// <summary>
		/// Callback form of CreateJoinRoom with the same id 27. Its message is built field for
		/// field like the blocking overload.
		/// </summary>
		public void CreateJoinRoom(string roomId, string roomType, Boolean visible, Dictionary<string, string> roomData, Dictionary<string, string> joinData, Boolean isDevRoom, Callback<CreateJoinRoomResult> onSuccess, Callback<global::PlayerEvriVex.PlayerIOError> onError)
		{
			// Pass-through wrapper; onSuccess sees the full CreateJoinRoomResult.
			Callback<CreateJoinRoomResult> onSuccessC = onSuccess == null ? (Callback<CreateJoinRoomResult>)null : new Callback<CreateJoinRoomResult>(delegate(CreateJoinRoomResult args) { onSuccess(args); });
            Call<CreateJoinRoomArgs,CreateJoinRoomResult,global::PlayerEvriVex.PlayerIOError>(27, 
                new CreateJoinRoomArgs {
                    roomId = roomId
                    ,roomType = roomType
                    ,visible = visible
                    ,roomData = Converter.Convert(roomData)
                    ,joinData = Converter.Convert(joinData)
                    ,isDevRoom = isDevRoom
                }
                , onSuccessC, onError);
        }

		/// <summary>
		/// Sends method id 30 and converts in both directions. searchCriteria goes through
		/// Converter.Convert on the way out, and the reply's rooms field goes through it again to
		/// become the RoomInfo[] the caller receives. resultLimit and resultOffset are plain ints
		/// and are sent with no range check here, so zero or negative values reach Call as they
		/// are.
		/// </summary>
		public RoomInfo[] ListRooms(string roomType, Dictionary<string, string> searchCriteria, int resultLimit, int resultOffset, Boolean onlyDevRooms)
		{
            ListRoomsResult args = Call<ListRoomsArgs, ListRoomsResult, global::PlayerEvriVex.PlayerIOError>(30,
                new ListRoomsArgs
                {
                    roomType = roomType
                    , searchCriteria = Converter.Convert(searchCriteria)
                    , resultLimit = resultLimit
                    , resultOffset = resultOffset
                    , onlyDevRooms = onlyDevRooms
                }
                );
            // This conversion runs on every successful blocking call, even when the caller only
            // needs a count of rooms.
            return Converter.Convert(args.rooms);
		}
		
		/// <summary>
		/// Callback form of ListRooms with the same id 30. The caller's callback expects
		/// RoomInfo[], not ListRoomsResult.
		/// </summary>
		public void ListRooms(string roomType, Dictionary<string, string> searchCriteria, int resultLimit, int resultOffset, Boolean onlyDevRooms, Callback<RoomInfo[]> onSuccess, Callback<global::PlayerEvriVex.PlayerIOError> onError)
		{
			// Converter.Convert on args.rooms runs inside the wrapper, so with a null onSuccess no
			// reply conversion is ever performed.
			Callback<ListRoomsResult> onSuccessC = onSuccess == null ? (Callback<ListRoomsResult>)null : new Callback<ListRoomsResult>(delegate(ListRoomsResult args) { onSuccess(Converter.Convert(args.rooms)); });
            Call<ListRoomsArgs, ListRoomsResult, global::PlayerEvriVex.PlayerIOError>(30,
                new ListRoomsArgs
                {
                    roomType = roomType
                    , searchCriteria = Converter.Convert(searchCriteria)
                    , resultLimit = resultLimit
                    , resultOffset = resultOffset
                    , onlyDevRooms = onlyDevRooms
                }
                , onSuccessC, onError
                );
        }

		/// <summary>
		/// Sends method id 40 and discards the UserLeftRoomResult. The method is void, so the
		/// caller learns of success only by the blocking Call returning without an exception.
		/// newPlayerCount is passed unchecked.
		/// </summary>
		public void UserLeftRoom(string extendedRoomId, Int32 newPlayerCount, Boolean closed)
		{
            Call<UserLeftRoomArgs, UserLeftRoomResult, global::PlayerEvriVex.PlayerIOError>(40,
                new UserLeftRoomArgs
                {
                    extendedRoomId = extendedRoomId
                    , newPlayerCount = newPlayerCount
                    , closed = closed
                }
                );
		}
		
		/// <summary>
		/// Here onSuccess is the non-generic Callback, so the wrapper accepts the
		/// UserLeftRoomResult and then invokes onSuccess with no arguments, dropping the reply.
		/// </summary>
		public void UserLeftRoom(string extendedRoomId, Int32 newPlayerCount, Boolean closed, Callback onSuccess, Callback<global::PlayerEvriVex.PlayerIOError> onError)
		{
			Callback<UserLeftRoomResult> onSuccessC = onSuccess == null ? (Callback<UserLeftRoomResult>)null : new Callback<UserLeftRoomResult>(delegate(UserLeftRoomResult args) { onSuccess(); });
            Call<UserLeftRoomArgs, UserLeftRoomResult, global::PlayerEvriVex.PlayerIOError>(40,
                new UserLeftRoomArgs
                {
                    extendedRoomId = extendedRoomId
                    , newPlayerCount = newPlayerCount
                    , closed = closed
                }
                , onSuccessC, onError
                );
        }

		/// <summary>
		/// Sends method id 50 with the error text fields as given and extraData converted. The
		/// WriteErrorResult is ignored, so nothing comes back to the caller.
		/// </summary>
		public void WriteError(string source, string error, string details, string stacktrace, Dictionary<string, string> extraData)
		{
            Call<WriteErrorArgs, WriteErrorResult, global::PlayerEvriVex.PlayerIOError>(50,
                new WriteErrorArgs
                {
                    source = source
                    , error = error
                    , details = details
                    , stacktrace = stacktrace
                    , extraData = Converter.Convert(extraData)
                }
                );
		}
		
		/// <summary>
		/// Callback form of WriteError with id 50. Its parameterless onSuccess only signals
		/// completion, because the wrapper throws away the WriteErrorResult.
		/// </summary>
		public void WriteError(string source, string error, string details, string stacktrace, Dictionary<string, string> extraData, Callback onSuccess, Callback<global::PlayerEvriVex.PlayerIOError> onError)
		{
			Callback<WriteErrorResult> onSuccessC = onSuccess == null ? (Callback<WriteErrorResult>)null : new Callback<WriteErrorResult>(delegate(WriteErrorResult args) { onSuccess(); });
            Call<WriteErrorArgs, WriteErrorResult, global::PlayerEvriVex.PlayerIOError>(50,
                new WriteErrorArgs
                {
                    source = source
                    , error = error
                    , details = details
                    , stacktrace = stacktrace
                    , extraData = Converter.Convert(extraData)
                }
                , onSuccessC, onError
                );
        }

		/// <summary>
		/// Sends method id 53. visible is an Int32 here, unlike the Boolean in CreateRoom, and is
		/// sent as that number without any mapping. roomData is converted, and the UpdateRoomResult
		/// is discarded.
		/// </summary>
		public void UpdateRoom(string extendedRoomId, Int32 visible, Dictionary<string, string> roomData)
		{
            Call<UpdateRoomArgs, UpdateRoomResult, global::PlayerEvriVex.PlayerIOError>(53,
                new UpdateRoomArgs
                {
                    extendedRoomId = extendedRoomId
                    , visible = visible
                    , roomData = Converter.Convert(roomData)
                }
                );
		}
		
		/// <summary>
		/// Callback form of UpdateRoom with id 53. The wrapper drops the UpdateRoomResult and calls
		/// the parameterless onSuccess.
		/// </summary>
		public void UpdateRoom(string extendedRoomId, Int32 visible, Dictionary<string, string> roomData, Callback onSuccess, Callback<global::PlayerEvriVex.PlayerIOError> onError)
		{
			Callback<UpdateRoomResult> onSuccessC = onSuccess == null ? (Callback<UpdateRoomResult>)null : new Callback<UpdateRoomResult>(delegate(UpdateRoomResult args) { onSuccess(); });
            Call<UpdateRoomArgs, UpdateRoomResult, global::PlayerEvriVex.PlayerIOError>(53,
                new UpdateRoomArgs
                {
                    extendedRoomId = extendedRoomId
                    , visible = visible
                    , roomData = Converter.Convert(roomData)
                }
                , onSuccessC, onError
                );
        }

		/// <summary>
		/// Sends method id 82 and returns the reply's objects list, not the input list. The input
		/// holds DatabaseObjectRef items and the output holds DatabaseObject items, so the two
		/// lists differ in type and come from different places. loadExisting is sent as given.
		/// </summary>
		public List<DatabaseObject> CreateObjects(List<DatabaseObjectRef> objects, Boolean loadExisting)
		{
            CreateObjectsResult args = Call<CreateObjectsArgs,CreateObjectsResult,global::PlayerEvriVex.PlayerIOError>(82, 
                new CreateObjectsArgs {
                    objects = objects
                    ,loadExisting = loadExisting
                }
                );
			// The list comes from the reply, so its count and order are whatever the reply holds.
			return args.objects;
		}
		
		/// <summary>
		/// Callback form of CreateObjects with id 82. The wrapper hands onSuccess only the objects
		/// list from the CreateObjectsResult.
		/// </summary>
		public void CreateObjects(List<DatabaseObjectRef> objects, Boolean loadExisting, Callback<List<DatabaseObject>> onSuccess, Callback<global::PlayerEvriVex.PlayerIOError> onError)
		{
			Callback<CreateObjectsResult> onSuccessC = onSuccess == null ? (Callback<CreateObjectsResult>)null : new Callback<CreateObjectsResult>(delegate(CreateObjectsResult args) { onSuccess(args.objects); });
            Call<CreateObjectsArgs,CreateObjectsResult,global::PlayerEvriVex.PlayerIOError>(82, 
                new CreateObjectsArgs {
                    objects = objects
                    ,loadExisting = loadExisting
                }
                , onSuccessC, onError);
		}

		/// <summary>
		/// Sends method id 85 with the id list as given and returns the reply's objects list. No
		/// conversion is applied in either direction, because neither side is a Dictionary.
		/// </summary>
		public List<DatabaseObject> LoadObjects(List<DatabaseObjectId> objectIds)
		{
            LoadObjectsResult args = Call<LoadObjectsArgs,LoadObjectsResult,global::PlayerEvriVex.PlayerIOError>(85, 
                new LoadObjectsArgs { objectIds = objectIds }
                );
			return args.objects;
		}
		
		/// <summary>
		/// Callback form of LoadObjects with the same id 85 and the same reduction to args.objects
		/// inside the wrapper.
		/// </summary>
		public void LoadObjects(List<DatabaseObjectId> objectIds, Callback<List<DatabaseObject>> onSuccess, Callback<global::PlayerEvriVex.PlayerIOError> onError)
		{
			Callback<LoadObjectsResult> onSuccessC = onSuccess == null ? (Callback<LoadObjectsResult>)null : new Callback<LoadObjectsResult>(delegate(LoadObjectsResult args) { onSuccess(args.objects); });
            Call<LoadObjectsArgs,LoadObjectsResult,global::PlayerEvriVex.PlayerIOError>(85, 
                new LoadObjectsArgs { objectIds = objectIds }
                , onSuccessC, onError);
		}

		/// <summary>
		/// Sends method id 88 with the lock type, the changesets and createIfMissing, and returns
		/// the reply's lockVersions list of strings rather than the whole SaveObjectChangesResult.
		/// </summary>
		public List<string> SaveObjectChanges(LockType lockType, List<DatabaseObjectChange> changesets, Boolean createIfMissing)
		{
            SaveObjectChangesResult args = Call<SaveObjectChangesArgs,SaveObjectChangesResult,global::PlayerEvriVex.PlayerIOError>(88, 
                new SaveObjectChangesArgs {
                    lockType = lockType
                    ,changesets = changesets
                    ,createIfMissing = createIfMissing
                }
                );
			return args.lockVersions;
		}
		
		/// <summary>
		/// Callback form of SaveObjectChanges with id 88. The wrapper passes onSuccess only
		/// lockVersions, matching the blocking return value.
		/// </summary>
		public void SaveObjectChanges(LockType lockType, List<DatabaseObjectChange> changesets, Boolean createIfMissing, Callback<List<string>> onSuccess, Callback<global::PlayerEvriVex.PlayerIOError> onError)
		{
			Callback<SaveObjectChangesResult> onSuccessC = onSuccess == null ? (Callback<SaveObjectChangesResult>)null : new Callback<SaveObjectChangesResult>(delegate(SaveObjectChangesResult args) { onSuccess(args.lockVersions); });
            Call<SaveObjectChangesArgs,SaveObjectChangesResult,global::PlayerEvriVex.PlayerIOError>(88, 
                new SaveObjectChangesArgs {
                    lockType = lockType
                    ,changesets = changesets
                    ,createIfMissing = createIfMissing
                }
                , onSuccessC, onError);
		}

		/// <summary>
		/// Sends method id 91 with the id list. The DeleteObjectsResult is discarded, so success is
		/// only the absence of an exception from the blocking Call.
		/// </summary>
		public void DeleteObjects(List<DatabaseObjectId> objectIds)
		{
            Call<DeleteObjectsArgs, DeleteObjectsResult, global::PlayerEvriVex.PlayerIOError>(91,
                new DeleteObjectsArgs { objectIds = objectIds }
                );
		}
		
		/// <summary>
		/// Callback form of DeleteObjects with id 91. The wrapper ignores the reply and invokes the
		/// parameterless onSuccess.
		/// </summary>
		public void DeleteObjects(List<DatabaseObjectId> objectIds, Callback onSuccess, Callback<global::PlayerEvriVex.PlayerIOError> onError)
		{
			Callback<DeleteObjectsResult> onSuccessC = onSuccess == null ? (Callback<DeleteObjectsResult>)null : new Callback<DeleteObjectsResult>(delegate(DeleteObjectsResult args) { onSuccess(); });
            Call<DeleteObjectsArgs, DeleteObjectsResult, global::PlayerEvriVex.PlayerIOError>(91,
                new DeleteObjectsArgs { objectIds = objectIds }
                , onSuccessC, onError
                );
        }

		/// <summary>
		/// Sends method id 94 with table, index, the list of index values and limit, and returns
		/// the reply's objects list. limit is an Int32 passed without a range check.
		/// </summary>
		public List<DatabaseObject> LoadMatchingObjects(String table, String index, List<PropertyValue> indexValue, Int32 limit)
		{
            LoadMatchingObjectsResult args = Call<LoadMatchingObjectsArgs,LoadMatchingObjectsResult,global::PlayerEvriVex.PlayerIOError>(94, 
                new LoadMatchingObjectsArgs {
                    table = table
                    ,index = index
                    ,indexValue = indexValue
                    ,limit = limit
                }
                );
			return args.objects;
		}
		
		/// <summary>
		/// Callback form of LoadMatchingObjects with the same id 94. It reduces to args.objects
		/// inside the wrapper.
		/// </summary>
		public void LoadMatchingObjects(String table, String index, List<PropertyValue> indexValue, Int32 limit, Callback<List<DatabaseObject>> onSuccess, Callback<global::PlayerEvriVex.PlayerIOError> onError)
		{
			Callback<LoadMatchingObjectsResult> onSuccessC = onSuccess == null ? (Callback<LoadMatchingObjectsResult>)null : new Callback<LoadMatchingObjectsResult>(delegate(LoadMatchingObjectsResult args) { onSuccess(args.objects); });
            Call<LoadMatchingObjectsArgs,LoadMatchingObjectsResult,global::PlayerEvriVex.PlayerIOError>(94, 
                new LoadMatchingObjectsArgs {
                    table = table
                    ,index = index
                    ,indexValue = indexValue
                    ,limit = limit
                }
                , onSuccessC, onError);
		}

		/// <summary>
		/// Sends method id 97 with start and stop index value lists plus limit, and returns the
		/// reply's objects list. Both bounds are sent as given, with no check here that start comes
		/// before stop.
		/// </summary>
		public List<DatabaseObject> LoadIndexRange(String table, String index, List<PropertyValue> startIndexValue, List<PropertyValue> stopIndexValue, Int32 limit)
		{
            LoadIndexRangeResult args = Call<LoadIndexRangeArgs,LoadIndexRangeResult,global::PlayerEvriVex.PlayerIOError>(97, 
                new LoadIndexRangeArgs {
                    table = table
                    ,index = index
                    ,startIndexValue = startIndexValue
                    ,stopIndexValue = stopIndexValue
                    ,limit = limit
                }
                );
			return args.objects;
		}
		
		/// <summary>
		/// Callback form of LoadIndexRange with id 97. Its fields match the blocking overload one
		/// for one.
		/// </summary>
		public void LoadIndexRange(String table, String index, List<PropertyValue> startIndexValue, List<PropertyValue> stopIndexValue, Int32 limit, Callback<List<DatabaseObject>> onSuccess, Callback<global::PlayerEvriVex.PlayerIOError> onError)
		{
			Callback<LoadIndexRangeResult> onSuccessC = onSuccess == null ? (Callback<LoadIndexRangeResult>)null : new Callback<LoadIndexRangeResult>(delegate(LoadIndexRangeResult args) { onSuccess(args.objects); });
            Call<LoadIndexRangeArgs,LoadIndexRangeResult,global::PlayerEvriVex.PlayerIOError>(97, 
                new LoadIndexRangeArgs {
                    table = table
                    ,index = index
                    ,startIndexValue = startIndexValue
                    ,stopIndexValue = stopIndexValue
                    ,limit = limit
                }
                , onSuccessC, onError);
		}

		/// <summary>
		/// Sends method id 100 with the same table, index and range arguments as LoadIndexRange but
		/// no limit. The DeleteIndexRangeResult is discarded.
		/// </summary>
		public void DeleteIndexRange(String table, String index, List<PropertyValue> startIndexValue, List<PropertyValue> stopIndexValue)
		{
            Call<DeleteIndexRangeArgs, DeleteIndexRangeResult, global::PlayerEvriVex.PlayerIOError>(100,
                new DeleteIndexRangeArgs
                {
                    table = table
                    , index = index
                    , startIndexValue = startIndexValue
                    , stopIndexValue = stopIndexValue
                }
                );
		}
		
		/// <summary>
		/// Callback form of DeleteIndexRange with id 100. Only completion is reported, through the
		/// parameterless onSuccess.
		/// </summary>
		public void DeleteIndexRange(String table, String index, List<PropertyValue> startIndexValue, List<PropertyValue> stopIndexValue, Callback onSuccess, Callback<global::PlayerEvriVex.PlayerIOError> onError)
		{
			Callback<DeleteIndexRangeResult> onSuccessC = onSuccess == null ? (Callback<DeleteIndexRangeResult>)null : new Callback<DeleteIndexRangeResult>(delegate(DeleteIndexRangeResult args) { onSuccess(); });
            Call<DeleteIndexRangeArgs, DeleteIndexRangeResult, global::PlayerEvriVex.PlayerIOError>(100,
                new DeleteIndexRangeArgs
                {
                    table = table
                    , index = index
                    , startIndexValue = startIndexValue
                    , stopIndexValue = stopIndexValue
                }
                , onSuccessC, onError
                );
        }

		/// <summary>
		/// Takes no parameters: it sends method id 103 with an empty LoadPlayerObjectArgs and
		/// returns only the playerObject field of the reply.
		/// </summary>
		public DatabaseObject LoadMyPlayerObject()
		{
            LoadPlayerObjectResult args = Call<LoadPlayerObjectArgs,LoadPlayerObjectResult,global::PlayerEvriVex.PlayerIOError>(103, 
                new LoadPlayerObjectArgs()
                );
			return args.playerObject;
		}
		
		/// <summary>
		/// Callback form of LoadMyPlayerObject with id 103. The wrapper extracts playerObject
		/// before calling onSuccess.
		/// </summary>
		public void LoadMyPlayerObject(Callback<DatabaseObject> onSuccess, Callback<global::PlayerEvriVex.PlayerIOError> onError)
		{
			Callback<LoadPlayerObjectResult> onSuccessC = onSuccess == null ? (Callback<LoadPlayerObjectResult>)null : new Callback<LoadPlayerObjectResult>(delegate(LoadPlayerObjectResult args) { onSuccess(args.playerObject); });
            Call<LoadPlayerObjectArgs,LoadPlayerObjectResult,global::PlayerEvriVex.PlayerIOError>(103, 
                new LoadPlayerObjectArgs()
                , onSuccessC, onError);
		}

		/// <summary>
		/// Sends method id 160 and returns the reply's items list. page and pageSize are UInt32, so
		/// negative values cannot be passed, but zero is sent as is.
		/// </summary>
		public List<PayVaultHistoryItem> PayVaultReadHistory(UInt32 page, UInt32 pageSize)
		{
            PayVaultReadHistoryResult args = Call<PayVaultReadHistoryArgs,PayVaultReadHistoryResult,global::PlayerEvriVex.PlayerIOError>(160, 
                new PayVaultReadHistoryArgs {
                    page = page
                    ,pageSize = pageSize
                }
                );
			return args.items;
		}
		
		/// <summary>
		/// Callback form of PayVaultReadHistory with id 160. The wrapper reduces the reply to its
		/// items list.
		/// </summary>
		public void PayVaultReadHistory(UInt32 page, UInt32 pageSize, Callback<List<PayVaultHistoryItem>> onSuccess, Callback<global::PlayerEvriVex.PlayerIOError> onError)
		{
			Callback<PayVaultReadHistoryResult> onSuccessC = onSuccess == null ? (Callback<PayVaultReadHistoryResult>)null : new Callback<PayVaultReadHistoryResult>(delegate(PayVaultReadHistoryResult args) { onSuccess(args.items); });
            Call<PayVaultReadHistoryArgs,PayVaultReadHistoryResult,global::PlayerEvriVex.PlayerIOError>(160, 
                new PayVaultReadHistoryArgs {
                    page = page
                    ,pageSize = pageSize
                }
                , onSuccessC, onError);
		}

		/// <summary>
		/// Sends method id 163 with lastVersion as given and returns only the vaultContents field.
		/// The PayVault calls from Refresh through Give all return this same field.
		/// </summary>
		public PayVaultContents PayVaultRefresh(string lastVersion)
		{
            PayVaultRefreshResult args = Call<PayVaultRefreshArgs, PayVaultRefreshResult, global::PlayerEvriVex.PlayerIOError>(163,
                new PayVaultRefreshArgs
                {
                    lastVersion = lastVersion
                }
                );
            return args.vaultContents;
		}
		
		/// <summary>
		/// Callback form of PayVaultRefresh with id 163. onSuccess receives vaultContents, not the
		/// PayVaultRefreshResult.
		/// </summary>
		public void PayVaultRefresh(string lastVersion, Callback<PayVaultContents> onSuccess, Callback<global::PlayerEvriVex.PlayerIOError> onError)
		{
			Callback<PayVaultRefreshResult> onSuccessC = onSuccess == null ? (Callback<PayVaultRefreshResult>)null : new Callback<PayVaultRefreshResult>(delegate(PayVaultRefreshResult args) { onSuccess(args.vaultContents); });
            Call<PayVaultRefreshArgs, PayVaultRefreshResult, global::PlayerEvriVex.PlayerIOError>(163,
                new PayVaultRefreshArgs
                {
                    lastVersion = lastVersion
                }
                , onSuccessC, onError
                );
        }

		/// <summary>
		/// Sends method id 166 with the list of ids to consume and returns the vault contents from
		/// the reply.
		/// </summary>
		public PayVaultContents PayVaultConsume(List<string> ids)
		{
            PayVaultConsumeResult args = Call<PayVaultConsumeArgs,PayVaultConsumeResult,global::PlayerEvriVex.PlayerIOError>(166, 
                new PayVaultConsumeArgs { ids = ids }
                );
			return args.vaultContents;
		}
		
		/// <summary>
		/// Callback form of PayVaultConsume with the same id 166 and the same reduction to
		/// vaultContents.
		/// </summary>
		public void PayVaultConsume(List<string> ids, Callback<PayVaultContents> onSuccess, Callback<global::PlayerEvriVex.PlayerIOError> onError)
		{
			Callback<PayVaultConsumeResult> onSuccessC = onSuccess == null ? (Callback<PayVaultConsumeResult>)null : new Callback<PayVaultConsumeResult>(delegate(PayVaultConsumeResult args) { onSuccess(args.vaultContents); });
            Call<PayVaultConsumeArgs,PayVaultConsumeResult,global::PlayerEvriVex.PlayerIOError>(166, 
                new PayVaultConsumeArgs { ids = ids }
                , onSuccessC, onError);
		}

		/// <summary>
		/// Sends method id 169 with a UInt32 amount and a reason and returns the vault contents
		/// from the reply. This method has the same shape as PayVaultDebit; only the id and the
		/// message types tell them apart, so swapping 169 and 172 would send each request under the
		/// other's id.
		/// </summary>
		public PayVaultContents PayVaultCredit(UInt32 amount, string reason)
		{
            PayVaultCreditResult args = Call<PayVaultCreditArgs,PayVaultCreditResult,global::PlayerEvriVex.PlayerIOError>(169, 
                new PayVaultCreditArgs {
                    amount = amount
                    ,reason = reason
                }
                );
			return args.vaultContents;
		}
		
		/// <summary>
		/// Callback form of PayVaultCredit with id 169. It reduces the reply to vaultContents in
		/// the wrapper.
		/// </summary>
		public void PayVaultCredit(UInt32 amount, string reason, Callback<PayVaultContents> onSuccess, Callback<global::PlayerEvriVex.PlayerIOError> onError)
		{
			Callback<PayVaultCreditResult> onSuccessC = onSuccess == null ? (Callback<PayVaultCreditResult>)null : new Callback<PayVaultCreditResult>(delegate(PayVaultCreditResult args) { onSuccess(args.vaultContents); });
            Call<PayVaultCreditArgs,PayVaultCreditResult,global::PlayerEvriVex.PlayerIOError>(169, 
                new PayVaultCreditArgs {
                    amount = amount
                    ,reason = reason
                }
                , onSuccessC, onError);
		}

		/// <summary>
		/// Sends method id 172 with amount and reason and returns the vault contents from the
		/// reply. The amount is unsigned and goes out unchanged.
		/// </summary>
		public PayVaultContents PayVaultDebit(UInt32 amount, string reason)
		{
            PayVaultDebitResult args = Call<PayVaultDebitArgs,PayVaultDebitResult,global::PlayerEvriVex.PlayerIOError>(172, 
                new PayVaultDebitArgs {
                    amount = amount
                    ,reason = reason
                }
                );
			return args.vaultContents;
		}
		
		/// <summary>
		/// Callback form of PayVaultDebit with id 172, mirroring the credit overload apart from the
		/// id and the message types.
		/// </summary>
		public void PayVaultDebit(UInt32 amount, string reason, Callback<PayVaultContents> onSuccess, Callback<global::PlayerEvriVex.PlayerIOError> onError)
		{
			Callback<PayVaultDebitResult> onSuccessC = onSuccess == null ? (Callback<PayVaultDebitResult>)null : new Callback<PayVaultDebitResult>(delegate(PayVaultDebitResult args) { onSuccess(args.vaultContents); });
            Call<PayVaultDebitArgs,PayVaultDebitResult,global::PlayerEvriVex.PlayerIOError>(172, 
                new PayVaultDebitArgs {
                    amount = amount
                    ,reason = reason
                }
                , onSuccessC, onError);
		}

		/// <summary>
		/// Sends method id 175 with the item counts and the storeItems flag and returns the vault
		/// contents from the reply.
		/// </summary>
		public PayVaultContents PayVaultBuy(List<PayVaultItemCount> items, Boolean storeItems)
		{
            PayVaultBuyResult args = Call<PayVaultBuyArgs,PayVaultBuyResult,global::PlayerEvriVex.PlayerIOError>(175, 
                new PayVaultBuyArgs {
                    items = items
                    ,storeItems = storeItems
                }
                );
			return args.vaultContents;
		}
		
		/// <summary>
		/// Callback form of PayVaultBuy with the same id 175. onSuccess receives vaultContents.
		/// </summary>
		public void PayVaultBuy(List<PayVaultItemCount> items, Boolean storeItems, Callback<PayVaultContents> onSuccess, Callback<global::PlayerEvriVex.PlayerIOError> onError)
		{
			Callback<PayVaultBuyResult> onSuccessC = onSuccess == null ? (Callback<PayVaultBuyResult>)null : new Callback<PayVaultBuyResult>(delegate(PayVaultBuyResult args) { onSuccess(args.vaultContents); });
            Call<PayVaultBuyArgs,PayVaultBuyResult,global::PlayerEvriVex.PlayerIOError>(175, 
                new PayVaultBuyArgs {
                    items = items
                    ,storeItems = storeItems
                }
                , onSuccessC, onError);
		}

		/// <summary>
		/// Sends method id 178 with the item counts and returns the vault contents from the reply.
		/// </summary>
		public PayVaultContents PayVaultGive(List<PayVaultItemCount> items)
		{
            PayVaultGiveResult args = Call<PayVaultGiveArgs,PayVaultGiveResult,global::PlayerEvriVex.PlayerIOError>(178, 
                new PayVaultGiveArgs { items = items }
                );
			return args.vaultContents;
		}
		
		/// <summary>
		/// Callback form of PayVaultGive with id 178 and the same reduction inside the wrapper.
		/// </summary>
		public void PayVaultGive(List<PayVaultItemCount> items, Callback<PayVaultContents> onSuccess, Callback<global::PlayerEvriVex.PlayerIOError> onError)
		{
			Callback<PayVaultGiveResult> onSuccessC = onSuccess == null ? (Callback<PayVaultGiveResult>)null : new Callback<PayVaultGiveResult>(delegate(PayVaultGiveResult args) { onSuccess(args.vaultContents); });
            Call<PayVaultGiveArgs,PayVaultGiveResult,global::PlayerEvriVex.PlayerIOError>(178, 
                new PayVaultGiveArgs { items = items }
                , onSuccessC, onError);
		}

		/// <summary>
		/// Sends method id 181 and converts in both directions. purchaseArguments goes through
		/// Converter.Convert into the message, and the reply's info field goes through it again to
		/// become the returned Dictionary&lt;string, string&gt;. items is passed as given.
		/// </summary>
		public Dictionary<string, string> PayVaultPaymentInfo(string provider, Dictionary<string, string> purchaseArguments, List<PayVaultItemCount> items)
		{
            PayVaultPaymentInfoResult args = Call<PayVaultPaymentInfoArgs,PayVaultPaymentInfoResult,global::PlayerEvriVex.PlayerIOError>(181, 
                new PayVaultPaymentInfoArgs {
                    provider = provider
                    ,purchaseArguments = Converter.Convert(purchaseArguments)
                    ,items = items
                }
                );
			return Converter.Convert(args.info);
		}
		
		/// <summary>
		/// Callback form of PayVaultPaymentInfo with id 181. The reply's info is converted inside
		/// the wrapper, so that conversion only runs if Call invokes it.
		/// </summary>
		public void PayVaultPaymentInfo(string provider, Dictionary<string, string> purchaseArguments, List<PayVaultItemCount> items, Callback<Dictionary<string, string>> onSuccess, Callback<global::PlayerEvriVex.PlayerIOError> onError)
		{
			Callback<PayVaultPaymentInfoResult> onSuccessC = onSuccess == null ? (Callback<PayVaultPaymentInfoResult>)null : new Callback<PayVaultPaymentInfoResult>(delegate(PayVaultPaymentInfoResult args) { onSuccess(Converter.Convert(args.info)); });
            Call<PayVaultPaymentInfoArgs,PayVaultPaymentInfoResult,global::PlayerEvriVex.PlayerIOError>(181, 
                new PayVaultPaymentInfoArgs {
                    provider = provider
                    ,purchaseArguments = Converter.Convert(purchaseArguments)
                    ,items = items
                }
                , onSuccessC, onError);
        }

		/// <summary>
		/// Sends method id 184 with the provider and the converted providerArguments and, unlike
		/// the other PayVault calls, returns the whole PayVaultUsePaymentInfoResult.
		/// </summary>
		public PayVaultUsePaymentInfoResult PayVaultUsePaymentInfo(string provider, Dictionary<string, string> providerArguments)
		{
            PayVaultUsePaymentInfoResult args = Call<PayVaultUsePaymentInfoArgs,PayVaultUsePaymentInfoResult,global::PlayerEvriVex.PlayerIOError>(184, 
                new PayVaultUsePaymentInfoArgs {
                    provider = provider
                    ,providerArguments = Converter.Convert(providerArguments)
                }
                );
			return args;
		}
		
		/// <summary>
		/// Callback form of PayVaultUsePaymentInfo with id 184. The wrapper forwards the reply
		/// unchanged.
		/// </summary>
		public void PayVaultUsePaymentInfo(string provider, Dictionary<string, string> providerArguments, Callback<PayVaultUsePaymentInfoResult> onSuccess, Callback<global::PlayerEvriVex.PlayerIOError> onError)
		{
			Callback<PayVaultUsePaymentInfoResult> onSuccessC = onSuccess == null ? (Callback<PayVaultUsePaymentInfoResult>)null : new Callback<PayVaultUsePaymentInfoResult>(delegate(PayVaultUsePaymentInfoResult args) { onSuccess(args); });
            Call<PayVaultUsePaymentInfoArgs,PayVaultUsePaymentInfoResult,global::PlayerEvriVex.PlayerIOError>(184, 
                new PayVaultUsePaymentInfoArgs {
                    provider = provider
                    ,providerArguments = Converter.Convert(providerArguments)
                }
                , onSuccessC, onError);
		}

		/// <summary>
		/// Sends method id 200 with a key and a UInt32 count. The PartnerPayTriggerResult is
		/// discarded, so the method returns nothing.
		/// </summary>
		public void PartnerPayTrigger(string key, UInt32 count)
		{
            Call<PartnerPayTriggerArgs, PartnerPayTriggerResult, global::PlayerEvriVex.PlayerIOError>(200,
                new PartnerPayTriggerArgs
                {
                    key = key
                    , count = count
                }
                );
		}
		
		/// <summary>
		/// Callback form of PartnerPayTrigger with id 200. The wrapper drops the reply and calls
		/// the parameterless onSuccess.
		/// </summary>
		public void PartnerPayTrigger(string key, UInt32 count, Callback onSuccess, Callback<global::PlayerEvriVex.PlayerIOError> onError)
		{
			Callback<PartnerPayTriggerResult> onSuccessC = onSuccess == null ? (Callback<PartnerPayTriggerResult>)null : new Callback<PartnerPayTriggerResult>(delegate(PartnerPayTriggerResult args) { onSuccess(); });
            Call<PartnerPayTriggerArgs, PartnerPayTriggerResult, global::PlayerEvriVex.PlayerIOError>(200,
                new PartnerPayTriggerArgs
                {
                    key = key
                    , count = count
                }
                , onSuccessC, onError
                );
        }

		/// <summary>
		/// Sends method id 203 with partnerId as given and discards the PartnerPaySetTagResult.
		/// </summary>
		public void PartnerPaySetTag(string partnerId)
		{
            Call<PartnerPaySetTagArgs, PartnerPaySetTagResult, global::PlayerEvriVex.PlayerIOError>(203,
                new PartnerPaySetTagArgs
                {
                    partnerId = partnerId
                }
                );
		}
		
		/// <summary>
		/// Callback form of PartnerPaySetTag with id 203. Only completion reaches onSuccess.
		/// </summary>
		public void PartnerPaySetTag(string partnerId, Callback onSuccess, Callback<global::PlayerEvriVex.PlayerIOError> onError)
		{
			Callback<PartnerPaySetTagResult> onSuccessC = onSuccess == null ? (Callback<PartnerPaySetTagResult>)null : new Callback<PartnerPaySetTagResult>(delegate(PartnerPaySetTagResult args) { onSuccess(); });
            Call<PartnerPaySetTagArgs, PartnerPaySetTagResult, global::PlayerEvriVex.PlayerIOError>(203,
                new PartnerPaySetTagArgs
                {
                    partnerId = partnerId
                }
                , onSuccessC, onError
                );
        }

		/// <summary>
		/// Sends method id 213 with lastVersion and returns the NotificationsRefreshResult whole.
		/// It follows the lastVersion pattern of PayVaultRefresh but does not reduce the reply to
		/// one field.
		/// </summary>
		public NotificationsRefreshResult NotificationsRefresh(string lastVersion)
		{
            NotificationsRefreshResult args = Call<NotificationsRefreshArgs,NotificationsRefreshResult,global::PlayerEvriVex.PlayerIOError>(213, 
                new NotificationsRefreshArgs { lastVersion = lastVersion }
                );
			return args;
		}
		
		/// <summary>
		/// Callback form of NotificationsRefresh with id 213. The wrapper passes the full reply to
		/// onSuccess.
		/// </summary>
		public void NotificationsRefresh(string lastVersion, Callback<NotificationsRefreshResult> onSuccess, Callback<global::PlayerEvriVex.PlayerIOError> onError)
		{
			Callback<NotificationsRefreshResult> onSuccessC = onSuccess == null ? (Callback<NotificationsRefreshResult>)null : new Callback<NotificationsRefreshResult>(delegate(NotificationsRefreshResult args) { onSuccess(args); });
            Call<NotificationsRefreshArgs,NotificationsRefreshResult,global::PlayerEvriVex.PlayerIOError>(213, 
                new NotificationsRefreshArgs { lastVersion = lastVersion }
                , onSuccessC, onError);
		}
	}
}
