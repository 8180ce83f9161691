using System.Collections.Generic;

namespace PlayerEvriVex
{
	/// <summary>
	/// A room as ListRooms finds it: its id, type, number of users online and its room data.
	/// </summary>
	public class RoomInfo
	{
		public readonly string Id;
		public readonly string RoomType;
		public readonly int OnlineUsers;
		public readonly Dictionary<string, string> RoomData;

		public RoomInfo(string id, string roomType, int onlineUsers, Dictionary<string, string> roomData)
		{
			Id = id;
			RoomType = roomType;
			OnlineUsers = onlineUsers;
			RoomData = roomData;
		}
	}
}
