using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Svelto.ServiceLayer;
using UnityEngine;
using Xunit;

// Platoons from the garage scene (job 25): the logged-in player types another player's name into the scene's
// squad panel and clicks its invite button; the invite reaches the other player, who accepts
// it, and the squad panel then lists both players.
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

    static int ListedPlayers(PlatoonLayout layout)
    {
        return ((IList)typeof(PlatoonPlayerList).GetField("rows", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(layout._platoonPlayerList)).Count;
    }

    [Fact]
    public void AnInviteFromTheSquadPanelIsAcceptedAndListed()
    {
        string nameA = "squad-a-" + Guid.NewGuid().ToString("N").Substring(0, 8);
        MainLevel root = GarageScene.Enter(nameA);
        PlatoonController platoons = root.container.Build<PlatoonController>();
        Assert.True(Frames.RunUntil(() => platoons.IsContextReady(), 20), "the garage's social connection never came up");
        PlatoonLayout layout = GarageScene.Find<PlatoonLayout>();
        GameObject inviteButton = GarageScene.Button(layout, layout._platoonOwnerSearchButton.gameObject, ButtonType.InviteUser);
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
        SocialPlayer.As(b, () => invitee = new LobbyScreenBridge(new ListenerFactory()));
        string invitedTo = null;
        invitee.CreateListener<IInviteEvents, string, string[]>((platoonId, invites) => invitedTo = platoonId);

        // The squad tab shows the panel; the player types the name and clicks invite.
        layout.gameObject.SetActive(true);
        EngineHost.RunFrames(1);
        UIStandIn.Type(layout._platoonOwnerSearchEdit, nameB);
        UIStandIn.Click(inviteButton);
        Assert.True(Frames.RunUntil(() => invitedTo != null, 10), "the invite never reached b");

        ChannelInfo accepted = null;
        SocialPlayer.As(b, () => root.container.Build<RequestFactory>().Create<IChatAnswer, string>(invitedTo)
            .SetAnswer(new ServiceAnswer<ChannelInfo>(info => accepted = info, behaviour => Assert.Fail(behaviour.errorBody))).Execute());
        Assert.True(Frames.RunUntil(() => accepted != null && ListedPlayers(layout) == 2, 10), "the squad panel never listed both players");
    }
}
}
