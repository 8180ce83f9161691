using System;
using System.Collections.Generic;
using Svelto.ServiceLayer;
using UnityEngine;
using Xunit;

// Friends (job 24): a player invites another; the other accepts over its own social connection; the accept is
// pushed to the first player, whose friends list then holds the other as a friend who is on line.
namespace Tests.Social
{
public class FriendsTests : IDisposable
{
    SocialPlayer a;
    GameServerConnection2 b;

    public FriendsTests()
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
    public void AnAcceptedInviteMakesAFriend()
    {
        a = new SocialPlayer("friend-a-" + Guid.NewGuid().ToString("N").Substring(0, 8));
        FriendsManager friends = a.Container.Build<FriendsManager>();
        a.Start();
        Assert.True(Frames.RunUntil(() => friends.IsInitialized(), 20), "the friends list never connected");

        string nameB = "friend-b-" + Guid.NewGuid().ToString("N").Substring(0, 8);
        b = new GameServerConnection2(nameB);
        bool connected = false;
        b.FetchProfile(d => connected = true, e => Assert.Fail(e.Message));
        Assert.True(Frames.RunUntil(() => connected, 20), "b never connected");

        bool changed = false;
        friends.AddDataChangedHandler(() => changed = true);
        friends.SendFriendRequest(nameB);
        Assert.True(Frames.RunUntil(() => changed, 10), "the invite was never answered");
        Assert.False(friends.IsFriendAvailable(nameB));

        IList<PayloadEnvelope> accepted = null;
        SocialPlayer.As(b, () =>
        {
            IServiceRequest accept = a.Container.Build<RequestFactory>().Create<IRoomRequest2, string>(a.Name)
                .SetAnswer(new ServiceAnswer<IList<PayloadEnvelope>>(list => accepted = list, behaviour => Assert.Fail(behaviour.errorBody)));
            accept.Execute();
        });
        Assert.True(Frames.RunUntil(() => accepted != null, 10), "b's accept was never answered");
        Assert.True(Frames.RunUntil(() => friends.IsFriendAvailable(nameB), 10), "a never saw b as a friend");
    }
}
}
