// Stand-in for the game's Photon social service: friends (0 invite, 1 accept, 2 decline, 3 remove,
// 4 list, 5 cancel; parameter 1 the other player), platoons (10 invite, 11 accept, 12 decline,
// 13 leave, 14 kick, 16 lobby, 17 member status, 18 the platoon, 19 invites, 20 decline all; a
// platoon is named under 17), the player's settings (24 get, 25 set under parameter 30) and a
// friend chat started (30). Each change is pushed as a social event to the other players it
// touches: friend events carry the player under 1, platoon events the member under 1, the platoon
// under 16 or 17; a player's coming and going is pushed to its friends (6, 2 whether online).
using System.Collections.Generic;
using System.Text;
using ExitGames.Client.Photon;

public static class SocialService
{
    const short DoesNotExist = 5;
    const byte InviteSent = 0;
    const byte InvitePending = 1;
    const byte Accepted = 2;

    [GameOperation(GameServicesServer.SocialApp)]
    public static OperationResponse Handle(GameSession session, OperationRequest request)
    {
        Dictionary<byte, object> p = request.Parameters;
        GameServicesState state = GameServicesServer.State;
        PlayerAccount me = session.Account;
        PlayerAccount other = p.ContainsKey(1) && p[1] is string ? state.AccountOf((string)p[1]) : null;
        lock (typeof(SocialService))
        {
            switch (request.OperationCode)
            {
                case 0:
                    if (!other.FriendInvites.Contains(me.Name)) other.FriendInvites.Add(me.Name);
                    if (!me.SentFriendInvites.Contains(other.Name)) me.SentFriendInvites.Add(other.Name);
                    Push(session, other.Name, 0, 1, me.Name);
                    return GameServicesServer.Answer(1, other.Name);
                case 1:
                    if (!me.FriendInvites.Remove(other.Name)) return GameServicesServer.Error(DoesNotExist, other.Name);
                    other.SentFriendInvites.Remove(me.Name);
                    me.Friends.Add(other.Name);
                    other.Friends.Add(me.Name);
                    Push(session, other.Name, 1, 1, me.Name);
                    return GameServicesServer.Answer(1, other.Name, 2, IsOnline(session, other.Name));
                case 2:
                    me.FriendInvites.Remove(other.Name);
                    other.SentFriendInvites.Remove(me.Name);
                    Push(session, other.Name, 2, 1, me.Name);
                    return GameServicesServer.Answer(1, other.Name);
                case 3:
                    me.Friends.Remove(other.Name);
                    other.Friends.Remove(me.Name);
                    Push(session, other.Name, 3, 1, me.Name);
                    return GameServicesServer.Answer(1, other.Name);
                case 4:
                    return GameServicesServer.Answer(5, FriendList(session, me));
                case 5:
                    other.FriendInvites.Remove(me.Name);
                    me.SentFriendInvites.Remove(other.Name);
                    Push(session, other.Name, 5, 1, me.Name);
                    return GameServicesServer.Answer(1, other.Name);
                case 10:
                {
                    Platoon platoon = PlatoonOf(me);
                    if (platoon == null)
                    {
                        platoon = new Platoon(me.Name, p.ContainsKey(14) ? (string)p[14] : null);
                        state.Platoons[platoon.Id] = platoon;
                        me.Platoon = platoon.Id;
                    }
                    PushToMembers(session, platoon, me.Name, 11, 1, other.Name);
                    platoon.Add(other.Name, Platoon.Invited);
                    if (!other.PlatoonInvites.Contains(platoon.Id)) other.PlatoonInvites.Add(platoon.Id);
                    Push(session, other.Name, 10, 17, platoon.Id);
                    return GameServicesServer.Answer(16, platoon.Id, 1, other.Name);
                }
                case 11:
                {
                    string id = (string)p[17];
                    Platoon platoon;
                    if (!me.PlatoonInvites.Remove(id) || !state.Platoons.TryGetValue(id, out platoon))
                    {
                        return GameServicesServer.Error(DoesNotExist, id);
                    }
                    Leave(session, me);
                    me.Platoon = id;
                    platoon.Add(me.Name, Platoon.Ready);
                    PushToMembers(session, platoon, me.Name, 17, 1, me.Name, 3, Platoon.Ready);
                    return GameServicesServer.Answer(platoon.Answer());
                }
                case 12:
                {
                    string id = (string)p[17];
                    me.PlatoonInvites.Remove(id);
                    Platoon platoon;
                    if (state.Platoons.TryGetValue(id, out platoon) && platoon.Statuses.ContainsKey(me.Name) && me.Platoon != id)
                    {
                        RemoveMember(session, platoon, me.Name);
                    }
                    return GameServicesServer.Answer();
                }
                case 13:
                    Leave(session, me);
                    return GameServicesServer.Answer();
                case 14:
                {
                    Platoon platoon = PlatoonOf(me);
                    if (platoon == null || platoon.Leader != me.Name || other.Platoon != platoon.Id)
                    {
                        return GameServicesServer.Error(DoesNotExist, other.Name);
                    }
                    other.Platoon = null;
                    Push(session, other.Name, 14, 16, platoon.Id);
                    RemoveMember(session, platoon, other.Name);
                    return GameServicesServer.Answer();
                }
                case 16:
                {
                    Platoon platoon = PlatoonOf(me);
                    if (platoon == null) return GameServicesServer.Error(DoesNotExist, me.Name);
                    platoon.Lobby = (string)p[14];
                    PushToMembers(session, platoon, me.Name, 16, 14, platoon.Lobby);
                    return GameServicesServer.Answer();
                }
                case 17:
                {
                    Platoon platoon = PlatoonOf(me);
                    if (platoon == null || !platoon.Statuses.ContainsKey(other.Name)) return GameServicesServer.Error(DoesNotExist, other.Name);
                    int status = System.Convert.ToInt32(p[3]);
                    platoon.Statuses[other.Name] = status;
                    PushToMembers(session, platoon, me.Name, 17, 1, other.Name, 3, status);
                    return GameServicesServer.Answer();
                }
                case 18:
                {
                    Platoon platoon = PlatoonOf(me);
                    return platoon == null ? GameServicesServer.Answer(16, string.Empty) : GameServicesServer.Answer(platoon.Answer());
                }
                case 19:
                    return GameServicesServer.Answer(7, me.PlatoonInvites.ToArray());
                case 20:
                    foreach (string id in me.PlatoonInvites.ToArray())
                    {
                        me.PlatoonInvites.Remove(id);
                        Platoon platoon;
                        if (state.Platoons.TryGetValue(id, out platoon) && me.Platoon != id) RemoveMember(session, platoon, me.Name);
                    }
                    return GameServicesServer.Answer();
                case 30:
                    Push(session, other.Name, 30, 1, me.Name);
                    return GameServicesServer.Answer();
                case 24:
                    return GameServicesServer.Answer(30, new Dictionary<string, object>(me.Settings));
                case 25:
                    foreach (KeyValuePair<string, object> setting in (Dictionary<string, object>)p[30]) me.Settings[setting.Key] = setting.Value;
                    return GameServicesServer.Answer();
                default:
                    return GameServicesServer.Answer();
            }
        }
    }

