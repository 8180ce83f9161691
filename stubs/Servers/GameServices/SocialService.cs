// Stand-in for the game's Photon social service: friends (0 invite, 1 accept, 2 decline, 3 remove,
// 4 list, 5 cancel; parameter 1 the other player), platoons (10 invite, 11 accept, 12 decline,
// 13 leave, 14 kick, 19 invites, 20 decline all) and the player's settings (24 get, 25 set under
// parameter 30). A player named that has no account answers DoesNotExist.
using System.Collections.Generic;
using ExitGames.Client.Photon;

public static class SocialService
{
    const short DoesNotExist = 5;

    public static OperationResponse Handle(GameSession session, OperationRequest request)
    {
        Dictionary<byte, object> p = request.Parameters;
        PlayerAccount me = session.Account;
        PlayerAccount other = p.ContainsKey(1) && p[1] is string ? GameServicesServer.State.AccountOf((string)p[1]) : null;
        lock (typeof(SocialService))
        {
            switch (request.OperationCode)
            {
                case 0:
                    if (!other.FriendInvites.Contains(me.Name)) other.FriendInvites.Add(me.Name);
                    return GameServicesServer.Answer(1, other.Name);
                case 1:
                    if (!me.FriendInvites.Remove(other.Name)) return GameServicesServer.Error(DoesNotExist, other.Name);
                    me.Friends.Add(other.Name);
                    other.Friends.Add(me.Name);
                    return GameServicesServer.Answer(1, other.Name);
                case 2:
                    me.FriendInvites.Remove(other.Name);
                    return GameServicesServer.Answer(1, other.Name);
                case 3:
                    me.Friends.Remove(other.Name);
                    other.Friends.Remove(me.Name);
                    return GameServicesServer.Answer(1, other.Name);
                case 4:
                    return GameServicesServer.Answer(5, me.Friends.ToArray(), 7, me.FriendInvites.ToArray());
                case 5:
                    other.FriendInvites.Remove(me.Name);
                    return GameServicesServer.Answer(1, other.Name);
                case 10:
                    if (me.Platoon == null) me.Platoon = me.Name;
                    if (!other.PlatoonInvites.Contains(me.Platoon)) other.PlatoonInvites.Add(me.Platoon);
                    return GameServicesServer.Answer(16, me.Platoon, 1, other.Name);
                case 11:
                {
                    string platoon = (string)p[1];
                    if (!me.PlatoonInvites.Remove(platoon)) return GameServicesServer.Error(DoesNotExist, platoon);
                    me.Platoon = platoon;
                    return GameServicesServer.Answer(16, platoon, 17, platoon, 7, new string[] { platoon, me.Name }, 14, string.Empty);
                }
                case 12:
                    me.PlatoonInvites.Remove((string)p[1]);
                    return GameServicesServer.Answer();
                case 13:
                    me.Platoon = null;
                    return GameServicesServer.Answer();
                case 14:
                    if (other.Platoon != me.Name) return GameServicesServer.Error(DoesNotExist, other.Name);
                    other.Platoon = null;
                    return GameServicesServer.Answer();
                case 19:
                    return GameServicesServer.Answer(7, me.PlatoonInvites.ToArray());
                case 20:
                    me.PlatoonInvites.Clear();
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
}
