using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Mothership;
using SocialServiceLayer.Photon;
using UnityEngine;
using Xunit;

// Friends from the garage scene (job 24): the logged-in player opens the social screen with its key. Another
// player invites the player: the friends panel draws the other player's row, the player clicks it and the menu's
// accept, and the two are friends. That friend removes the player: the row goes as the server's push arrives. The
// player types a third player's name into the panel and clicks its invite button; the third player accepts, and
// the player blocks that friend from the row's menu: the friendship ends on the server and the row goes.
namespace Tests.Social
{
public class GarageFriendsTests : IDisposable
{
    readonly List<GameServerConnection2> others = new List<GameServerConnection2>();

    public void Dispose()
    {
        foreach (GameServerConnection2 other in others) other.Disconnect();
        GameConnections.CloseAll();
    }

    /// <summary>
    /// Another player on the game services, whose client sends the social operation on the player named.
    /// </summary>
    Action<SocialOperationCode, string> Other(string name)
    {
        GameServerConnection2 other = new GameServerConnection2(name);
        others.Add(other);
        bool connected = false;
        other.FetchProfile(d => connected = true, e => Assert.Fail(e.Message));
        Assert.True(Frames.RunUntil(() => connected, 20), name + " never connected");
        return (operation, player) => other.advj(new OperationRequest
        {
            OperationCode = (byte)operation,
            Parameters = new Dictionary<byte, object> { { (byte)SocialParameterCode.UserName, player } }
        }, e => Assert.Fail(e.Message), true, 0);
    }

    static bool Friends(string one, string other)
    {
        return GameServicesServer.State.AccountOf(one).Friends.Contains(other);
    }

    [Fact]
    public void AnInviteIsAcceptedFromItsRowsMenuTheFriendRemovedAndAnotherBlocked()
    {
        string nameA = "friends-a-" + Guid.NewGuid().ToString("N").Substring(0, 8);
        MainLevel root = GarageScene.Enter(nameA);
        FriendsManager friends = root.container.Build<FriendsManager>();
        Assert.True(Frames.RunUntil(() => friends.IsInitialized(), 20), "the garage's friends list never connected");
        GarageScene.OpenSocialScreen();
        FriendLayout layout = GarageScene.Find<FriendLayout>();

        // b invites a, who accepts from b's row
        string nameB = "friends-b-" + Guid.NewGuid().ToString("N").Substring(0, 8);
        Action<SocialOperationCode, string> b = Other(nameB);
        b(SocialOperationCode.InviteFriend, nameA);
        Assert.True(Frames.RunUntil(() => GameObject.Find(nameB) != null, 10), "b's invite is not listed");
        GarageScene.ClickMenuItem(nameB, "accept");
        Assert.True(Frames.RunUntil(() => Friends(nameA, nameB) && Friends(nameB, nameA), 10), "a never accepted b's invite");

        // b removes a: the row goes
        b(SocialOperationCode.RemoveFriend, nameA);
        Assert.True(Frames.RunUntil(() => GameObject.Find(nameB) == null, 10), "the friend b removed is still listed");

        // a invites c by name, c accepts, and a blocks c from c's row
        string nameC = "friends-c-" + Guid.NewGuid().ToString("N").Substring(0, 8);
        Action<SocialOperationCode, string> c = Other(nameC);
        UIStandIn.Type(layout._friendSearchEdit, nameC);
        UIStandIn.Click(GarageScene.Button(layout, ButtonType.InviteUser));
        Assert.True(Frames.RunUntil(() => GameObject.Find(nameC) != null, 10), "the invite a sent is not listed");
        c(SocialOperationCode.AcceptFriend, nameA);
        Assert.True(Frames.RunUntil(() => Friends(nameA, nameC), 10), "c never accepted a's invite");
        Assert.True(Frames.RunUntil(() => GameObject.Find(nameC) != null, 10), "the friend c is not listed");
        GarageScene.ClickMenuItem(nameC, "step2");
        Assert.True(Frames.RunUntil(() => !Friends(nameA, nameC) && !Friends(nameC, nameA) && GameObject.Find(nameC) == null, 10), "the blocked friend is still a friend or listed");
    }
}
}