    /// <summary>
    /// A player's social peer signed in or out: its friends are told whether it is online.
    /// </summary>
    public static void StatusChanged(GameSession session)
    {
        if (session.Service != GameServicesServer.SocialApp || session.UserName == null) return;
        lock (typeof(SocialService))
        {
            foreach (string name in session.Account.Friends) Push(session, name, 6, 1, session.UserName, 2, IsOnline(session, session.UserName));
        }
    }

    /// <summary>
    /// The friends, the invites received and the invites sent, each as the game's friend entry:
    /// its status, whether the player is online, then the name.
    /// </summary>
    static byte[][] FriendList(GameSession session, PlayerAccount account)
    {
        List<byte[]> entries = new List<byte[]>();
        foreach (string name in account.Friends) entries.Add(Entry(Accepted, IsOnline(session, name), name));
        foreach (string name in account.FriendInvites) entries.Add(Entry(InvitePending, IsOnline(session, name), name));
        foreach (string name in account.SentFriendInvites) entries.Add(Entry(InviteSent, IsOnline(session, name), name));
        return entries.ToArray();
    }

    static byte[] Entry(byte status, bool online, string name)
    {
        byte[] text = Encoding.UTF8.GetBytes(name);
        byte[] entry = new byte[text.Length + 2];
        entry[0] = status;
        entry[1] = online ? (byte)1 : (byte)0;
        text.CopyTo(entry, 2);
        return entry;
    }

    static bool IsOnline(GameSession session, string name)
    {
        return GameServicesServer.State.SessionsOf(name, session.Service).Count > 0;
    }

    static Platoon PlatoonOf(PlayerAccount account)
    {
        Platoon platoon;
        return account.Platoon != null && GameServicesServer.State.Platoons.TryGetValue(account.Platoon, out platoon) ? platoon : null;
    }

    static void Leave(GameSession session, PlayerAccount account)
    {
        Platoon platoon = PlatoonOf(account);
        account.Platoon = null;
        if (platoon != null) RemoveMember(session, platoon, account.Name);
    }

    /// <summary>
    /// The member goes and the others are told; a platoon left with one member is disbanded.
    /// </summary>
    static void RemoveMember(GameSession session, Platoon platoon, string member)
    {
        string leader = platoon.Leader;
        platoon.Remove(member);
        if (platoon.Members.Count < 2)
        {
            foreach (string name in platoon.Members)
            {
                GameServicesServer.State.AccountOf(name).Platoon = null;
                GameServicesServer.State.AccountOf(name).PlatoonInvites.Remove(platoon.Id);
                Push(session, name, 14, 16, platoon.Id);
            }
            GameServicesServer.State.Platoons.Remove(platoon.Id);
            return;
        }
        PushToMembers(session, platoon, member, 13, 1, member);
        if (platoon.Leader != leader) PushToMembers(session, platoon, member, 15, 17, platoon.Leader);
    }

    static void PushToMembers(GameSession session, Platoon platoon, string except, byte code, params object[] keysAndValues)
    {
        foreach (string member in platoon.Members)
        {
            if (member != except) Push(session, member, code, keysAndValues);
        }
    }

    /// <summary>
    /// A social event to every social peer of the player.
    /// </summary>
    static void Push(GameSession session, string userName, byte code, params object[] keysAndValues)
    {
        EventData eventData = new EventData { Code = code, Parameters = GameServicesServer.Answer(keysAndValues).Parameters };
        foreach (GameSession peer in GameServicesServer.State.SessionsOf(userName, session.Service)) peer.Send(eventData);
    }
}
