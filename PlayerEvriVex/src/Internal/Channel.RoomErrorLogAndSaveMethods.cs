using System.Collections.Generic;

namespace PlayerEvriVex.Internal
{
	/// <summary>
	/// The room, error-log and save calls in the form the Multiplayer, ErrorLog and BigDB implementations call
	/// them: each builds the request of its method number from the arguments and unwraps the reply.
	/// </summary>
	public abstract partial class Channel
	{
		public void CreateRoom(string roomId, string roomType, bool visible, Dictionary<string, string> roomData, bool isDevRoom, Callback<string> onSuccess, Callback<PlayerIOError> onError)
		{
			Call<CreateRoomInput, CreateRoomOutput, PlayerIOError>(21, new CreateRoomInput { RoomId = roomId, RoomType = roomType, Visible = visible, RoomData = DictionaryConverter.Convert(roomData), IsDevRoom = isDevRoom }, onSuccess == null ? (Callback<CreateRoomOutput>)null : output => onSuccess(output.RoomId), onError);
		}

		public void JoinRoom(string roomId, Dictionary<string, string> joinData, bool isDevRoom, Callback<JoinRoomOutput> onSuccess, Callback<PlayerIOError> onError)
		{
			Call<JoinRoomInput, JoinRoomOutput, PlayerIOError>(24, new JoinRoomInput { RoomId = roomId, JoinData = DictionaryConverter.Convert(joinData), IsDevRoom = isDevRoom }, onSuccess, onError);
		}

		public void CreateJoinRoom(string roomId, string roomType, bool visible, Dictionary<string, string> roomData, Dictionary<string, string> joinData, bool isDevRoom, Callback<CreateJoinOutput> onSuccess, Callback<PlayerIOError> onError)
		{
			Call<CreateJoinInput, CreateJoinOutput, PlayerIOError>(27, new CreateJoinInput { RoomId = roomId, RoomType = roomType, Visible = visible, RoomData = DictionaryConverter.Convert(roomData), JoinData = DictionaryConverter.Convert(joinData), IsDevRoom = isDevRoom }, onSuccess, onError);
		}

		public void ListRooms(string roomType, Dictionary<string, string> searchCriteria, int resultLimit, int resultOffset, bool onlyDevRooms, Callback<RoomInfo[]> onSuccess, Callback<PlayerIOError> onError)
		{
			Call<ListRoomsArgs, ListRoomsOutput, PlayerIOError>(30, new ListRoomsArgs { RoomType = roomType, SearchCriteria = DictionaryConverter.Convert(searchCriteria), ResultLimit = resultLimit, ResultOffset = resultOffset, OnlyDevRooms = onlyDevRooms }, onSuccess == null ? (Callback<ListRoomsOutput>)null : output => onSuccess(toRoomInfos(output.Rooms)), onError);
		}

		static RoomInfo[] toRoomInfos(List<RoomEntry> rooms)
		{
			if (rooms == null) return null;
			RoomInfo[] infos = new RoomInfo[rooms.Count];
			for (int i = 0; i < rooms.Count; i++)
			{
				infos[i] = new RoomInfo(rooms[i].Id, rooms[i].RoomType, rooms[i].OnlineUsers, DictionaryConverter.Convert(rooms[i].RoomData));
			}
			return infos;
		}

		public void WriteError(string source, string error, string details, string stacktrace, Dictionary<string, string> extraData, Callback onSuccess, Callback<PlayerIOError> onError)
		{
			Call<WriteErrorArgs, WriteErrorOutput, PlayerIOError>(50, new WriteErrorArgs { Source = source, Error = error, Details = details, Stacktrace = stacktrace, ExtraData = DictionaryConverter.Convert(extraData) }, onSuccess == null ? (Callback<WriteErrorOutput>)null : output => onSuccess(), onError);
		}
		public void SaveObjectChanges(LockType lockType, List<Changeset> changesets, bool createIfMissing, Callback<List<string>> onSuccess, Callback<PlayerIOError> onError)
		{
			Call<UpdateObjectsRequest, UpdateObjectsOutput, PlayerIOError>(88, new UpdateObjectsRequest { LockType = lockType, Changesets = changesets, CreateIfMissing = createIfMissing }, onSuccess == null ? (Callback<UpdateObjectsOutput>)null : output => onSuccess(output.Versions), onError);
		}
	}
}
