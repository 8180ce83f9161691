using System;
using System.Collections.Generic;
using System.Threading;
using PlayerEvriVex;
using UnityEngine;
using Xunit;

namespace Tests.PlayerEvriVex
{
    /// <summary>
    /// The back-end client library (PlayerEvriVex) against its stand-in server: the simple connect, a room's errors and
    /// disconnect, database objects (the log-in's connect, the lobby's rooms and messages run in the log-in and
    /// multiplayer tests).
    /// </summary>
    public class PlayerEvriVexTests
    {
        public PlayerEvriVexTests()
        {
            PlayerEvriVexServer.Start();
            EngineHost.Reset();
        }

        static T Wait<T>(Func<T> result) where T : class
        {
            Assert.True(Frames.RunUntil(() => result() != null, 20), "no answer in time");
            return result();
        }

        static Client Connect(string user, string password)
        {
            Client client = null;
            PlayerIOError error = null;
            PlayerIO.QuickConnect.SimpleConnect("game", user, password, null, c => client = c, e => error = e);
            Wait(() => (object)client ?? error);
            Assert.Null(error);
            return client;
        }

        static Connection CreateAndJoin(Client client, string roomType)
        {
            string roomId = null;
            client.Multiplayer.CreateRoom(null, roomType, true, new Dictionary<string, string> { { "mode", "2" } }, id => roomId = id, e => Assert.Fail(e.Message));
            Wait(() => roomId);
            RoomInfo[] rooms = null;
            client.Multiplayer.ListRooms(roomType, null, 0, 0, r => rooms = r, e => Assert.Fail(e.Message));
            RoomInfo room = Assert.Single(Wait(() => rooms));
            Assert.Equal(roomId, room.Id);
            Assert.Equal("2", room.RoomData["mode"]);
            Connection connection = null;
            client.Multiplayer.JoinRoom(room.Id, new Dictionary<string, string> { { "eacToken", "x" } }, c => connection = c, e => Assert.Fail(e.Message));
            return Wait(() => connection);
        }

        [Fact]
        public void ConnectHandsBackTheUser()
        {
            Client client = Connect("connect-user-" + Guid.NewGuid().ToString("N"), "secret");
            Assert.StartsWith("connect-user-", client.ConnectUserId);
        }

        [Fact]
        public void AWrongPasswordReachesTheCallerAsPlayerIOError()
        {
            string user = "password-user-" + Guid.NewGuid().ToString("N");
            Connect(user, "right");
            PlayerIOError error = null;
            PlayerIO.QuickConnect.SimpleConnect("game", user, "wrong", null, c => Assert.Fail("connected with a wrong password"), e => error = e);
            Assert.Contains("Wrong password", Wait(() => error).Message);
        }

        [Fact]
        public void JoiningAnUnknownRoomFails()
        {
            Client client = Connect("unknown-room-user-" + Guid.NewGuid().ToString("N"), "pw");
            PlayerIOError error = null;
            client.Multiplayer.JoinRoom("no-such-room", null, c => Assert.Fail("joined"), e => error = e);
            Assert.Contains("Unknown room", Wait(() => error).Message);
        }

        [Fact]
        public void DisconnectReachesTheHandler()
        {
            Client client = Connect("disconnect-user-" + Guid.NewGuid().ToString("N"), "pw");
            Connection connection = CreateAndJoin(client, "lobby-" + Guid.NewGuid().ToString("N"));
            string reason = null;
            connection.AddOnDisconnect((sender, message) => reason = message);
            connection.Disconnect();
            Wait(() => reason);
            Assert.False(connection.Connected);
        }
        static DatabaseObject Load(Client client, string table, string key)
        {
            DatabaseObject loaded = null;
            bool done = false;
            client.BigDB.Load(table, key, o => { loaded = o; done = true; }, e => Assert.Fail(e.Message));
            Wait(() => done ? "done" : null);
            return loaded;
        }

        [Fact]
        public void ADatabaseObjectIsLoaded()
        {
            Client client = Connect("db-user-" + Guid.NewGuid().ToString("N"), "pw");
            DatabaseObject created = null;
            DatabaseObject properties = new DatabaseObject();
            properties.Set("level", 5);
            properties.Set("name", "robot");
            client.BigDB.CreateObject("Stats", client.ConnectUserId, properties, o => created = o, e => Assert.Fail(e.Message));
            Wait(() => created);
            DatabaseObject loaded = Load(client, "Stats", client.ConnectUserId);
            Assert.Equal(5, loaded.GetInt("level", 0));
            Assert.Equal("robot", loaded.GetString("name"));
            Assert.Null(Load(client, "Stats", "nobody"));
        }

        [Fact]
        public void SavedChangesAreLoadedBack()
        {
            Client client = Connect("db-save-user-" + Guid.NewGuid().ToString("N"), "pw");
            DatabaseObject created = null;
            DatabaseObject properties = new DatabaseObject();
            properties.Set("level", 5);
            properties.Set("garage.slot", 2);
            client.BigDB.CreateObject("Stats", client.ConnectUserId, properties, o => created = o, e => Assert.Fail(e.Message));
            Wait(() => created);
            created.Set("level", 6);
            created.Set("garage.colour", "red");
            created.Remove("garage.slot");
            bool saved = false;
            created.Save(() => saved = true, e => Assert.Fail(e.Message));
            Wait(() => saved ? "saved" : null);
            DatabaseObject loaded = Load(client, "Stats", client.ConnectUserId);
            Assert.Equal(6, loaded.GetInt("level", 0));
            Assert.Equal("red", loaded.GetString("garage.colour"));
            Assert.False(loaded.Contains("garage.slot"));
        }
    }
}
