using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using PlayerEvriVex;
using Xunit;

namespace Tests.Multiplayer
{
    // The other player of a two-player match, without a game of its own: it queues in the lobby's room of the
    // game mode over the back-end client, and once the lobby sends it to the battle server it joins there as
    // a game client does (the handshake, its game id validated under its name, a spawn point asked for). It
    // hears the battle server's events (the payload, then the event code) on its reliable channel and the robot
    // motion the server relays.
    sealed class BattleOpponent : IDisposable
    {
        public readonly string User;
        // its player id, as the battle server gave it
        public int Id = -1;
        public readonly List<uint> Events = new List<uint>();
        // the robot motion it hears: each sender's player id and the state's bytes
        public readonly List<byte[]> Motion = new List<byte[]>();
        Connection lobby;
        TcpClient battle;
        BattlePlayer sender;

        public BattleOpponent(string user)
        {
            User = user;
        }

        public void Queue(GameModeType mode)
        {
            Client client = null;
            PlayerIO.QuickConnect.SimpleConnect("game", User, "secret", null, c => client = c, e => Assert.Fail(e.Message));
            Assert.True(Frames.RunUntil(() => client != null, 20), "the opponent never connected");
            client.Multiplayer.JoinRoom(Lobby.RoomType + (int)mode, new Dictionary<string, string>(), c => lobby = c, e => Assert.Fail(e.Message));
            Assert.True(Frames.RunUntil(() => lobby != null, 20), "the opponent never joined the lobby");
            lobby.AddOnMessage((sender, message) =>
            {
                if (message.Type == "GameModes") Join(message.GetString(1), message.GetInt(2));
            });
            lobby.Send("QueueForGame", (uint)mode);
        }

        void Join(string host, int port)
        {
            battle = new TcpClient(host, port);
            Stream stream = battle.GetStream();
            Bolt.BoltFraming.WriteHandshake(stream, host + ":" + port);
            sender = new BattlePlayer(0, stream);
            MemoryStream guid = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(guid);
            writer.Write(BattleServer.SceneName);
            writer.Write(User);
            sender.Send(BattleServer.ValidateGameGuid, guid.ToArray());
            sender.Send(BattleServer.RequestSpawnPoint, new byte[0]);
            System.Threading.Thread listen = new System.Threading.Thread(() =>
            {
                string channel;
                byte[] data;
                try
                {
                    while (Bolt.BoltFraming.ReadStream(stream, out channel, out data))
                    {
                        uint code = channel == BattleServer.EventChannel ? BitConverter.ToUInt32(data, data.Length - 4) : 0;
                        if (code == BattleServer.OnConnectedToRoom) Id = data[0];
                        if (channel == BattleServer.EventChannel) lock (Events) Events.Add(code);
                        else if (channel == BattleServer.MotionChannel) lock (Motion) Motion.Add(data);
                    }
                }
                catch (IOException)
                {
                }
                catch (ObjectDisposedException)
                {
                }
            });
            listen.IsBackground = true;
            listen.Start();
        }

        // a shot's damage (the game's own form of it), as the opponent's weapon sends it
        public void Fire(BinaryPayload2 shot)
        {
            sender.Send(BattleServer.FireWeaponAtPlayer, shot.Serialize());
        }

        // its robot's motion (the game's own form of it), as its game streams it
        public void Move(byte[] motion)
        {
            sender.Stream(BattleServer.MotionChannel, motion);
        }

        public void Surrender()
        {
            sender.Send(BattleServer.SurrenderRequest, new byte[0]);
        }

        // leaves the battle, as its game does going back to its garage: its battle connection closes
        public void Leave()
        {
            battle.Close();
        }

        public void Send(uint code, byte[] payload)
        {
            sender.Send(code, payload);
        }

        public void Dispose()
        {
            if (lobby != null) lobby.Disconnect();
            if (battle != null) battle.Close();
        }
    }
}
