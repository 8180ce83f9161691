using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;
using UnityEngine;
using Xunit;

// Platoons from the garage scene: the logged-in player opens the social screen's squad tab, types
// another player's name into its squad panel and clicks the panel's invite button; the invite reaches the other player, who accepts
// it, and the squad panel then lists both players; inviting a member again is refused. The player clicks the other's row and the kick
// in the menu it opens: the other player is out and the panel lists the player alone. The other player then invites the player: the
// invite pop-up comes up, the player accepts it and the panel shows the member's view of both; the player
// clicks its leave button and is out again, listed alone. Invited and accepted again, the other player
// leaves: the server's push tells the player, whose panel lists the player alone.
namespace Tests.Social
{
public class GaragePlatoonTests : IDisposable
{
    GameServerConnection2 b;

    public void Dispose()
    {
        if (b != null) b.Disconnect();
        GameConnections.CloseAll();
    }

    /// <summary>
    /// Whether the squad panel shows the player's row, and the other's row or not.
    /// </summary>
    static bool Lists(string player, string other, bool withOther)
    {
        return GameObject.Find(player) != null && (GameObject.Find(other) != null) == withOther;
    }

    [Fact]
    public void AnInviteFromTheSquadPanelIsAcceptedListedKickedAndLeft()
    {
        string nameA = "squad-a-" + Guid.NewGuid().ToString("N").Substring(0, 8);
        MainLevel root = GarageScene.Enter(nameA);
        PlatoonController platoons = root.container.Build<PlatoonController>();
        Assert.True(Frames.RunUntil(() => platoons.IsContextReady(), 20), "the garage's social connection never came up");
        PlatoonLayout layout = GarageScene.Find<PlatoonLayout>();
        GameObject inviteButton = GarageScene.Button(layout, ButtonType.InviteUser);
        // The room server's lobby of the garage's game mode, which the platoon's room is found in.
        string lobby = null;
        ServiceLocator.GetInstance().CurrentConnection().Multiplayer.CreateRoom(null, ResourceStrings.Lookup(-700116297), true,
            new Dictionary<string, string> { { BoltGameID.GameModeType, root.container.Build<GameModeProvider>().GetGameMode().ToString() } }, id => lobby = id);
        Assert.True(Frames.RunUntil(() => lobby != null, 10), "the lobby room was not made");

        string nameB = "squad-b-" + Guid.NewGuid().ToString("N").Substring(0, 8);
        b = new GameServerConnection2(nameB);
        bool connected = false;
        b.FetchProfile(d => connected = true, e => Assert.Fail(e.Message));
        Assert.True(Frames.RunUntil(() => connected, 20), "b never connected");
        LobbyScreenBridge invitee = null;
        SecondPlayer.As(b, () => invitee = new LobbyScreenBridge(new ListenerFactory()));
        string invitedTo = null;
        invitee.CreateListener<IInviteEvents, string, string[]>((platoonId, invites) => invitedTo = platoonId);

        // The social screen's squad tab shows the panel; the player types the name and clicks invite.
        GarageScene.OpenSocialScreen();
        UIStandIn.Click(layout.platoonButton.gameObject);
        EngineHost.RunFrames(1);
        UIStandIn.Type(layout._platoonOwnerSearchEdit, nameB);
        UIStandIn.Click(inviteButton);
        Assert.True(Frames.RunUntil(() => invitedTo != null, 10), "the invite never reached b");

        RequestFactory requests = root.container.Build<RequestFactory>();
        ChannelInfo accepted = null;
        SecondPlayer.As(b, () => requests.Create<IChatAnswer, string>(invitedTo)
            .SetAnswer(new ServiceAnswer<ChannelInfo>(info => accepted = info, behaviour => Assert.Fail(behaviour.errorBody))).Execute());
        Assert.True(Frames.RunUntil(() => accepted != null && Lists(nameA, nameB, true), 10), "the squad panel never listed both players");
        UIStandIn.Click(inviteButton);
        string again = StringTableBase<StringTable>.Instance.GetString(SocialReason.STR_SOCIAL_REASON_ALREADY_INVITED.ToString());
        Assert.True(Frames.RunUntil(() => layout._platoonOwnerSearchNotFoundPanel.label.text == again, 10), "inviting a member again was not refused");

        GarageScene.ClickMenuItem(nameB, "kick-button");
        Assert.True(Frames.RunUntil(() => Lists(nameA, nameB, false) && GameServicesServer.State.AccountOf(nameB).Platoon == null, 10), "the kicked player is still in the squad");

        // b asks a in; a's invite pop-up comes up and a accepts it, then leaves by the member view's button.
        PlatoonInvitePopup popup = GarageScene.Find<PlatoonInvitePopup>();
        GameObject acceptButton = GarageScene.Button(popup, ButtonType.AcceptPlatoonInvite);
        GameObject leaveButton = GarageScene.Button(layout, ButtonType.LeavePlatoon);
        Party invited = null;
        SecondPlayer.As(b, () => requests.Create<ILeagueInviteRequest, SettingEntry>(new SettingEntry(nameB, nameA, lobby, false))
            .SetAnswer(new ServiceAnswer<Party>(party => invited = party, behaviour => Assert.Fail(behaviour.errorBody))).Execute());
        Assert.True(Frames.RunUntil(() => invited != null && popup.gameObject.activeSelf, 10), "a's invite pop-up never came up");
        EngineHost.RunFrames(1);
        UIStandIn.Click(acceptButton);
        Assert.True(Frames.RunUntil(() => Lists(nameA, nameB, true) && layout._platoonMemberPanel.gameObject.activeSelf, 10), "a never joined b's squad");
        EngineHost.RunFrames(1);
        UIStandIn.Click(leaveButton);
        Assert.True(Frames.RunUntil(() => Lists(nameA, nameB, false) && GameServicesServer.State.AccountOf(nameB).Platoon == null, 10), "a never left b's squad");

        // a asks b in again and b accepts; b's client then sends the leave, and the server's push tells a.
        invitedTo = null;
        UIStandIn.Click(inviteButton);
        Assert.True(Frames.RunUntil(() => invitedTo != null, 10), "the second invite never reached b");
        accepted = null;
        SecondPlayer.As(b, () => requests.Create<IChatAnswer, string>(invitedTo)
            .SetAnswer(new ServiceAnswer<ChannelInfo>(info => accepted = info, behaviour => Assert.Fail(behaviour.errorBody))).Execute());
        Assert.True(Frames.RunUntil(() => accepted != null && Lists(nameA, nameB, true), 10), "the squad panel never listed both players again");
        b.SendRequest(new OperationRequest { OperationCode = (byte)SocialServiceLayer.Photon.SocialOperationCode.LeavePlatoon }, e => Assert.Fail(e.Message), true, 0);
        Assert.True(Frames.RunUntil(() => Lists(nameA, nameB, false), 10), "a's panel never heard that b left");
    }
}
}
