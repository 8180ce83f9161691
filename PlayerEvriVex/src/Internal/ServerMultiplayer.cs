/*
 * Carries out the multiplayer calls through the channel, passing along whether a development
 * server is set. Join and create-join results pass through filterEndpoints and then connect, which
 * tries endpoints in order and drops each one that fails until one succeeds or none remain.
 * Results are handed to QueueRunner rather than invoked directly. Debug messages are written only
 * while debugChannel is non-null.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;

namespace PlayerEvriVex.Internal
{
    class ServerMultiplayer : Multiplayer
    {
        Channel channel;
        Action<string> debugChannel = null;

        public ServerMultiplayer(Channel channel)
        {
            this.channel = channel;
        }
		public override void CreateRoom(string roomId, string roomType, bool visible, Dictionary<string, string> roomData, Callback<string> successCallback, Callback<PlayerIOError> errorCallback)
        {
			channel.CreateRoom(roomId, roomType, visible, roomData, this.DevelopmentServer != null, successCallback, errorCallback);
        }
        public override void JoinRoom(string roomId, Dictionary<string, string> joinData, Callback<Connection> successCallback, Callback<PlayerIOError> errorCallback)
        {
			// When no success callback is given, the join request is still sent, but no connection
			// is attempted.
			this.channel.JoinRoom(roomId, joinData, DevelopmentServer != null, result =>
			{
				if (successCallback != null)
				{
					connect(this.filterEndpoints(result.Endpoints), result.JoinKey, joinData, successCallback, errorCallback);
				}
			}, errorCallback);
        }

		public override void ListRooms(string roomType, Dictionary<string, string> searchCriteria, int resultLimit, int resultOffset, Callback<RoomInfo[]> successCallback, Callback<PlayerIOError> errorCallback)
        {
			this.channel.ListRooms(roomType, searchCriteria, resultLimit, resultOffset, DevelopmentServer != null, delegate(RoomInfo[] rooms)
            {
                if (successCallback != null)
                {
                    // A null room list reaches the caller as an empty array.
                    successCallback(rooms != null ? rooms : new RoomInfo[0]);
                }
            }, errorCallback);
        }
		public override void CreateJoinRoom(string roomId, string roomType, bool visible, Dictionary<string, string> roomData, Dictionary<string, string> joinData, Callback<Connection> successCallback, Callback<PlayerIOError> errorCallback)
        {
			this.channel.CreateJoinRoom(roomId, roomType, visible, roomData, joinData, this.DevelopmentServer != null, result =>
			{

				if (this.debugChannel != null)
				{
					this.debugChannel("got join room response from api server");
				}
				if (successCallback != null)
				{
					this.connect(this.filterEndpoints(result.Endpoints), result.JoinKey, joinData, successCallback, errorCallback);
				}
			}, errorCallback);
        }

		/// <summary>
		/// Blocking wrapper around connect. The calling thread waits on evt until the success or
		/// error callback fires, then returns the connection or throws the error.
		/// </summary>
		private Connection syncConnect(List<Channel.RoomEndpoint> endpoints, string joinKey, Dictionary<string, string> joinData)
        {
			ManualResetEvent evt = new ManualResetEvent(false);
			PlayerIOError resultError = null;
			Connection resultConnection = null;

			this.connect(endpoints, joinKey, joinData, connection =>
			{
				resultConnection = connection;
				evt.Set();
			}, error =>
			{
				resultError = error;
				evt.Set();
			});


			evt.WaitOne();

			if (resultConnection != null)
			{
				return resultConnection;
			}
			else
			{
				throw resultError;
			}
        }


        /// <summary>
        /// Expects a non-empty list, because it reads endpoints[0] right away. It changes the list
        /// it is given: each failed endpoint is removed from the front before the next attempt.
        /// </summary>
        private void connect(List<Channel.RoomEndpoint> endpoints, string joinKey, Dictionary<string, string> joinData, Callback<Connection> successCallback, Callback<PlayerIOError> errorCallback)
        {
            if (this.debugChannel != null)
            {
				debugChannel("Connecting to: " + endpoints[0].Address + ":" + endpoints[0].Port);
            }


			new Connection(EndpointConverter.Convert(endpoints[0]), joinKey, joinData, 
				connection => 
				{
					this.fireCallback(successCallback, connection);
				}, 
				error => 
				{

					if (debugChannel != null)
					{
						debugChannel(String.Format("Error connecting to: {0}:{1} {2}", endpoints[0].Address, endpoints[0].Port, error.Message));
					}
					// Failover: drop the endpoint that just failed and retry with the rest. The
					// error callback fires only after the last endpoint has failed.
					if (endpoints.Count > 1)
					{
						endpoints.RemoveAt(0);
						connect(endpoints, joinKey, joinData, successCallback, errorCallback);

					}
					else
					{
						if (debugChannel != null)
						{
							debugChannel("No more endpoints to try, failing completely and calling errorCallback.");
						}
						if (errorCallback != null)
						{
							fireCallback(errorCallback, error);
						}
					}
				}
				, UseSecureConnections);
        }

		/// <summary>
		/// Queues the callback and its value on QueueRunner instead of invoking it inside the
		/// Connection's callback.
		/// </summary>
		void fireCallback<T>(Callback<T> callback, T value)
		{
			QueueRunner.Enqueue(new QueueRunner.CallbackItem<T> { Callback = callback, Value = value }, true);
		}

        private List<Channel.RoomEndpoint> filterEndpoints(List<Channel.RoomEndpoint> endpoints)
        {
			// A development server replaces every endpoint from the server with a single endpoint
			// at its address and port.
			if (DevelopmentServer != null)
            {
				endpoints = new List<Channel.RoomEndpoint>();
				endpoints.Add(new Channel.RoomEndpoint{ Address = DevelopmentServer.Address, Port = DevelopmentServer.Port});
            }
			else if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
			{

				// On a carrier data network, ports below 1024 are moved to the front, in reverse
				// order of appearance, and higher ports follow in their original order. For
				// example, [A:8184, B:80, C:443] becomes [C:443, B:80, A:8184].
				List<Channel.RoomEndpoint> filteredList = new List<Channel.RoomEndpoint>();

				foreach (Channel.RoomEndpoint endpoint in endpoints)
				{
					if (endpoint.Port >= 1024)
					{
						filteredList.Add(endpoint);
					}
					else
					{
						filteredList.Insert(0, endpoint);
					}
				}

				return filteredList;
			}
            // In every other case the same list object is returned, so connect's removals change
            // the list from the join result.
            return endpoints;
        }

    }
}
