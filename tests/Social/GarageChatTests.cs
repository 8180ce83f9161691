using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Chat from the garage scene: once the garage starts, its chat joins the server channel; a line another
// player says there comes up in the garage's chat widget, with a word of the game's word lists masked (also when spelt
// with an alternative letter or with an ignored character inside: the player's chat filter is on, as a new account
// has it); a line the player types into its line and sends with the Return key reaches the other player and comes up
// too, and a second line sent at once is held back with the flood warning. A whisper reaches its receiver (one to a
// player not on line is refused with the reason). A player a moderator mutes is shown the mute's notice, and the
// player's lines are refused with the reason and reach no one.
namespace Tests.Social
{
public class GarageChatTests : IDisposable
{
    ChatClient b;

    public void Dispose()
    {
        if (b != null) b.Disconnect();
        GameConnections.CloseAll();
    }

    [Fact]
    public void LinesGoBothWaysBetweenTheGarageAndAnotherPlayer()
    {
        string nameA = "garage-chat-a-" + Guid.NewGuid().ToString("N").Substring(0, 8);
        MainLevel root = GarageScene.Enter(nameA);
        GarageScene.JoinedChat(root);

        string nameB = "garage-chat-b-" + Guid.NewGuid().ToString("N").Substring(0, 8);
        Lines heardByB = JoinAsB(nameB, "hello from b: a grumbleweed, a grumb1eweed and a grumble.weed");
        Assert.True(Frames.RunUntil(() => GarageScene.Shown().Any(l => l.Contains(nameB) && l.Contains("hello from b: a ~~~~~~~~~~~, a ~~~~~~~~~~~ and a ~~~~~~~~~~~~")), 10),
            "b's line did not come up masked: " + string.Join(" | ", GarageScene.Shown()));

        GarageScene.Say("hello from the garage");
        GarageScene.Say("and again at once");
        Assert.True(Frames.RunUntil(() => { lock (heardByB.Said) return heardByB.Said.Any(l => l.Contains(nameA) && l.Contains("hello from the garage")); }, 10), "b never heard the garage's line");
        Assert.True(Frames.RunUntil(() => GarageScene.Shown().Any(l => l.Contains("hello from the garage")), 10), "the garage's chat does not show its line: " + string.Join(" | ", GarageScene.Shown()));
        string floodWarning = StringTableBase<StringTable>.Instance.GetString(ResourceStrings.Lookup(-700099129));
        Assert.Contains(GarageScene.Shown(), l => l.Contains(floodWarning));
        Assert.DoesNotContain(GarageScene.Shown(), l => l.Contains("and again at once"));
        lock (heardByB.Said) Assert.DoesNotContain(heardByB.Said, l => l.Contains("and again at once"));
    }

    [Fact]
    public void AWhisperReachesItsReceiver()
    {
        string nameA = "garage-chat-a-" + Guid.NewGuid().ToString("N").Substring(0, 8);
        MainLevel root = GarageScene.Enter(nameA);
        GarageScene.JoinedChat(root);

        // The console splits at the hidden separator token but skips one character of it (the game's separator is
        // one character), so the token's rest leads the receiver's name and the text.
        string separator = ResourceStrings.Lookup(-700094770);
        string typedName = "whispered-" + Guid.NewGuid().ToString("N").Substring(0, 8);
        b = new ChatClient(separator.Substring(1) + typedName);
        Lines heardByB = new Lines();
        b.SendMessageTo(ChatChannelBase.ChatChannelType.Mothership.ToString(), heardByB);
        Exception error = null;
        b.Connect(e => error = e);
        Assert.True(Frames.RunUntil(() => b.IsConnectedToChat() || error != null, 20), "b never connected");

        root.container.Build<ConsoleCommandRegistry>().ExecuteCommand(ResourceStrings.Lookup(-700098438) + separator + typedName + separator + "psst");
        Assert.True(Frames.RunUntil(() => { lock (heardByB.Said) return heardByB.Said.Any(l => l.Contains(nameA) && l.Contains("psst")); }, 10), "b never got the whisper");
        Assert.True(Frames.RunUntil(() => GarageScene.Shown().Any(l => l.Contains(typedName)), 10), "the sent whisper is not in a's channel");

        root.container.Build<ConsoleCommandRegistry>().ExecuteCommand(ResourceStrings.Lookup(-700098438) + separator + "nobody-on-line" + separator + "anyone?");
        string notOnline = StringTableBase<StringTable>.Instance.GetString(ChatReasonCode.STR_CHAT_REASON_USER_NOT_ONLINE.ToString());
        Assert.True(Frames.RunUntil(() => GarageScene.Shown().Any(l => l.Contains(notOnline)), 10), "a whisper to a player not on line was not refused");
    }

    /// <summary>
    /// Another player who has connected, logged in and said a line in the server channel.
    /// </summary>
    Lines JoinAsB(string nameB, string line)
    {
        Lines heardByB = new Lines();
        b = ChatPlayer.LogIn(nameB, heardByB);
        Exception error = null;
        bool said = false;
        b.JoinChatChannel(ChatChannelBase.ChatChannelType.Mothership, ChatChannelBase.ChatChannelType.Mothership.ToString(), line, () => said = true, code => error = new Exception(code.ToString()), e => error = e, true);
        Assert.True(Frames.RunUntil(() => said || error != null, 20), "b's line was never answered");
        Assert.Null(error);
        return heardByB;
    }

    static bool IsOpen(GenericErrorDialogue dialogue, string header)
    {
        return dialogue != null && dialogue.isOpen && dialogue.title.text.Contains(header);
    }

    [Fact]
    public void AMutedPlayersLinesAreRefusedAndReachNoOne()
    {
        string nameA = "garage-chat-a-" + Guid.NewGuid().ToString("N").Substring(0, 8);
        MainLevel root = GarageScene.Enter(nameA);
        GarageScene.JoinedChat(root);
        Lines heardByB = JoinAsB("garage-chat-b-" + Guid.NewGuid().ToString("N").Substring(0, 8), "hello from b");

        // b, a moderator, mutes the garage's player.
        Exception error = null;
        b.SendNotice(MessageKind.Mute, nameA, e => error = e, "spamming", false, 1);
        string header = StringTableBase<StringTable>.Instance.GetString(ResourceStrings.Lookup(-700096363));
        Assert.True(Frames.RunUntil(() => IsOpen(UnityEngine.Object.FindObjectOfType<GenericErrorDialogue>(), header), 10), "the mute's notice never came up");
        Assert.Null(error);

        GarageScene.Say("can you hear me");
        string muted = StringTableBase<StringTable>.Instance.GetString(ChatReasonCode.STR_CHAT_REASON_MUTED.ToString());
        Assert.True(Frames.RunUntil(() => GarageScene.Shown().Any(l => l.Contains(muted)), 10), "the muted player's line was not refused");
        Assert.DoesNotContain(GarageScene.Shown(), l => l.Contains("can you hear me"));
        lock (heardByB.Said) Assert.DoesNotContain(heardByB.Said, l => l.Contains("can you hear me"));
    }
}
}
