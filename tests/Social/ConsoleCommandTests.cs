using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Chat console commands, run by the garage's command registry: a command runs only after the server
// tells the caller's roles; a player
// without a staff role is refused, a moderator's mute reaches the muted player as a notice. The registry's
// permission levels widen from the callers' Admin (suspend) to Moderator (mute) to Everyone, so the first staff
// role may mute but not suspend. The highest role's promote puts a player on the caller's chat list, whose
// lines the garage's chat then leaves out, those shown before too; demote takes the player off and the lines
// come back.
namespace Tests.Social
{
public class ConsoleCommandTests : IDisposable
{
    ChatClient b;

    public void Dispose()
    {
        if (b != null) b.Disconnect();
        GameConnections.CloseAll();
    }

    // The muted player's notices, as the game binds them on its chat connection.
    sealed class Notices : NetworkEventHandler
    {
        public Notices(ChatClient client) : base(new ContextRegistrations(), client) { }
    }

    // The lines of the garage's chat channel (its widget keeps the lines it shows until it shows the channel again).
    static string[] Lines(ChatPresenterBase chat)
    {
        ChatMessage2[] messages = chat.GetChannelMessages(null);
        return messages == null ? new string[0] : messages.Select(m => m.ToString()).ToArray();
    }

    static string Text(int key)
    {
        return StringTableBase<StringTable>.Instance.GetString(ResourceStrings.Lookup(key));
    }

    [Fact]
    public void MuteIsRefusedToAPlayerAndReachesTheMutedPlayerFromAModerator()
    {
        string nameA = "console-a-" + Guid.NewGuid().ToString("N").Substring(0, 8);
        MainLevel root = GarageScene.Enter(nameA);
        GarageScene.JoinedChat(root);

        // The registry splits a command line at the separator and skips one character of it (the game's
        // separator is one character); the hidden separator token is longer, so its rest leads the name the
        // command is given.
        string separator = ResourceStrings.Lookup(-700094770);
        string typedName = "muted-" + Guid.NewGuid().ToString("N").Substring(0, 8);
        b = new ChatClient(separator.Substring(1) + typedName);
        Exception error = null;
        b.Connect(e => error = e);
        Assert.True(Frames.RunUntil(() => b.IsConnectedToChat() || error != null, 20), "b never connected");
        StampedMessage? notice = null;
        new Notices(b).Bind<NotificationEvent, StampedMessage>(n => notice = n);

        string mute = ResourceStrings.Lookup(-700095391) + separator + typedName;
        ConsoleCommandRegistry commands = root.container.Build<ConsoleCommandRegistry>();
        commands.ExecuteCommand(mute);
        Assert.True(Frames.RunUntil(() => GarageScene.Shown().Any(l => l.Contains(Text(-700096701))), 10), "the player was not refused");

        // the caller's roles are a session's: the player, made a moderator, logs in again
        GameServicesServer.State.AccountOf(nameA).IsAdmin = true;
        root = GarageScene.LogIn(nameA);
        GarageScene.JoinedChat(root);
        root.container.Build<ConsoleCommandRegistry>().ExecuteCommand(mute);
        Assert.True(Frames.RunUntil(() => notice != null, 10), "the mute never reached the muted player");
        Assert.Equal(MessageKind.Mute, notice.Value.Source);
        Assert.True(Frames.RunUntil(() => GarageScene.Shown().Any(l => l.Contains(ResourceStrings.Lookup(-700094611))), 10), "the moderator was not told the mute was sent");
    }

    [Fact]
    public void SuspendNeedsAHigherStaffRoleThanMute()
    {
        string nameA = "console-a-" + Guid.NewGuid().ToString("N").Substring(0, 8);
        GameServicesServer.State.AccountOf(nameA).IsAdmin = true;
        MainLevel root = GarageScene.Enter(nameA);
        GarageScene.JoinedChat(root);
        string separator = ResourceStrings.Lookup(-700094770);
        string suspend = ResourceStrings.Lookup(-700095186) + separator + "someone" + separator + "reason";

        root.container.Build<ConsoleCommandRegistry>().ExecuteCommand(suspend);
        Assert.True(Frames.RunUntil(() => GarageScene.Shown().Any(l => l.Contains(Text(-700096701))), 10), "the first staff role was let suspend");

        // given the higher role, the player logs in again (the caller's roles are a session's)
        GameServicesServer.State.AccountOf(nameA).IsModerator = true;
        root = GarageScene.LogIn(nameA);
        GarageScene.JoinedChat(root);
        root.container.Build<ConsoleCommandRegistry>().ExecuteCommand(suspend);
        Assert.True(Frames.RunUntil(() => GarageScene.Shown().Any(l => l.Contains(ResourceStrings.Lookup(-700094582))), 10), "the higher staff role could not suspend");
    }

    [Fact]
    public void PromoteLeavesAPlayersLinesOutOfTheChatAndDemoteBringsThemBack()
    {
        string nameA = "console-a-" + Guid.NewGuid().ToString("N").Substring(0, 8);
        GameServicesServer.State.AccountOf(nameA).IsUser = true;
        MainLevel root = GarageScene.Enter(nameA);
        ChatPresenterBase chat = GarageScene.JoinedChat(root);
        string separator = ResourceStrings.Lookup(-700094770);
        string typedName = "listed-" + Guid.NewGuid().ToString("N").Substring(0, 8);
        b = ChatPlayer.LogIn(separator.Substring(1) + typedName, new Lines());
        bool said = false;
        b.JoinChatChannel(ChatChannelBase.ChatChannelType.Mothership, ChatChannelBase.ChatChannelType.Mothership.ToString(), "first line", () => said = true, code => { }, e => { }, true);
        Assert.True(Frames.RunUntil(() => said && Lines(chat).Any(l => l.Contains("first line")), 10), "b's line never came up");

        ConsoleCommandRegistry commands = root.container.Build<ConsoleCommandRegistry>();
        commands.ExecuteCommand(ResourceStrings.Lookup(-700113526) + separator + typedName);
        Assert.True(Frames.RunUntil(() => Lines(chat).Any(l => l.Contains(ResourceStrings.Lookup(-700113561))), 10), "the promote was not answered");
        Assert.DoesNotContain(Lines(chat), l => l.Contains("first line"));

        commands.ExecuteCommand(ResourceStrings.Lookup(-700113450) + separator + typedName);
        Assert.True(Frames.RunUntil(() => Lines(chat).Any(l => l.Contains("first line")), 10), "the demoted player's lines never came back");
    }
}
}
