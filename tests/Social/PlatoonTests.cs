using System;
using Svelto.ServiceLayer;
using UnityEngine;
using Xunit;

// Platoons (job 25): a player invites another into a platoon as the platoon controller sends it; the invite is
// pushed to the other player, who accepts it as the invite popup's controller does; the leader is pushed the
// new member, and the platoon then has both players joined.
namespace Tests.Social
{
public class PlatoonTests : IDisposable
{
    SocialPlayer a;
    GameServerConnection2 b;

    public PlatoonTests()
    {
        GameServicesServer.Start();
        PlayerEvriVexServer.Start();
        EngineHost.Reset();
    }

    public void Dispose()
    {
        if (b != null) b.Disconnect();
        if (a != null) a.Dispose();
    }

    [Fact]
    public void AnAcceptedInviteJoinsThePlatoon()
    {
        a = new SocialPlayer("platoon-a-" + Guid.NewGuid().ToString("N").Substring(0, 8));
        RequestFactory requests = a.Container.Build<RequestFactory>();
        LobbyScreenBridge leader = new LobbyScreenBridge(new ListenerFactory());
        Party joined = null;
        leader.Bind<ISocialEventListener, Party>(platoon => joined = platoon);
        NetworkSession.GetInstance().Connect(d => { }, e => Assert.Fail(e.Message));
        Assert.True(Frames.RunUntil(() => leader.IsReady(), 20), "a's social connection never came up");

        string nameB = "platoon-b-" + Guid.NewGuid().ToString("N").Substring(0, 8);
        b = new GameServerConnection2(nameB);
        bool connected = false;
        b.FetchProfile(d => connected = true, e => Assert.Fail(e.Message));
        Assert.True(Frames.RunUntil(() => connected, 20), "b never connected");
        LobbyScreenBridge invitee = null;
        SocialPlayer.As(b, () => invitee = new LobbyScreenBridge(new ListenerFactory()));
        string invitedTo = null;
        invitee.CreateListener<IInviteEvents, string, string[]>((platoonId, invites) => invitedTo = platoonId);

        Party invited = null;
        requests.Create<ILeagueInviteRequest, SettingEntry>(new SettingEntry(a.Name, nameB, "room", false))
            .SetAnswer(new ServiceAnswer<Party>(platoon => invited = platoon, behaviour => Assert.Fail(behaviour.errorBody))).Execute();
        Assert.True(Frames.RunUntil(() => invited != null && invitedTo != null, 10), "the invite was never answered or pushed");
        Assert.True(invited.HasMember(nameB));

        ChannelInfo accepted = null;
        SocialPlayer.As(b, () => requests.Create<IChatAnswer, string>(invitedTo)
            .SetAnswer(new ServiceAnswer<ChannelInfo>(info => accepted = info, behaviour => Assert.Fail(behaviour.errorBody))).Execute());
        Assert.True(Frames.RunUntil(() => accepted != null && joined != null, 10), "the accept was never answered or pushed to the leader");
        Assert.Equal(2, joined.CountJoinedMembers());
    }
}
}
