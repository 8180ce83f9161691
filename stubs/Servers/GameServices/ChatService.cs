// Stand-in for the game's Photon chat service: channels and their members, channel messages
// pushed to the other members (event 1), private messages pushed to the receiver (event 2). Operations:
// 1 join a channel (1 type, 3 or 4 name), 2 say in a channel (1 type, 3 channel, 2 text; the sayer shows
// its own line; a friend's channel, type 3, is named after the friend and its line goes to that friend
// alone, on the friend's channel named after the sayer), 3 tell a
// player (8 receiver, 2 text), 5 leave (3 channel), 7 put a sanction or note on a player (8 the
// player, 10 its kind, 2 its text, 11 true to lift a mute or suspension; a warning, mute or
// suspension put is pushed to the player as event 3 with its date under 9; a muted player's lines
// and tells are refused until the mute is lifted), 8 start
// a chat with a friend and 9 answer one (8 the friend, 17 the answer; pushed to the friend as
// events 4 and 5 with the player under 5), 10 the player's chat list, 11 and 12 add a player to
// it and take one off (8; answered with 17 whether it was done, 2 the name and 18 the list);
// others answer empty.
using System.Collections.Generic;
using ExitGames.Client.Photon;

public static class ChatService
{
    const short Muted = 3;
    const short NotOnline = 4;
    const short DoesNotExist = 5;
    const short SanctionAlreadyExists = 9;
    const short NoSanctionExists = 11;
    const int MothershipChannel = 0;
    const int FriendChannel = 3;
    const int Mute = 1;
    const int Suspension = 2;
    const int Note = 3;

    /// <summary>
    /// The mutes and suspensions that stand, as kind and player name.
    /// </summary>
    static readonly HashSet<string> Sanctions = new HashSet<string>();

    [GameOperation(GameServicesServer.ChatApp)]
    public static OperationResponse Handle(GameSession session, OperationRequest request)
    {
        Dictionary<byte, object> p = request.Parameters;
        GameServicesState state = GameServicesServer.State;
        switch (request.OperationCode)
        {
            case 1:
                state.Join(ChannelName(p), session);
                return GameServicesServer.Answer();
            case 2:
            {
                string channel = ChannelName(p);
                List<GameSession> members = state.Members(channel);
                if (!members.Contains(session)) return GameServicesServer.Error(DoesNotExist, channel);
                if (IsMuted(session.UserName)) return GameServicesServer.Error(Muted, session.UserName);
                int channelType = p.ContainsKey(1) ? System.Convert.ToInt32(p[1]) : MothershipChannel;
                // The friend's sessions that have joined their own chat with the sayer.
                if (channelType == FriendChannel)
                {
                    members = state.Members(session.UserName).FindAll(m => string.Equals(m.UserName, channel, System.StringComparison.OrdinalIgnoreCase));
                    channel = session.UserName;
                }
                EventData message = new EventData
                {
                    Code = 1,
                    Parameters = new Dictionary<byte, object>
                    {
                        { 5, session.UserName }, { 2, p[2] }, { 7, 0 }, { 20, 0 }, { 21, 0 }, { 6, false },
                        { 15, false }, { 16, false }, { 1, channelType }, { 14, false }, { 19, false }, { 3, channel }
                    }
                };
                foreach (GameSession member in members) if (member != session) member.Send(message);
                return GameServicesServer.Answer();
            }
            case 3:
            {
                string receiver = (string)p[8];
                if (IsMuted(session.UserName)) return GameServicesServer.Error(Muted, session.UserName);
                List<GameSession> receivers = state.SessionsOf(receiver, session.Service);
                if (receivers.Count == 0) return GameServicesServer.Error(NotOnline, receiver);
                EventData message = new EventData
                {
                    Code = 2,
                    Parameters = new Dictionary<byte, object> { { 5, session.UserName }, { 2, p[2] }, { 7, 0 }, { 6, false } }
                };
                foreach (GameSession member in receivers) member.Send(message);
                return GameServicesServer.Answer();
            }
            case 5:
                return state.Leave(ChannelName(p), session) ? GameServicesServer.Answer() : GameServicesServer.Error(DoesNotExist, ChannelName(p));
            case 7:
            {
                string receiver = (string)p[8];
                if (!state.HasAccount(receiver)) return GameServicesServer.Error(DoesNotExist, receiver);
                int kind = System.Convert.ToInt32(p[10]);
                bool lift = p.ContainsKey(11) && System.Convert.ToBoolean(p[11]);
                if (kind == Mute || kind == Suspension)
                {
                    lock (Sanctions)
                    {
                        if (lift && !Sanctions.Remove(kind + ":" + receiver)) return GameServicesServer.Error(NoSanctionExists, receiver);
                        if (!lift && !Sanctions.Add(kind + ":" + receiver)) return GameServicesServer.Error(SanctionAlreadyExists, receiver);
                    }
                }
                // A lifted sanction and a note are not told to the player.
                if (lift || kind == Note) return GameServicesServer.Answer();
                EventData sanction = new EventData
                {
                    Code = 3,
                    Parameters = new Dictionary<byte, object>
                    {
                        { 2, p.ContainsKey(2) ? p[2] : string.Empty }, { 10, kind },
                        { 9, System.DateTimeOffset.UtcNow.ToString("o", System.Globalization.CultureInfo.InvariantCulture) }
                    }
                };
                foreach (GameSession member in state.SessionsOf(receiver, session.Service)) member.Send(sanction);
                return GameServicesServer.Answer();
            }
            case 8:
            case 9:
            {
                string receiver = (string)p[8];
                List<GameSession> receivers = state.SessionsOf(receiver, session.Service);
                if (receivers.Count == 0) return GameServicesServer.Error(NotOnline, receiver);
                EventData friendChat = new EventData { Code = (byte)(request.OperationCode == 8 ? 4 : 5), Parameters = new Dictionary<byte, object> { { 5, session.UserName } } };
                if (request.OperationCode == 9) friendChat.Parameters[17] = System.Convert.ToInt32(p[17]);
                foreach (GameSession member in receivers) member.Send(friendChat);
                return GameServicesServer.Answer();
            }
            case 10:
                lock (session.Account.ChatList) return GameServicesServer.Answer(18, session.Account.ChatList.ToArray());
            case 11:
            case 12:
            {
                string name = (string)p[8];
                if (!state.HasAccount(name)) return GameServicesServer.Error(DoesNotExist, name);
                List<string> list = session.Account.ChatList;
                lock (list)
                {
                    bool done = request.OperationCode == 11 ? !list.Contains(name) : list.Contains(name);
                    if (done && request.OperationCode == 11) list.Add(name);
                    if (done && request.OperationCode == 12) list.Remove(name);
                    return GameServicesServer.Answer(17, done, 2, name, 18, list.ToArray());
                }
            }
            default:
                return GameServicesServer.Answer();
        }
    }

    static bool IsMuted(string userName)
    {
        lock (Sanctions) return Sanctions.Contains(Mute + ":" + userName);
    }

    /// <summary>
    /// The mothership channel (type 0) is named by its type alone; any other channel by parameter 3.
    /// </summary>
    static string ChannelName(Dictionary<byte, object> p)
    {
        bool mothership = p.ContainsKey(1) && System.Convert.ToInt32(p[1]) == MothershipChannel;
        if (p.ContainsKey(3) && !mothership) return (string)p[3];
        return "type:" + (p.ContainsKey(1) ? System.Convert.ToInt32(p[1]) : MothershipChannel);
    }
}
