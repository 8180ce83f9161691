using System;
using System.Collections.Generic;

namespace PlayerEvriVex
{
    /// <summary>
    /// Multiplayer API.<br/>
    /// </summary>
    public abstract class Multiplayer
    {
        /// <summary>
        /// Create room on a server.<br/>
        /// </summary>
        /// <param name="roomId">Id of the created room</param>
        /// <param name="roomType">Type of room is specified in RoomType in server code</param>
        /// <param name="visible">Is the room visible in Matchmaking</param>
        /// <param name="errorCallback">Will be called if for any reason the room cannot be created</param>
        /// <param name="successCallback">Will be called with the created RoomID.</param>
        public abstract void CreateRoom(string roomId, string roomType, bool visible, Dictionary<string, string> roomData, Callback<string> successCallback, Callback<PlayerIOError> errorCallback);
		/// <summary>
		/// Will join a room on a server with a specific id and return a connection.<br/>
		/// Call AddMessageHandler to listen for received messages.<br/>
		/// </summary>
		/// <param name="roomId">Id of the room to join</param>
		/// <param name="joinData">Extra data to send to the server as argument.</param>
		/// <param name="successCallback">Will return the now joined room</param>
		/// <param name="errorCallback">Will be called if the game could not be joined</param>
        public abstract void JoinRoom(string roomId, Dictionary<string, string> joinData, Callback<Connection> successCallback, Callback<PlayerIOError> errorCallback);

        /// <summary>
        /// Lists the rooms currently between gameservers that matches the criteria<br/>
        /// </summary>
		public abstract void ListRooms(string roomType, Dictionary<string, string> searchCriteria, int resultLimit, int resultOffset, Callback<RoomInfo[]> successCallback, Callback<PlayerIOError> errorCallback);

        /// <summary>
        /// Create room on a server and join it if successfull. Otherwise joins an already existing room with specified id. Will create a room if no exists.
        /// </summary>
		public abstract void CreateJoinRoom(string roomId, string roomType, bool visible, Dictionary<string, string> roomData, Dictionary<string, string> joinData, Callback<Connection> successCallback, Callback<PlayerIOError> errorCallback);



        /// <summary>
        /// Use this Server that you've started yourself for development<br/>
		/// This needs to be set before you call the CreateRoom, JoinRoom etc. functions<br/>
        /// </summary>
        /// <example>
        /// <code>multiplayer.DevServer = new ServerEndpoint("127.0.0.1",8184);</code><br/>
        /// </example>
        [Obsolete("Please use DevelopmentServer property instead")]
        public ServerEndpoint DevServer { get { return this.DevelopmentServer; } set { this.DevelopmentServer = value; } }

		/// <summary>
		/// Use this Server that you've started yourself for development<br/>
		/// This needs to be set before you call the CreateRoom, JoinRoom etc. functions<br/>
		/// </summary>
		/// <example>
		/// <code>multiplayer.DevelopmentServer = new ServerEndpoint("127.0.0.1",8184);</code><br/>
		/// </example>
		public ServerEndpoint DevelopmentServer { get; set; }



		/// <summary>
		/// If true, all new connections to servers will connect using secure connections. <br/>
		/// If false, all new connections to servers will connect using insecure connections. <br/>
		/// The default value is false.
		/// </summary>
		public bool UseSecureConnections { get; set; } 

		



		/// <summary>
		/// Create room on a server.<br/>
		/// </summary>
		/// <param name="roomId">Id of the created room</param>
		/// <param name="roomType">Type of room is specified in RoomType in server code</param>
		/// <param name="visible">Is the room visible in Matchmaking</param>
		/// <param name="successCallback">Will be called with the created RoomID.</param>
		public void CreateRoom(string roomId, string roomType, bool visible, Dictionary<string, string> roomData, Callback<string> successCallback)
		{
			// Passes a null error callback.
			this.CreateRoom(roomId, roomType, visible, roomData, successCallback, null);
		}

		/// <summary>
		/// Will join a room on a server with a specific id and return a connection.<br/>
		/// Call AddMessageHandler to listen for received messages.<br/>
		/// </summary>
		/// <param name="roomId">Id of the room to join</param>
		/// <param name="joinData">Extra data to send to the server as argument.</param>
		/// <param name="successCallback">Will return the now joined room</param>
		public void JoinRoom(string roomId, Dictionary<string, string> joinData, Callback<Connection> successCallback)
		{
			// Passes a null error callback.
			this.JoinRoom(roomId, joinData, successCallback, null);
		}

		/// <summary>
		/// Lists the rooms currently between gameservers that matches the criteria<br/>
		/// </summary>
		public void ListRooms(string roomType, Dictionary<string, string> searchCriteria, int resultLimit, int resultOffset, Callback<RoomInfo[]> successCallback)
		{
			// Passes a null error callback.
			this.ListRooms(roomType, searchCriteria, resultLimit, resultOffset, successCallback, null);
		}

		/// <summary>
		/// Create room on a server and join it if successfull. Otherwise joins an already existing room with specified id. Will create a room if no exists.
		/// </summary>
		public void CreateJoinRoom(string roomId, string roomType, bool visible, Dictionary<string, string> roomData, Dictionary<string, string> joinData, Callback<Connection> successCallback)
		{
			// Passes a null error callback.
			this.CreateJoinRoom(roomId, roomType, visible, roomData, joinData, successCallback, null);
		}


    }
}
