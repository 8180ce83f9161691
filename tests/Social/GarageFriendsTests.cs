using System;
using System.Collections;
using System.Reflection;
using Mothership;
using Svelto.ServiceLayer;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Friends from the garage scene (job 24): the logged-in player opens the social screen with its key, types
// another player's name into its friends panel and clicks the panel's invite button; the other player accepts, and the panel then
// lists the other player as a friend who is on line; inviting a friend again is refused. The other player removes the friend: the panel drops
// the row as the server's push arrives. Invited and accepted again, the player blocks the friend from the
// row's menu: the other player is told and the row goes.
namespace Tests.Social
{
public class GarageFriendsTests : IDisposable
{
    GameServerConnection2 b;

    public void Dispose()
    {
        if (b != null) b.Disconnect();
        GameConnections.CloseAll();
    }

    /// <summary>
    /// Whether the panel's list shows the player with the status, and (for a friend) on line.
    /// </summary>
    static bool Lists(FriendLayout layout, string name, FriendInviteStatus status)
    {
        foreach (object row in (IList)typeof(FriendPlayerList).GetField("rows", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(layout._friendPlayerList))
        {
            Type type = row.GetType();
            if ((string)type.GetField("name").GetValue(row) == name && (FriendInviteStatus)type.GetField("status").GetValue(row) == status
                && (status != FriendInviteStatus.Accepted || (bool)type.GetField("isOnline").GetValue(row))) return true;
        }
        return false;
    }

    static bool Lists(FriendLayout layout, string name)
    {
        foreach (object row in (IList)typeof(FriendPlayerList).GetField("rows", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(layout._friendPlayerList))
        {
            if ((string)row.GetType().GetField("name").GetValue(row) == name) return true;
        }
        return false;
    }

    [Fact]
    public void AnInviteFromTheFriendsPanelIsAcceptedListedRemovedAndBlocked()
    {
        string nameA = "friends-a-" + Guid.NewGuid().ToString("N").Substring(0, 8);
        MainLevel root = GarageScene.Enter(nameA);
        FriendsManager friends = root.container.Build<FriendsManager>();
        Assert.True(Frames.RunUntil(() => friends.IsInitialized(), 20), "the garage's friends list never connected");
        GarageScene.OpenSocialScreen();
        FriendLayout layout = GarageScene.Find<FriendLayout>();
        GameObject inviteButton = GarageScene.Button(layout, ButtonType.InviteUser);
        EngineHost.RunFrames(1);

        string nameB = "friends-b-" + Guid.NewGuid().ToString("N").Substring(0, 8);
        b = new GameServerConnection2(nameB);
        bool connected = false;
        b.FetchProfile(d => connected = true, e => Assert.Fail(e.Message));
        Assert.True(Frames.RunUntil(() => connected, 20), "b never connected");

        UIStandIn.Type(layout._friendSearchEdit, nameB);
        UIStandIn.Click(inviteButton);
        Assert.True(Frames.RunUntil(() => Lists(layout, nameB, FriendInviteStatus.InviteSent), 10), "the sent invite is not listed");

        RequestFactory requests = root.container.Build<RequestFactory>();
        Accept(requests, nameA);
        Assert.True(Frames.RunUntil(() => Lists(layout, nameB, FriendInviteStatus.Accepted), 10), "the friends panel never listed b as a friend on line");
        UIStandIn.Click(inviteButton);
        Assert.Equal(StringTableBase<StringTable>.Instance.GetString(SocialReason.STR_SOCIAL_REASON_USER_ALREADY_FRIENDS.ToString()), layout._friendNotFoundPanel.label.text);

        bool removed = false;
        SecondPlayer.As(b, () => requests.Create<RemoveFriendRequest, string>(nameA)
            .SetAnswer(new ServiceAnswer<IList<PayloadEnvelope>>(list => removed = true, behaviour => Assert.Fail(behaviour.errorBody))).Execute());
        Assert.True(Frames.RunUntil(() => removed && !Lists(layout, nameB), 10), "the friend b removed is still listed");

        string blockedBy = null;
        LobbyScreenBridge blocked = null;
        SecondPlayer.As(b, () => blocked = new LobbyScreenBridge(new ListenerFactory()));
        blocked.Bind<FriendBlockedEvent, NamedItems>(items => blockedBy = items.Name);
        UIStandIn.Click(inviteButton);
        Assert.True(Frames.RunUntil(() => Lists(layout, nameB, FriendInviteStatus.InviteSent), 10), "the second invite is not listed");
        Accept(requests, nameA);
        Assert.True(Frames.RunUntil(() => Lists(layout, nameB, FriendInviteStatus.Accepted), 10), "b was not listed as a friend again");
        GarageScene.ClickMenuItem(layout._friendPlayerList, "name", nameB, "step2");
        Assert.True(Frames.RunUntil(() => blockedBy == nameA && !Lists(layout, nameB), 10), "the blocked friend was not told or is still listed");
    }

    void Accept(RequestFactory requests, string inviter)
    {
        IList<PayloadEnvelope> accepted = null;
        SecondPlayer.As(b, () => requests.Create<IRoomRequest2, string>(inviter)
            .SetAnswer(new ServiceAnswer<IList<PayloadEnvelope>>(list => accepted = list, behaviour => Assert.Fail(behaviour.errorBody))).Execute());
        Assert.True(Frames.RunUntil(() => accepted != null, 10), "b's accept was not answered");
    }
}
}
