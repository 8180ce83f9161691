using System;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using Mothership;
using SocialServiceLayer.Photon;
using UnityEngine;
using Xunit;

// Friends from the garage scene: the logged-in player opens the social screen with its key. Another
// player invites the player: the friends panel draws the other player's row, the player clicks it and the menu's
// accept, and the two are friends. The friend opens a chat with the player, and the player opens the friend's chat
// from the row's menu (its remove item), presses its tab's key and says two lines there: they reach the friend on
// the friend's chat with the player and not another player in the server channel; the friend's reply comes up in
// the player's chat on that tab. That friend removes the player: the row and the chat go as the server's
// push arrives. The player types a third player's name into the panel and clicks its invite button; the third player
// accepts, and the player blocks that friend from the row's menu: the friendship ends on the server and the row goes.
namespace Tests.Social
{
public class GarageFriendsTests : IDisposable
{
    readonly List<ConnectionProxy> others = new List<ConnectionProxy>();

    public void Dispose()
    {
        foreach (ConnectionProxy other in others) other.Disconnect();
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
        return (operation, player) => other.SendRequest(new OperationRequest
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
    public void AFriendWhoComesOnlineIsOfferedTheChat()
    {
        // a's friends list, loaded with its friend b offline, follows b coming online: b's row offers the chat
        string nameA = "friends-a-" + Guid.NewGuid().ToString("N").Substring(0, 8), nameB = "friends-b-" + Guid.NewGuid().ToString("N").Substring(0, 8);
        GameServicesServer.State.AccountOf(nameA).Friends.Add(nameB);
        GameServicesServer.State.AccountOf(nameB).Friends.Add(nameA);
        MainLevel root = GarageScene.Enter(nameA);
        FriendsManager friends = root.container.Build<FriendsManager>();
        Assert.True(Frames.RunUntil(() => friends.IsInitialized(), 20), "the garage's friends list never connected");
        GarageScene.OpenSocialScreen();
        Other(nameB);
        ChatPresenterBase chat = GarageScene.JoinedChat(root);
        GarageScene.ClickMenuItem(nameB, "remove");
        Assert.True(Frames.RunUntil(() => chat.HasChannelOfType(ChatChannelBase.ChatChannelType.Friend), 10), "a's chat never opened b's channel");
    }

    [Fact]
    public void ASquadInviteFromAFriendsRowOpensTheSquadTabOnce()
    {
        // a invites its online friend b into the squad from b's row: the squad tab comes up once, and a goes back to
        // the friends tab, which stays
        string nameA = "friends-a-" + Guid.NewGuid().ToString("N").Substring(0, 8), nameB = "friends-b-" + Guid.NewGuid().ToString("N").Substring(0, 8);
        GameServicesServer.State.AccountOf(nameA).Friends.Add(nameB);
        GameServicesServer.State.AccountOf(nameB).Friends.Add(nameA);
        MainLevel root = GarageScene.Enter(nameA);
        FriendsManager friends = root.container.Build<FriendsManager>();
        Assert.True(Frames.RunUntil(() => friends.IsInitialized(), 20), "the garage's friends list never connected");
        GarageScene.OpenSocialScreen();
        Other(nameB);
        FriendLayout layout = GarageScene.Find<FriendLayout>();
        PlatoonLayout squad = GarageScene.Find<PlatoonLayout>();
        GarageScene.ClickMenuItem(nameB, "invite");
        Assert.True(Frames.RunUntil(() => squad.gameObject.activeInHierarchy, 10), "the squad tab never came up");
        UIStandIn.Click(layout.friendButton.gameObject);
        EngineHost.RunFrames(3);
        Assert.True(layout.gameObject.activeInHierarchy, "the squad tab was taken again");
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

        // b's chat with a, and another player in the server channel, who has said a line there
        ChatClient bChat = new ChatClient(nameB);
        others.Add(bChat);
        Lines heardByB = new Lines();
        bChat.SendMessageTo(nameA, heardByB);
        Exception error = null;
        bChat.Connect(e => error = e);
        Assert.True(Frames.RunUntil(() => bChat.IsConnectedToChat() || error != null, 20), "b's chat never connected");
        bChat.JoinRoom(ChatChannelBase.ChatChannelType.Friend, nameA, e => error = e, -1);
        Lines heardByOther = new Lines();
        ChatClient otherChat = ChatPlayer.LogIn("friends-other-" + Guid.NewGuid().ToString("N").Substring(0, 8), heardByOther);
        others.Add(otherChat);
        bool said = false;
        otherChat.JoinChatChannel(ChatChannelBase.ChatChannelType.Mothership, ChatChannelBase.ChatChannelType.Mothership.ToString(), "hello from another", () => said = true, code => error = new Exception(code.ToString()), e => error = e, true);
        Assert.True(Frames.RunUntil(() => said || error != null, 20), "the other player's line was never answered");
        Assert.Null(error);
        Assert.True(Frames.RunUntil(() => GameServicesServer.State.Members(nameA).Exists(m => m.UserName == nameB), 10), "b never joined its chat with a");

        // a opens b's chat from b's row, takes its tab and says two lines there, a second apart (the flood guard's)
        ChatPresenterBase chat = GarageScene.JoinedChat(root);
        GarageScene.ClickMenuItem(nameB, "remove");
        Assert.True(Frames.RunUntil(() => chat.HasChannelOfType(ChatChannelBase.ChatChannelType.Friend), 10), "a's chat never opened b's channel");
        GarageScene.Press("One");
        GarageScene.Say("private to b");
        Frames.RunUntil(() => false, 1);
        GarageScene.Say("second to b");
        Assert.True(Frames.RunUntil(() => { lock (heardByB.Said) return heardByB.Said.Any(l => l.Contains(nameA) && l.Contains("private to b")) && heardByB.Said.Any(l => l.Contains("second to b")); }, 10),
            "b did not hear a's two lines on its chat with a");
        Assert.True(Frames.RunUntil(() => GarageScene.Shown().Any(l => l.Contains("second to b")), 10), "a's chat does not show its line: " + string.Join(" | ", GarageScene.Shown()));

        // b replies on its chat with a: a's chat shows it on b's tab
        said = false;
        bChat.JoinChatChannel(ChatChannelBase.ChatChannelType.Friend, nameA, "reply to a", () => said = true, code => error = new Exception(code.ToString()), e => error = e, true);
        Assert.True(Frames.RunUntil(() => said || error != null, 10), "b's reply was never answered");
        Assert.Null(error);
        Assert.True(Frames.RunUntil(() => GarageScene.Shown().Any(l => l.Contains(nameB) && l.Contains("reply to a")), 10), "b's reply did not come up on a's tab for b: " + string.Join(" | ", GarageScene.Shown()));
        lock (heardByOther.Said) Assert.DoesNotContain(heardByOther.Said, l => l.Contains("to b") || l.Contains("reply to a"));

        // b removes a: the row goes, and a's chat with b
        b(SocialOperationCode.RemoveFriend, nameA);
        Assert.True(Frames.RunUntil(() => GameObject.Find(nameB) == null, 10), "the friend b removed is still listed");
        Assert.True(Frames.RunUntil(() => !chat.HasChannelOfType(ChatChannelBase.ChatChannelType.Friend), 10), "a's chat with the friend b removed is still open");

        // a opens the social screen again (opening b's chat closed it), invites c by name, c accepts, and a blocks c
        // from c's row
        GarageScene.OpenSocialScreen();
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
